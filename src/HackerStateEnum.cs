// The hacker's states; each but the two extra names has a HackerState class (see NetworkPuzzlePlayerScript.RPCSetState).
// LoggedIn and ActiveWithClient are other names of Harvesting: logged into a node and playing the board.
public enum HackerStateEnum
{
	LoggedOut,
	Booted,
	Harvesting,
	Leveling,
	LockedIn,
	UnderFire,
	HFighting,
	LoggedIn = Harvesting,
	ActiveWithClient = Harvesting
}
