using UnityEngine;

public class SwipeManager : MonoBehaviour {

	public delegate void SwipeDetected(Swipe direction, Vector2 swipeVelocity);
	public static event SwipeDetected OnSwipeDetected;

	// Moves shorter than this are taps, not swipes.
	public float minSwipeLength = 50f;

	Vector2 startPosition;
	float startTime;

	static readonly Vector2[] directions = {
		CardinalDirection.Up, CardinalDirection.Down, CardinalDirection.Left, CardinalDirection.Right,
		CardinalDirection.UpLeft, CardinalDirection.UpRight, CardinalDirection.DownLeft, CardinalDirection.DownRight
	};
	static readonly Swipe[] swipes = {
		Swipe.Up, Swipe.Down, Swipe.Left, Swipe.Right, Swipe.UpLeft, Swipe.UpRight, Swipe.DownLeft, Swipe.DownRight
	};

	void Update () {

		if (Input.touchCount == 0) {
			return;
		}

		Touch touch = Input.GetTouch (0);

		if (touch.phase == TouchPhase.Began) {
			startPosition = touch.position;
			startTime = Time.time;
		} else if (touch.phase == TouchPhase.Ended) {

			Vector2 swipe = touch.position - startPosition;

			// No event for a tap.
			if (swipe.magnitude < minSwipeLength) {
				return;
			}

			// The nearest of the eight directions, compared as unit vectors since the diagonals are
			// longer than 1.
			int nearest = 0;
			for (int i = 1; i < directions.Length; i++) {
				if (Vector2.Dot (swipe.normalized, directions [i].normalized) > Vector2.Dot (swipe.normalized, directions [nearest].normalized)) {
					nearest = i;
				}
			}

			if (OnSwipeDetected != null) {
				OnSwipeDetected (swipes [nearest], swipe / (Time.time - startTime));
			}
		}
	}
}
