/*
 * Fixed direction vectors in 2D, with y growing upward; each diagonal combines both axes, so its
 * length is about 1.41 rather than 1.
 */
using UnityEngine;

class CardinalDirection
{
	public static readonly Vector2 Up = new Vector2(0f, 1f);
	public static readonly Vector2 Down = new Vector2(0f, -1f);
	public static readonly Vector2 Right = new Vector2(1f, 0f);
	public static readonly Vector2 Left = new Vector2(-1f, 0f);
	public static readonly Vector2 UpRight = new Vector2(1f, 1f);
	public static readonly Vector2 UpLeft = new Vector2(-1f, 1f);
	public static readonly Vector2 DownRight = new Vector2(1f, -1f);
	public static readonly Vector2 DownLeft = new Vector2(-1f, -1f);
}
