using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The launch point at the top: the ready dots, the dots back from the current shot, and the aim line.
/// </summary>
public class TopWidget : MonoBehaviour
{
	public float topOffset = 150f;
	[Tooltip("瞄准线")]
	public GameObject lineGo;
	internal Vector2 mPos;
	internal bool isShot;
	internal float angle = -90f;
	internal List<Transform> dotsDownList = new List<Transform>();
	internal List<Transform> dotsSecPrepareList = new List<Transform>();

	public void UpdatePosition(Vector3 pos)
	{
		transform.localPosition = pos;
		mPos = pos;
	}

	public void UpdateLen(float len)
	{
		lineGo.transform.localScale = new Vector3 (1f, len, 1f);
	}

	public void InsertPrepareDots(DotWidget dot)
	{
		dot.SwitchShooter (true, false);
		(isShot ? dotsSecPrepareList : dotsDownList).Add (dot.transform);
	}

	public void SwitchEmiter(bool isShow)
	{
		lineGo.SetActive (isShow);
	}

	public void UpdateEmiter(float angle, float y)
	{
		this.angle = angle;
		lineGo.transform.localEulerAngles = new Vector3 (0f, 0f, angle + 90f);
	}

	public void ShotDot(float force)
	{
		isShot = true;
		StartCoroutine (Shot (new Vector2 (Mathf.Cos (angle * Mathf.Deg2Rad), Mathf.Sin (angle * Mathf.Deg2Rad)) * force));
	}

	// Each ready dot leaves the launch point in turn, a tenth of a second apart.
	IEnumerator Shot(Vector2 velocity)
	{
		while (dotsDownList.Count > 0) {
			DotWidget dot = dotsDownList [0].GetComponent<DotWidget> ();
			dotsDownList.RemoveAt (0);
			dot.transform.localPosition = mPos;
			dot.SwitchShooter (false, false);
			dot.Force (velocity, true);
			yield return new WaitForSeconds (0.1f);
		}
	}

	public void SwitchPrepare()
	{
		dotsDownList = dotsSecPrepareList;
		dotsSecPrepareList = new List<Transform> ();
		isShot = false;
	}
}
