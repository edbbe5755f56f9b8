// Stand-in for the ad and native-call SDK (com.vector). No ad is ever ready unless a test says so;
// every other call is only logged, and only a test fires the callbacks.
using System;
using UnityEngine;

namespace com.vector
{
	public class AdData
	{
		public int startVideoBalls = 5;
		public int gameVideoBalls = 5;
		public int gameBallsTimes = 2;
		public bool gameAv = true;
		public float countGameVideo = 60f;
		public int adOtherGames = 0;
		public bool busyAd = false;
	}

	public class VectorAds : MonoBehaviour
	{
		const int CHECK_NGS_READY = 104;
		const int CHECK_AV_READY = 106;
		internal static bool adReady;
		public AdData adData = new AdData();
		public Action<int, string> mCallBack;

		public static string invokeAds(int type, string param)
		{
			if (type == CHECK_NGS_READY || type == CHECK_AV_READY) return adReady ? "true" : "false";
			Debug.Log("ads: " + type + " " + param);
			return string.Empty;
		}

		public void SwitchBanner(bool isBanner) { Debug.Log("ads: banner " + isBanner); }
		public void ResetNgsCount() { Debug.Log("ads: reset ngs count"); }
		public void ShowNGS(bool isForce) { Debug.Log("ads: show ngs " + isForce); }
	}

	public class VectorNative : MonoBehaviour
	{
		public Action<int, string> mCallBack;

		public static string invokeNative(int type, string param)
		{
			Debug.Log("native: " + type + " " + param);
			return string.Empty;
		}
	}
}
