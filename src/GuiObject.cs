/*
 * Base for an on-screen widget with an integer rectangle that can slide and resize over time and
 * that raises mouse and animation callbacks. Each frame, Update first advances two GuiInterval
 * animators. These write straight into the shared position and dimension pairs. Update then
 * hit-tests the mouse against the new rectangle, fires edge events and derives Normal, Hovered or
 * Pressed.
 */
using UnityEngine;

public abstract class GuiObject 
{
	public string name;
	protected GuiState state;

	private bool isMouseOver;
	private bool isMouseDown;
	private bool isShifting;
	private bool isScaling;

	/// <summary>
	/// Steps one IntPair from a start value to an end value over a set time, writing each result
	/// into the control pair it was built with, so the owner sees the change without copying.
	/// </summary>
	private class GuiInterval
	{
		private enum LerpType
		{
			Linear,
			SlowStart,
			FastStart,
		}

		private bool isFinished = false;
		private double totalTime;
		private double currentTime;
		
		private IntPair startValue;
		private IntPair endValue;
		private IntPair controlValue;
		
		public GuiInterval(IntPair v_control)
		{
			controlValue = v_control;
		}
		
		public void Reset(double t_total, IntPair v_start, IntPair v_end)
		{
			totalTime = t_total;
			startValue = v_start;
			endValue = v_end;
			currentTime = 0;
			isFinished = false;
		}

		// Return whether the interval has expired.
		// delta_t is the execution time of one frame.
		public bool LinearLerp(double delta_t)
		{
			currentTime += delta_t;
			
			// Once finished, every later call stays finished and returns true, so callers need
			// their own flag to fire a one-time event.
			if (currentTime >= totalTime)
			{
				currentTime = totalTime;
				isFinished = true;
				
				controlValue.x = endValue.x;
				controlValue.y = endValue.y;
			}
			else
			{
				double lerp = currentTime / totalTime;
				
				// The result is truncated toward zero: with start (0,0), end (100,50) and total
				// 2s, after 0.5s lerp is 0.25 and the pair becomes (25,12).
				controlValue.x = startValue.x + (int)((endValue.x - startValue.x) * lerp);
				controlValue.y = startValue.y + (int)((endValue.y - startValue.y) * lerp);
			}
			
			return isFinished;
		}
	}

	private IntPair position;
	private IntPair dimension;

	private GuiInterval posInterval;
	private GuiInterval dimInterval;

	public GuiObject(string _name, int pos_x, int pos_y, int size_w, int size_h)
	{
		name = _name;
		
		position = new IntPair(pos_x, pos_y);
		dimension = new IntPair(size_w, size_h);

		isMouseOver = false;
		isMouseDown = false;
		isShifting = false;
		isScaling = false;

		state = GuiState.Normal;

		posInterval = new GuiInterval(position);
		dimInterval = new GuiInterval(dimension);

		// A zero length with the pair itself as both start and end makes the first Update finish
		// at once without moving anything.
		posInterval.Reset(0.0, position, position);
		dimInterval.Reset(0.0, dimension, dimension);
	}

	public void Shift(double t_length, int start_x, int start_y, int destination_x, int destination_y)
	{
		isShifting = true;

		IntPair start = new IntPair(start_x, start_y);
		IntPair destination = new IntPair(destination_x, destination_y);

		posInterval.Reset(t_length, start, destination);

		OnShiftStart();
	}

	public void Scale(double t_length, int start_w, int start_h, int target_w, int target_h)
	{
		isScaling = true;

		IntPair start = new IntPair(start_w, start_h);
		IntPair target = new IntPair(target_w, target_h);

		dimInterval.Reset(t_length, start, target);

		OnScaleStart();
	}

	public GuiState Update(int mouse_x, int mouse_y, bool mouse_down, double t_since_lastdraw)
	{
		if (state == GuiState.Invisible)
		{
			return state;
		}

		// isShifting makes OnShiftFinished fire once per Shift call instead of every frame after
		// the interval ends; while Invisible, the timers do not advance, so animations pause.
		if (posInterval.LinearLerp(t_since_lastdraw) && isShifting)
		{
			isShifting = false;
			OnShiftFinished();
		}

		if (dimInterval.LinearLerp(t_since_lastdraw) && isScaling)
		{
			isScaling = false;
			OnScaleFinished();
		}

		// Handle state update
		if (mouse_x > position.x && mouse_x < position.x + dimension.x
		    && mouse_y > position.y && mouse_y < position.y + dimension.y)
		{
			// mouse on me
			if (!isMouseOver)
			{
				// The bounds test above is strict: with x 10 and width 20, only x 11 to 29 counts
				// as inside.
				isMouseOver = true;
				OnMouseEnter();
			}
		}
		else
		{
			// Not on me
			if (isMouseOver)
			{
				isMouseOver = false;
				OnMouseLeave();
				// Leaving while pressed ends the press too, so OnMouseLeave is followed by
				// OnMouseUp.
				if (isMouseDown)
				{
					isMouseDown = false;
					OnMouseUp();
				}
			}
		}

		if (isMouseOver)
		{
			if (mouse_down)
			{
				// Mouse pressed
				if (!isMouseDown)
				{
					// A button already held when the pointer enters also counts as a new press
					// here.
					isMouseDown = true;
					OnMouseDown();
				}
			}
			else
			{
					// Mouse released
					if (isMouseDown)
					{
						isMouseDown = false;
						OnMouseUp();
				}
			}
		}

		// Update state 
		if (state != GuiState.Invisible && state != GuiState.Disabled)
		{
			// This method never changes the Disabled and Invisible states; only code that sets
			// state can leave them.
			if (isMouseOver)
			{
				if (isMouseDown)
				{
					state = GuiState.Pressed;
				}
				else
				{
					state = GuiState.Hovered;
				}
			}
			else
			{
				state = GuiState.Normal;
			}
		}
		return state;
	}

	public int GetPosX()
	{
		return position.x;
	}

	public int GetPosY()
	{
		return position.y;
	}

	public int GetWidth()
	{
		return dimension.x;
	}

	public int GetHeight()
	{
		return dimension.y;
	}

	public virtual void OnMouseEnter() {}
	public virtual void OnMouseLeave() {}
	public virtual void OnMouseDown() {}
	public virtual void OnMouseUp() {}
	public virtual void OnShiftStart() {}
	public virtual void OnShiftFinished() {}
	public virtual void OnScaleStart() {}
	public virtual void OnScaleFinished() {}
}
