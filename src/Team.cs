// The side a player, hacker node, turret or generator belongs to. Sent over RPCs as its int value.
public enum Team
{
	None,
	Red,
	Blue,
	Neutral
}
