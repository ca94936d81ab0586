// The colours of the hacker's jewels. Bejeweled draws jewelImages[(int)type] and picks random colours
// from all members but the last, so Null (an emptied cell) must stay last.
// Orange, Green and Purple runs give soldier, pilot and hacker items (NetworkPuzzlePlayerScript).
public enum JewelType
{
	Red,
	Orange,
	Yellow,
	Green,
	Blue,
	Purple,
	White,
	Null
}
