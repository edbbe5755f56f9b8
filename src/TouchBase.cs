using System;
using UnityEngine;

/// <summary>
/// Reads the touch each frame and raises start, hold and end with the world point. Hold and end
/// are raised only once touchStarted is set by the tap that starts the game.
/// </summary>
public class TouchBase : MonoBehaviour
{
	internal bool touchStarted;
	public event Action<Vector3> onTouchStart;
	public event Action<Vector3> onTouchHold;
	public event Action<Vector3> onTouchEnd;

	void Update()
	{
		Vector3 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		if (Input.GetMouseButtonDown (0) && onTouchStart != null) {
			onTouchStart (pos);
		}
		if (!touchStarted) {
			return;
		}
		if (Input.GetMouseButton (0) && onTouchHold != null) {
			onTouchHold (pos);
		} else if (Input.GetMouseButtonUp (0) && onTouchEnd != null) {
			onTouchEnd (pos);
		}
	}
}
