/*
 * Base class for one state of a hacker player's behaviour. Each state keeps the player script
 * passed to its constructor. Subclasses handle timer ticks, being shot, jewel destruction, hacker
 * fights, UI clicks and progress updates, and report their HackerStateEnum.
 */
using UnityEngine;
 
public abstract class HackerState
{
       protected NetworkPuzzlePlayerScript playerScript; 
	
	   public HackerState(NetworkPuzzlePlayerScript _playerScript)
       {
             playerScript = _playerScript;
       }

       public abstract void OnTimerTick();
	   public abstract bool OnBeingShot (float _damage, NetworkPlayer damageDealer);
	   public abstract void OnJewelDestroyed(int _count, JewelType _type);
	   public abstract void OnReceivedHFight(string _challengerName);
	   public abstract void OnReceivedHFightWin();
	   public abstract void OnReceivedHFightLose();
	   public abstract void OnMainButtonClicked();
	   public abstract void OnNodeLegendClicked(GameObject _hackerNode);
	   public abstract void OnProgressBarUpdated();
	   public abstract HackerStateEnum GetState();
}
