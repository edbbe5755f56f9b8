using System;
using UnityEngine;
using com.vector;

public class UIManager : MonoBehaviour
{
	public static UIManager selfInstance;
	public Vector2 canvasSize = new Vector2 (720f, 1280f);
	public GamePanel gamePanel;
	public BasePanel resumePanel;
	public BasePanel pausePanel;
	public PassPanel passPanel;
	public SettingPanel settingPanel;
	public SkinsPanel skinsPanel;
	public HistoryPanel historyPanel;
	public BasePanel howToPlayPanel;
	public CheatPanel cheatPanel;
	internal BasePanel prePanel;
	public VectorAds VAinstance;
	public VectorNative VNinstance;
	public KeyBackListener kbl;
	internal bool noAdsThisTime;

	void Awake()
	{
		selfInstance = this;
	}

	/// <summary>
	/// Seeds Random; -1 seeds it from the clock.
	/// </summary>
	public static void UpdateRandomState(int seed)
	{
		UnityEngine.Random.InitState (seed == -1 ? (int)DateTime.Now.Ticks : seed);
	}

	// Coming back from the background shows an interstitial, unless an ad itself sent the app away.
	void OnApplicationPause(bool pauseStatus)
	{
		if (!pauseStatus) {
			if (!noAdsThisTime && !GameUser.Instance.isNoAds) {
				VAinstance.ShowNGS (false);
			}
			noAdsThisTime = false;
		}
	}
}
