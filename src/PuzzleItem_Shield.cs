/*
 * A puzzle item whose use only prints a message and applies no effect.
 */
using UnityEngine;

public class PuzzleItem_Shield : PuzzleItem {
	
	protected override void PuzzlePlayerUse (NetworkPuzzlePlayerScript puzzlePlayerScript, bool isPremium)
	{
		print("unimplemented puzzle item shield");
	}
}
