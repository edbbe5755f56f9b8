using UnityEngine;

/// <summary>
/// The bottom line: a flying dot that passes below it goes back to the top.
/// </summary>
public class BottomWidget : MonoBehaviour
{
	public float bottomOffset = 100f;
	internal Vector2 mPos;

	public void UpdatePosition(Vector3 pos)
	{
		transform.localPosition = pos;
		mPos = pos;
	}
}
