/*
 * Runs a match-three jewel board drawn with Unity's immediate-mode GUI for a networked puzzle
 * player. OnStart builds a square JewelBoard and reshuffles it until it has no runs, then drops
 * the jewels in row by row. OnGUI draws each jewel as a button whose clicks go to
 * JewelClickHandler, which selects a jewel or swaps it with an orthogonal neighbour; a swap is
 * kept only if it makes a match. Jewels report their animations through OnShiftStart and
 * OnShiftFinished. A shift that finishes while isBoardComplete is true starts DealMatches, which
 * scores the runs through the player script, animates them away and refills the columns.
 * isBoardComplete is cleared during the clear-and-refill sequence, so no second pass or swap
 * starts mid-animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bejeweled : GuiManager {
    public HackerGui _gui;
    public int jewelSize;
	public int boardSize;
	public int boardPosX;
	public int boardPosY;
	public Texture2D[] jewelImages;
	public Texture2D jewelGlowImage;
	public Texture2D highlightImage;
    public Texture2D jewelLockImage;	
	
	/// <summary>
	/// Seconds between toggles of the blink that shows the glow over a key jewel.
	/// </summary>
	public float _blinkFrequency;
	private bool _blinkOnOff = true;
	private float _blinkTimer = 0.0f;

	/// <summary>
	/// Incremented and decremented by each Jewel as its shift animations start and finish.
	/// </summary>
	int movingJewelCount;
	bool isBoardComplete = false;
	bool isBoardFrozen = false;
	/// <summary>
	/// Grid cell of the selected jewel, with (-2, -2) meaning nothing is selected. Because -2 + 1
	/// is -1, no real cell counts as adjacent to it in JewelClickHandler; with -1, column or row 0
	/// would count as adjacent.
	/// </summary>
	IntPair pickedJewelLocation;
	Bejeweled.JewelBoard jewelBoard;
	bool isLeaving = false;
	
	/// <summary>
	/// Pixel position of the first jewel in the last run reported by DealMatches.
	/// </summary>
	int lastDestroyedJewelPosX;
	int lastDestroyedJewelPosY;
	public int GetPosXFromLastDestroyedMatch()
	{
		return lastDestroyedJewelPosX;
	}
	public int GetPosYFromLastDestroyedMatch()
	{
		return lastDestroyedJewelPosY;
	}

	NetworkPuzzlePlayerScript playerScript;
	
	public void FreezeBoard()
	{
		isBoardFrozen = true;
	}
	
	public void UnfreezeBoard()
	{
		isBoardFrozen = false;
	}
	
	/// <summary>
	/// Rerolls the whole board until GetMatchList finds no run, so play never starts with a
	/// ready-made match. Jewels are registered in guiObjects column by column. They are then
	/// spawned a row at a time, 0.05 s apart, starting from the highest row index, which is drawn
	/// lowest on screen. A leave that starts partway through stops the remaining spawns.
	/// </summary>
	public IEnumerator OnStart(NetworkPuzzlePlayerScript _playerScript)
	{
	  enabled = true;
	  playerScript = _playerScript;
      isBoardComplete = false; 		
      isLeaving = false;

 	  jewelBoard = new Bejeweled.JewelBoard(boardSize);

	  movingJewelCount = 0;
	  pickedJewelLocation = new IntPair(-2, -2);
	  ShuffleJewelBoard();
	  List<List<Bejeweled.Jewel>> matchList = GetMatchList();	
	  while(matchList.Count > 0)
	  {
        ShuffleJewelBoard();
	    matchList = GetMatchList();	
	  }
		
	  // Set before the spawn drops so that, when their shifts finish, OnShiftFinished runs
	  // DealMatches on the run-free board.
	  isBoardComplete = true;
	  isBoardFrozen = false;
	  
	  guiObjects = new List<GuiObject>();
	  for(int iii = 0; iii <= jewelBoard.GetColCount(); iii++)
      {
	    for(int jjj = 0; jjj <= jewelBoard.GetRowCount(); jjj++)
	    {
	    	Bejeweled.Jewel jewel = jewelBoard.GetJewel(iii,jjj);
	    	guiObjects.Add(jewel);
	    }
      }
      	
      for(int jjj = jewelBoard.GetRowCount(); jjj >= 0; jjj--)
      {
	  	for(int iii = 0; iii <= jewelBoard.GetColCount(); iii++)
	  	{
	  		Bejeweled.Jewel jewel = jewelBoard.GetJewel(iii, jjj);
		   	if(!isLeaving)
		   	{
		      jewel.Spawn(iii,jjj);
            }
	  	}
		yield return new WaitForSeconds(0.05f);
	  }
	  
	}
	
	/// <summary>
	/// Calls Scale toward a zero size on every jewel, one row every 0.01 s, then waits 0.2 s before
	/// finishing. While isLeaving is set, OnGUI keeps drawing the jewels whatever the hacker state
	/// is.
	/// </summary>
	public IEnumerator OnLeave()
	{
		
		isLeaving = true;
		double duration = 0.2;
      	for(int jjj = jewelBoard.GetRowCount(); jjj >= 0; jjj--)
      	{
	  		for(int iii = 0; iii <= jewelBoard.GetColCount(); iii++)
	  		{
    		  Bejeweled.Jewel jewel = jewelBoard.GetJewel(jjj,iii);
    		  jewel.Scale(0,jewelSize + 4,jewelSize + 4,0,0);
	  		}
	  		yield return new WaitForSeconds(0.01f);
	 	 }
		isLeaving = false;
		yield return new WaitForSeconds((float)duration);
	}
	
	/// <summary>
	/// Shifts every jewel from its current position to y = -100, above the top of the GUI area,
	/// over 0.2 s. All rows are started in the same frame.
	/// </summary>
	public IEnumerator OnKicked()
	{
		isLeaving = true;

      	for(int jjj = jewelBoard.GetRowCount(); jjj >= 0; jjj--)
      	{
	  		for(int iii = 0; iii <= jewelBoard.GetColCount(); iii++)
	  		{
    		  Bejeweled.Jewel jewel = jewelBoard.GetJewel(jjj,iii);
    		  jewel.Shift(0.2, jewel.GetPosX(),jewel.GetPosY(), jewel.GetPosX(),-100);
	  		}
	 	 }
		isLeaving = false;
		yield return new WaitForSeconds(0.05f);
		
	}

	public override void OnGUI () {
		// Scales drawing laid out at the native resolution onto the current screen size.
		GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), 
                                   Quaternion.identity, 
                                   new Vector3(Screen.width / GUIGlobals.nativeHorizontalResolution, 
                                               Screen.height / GUIGlobals.nativeVerticalResolution, 
                                               1));	
		                                   
	    GUI.depth = 1 + playerScript.baseDepth;
		
		HackerStateEnum hackerState = playerScript.GetState();
		// The blink timer advances only on Repaint, because OnGUI runs once per GUI event and can
		// run several times in a frame.
		if (Event.current.type == EventType.Repaint)
			UpdateBlink();
		
		for(int iii = 0; iii <= jewelBoard.GetColCount(); iii++)
		{
			for(int jjj = 0; jjj <= jewelBoard.GetRowCount(); jjj++)
			{
				// Nothing is drawn while the player is Leveling.
				if (hackerState == HackerStateEnum.Leveling)
					continue;
                
				if (playerScript.GetBejeweledEnabled()) 
				{
    				Bejeweled.Jewel jewel = jewelBoard.GetJewel(iii, jjj);
    				Rect jewelrect = new Rect(jewel.GetPosX(), jewel.GetPosY(), jewel.GetWidth(),jewel.GetHeight());
    				Texture2D tetureImage = jewelImages[(int)jewel.GetJewelType()]; 

					
					// Jewels are drawn and clickable only in these states or during a leave
					// animation.
					if(playerScript.GetState() == HackerStateEnum.ActiveWithClient ||
					   playerScript.GetState() == HackerStateEnum.HFighting || 
				       playerScript.GetState() == HackerStateEnum.UnderFire || 
					   playerScript.GetState() == HackerStateEnum.LockedIn || 
					   playerScript.GetState() == HackerStateEnum.LockedIn || 
					   isLeaving)
					{
	   				     if (GUI.Button(jewelrect, tetureImage, defaultGuiStyle))
   						 {
    						JewelClickHandler(iii,jjj);
    					 } 					
						
    					// The key glow extends 10 pixels beyond the jewel on each side. It shows
    					// only during the on half of the blink and while the HackerGui lock blink
    					// flag is set.
    					if (jewel.GetIsKey() && _blinkOnOff && _gui._lockBlink)
    					{                        
    						Rect jewelGlowrect = new Rect(jewelrect.x-10,jewelrect.y-10,jewelrect.width+20,jewelrect.height+20);
    						GUI.Label(jewelGlowrect, jewelLockImage, defaultGuiStyle);
    					}

    					
    					// The highlight position comes from the selected grid cell; with (-2, -2)
    					// it lands two cells left of and above the board origin.
    					Rect pickedJewelRect = new Rect(boardPosX + pickedJewelLocation.x * jewelSize,
    						boardPosY + pickedJewelLocation.y * jewelSize,
    						jewelSize,
    						jewelSize);
    					GUI.Label(pickedJewelRect, highlightImage);
    				
    				}
				}

			}
		}
	}
	
	/// <summary>
	/// Keeps the remainder after each toggle, so the phase does not drift. For example, with
	/// _blinkFrequency 0.5, a timer of 0.52 becomes 0.02.
	/// </summary>
	void UpdateBlink()
	{
		_blinkTimer += Time.deltaTime;
		
		if (_blinkTimer > _blinkFrequency)
		{
			_blinkTimer -= _blinkFrequency;
			ToggleBlink();
		}
		
	}
	
	void ToggleBlink()
	{
		if (_blinkOnOff == true)
		{
			_blinkOnOff = false; 
		}
		else
		{
			_blinkOnOff = true;
		}
	}

	private void ShuffleJewelBoard()
	{
		for(int iii = 0; iii <= jewelBoard.GetColCount(); iii++)
		{
			for(int jjj = 0; jjj <= jewelBoard.GetRowCount(); jjj++)
			{
				// Random.Range with int arguments excludes the upper bound, so over n JewelType
				// names this deals type values 0 to n - 2; with 7 names that is 0 to 5.
				JewelType newType = (JewelType)UnityEngine.Random.Range(0,System.Enum.GetNames(typeof(JewelType)).Length-1);
                jewelBoard.SetJewel(iii,jjj,new Bejeweled.Jewel(newType, this));
			}
		}		
	}
	
	/// <summary>
	/// Finds runs in both directions with one scanning routine. GetVerticalMatches scans along the
	/// second index, so running it on a transposed copy (cell [i,j] taken from [j,i]) finds runs
	/// along the first index. The copy holds the same Jewel instances, so matches refer to live
	/// jewels. Results are copied into a new list because each board clears and reuses its own
	/// matchList on its next scan.
	/// </summary>
	private List<List<Bejeweled.Jewel>> GetMatchList()
	{
		Bejeweled.JewelBoard tempJewelBoard = new Bejeweled.JewelBoard(boardSize);
		
		for(int iii = 0; iii <= tempJewelBoard.GetColCount(); iii++)
		{
			for(int jjj = 0; jjj <= tempJewelBoard.GetRowCount(); jjj++)
			{
				tempJewelBoard.SetJewel(iii, jjj, jewelBoard.GetJewel(jjj, iii));
			}
		}
		
		List<List<Bejeweled.Jewel>> horizontalMatches = tempJewelBoard.GetVerticalMatches();	
		List<List<Bejeweled.Jewel>> verticalMatches = jewelBoard.GetVerticalMatches();
		
		
		List<List<Bejeweled.Jewel>> totalMatches = new List<List<Bejeweled.Jewel>>(horizontalMatches.Count + verticalMatches.Count);
		totalMatches.AddRange(horizontalMatches);
		totalMatches.AddRange(verticalMatches);
		return totalMatches; 
	} 

	/// <summary>
	/// Reports each run to the player script with its length and the type of its first jewel, then
	/// starts the clear-and-refill animation.
	/// </summary>
	private void DealMatches()
	{

		List<List<Bejeweled.Jewel>> matchList = GetMatchList();
		foreach(List<Bejeweled.Jewel> match in matchList)
		{
			lastDestroyedJewelPosX = match[0].GetPosX();
			lastDestroyedJewelPosY = match[0].GetPosY();
			playerScript.OnJewelDestroyed(match.Count, match[0].GetJewelType());			
		}
		
		StartCoroutine(CleanBoard(matchList));
	}

	/// <summary>
	/// Clearing isBoardComplete first stops OnShiftFinished from starting another match pass and
	/// turns swap clicks into plain selection. Each matched jewel shrinks toward its cell centre,
	/// moving by half a jewel, over 0.1 s; a key jewel in a run loses its key status and calls
	/// BreakOut. After the wait, the cells become Null and are moved back by half a jewel at once,
	/// so the refill positions line up.
	/// </summary>
	private IEnumerator CleanBoard(List<List<Bejeweled.Jewel>> _matchList)
	{
		isBoardComplete = false;
		double duration = 0.1;
		foreach(List<Bejeweled.Jewel> match in _matchList)
		{
		   foreach(Bejeweled.Jewel j in match)
		   {
				if (j.GetIsKey())
				{
					j.RemoveAsKey();
					playerScript.BreakOut();
				}
				j.Scale(duration, j.GetWidth(), j.GetHeight(), 0,0);
				j.Shift(duration,j.GetPosX(),j.GetPosY(),j.GetPosX()+jewelSize/2,j.GetPosY()+jewelSize/2);
		   }
		}
		yield return new WaitForSeconds((float)duration);
		
		foreach(List<Bejeweled.Jewel> match in _matchList)
		{
		   foreach(Bejeweled.Jewel j in match)
		   {
		   	j.SetJewelType(JewelType.Null);
		   	j.Shift(0,j.GetPosX(),j.GetPosY(),j.GetPosX()-jewelSize/2,j.GetPosY()-jewelSize/2);
		   }
		}
		
		yield return StartCoroutine(RefillBoard());
		
		isBoardComplete = true;
		
	}
				
	/// <summary>
	/// Works from the bottom row up. For each Null cell, it looks upward for the nearest non-Null
	/// jewel in the same column, takes its type and clears that source cell, which is filled in
	/// turn when the scan reaches its row. If every cell above is Null, a random type falls in from
	/// one cell above. Example: with rows 3 to 5 Null and row 2 red, row 5 takes red and row 2
	/// becomes Null, then row 4 searches rows 3 to 0. Jewel objects stay in their cells; only types
	/// move, and the shift animates the fall from the source's pixel y.
	/// </summary>
	private IEnumerator RefillBoard()
	{					

		double fallspeed = 0.1;
		for(int jjj = jewelBoard.GetRowCount(); jjj >= 0; jjj--)
		{
			for(int iii = 0; iii <= jewelBoard.GetColCount(); iii++)
			{
		   	    Bejeweled.Jewel focusJewel = jewelBoard.GetJewel(iii, jjj);
		
				if(focusJewel.GetJewelType() == JewelType.Null)
				{
					int fallStartPosX = boardPosX + iii * jewelSize;
					int fallStartPosY = 0;			
					int fallEndPosY = boardPosY + jjj * jewelSize;

					JewelType newType = JewelType.Null;
					for(int kkk = jjj; kkk >= 0; kkk--)			
					{
						// For the top row (jjj 0), the search reaches this branch immediately.
						if (kkk == 0)
						{
							fallStartPosY = focusJewel.GetPosY()-jewelSize;
							newType = (JewelType)UnityEngine.Random.Range(0,
								System.Enum.GetNames(typeof(JewelType)).Length-1);
						}
						else
						{
		   	    			Bejeweled.Jewel sourceJewel = jewelBoard.GetJewel(iii, kkk-1);
    						if(sourceJewel.GetJewelType() != JewelType.Null)
    						{
								fallStartPosY = sourceJewel.GetPosY();
								newType = sourceJewel.GetJewelType();
    							sourceJewel.SetJewelType(JewelType.Null);
    							break;
    						}
						}
					}
				
					focusJewel.SetJewelType(newType);
					focusJewel.Shift(fallspeed, fallStartPosX, fallStartPosY, fallStartPosX, fallEndPosY);
		   	    	focusJewel.Scale(0,0,0,jewelSize,jewelSize);

				}
			}
			// A zero wait still yields, so each row's drops start a frame apart.
			yield return new WaitForSeconds(0.00f);
		}
		
	}
  
    /// <summary>
    /// Swaps the two cells in the grid and keeps the swap only if the whole board then has a run;
    /// otherwise it is undone with no animation. Pixel starts come from grid positions: column 2
    /// with jewelSize 64 and boardPosX 100 gives x 228. When both shifts finish, OnShiftFinished
    /// runs the match pass.
    /// </summary>
    public void SwitchJewels(int src_col, int src_row, 
	                         int dst_col, int dst_row)
	{
		double duration = 0.1;				
		Bejeweled.Jewel src_jewel = jewelBoard.GetJewel(src_col,src_row); 
		Bejeweled.Jewel dst_jewel = jewelBoard.GetJewel(dst_col,dst_row);
		int src_startX = src_col * jewelSize + boardPosX;
		int src_startY = src_row * jewelSize + boardPosY;
		int dst_startX = dst_col * jewelSize + boardPosX;
		int dst_startY = dst_row * jewelSize + boardPosY;
		
		jewelBoard.SetJewel(src_col,src_row,dst_jewel);
		jewelBoard.SetJewel(dst_col,dst_row,src_jewel);
		
		if(GetMatchList().Count == 0)
		{
			jewelBoard.SetJewel(src_col,src_row,src_jewel);
			jewelBoard.SetJewel(dst_col,dst_row,dst_jewel);	
		}
		else
		{	
			src_jewel.Shift(duration, src_startX, src_startY, dst_startX, dst_startY);
			dst_jewel.Shift(duration, dst_startX, dst_startY, src_startX, src_startY);	
		}
	}
	
	/// <summary>
	/// A click on the selected cell deselects it. A click on an orthogonal neighbour swaps the two
	/// when the board is settled, and only moves the selection while the board is busy. Any other
	/// click, including a diagonal neighbour, selects the clicked cell. While frozen, every click
	/// just clears the selection.
	/// </summary>
	public void JewelClickHandler(int clicked_col, int clicked_row)
	{
		if(isBoardFrozen)
		{
			pickedJewelLocation.x = -2;
			pickedJewelLocation.y = -2;
			return;			
		}
		
		if((clicked_col == pickedJewelLocation.x && clicked_row == pickedJewelLocation.y))
		{
			pickedJewelLocation.x = -2;
			pickedJewelLocation.y = -2;			
		}
		else if((clicked_col == pickedJewelLocation.x 
			&& 
			(clicked_row == pickedJewelLocation.y + 1 || 
			 clicked_row == pickedJewelLocation.y - 1))
			||
			(clicked_row == pickedJewelLocation.y 
			&& 
			(clicked_col == pickedJewelLocation.x + 1 || 
			 clicked_col == pickedJewelLocation.x - 1)))
		{				
			   if (isBoardComplete)
			   {
				   SwitchJewels(pickedJewelLocation.x, pickedJewelLocation.y, clicked_col, clicked_row);	
				   pickedJewelLocation.x = -2;
				   pickedJewelLocation.y = -2;
			   }
			   else
			   {
				   pickedJewelLocation.x = clicked_col;
				   pickedJewelLocation.y = clicked_row;			
			   }
		}
		else
		{
			pickedJewelLocation.x = clicked_col;
			pickedJewelLocation.y = clicked_row;			
		}
		
	}

    public void SetAKey()
    {
        // Random.Range(int, int) excludes the upper bound, so both indices lie in 0 to boardSize -
        // 1.
        jewelBoard.SetKey(UnityEngine.Random.Range(0, boardSize), UnityEngine.Random.Range(0, boardSize));
    }

    public void RemoveKey()
    {
        jewelBoard.RemoveKey();
    }
	// =========== Grid Classes ==============
	private class JewelBoard
	{
		/// <summary>
		/// Square grid indexed [column, row]. GetColCount and GetRowCount return upper bounds (size
		/// - 1), so callers loop with &lt;=.
		/// </summary>
		private Jewel[,] jewelArray;
		/// <summary>
		/// Reused by every GetVerticalMatches call, so a returned list is overwritten by the next
		/// scan on the same board.
		/// </summary>
		private List<List<Jewel>> matchList; 
        
		public JewelBoard(int _size)
		{
			jewelArray = new Jewel[_size,_size];
			matchList = new List<List<Jewel>>();
		}
		
		/// <summary>
		/// For each column, counts runs of equal type along the row index and records runs of three
		/// or more. A run is flushed when the type changes, covering the previous matchCount cells,
		/// or at the last row, where it also includes the current cell. Example: A, A, A, B in rows
		/// 0 to 3 reaches row 3 with matchCount 3 and adds rows 0, 1 and 2.
		/// </summary>
		public List<List<Bejeweled.Jewel>> GetVerticalMatches()
		{
			matchList.Clear();
		
		  	for(int iii = 0; iii <= jewelArray.GetUpperBound(0); iii++)
		  	{
				JewelType lastType = JewelType.Null;
				int matchCount = 1;
				for(int jjj = 0; jjj <= jewelArray.GetUpperBound(1); jjj++)
				{
					JewelType jewelType = jewelArray[iii,jjj].GetJewelType();
					if(jewelType == lastType)
					{
						matchCount++;
						if(jjj == jewelArray.GetUpperBound(1) && matchCount >= 3)
						{
							List<Jewel> match = new List<Jewel>();
							for(int kkk = matchCount; kkk > 0; kkk--)
							{
								match.Add(jewelArray[iii, jjj - kkk+1]);
							}
							matchList.Add(match);
						}
						
					}
					else
					{
						if (matchCount >= 3)
						{
					      List<Jewel> match = new List<Jewel>();
						  for(int kkk = matchCount; kkk > 0; kkk--)
						  {
						 	 match.Add(jewelArray[iii, jjj - kkk]);
						  }
					      matchList.Add(match);
						}
						matchCount = 1;
					}
					lastType = jewelType;
				}
			}
		  
			return matchList;
		}
		
		public int GetColCount()
		{
		  return jewelArray.GetUpperBound(0);
		}
		
		public int GetRowCount()
		{
		  return jewelArray.GetUpperBound(1);
		}

		public void SetJewel(int _col, int _row, Jewel _jewel)
		{
			jewelArray[_col,_row] = _jewel;
		}
		
		public Jewel GetJewel(int _col, int _row)
		{
			return jewelArray[_col,_row];
		}

        public void SetKey(int x, int y)
        {
            jewelArray[x, y].SetAsKey();
        }

        /// <summary>
        /// Clears only the first key found, scanning column by column.
        /// </summary>
        public void RemoveKey()
        {
            for(int i = 0; i <= GetColCount(); i++)
            {
                for(int j = 0; j <= GetRowCount(); j++)
                {
                    if (jewelArray[i, j].GetIsKey())
                    {
                        jewelArray[i, j].RemoveAsKey();
                        return;
                    }
                }
            }
        }

	}
	
	private class Jewel : GuiObject
	{
		/// <summary>
		/// A new jewel sits at (-100, -100) at jewel size until Spawn or a refill moves it.
		/// </summary>
		public Jewel(JewelType _type, Bejeweled _bejeweled) : base("Jewel", -100,-100,_bejeweled.jewelSize,_bejeweled.jewelSize) 
		{
			type = _type;
			bejeweled = _bejeweled;
            isKey = false;
		}
		
		/// <summary>
		/// Sets full size at once, then drops the jewel from 400 pixels above its cell over 0.2 s.
		/// </summary>
		public void Spawn(int col, int row)
		{
			double duration = 0.2;
			int driftDist = 400; 

		    int startX = bejeweled.boardPosX + col *  bejeweled.jewelSize;
		    int startY = bejeweled.boardPosY + row *  bejeweled.jewelSize;	     
		    
		    state = GuiState.Normal;
		    Scale(0,bejeweled.jewelSize,bejeweled.jewelSize,bejeweled.jewelSize,bejeweled.jewelSize);
 	        Shift (duration, startX, startY-driftDist, startX, startY);			
		}
		
		public JewelType GetJewelType()
		{		
		    return type;	
		}
		
		public void SetJewelType(JewelType _type)
		{
			type = _type;
		}

        public void SetAsKey()
        {
            isKey = true;
        }

        public bool GetIsKey()
        {
            return isKey;
        }

        public void RemoveAsKey()
        {
            isKey = false;
        }

		public override void OnShiftStart()
		{
	 	  bejeweled.movingJewelCount++;
		}
		
		/// <summary>
		/// A shift that ends while the board is complete starts DealMatches; this is how swaps,
		/// spawns and refill drops lead to match passes, including cascades.
		/// </summary>
		public override void OnShiftFinished()
		{
		  bejeweled.movingJewelCount--;
		
		  if(bejeweled.isBoardComplete)
		  {	
		   bejeweled.DealMatches();
		  }
		}

		private JewelType type;
		private Bejeweled bejeweled;
        private bool isKey;
	}

}
