/// <summary>
/// Cardinal members hold angles in degrees from Right; diagonals use small codes instead,
/// and None is -1 so that it differs from Right.
/// </summary>
public enum Swipe
{
	None = -1,
	Up = 90,
	Down = 270,
	Left = 180,
	Right = 0,
	UpLeft = 1,
	UpRight = 2,
	DownLeft = 3,
	DownRight = 4
}
