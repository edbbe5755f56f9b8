using UnityEngine;

/// <summary>
/// A particle effect; the types match the Res.GAME_PS_* prefabs.
/// </summary>
public class PSWidget : MonoBehaviour
{
	public enum PSType { SQUARE, CIRCLE, TRIANGLE, PENTAGON, PROPS }
}
