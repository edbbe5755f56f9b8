using System.IO;
using UnityEngine;

public static class utils
{
	/// <summary>
	/// The notch offset of an iPhone X-style screen; no other screen has one.
	/// </summary>
	public static float OffsetIphoneX()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer && (float)Screen.height / Screen.width > 2f ? 60f : 0f;
	}

	/// <summary>
	/// The angle of v from the x axis, in degrees.
	/// </summary>
	public static float xAxleVTD(Vector2 v)
	{
		return Mathf.Atan2 (v.y, v.x) * Mathf.Rad2Deg;
	}

	public static string GetWritablePath(string sub)
	{
		return Path.Combine (Application.persistentDataPath, sub);
	}
}
