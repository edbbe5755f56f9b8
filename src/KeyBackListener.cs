using System;
using UnityEngine;

/// <summary>
/// Raises onBackKeyEvent on the back key (Escape).
/// </summary>
public class KeyBackListener : MonoBehaviour
{
	public event Action onBackKeyEvent;

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape) && onBackKeyEvent != null) {
			onBackKeyEvent ();
		}
	}
}
