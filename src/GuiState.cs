// State of a GuiObject: how it is drawn and whether it takes input.
public enum GuiState
{
	Normal,
	Hovered,
	Pressed,
	Disabled,
	Invisible
}
