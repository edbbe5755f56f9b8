/*
 * Reads the dot skins once from a tab-separated text resource and caches the list for later calls.
 * Lines with fewer than six fields are skipped. Numbers are parsed with the invariant culture, so
 * a decimal point reads the same on every system locale.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class DotSkinInfo
{
	public int skinCode;
	public bool acceptTrail;
	public Color trailColor;
	public float trailWidth;
}

/// <summary>
/// The dot skins from Res.DATA_DOTSKINS, a line each: skinCode, acceptTrail, trail r g b, trail width.
/// </summary>
public static class DotSkins
{
	static List<DotSkinInfo> infos;

	public static List<DotSkinInfo> DotSkinInfos {
		get {
			if (infos == null) {
				infos = new List<DotSkinInfo> ();
				foreach (string line in Resources.Load<TextAsset> (Res.DATA_DOTSKINS).text.Split ('\n')) {
					string[] p = line.Split ('\t');
					if (p.Length < 6) {
						continue;
					}
					DotSkinInfo info = new DotSkinInfo ();
					info.skinCode = int.Parse (p [0]);
					info.acceptTrail = bool.Parse (p [1]);
					info.trailColor = new Color (ParseFloat (p [2]), ParseFloat (p [3]), ParseFloat (p [4]));
					info.trailWidth = ParseFloat (p [5]);
					infos.Add (info);
				}
			}
			return infos;
		}
	}

	static float ParseFloat(string s)
	{
		return float.Parse (s, CultureInfo.InvariantCulture);
	}
}
