// The kind of player chosen in the lobby: soldier (FPS), pilot (Racer) or hacker (Puzzle).
// The three playable modes are 0..2 (GUIGameModeSelect loops over them); None is outside.
public enum GameMode
{
	FPS = 0,
	Racer = 1,
	Puzzle = 2,
	None
}
