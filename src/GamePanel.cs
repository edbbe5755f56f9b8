/*
 * Runs the main play screen. On enable it resets which widgets are shown, then either restores a
 * saved run behind the resume panel or prepares a new one. It also decides whether to offer the
 * daily bonus, the start video and the in-game video. A touch or a resume calls GameStart, which
 * hides the menu widgets and starts Game.main. AddScore raises targetScore, and Update moves
 * nowScore toward it each frame while running the play clock and the ad-offer timers. The isEnd
 * flag makes button handlers return early while a panel, transition or ad is open. Rewarded ads
 * subscribe OnAdsCallback, which grants balls through ForceAddDot and unsubscribes itself.
 */
using System.Collections;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using com.vector;

public class GamePanel : BasePanel
{
	/// <summary>
	/// Command codes passed as the first argument to VectorAds.invokeAds or
	/// VectorNative.invokeNative. The two readiness checks are compared against the string "true".
	/// </summary>
	private const int CHECK_NGS_READY = 104;
	private const int PLAY_NGS = 105;
	private const int CHECK_AV_READY = 106;
	private const int PLAY_AV = 107;
	private const int SHOW_BUNDLE_AD = 109;
	private const int ADD_LOCAL_NOTIFICATION = 123;
	private const int OPEN_URL = 129;
	private const int REQUEST_LOCAL_NOTICE = 130;
	/// <summary>
	/// Callback type codes. OnAdsCallback counts a click as success whatever msg holds, but counts
	/// a show only when msg is "true".
	/// </summary>
	private const int CALLBACK_CLICK_AD = 0;
	private const int CALLBACK_SHOW_AD = 1;
	private const int CALLBACK_REQUEST_LOCAL_NOTICE = 4;

	[Tooltip("logo EN 图片")]
	public Sprite logoEN;
	[Tooltip("logo CN 图片")]
	public Sprite logoCN;
	[Tooltip("手机预制体")]
	public GameObject phoneGo;
	[Tooltip("小logo预制体")]
	public GameObject logoSmallGo;
	[Tooltip("logo预制体")]
	public GameObject logoGo;
	[Tooltip("设置按钮预制体")]
	public GameObject settingGo;
	[Tooltip("暂停按钮预制体")]
	public GameObject pauseGo;
	[Tooltip("游戏时间预制体")]
	public GameObject timeGo;
	[Tooltip("加速按钮预制体")]
	public GameObject fastGo;
	[Tooltip("每日加金币预制体")]
	public GameObject dailyGo;
	[Tooltip("开局视频预制体")]
	public GameObject startVideoGo;
	[Tooltip("其他游戏预制体")]
	public GameObject[] otherGamesGo;
	[Tooltip("游戏中视频预制体")]
	public GameObject gameVideoGo;
	[Tooltip("玩法说明按钮预制体")]
	public GameObject howToPlayGo;
	[Tooltip("皮肤按钮预制体")]
	public GameObject skinGo;
	[Tooltip("记录按钮预制体")]
	public GameObject recordsGo;
	[Tooltip("当前分值预制体")]
	public TextMeshProUGUI labNow;
	[Tooltip("历史最佳分值预制体")]
	public Text labBest;
	[Tooltip("游戏时间分值预制体")]
	public TextMeshProUGUI labCostTim;
	[Tooltip("每日加金币数量预制体")]
	public Text labDailyAdd;
	[Tooltip("开局视频数量预制体")]
	public Text labStartVideo;
	[Tooltip("游戏中视频数量预制体")]
	public Text labGameVideo;
	[Tooltip("底部区域预制体")]
	public GameObject bottomGo;
	[Tooltip("引导区域预制体")]
	public GameObject guideGo;
	[HideInInspector]
	internal long nowScore;
	[HideInInspector]
	internal long targetScore;
	[HideInInspector]
	internal float costTim;
	private int dailyAddNum;//每日登陆可加的金币数量
	private bool isStartVideo;//观看的是否是开局视频
	[HideInInspector]
	internal bool isRunStartVideo;
	/// <summary>
	/// Accumulates frame time so Update rechecks the start-video offer only once per second.
	/// </summary>
	private float checkStartVideoCount;
	private bool isGameVideo;//观看的是否是游戏中视频
	/// <summary>
	/// Seconds of scaled play since the in-game video offer was last hidden; compared against
	/// adData.countGameVideo.
	/// </summary>
	private float countGameVideo;
	private float shakeGameVideo;//游戏中广告停留超过30秒后隐藏
	[HideInInspector]
	internal int gameVideoTimes;

	/// <summary>
	/// OnResume restores this value, so a pause taken during fast mode resumes at 5x.
	/// </summary>
	private float cacheTimeScale = 1.0f;//暂停等时缓存下来的Time
	/// <summary>
	/// Makes the notification request in OnAfterAnimIn happen only on this panel's first
	/// appearance.
	/// </summary>
	private bool firstIn = true;
	/// <summary>
	/// -1 means no other-game button chosen yet, -2 means suppressed for this panel's lifetime, and
	/// 0 or more indexes otherGamesGo.
	/// </summary>
	private int otherGameIndex = -1;
	private bool androidNoPauseThisTime; //安卓 进入贴片广告 不自动暂停

	protected void Start()
	{
		base.Start();

		// Picks the Chinese logo only when the current locale flag is "China"; every other locale
		// gets the English one.
		if (Localization.getCurFlag() == "China")
		{
			logoGo.GetComponent<Image>().sprite = logoCN;
			logoSmallGo.GetComponent<Image>().sprite = logoCN;
		}
		else
		{
			logoGo.GetComponent<Image>().sprite = logoEN;
			logoSmallGo.GetComponent<Image>().sprite = logoEN;
		}
	}

	/// <summary>
	/// Everything is switched on before base.OnEnable runs; the in-game video and other-game
	/// buttons are switched off only afterwards.
	/// </summary>
	protected void OnEnable()
	{
		cacheTimeScale = 1.0f;
		Time.timeScale = cacheTimeScale;
		logoSmallGo.SetActive(false);
		logoGo.SetActive(true);
		settingGo.gameObject.SetActive(true);
		pauseGo.gameObject.SetActive(false);
		howToPlayGo.gameObject.SetActive(true);
		timeGo.SetActive(true);
		labBest.gameObject.SetActive(true);
		labNow.gameObject.SetActive(false);
		bottomGo.SetActive(true);
		guideGo.SetActive(true);
		dailyGo.SetActive(true);
		startVideoGo.SetActive(true);
		for (int i = 0; i < otherGamesGo.Length; i++)
		{
			otherGamesGo[i].SetActive(true);
		}
		gameVideoGo.SetActive(true);
		skinGo.SetActive(true);
		recordsGo.SetActive(true);
		isStartVideo = false;
		isGameVideo = false;
		countGameVideo = 0;

		base.OnEnable();

		gameVideoGo.SetActive(false);
		for (int i = 0; i < otherGamesGo.Length; i++)
		{
			otherGamesGo[i].SetActive(false);
		}

		// OnRestart re-runs this method by toggling the object, so this block also resets a
		// restarted game.
		UIManager.selfInstance.VAinstance.SwitchBanner(true);//切换为横幅
		Game.main.GameInit();
		UIManager.selfInstance.kbl.onBackKeyEvent += OnBackKeyEvent;
		GameUser gu = GameUser.Instance;
		// Saved dots mean an unfinished run: its score, counters and clock are restored, and the
		// resume panel is shown instead of the menu.
		if (gu.dataDotsList.Count > 0)//有游戏数据 继续上次游戏
		{
			logoGo.SetActive(false);
			dailyGo.SetActive(false);
			labBest.gameObject.SetActive(false);
			labNow.gameObject.SetActive(true);
			targetScore = gu.lastRecord;
			nowScore = targetScore;
			labNow.text = targetScore.ToString("N0");
			isRunStartVideo = gu.lastFirstExtraBalls;
			gameVideoTimes = gu.lastGameExtraBallsTimes;
			costTim = gu.lastTime;
			// Minutes are zero-padded only below ten. For example, 125.7 s shows "02:05" and 754 s
			// shows "12:34".
			labCostTim.text = ((int)costTim / 60).ToString((costTim / 60 >= 10) ? string.Empty : "D2") + ":" + ((int)costTim % 60).ToString("D2");

			timeGo.SetActive(true);
			// Keeps touches and buttons ignored while the resume panel is up.
			isEnd = true;
			UIManager.selfInstance.resumePanel.gameObject.SetActive(true);
		}
		else//没有游戏数据 新游戏
		{
			nowScore = 0;
			targetScore = 0;
			costTim = 0;
			isRunStartVideo = false;
			gameVideoTimes = 0;
			timeGo.SetActive(false);
		}

		// The "D" long-date string depends on the current culture, so a change of culture also
		// counts as a new day.
		string curDate = System.DateTime.UtcNow.ToString("D");
		if (gu.dateStr != curDate)//有每日登陆可加的金币
		{
			dailyAddNum = gu.keepPlayTims;
			// The bonus is capped at 3. A streak of 5 shows "+3", and a streak of 0 shows "+0".
			dailyAddNum = dailyAddNum >= 3 ? 3 : dailyAddNum;
			labDailyAdd.text = "+" + dailyAddNum.ToString();
		}
		else//没有每日登陆可加的金币
		{
			dailyGo.SetActive(false);
		}

		labStartVideo.text = "+" + UIManager.selfInstance.VAinstance.adData.startVideoBalls;
		labGameVideo.text = "+" + UIManager.selfInstance.VAinstance.adData.gameVideoBalls;

		GameSingle gss = Game.main as GameSingle;
		// At this check a total exactly equal to AllBallLimit still allows the offer; OnDailyAdd
		// and Update require the total to stay below it.
		if (gu.lastFirstExtraBalls || dailyGo.activeSelf || UIManager.selfInstance.VAinstance.adData.startVideoBalls + gss.controlBalls > gss.AllBallLimit)//已获得过开局视频的金币 或者显示有每日金币 或者加上开局视频金币 将超出小球数量限制
		{
			startVideoGo.SetActive(false);
		}
		else
		{
			// With isNoAds set, the button appears even when no ad is loaded, because OnStartVideo
			// then grants the balls directly.
			if (gu.isNoAds || VectorAds.invokeAds(CHECK_AV_READY, string.Empty) == "true" || VectorAds.invokeAds(CHECK_NGS_READY, string.Empty) == "true")
			{
				startVideoGo.SetActive(true);
			}
			else
			{
				startVideoGo.SetActive(false);
			}
		}
		if (gu.bestRecord > 0)
		{
			labBest.text = Localization.getLocalString("txtBest", "BEST") + ": " + gu.bestRecord.ToString("N0");
		}
		else
		{
			labBest.text = string.Empty;
		}
		fastGo.SetActive(false);
	}

	/// <summary>
	/// Unsubscribes the back key handler that OnEnable added, so the toggle in OnRestart does not
	/// leave two subscriptions.
	/// </summary>
	protected new void OnDisable()
	{
		base.OnDisable();
		UIManager.selfInstance.noAdsThisTime = false;
		UIManager.selfInstance.kbl.onBackKeyEvent -= OnBackKeyEvent;
	}

	private void OnBackKeyEvent()
	{
		OnPause();
	}

	/// <summary>
	/// Reloads score and counters from saved data, so it is also how OnResume(false) continues a
	/// run after an in-game video. Game.main.GameStart is called only after the UI is set.
	/// </summary>
	private void GameStart()
	{
		bottomGo.SetActive(false);
		guideGo.SetActive(false);
		labNow.gameObject.SetActive(true);
		labBest.gameObject.SetActive(false);
		logoGo.gameObject.SetActive(false);
		settingGo.gameObject.SetActive(false);
		timeGo.SetActive(true);
		pauseGo.gameObject.SetActive(true);
		howToPlayGo.gameObject.SetActive(false);
		dailyGo.gameObject.SetActive(false);
		startVideoGo.gameObject.SetActive(false);
		if (otherGameIndex >= 0)
		{
			otherGamesGo[otherGameIndex].SetActive(false);
		}
		skinGo.gameObject.SetActive(false);
		recordsGo.SetActive(false);
		checkStartVideoCount = 0;
		GameUser gu = GameUser.Instance;
		if (gu.dataDotsList.Count > 0)
		{
			nowScore = gu.lastRecord;
			isRunStartVideo = gu.lastFirstExtraBalls;
			gameVideoTimes = gu.lastGameExtraBallsTimes;
		}
		else
		{
			nowScore = 0;
			isRunStartVideo = false;
			gameVideoTimes = 0;
		}
		targetScore = nowScore;
		labNow.text = targetScore.ToString("N0");
		costTim = gu.lastTime;
		labCostTim.text = ((int)costTim / 60).ToString((costTim / 60 >= 10) ? string.Empty : "D2") + ":" + ((int)costTim % 60).ToString("D2");

		Game.main.GameStart();
	}

	internal void AddScore(long addNum)
	{
		targetScore += addNum;
	}

	/// <summary>
	/// Time scale goes back to 1 before Invoke because Invoke runs on scaled time: at 5x the 0.5 s
	/// delay would pass in 0.1 s, and at 0 it would never fire. CancelInvoke keeps a repeated call
	/// from scheduling two transitions.
	/// </summary>
	internal void GameFinish()
	{
		isEnd = true;
		cacheTimeScale = 1.0f;
		Time.timeScale = 1.0f;
		CancelInvoke("ToPassPanel");
		Invoke("ToPassPanel", 0.5f);
	}

	private void ToPassPanel()
	{
		// Cleared before NextPanel so this panel accepts input again if it is shown later.
		isEnd = false;
		NextPanel(UIManager.selfInstance.passPanel.gameObject);
	}

	public override void OnBackPanel()
	{
		base.OnBackPanel();
		isEnd = false;
	}

	//打开暂停面板
	public void OnPause()
	{
		// Only a running, unblocked game can pause. The game is saved before time stops and the
		// status becomes STOP.
		if (isEnd || Game.main.status != Game.PLAYSTATUS.RUN)
		{
			return;
		}
		isEnd = true;
		Game.main.SaveGame();
		Time.timeScale = 0f;
		AudioSystem.PlayOneShotEffect("btn");
		Game.main.status = Game.PLAYSTATUS.STOP;
		VectorAds.invokeAds(SHOW_BUNDLE_AD, "pause");
		StopCoroutine("GoToPausePanel");
		// The coroutine is restarted by name so only one screenshot sequence runs at once.
		StartCoroutine("GoToPausePanel");
	}
	/// <summary>
	/// Uses real-time waits because timeScale is 0 here; WaitForSeconds would never finish. The
	/// small logo is visible only during the capture, so it appears in the screenshot but not on
	/// screen afterwards.
	/// </summary>
	private IEnumerator GoToPausePanel()
	{
		yield return new WaitForSecondsRealtime(0.1f);
		string filePath = utils.GetWritablePath(string.Empty) + "/share.png";
		logoSmallGo.SetActive(true);
		// On iOS and Android the bare file name is passed, which Unity resolves against
		// Application.persistentDataPath. Elsewhere the full writable path is used, and its
		// directory is created first.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)//iOS和安卓下
		{
			if (File.Exists(filePath))
			{
				File.Delete(filePath);
			}
			ScreenCapture.CaptureScreenshot("share.png");
		}
		else
		{
			if (!Directory.Exists(utils.GetWritablePath(string.Empty)))
			{
				Directory.CreateDirectory(utils.GetWritablePath(string.Empty));
			}
			if (File.Exists(filePath))
			{
				File.Delete(filePath);
			}
			ScreenCapture.CaptureScreenshot(filePath);
		}
		// CaptureScreenshot writes at the end of a frame, so this wait gives the file time to be
		// written before the logo is hidden and the pause panel opens.
		yield return new WaitForSecondsRealtime(0.1f);
		logoSmallGo.SetActive(false);
		UIManager.selfInstance.pausePanel.gameObject.SetActive(true);
	}

	//打开设置面板
	public void OnSetting()
	{
		if (isEnd)
		{
			return;
		}
		AudioSystem.PlayOneShotEffect("btn");
		isEnd = true;
		// prePanel tells the opened panel which panel to return to; isEnd blocks other buttons
		// until OnBackPanel clears it.
		UIManager.selfInstance.prePanel = this;
		UIManager.selfInstance.settingPanel.gameObject.SetActive(true);
	}

	//打开皮肤面板
	public void OnSkin()
	{
		if (isEnd)
		{
			return;
		}
		AudioSystem.PlayOneShotEffect("btn");
		isEnd = true;
		UIManager.selfInstance.prePanel = this;
		UIManager.selfInstance.skinsPanel.gameObject.SetActive(true);
	}

	//打开记录面板
	public void OnRecords()
	{
		if (isEnd)
		{
			return;
		}
		AudioSystem.PlayOneShotEffect("btn");
		isEnd = true;
		UIManager.selfInstance.prePanel = this;
		UIManager.selfInstance.historyPanel.gameObject.SetActive(true);
	}

	/// <summary>
	/// Stores today's date and adds one to the streak, grants dailyAddNum balls and saves.
	/// dailyAddNum is then zeroed, so a repeated call cannot grant again.
	/// </summary>
	public void OnDailyAdd()
	{
		if (isEnd)
		{
			return;
		}
		VectorAds.invokeAds(SHOW_BUNDLE_AD, "daily_add");
		AudioSystem.PlayOneShotEffect("btn");
		dailyGo.SetActive(false);
		string curDate = System.DateTime.UtcNow.ToString("D");
		GameUser gu = GameUser.Instance;
		gu.dateStr = curDate;
		gu.keepPlayTims++; //连续登陆天数加一
		Game.main.ForceAddDot(dailyAddNum, 1);
		Game.main.SaveGame();
		dailyAddNum = 0;
		// The start-video offer is hidden while the daily bonus shows, so it is reconsidered here
		// once that bonus is taken.
		if (VectorAds.invokeAds(CHECK_AV_READY, string.Empty) == "true" || VectorAds.invokeAds(CHECK_NGS_READY, string.Empty) == "true" || gu.isNoAds)//广告准备好或者广告被禁用
		{
			GameSingle gs = Game.main as GameSingle;
			if (UIManager.selfInstance.VAinstance.adData.startVideoBalls + gs.controlBalls < gs.AllBallLimit)//加上开局视频 能有金币
			{
				startVideoGo.SetActive(true);
			}
		}
	}

	/// <summary>
	/// With isNoAds the reward is immediate. Otherwise the AV ad is preferred over the NGS ad, and
	/// the reward waits for OnAdsCallback. If neither ad is ready, the button is hidden and nothing
	/// is granted.
	/// </summary>
	public void OnStartVideo()
	{
		if (isEnd)
		{
			return;
		}
		VectorAds.invokeAds(SHOW_BUNDLE_AD, "start_add");
		AudioSystem.PlayOneShotEffect("btn");
		startVideoGo.SetActive(false);
		GameUser gu = GameUser.Instance;
		if (gu.isNoAds)
		{
			Game.main.ForceAddDot(UIManager.selfInstance.VAinstance.adData.startVideoBalls, 1);
			isRunStartVideo = true;
			Game.main.SaveGame();
		}
		else if (VectorAds.invokeAds(CHECK_AV_READY, string.Empty) == "true")
		{
			isStartVideo = true;
			VectorAds.invokeAds(PLAY_AV, string.Empty);
			VectorAds.invokeAds(SHOW_BUNDLE_AD, "av");
			UIManager.selfInstance.VAinstance.ResetNgsCount();
			UIManager.selfInstance.VAinstance.mCallBack += OnAdsCallback;
			if (Application.platform == RuntimePlatform.Android)
			{
				// On Android, noAdsThisTime is set while the ad plays; OnDisable clears it.
				UIManager.selfInstance.noAdsThisTime = true;
			}
		}
		else if (VectorAds.invokeAds(CHECK_NGS_READY, string.Empty) == "true")
		{
			isStartVideo = true;
			VectorAds.invokeAds(PLAY_NGS, string.Empty);
			UIManager.selfInstance.VAinstance.ResetNgsCount();
			VectorAds.invokeAds(SHOW_BUNDLE_AD, "ngs");
			UIManager.selfInstance.VAinstance.mCallBack += OnAdsCallback;
			if (Application.platform == RuntimePlatform.Android)
			{
				UIManager.selfInstance.noAdsThisTime = true;
			}
		}
	}

	/// <summary>
	/// Compares the saved lastGameExtraBallsTimes, not gameVideoTimes, against the per-run
	/// allowance. While the offer is shown the banner is switched off. When no offer is possible,
	/// countGameVideo is zeroed so a full wait starts again.
	/// </summary>
	public void ActiveGameVideo()
	{
		if (GameUser.Instance.lastGameExtraBallsTimes < UIManager.selfInstance.VAinstance.adData.gameBallsTimes)
		{
			if (GameUser.Instance.isNoAds || VectorAds.invokeAds(CHECK_AV_READY, string.Empty) == "true" || VectorAds.invokeAds(CHECK_NGS_READY, string.Empty) == "true")
			{
				gameVideoGo.SetActive(true);
				UIManager.selfInstance.VAinstance.SwitchBanner(false);
				return;
			}
		}
		countGameVideo = 0;
		gameVideoGo.SetActive(false);
		UIManager.selfInstance.VAinstance.SwitchBanner(true);
	}

	public void OnOtherGames()
	{
		if (isEnd)
		{
			return;
		}
		AudioSystem.PlayOneShotEffect("btn");
		switch (otherGameIndex)
		{
			case 0:
				if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					VectorNative.invokeNative(OPEN_URL, "OTHER_GAME_0_IOS_APP_ID");
				}
				else
				{
					VectorNative.invokeNative(OPEN_URL, "OTHER_GAME_0_ANDROID_APP_ID");
				}
				VectorAds.invokeAds(SHOW_BUNDLE_AD, "otherGame0");
				break;
			case 1:
				if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					VectorNative.invokeNative(OPEN_URL, "OTHER_GAME_1_IOS_APP_ID");
				}
				else
				{
					VectorNative.invokeNative(OPEN_URL, "OTHER_GAME_1_ANDROID_APP_ID");
				}
				VectorAds.invokeAds(SHOW_BUNDLE_AD, "otherGame1");
				break;
			case 2:
				if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					VectorNative.invokeNative(OPEN_URL, "OTHER_GAME_2_IOS_APP_ID");
				}
				else
				{
					VectorNative.invokeNative(OPEN_URL, "OTHER_GAME_2_ANDROID_APP_ID");
				}
				VectorAds.invokeAds(SHOW_BUNDLE_AD, "otherGame2");
				break;
		}
		// Recording the index stops Update from offering that game again, and -2 hides the button
		// for the rest of this panel's life.
		GameUser.Instance.otherGamesClick.Add(otherGameIndex);
		otherGamesGo[otherGameIndex].SetActive(false);
		otherGameIndex = -2;
	}

	/// <summary>
	/// With isNoAds the balls are granted at once and play continues. Otherwise the game is saved
	/// and stopped before the ad. adData.gameAv decides whether AV or NGS is tried first.
	/// </summary>
	public void OnGameVideo()
	{
		if (isEnd)
		{
			return;
		}
		VectorAds.invokeAds(SHOW_BUNDLE_AD, "game_add");
		AudioSystem.PlayOneShotEffect("btn");
		gameVideoGo.SetActive(false);
		countGameVideo = 0;
		GameUser gu = GameUser.Instance;
		if (gu.isNoAds)
		{
			Game.main.ForceAddDot(UIManager.selfInstance.VAinstance.adData.gameVideoBalls, 1);
			gameVideoTimes++;
			Game.main.SaveGame();
			UIManager.selfInstance.VAinstance.SwitchBanner(true);
			return;
		}
		isEnd = true;
		Game.main.SaveGame();
		Time.timeScale = 0f;
		Game.main.status = Game.PLAYSTATUS.STOP;
		if (UIManager.selfInstance.VAinstance.adData.gameAv)
		{
			if (VectorAds.invokeAds(CHECK_AV_READY, string.Empty) == "true")
			{
				isGameVideo = true;
				VectorAds.invokeAds(PLAY_AV, string.Empty);
				VectorAds.invokeAds(SHOW_BUNDLE_AD, "av");
				UIManager.selfInstance.VAinstance.mCallBack += OnAdsCallback;
				UIManager.selfInstance.VAinstance.ResetNgsCount();
				if (Application.platform == RuntimePlatform.Android)
				{
					UIManager.selfInstance.noAdsThisTime = true;
				}
			}
			else if (VectorAds.invokeAds(CHECK_NGS_READY, string.Empty) == "true")
			{
				isGameVideo = true;
				VectorAds.invokeAds(PLAY_NGS, string.Empty);
				VectorAds.invokeAds(SHOW_BUNDLE_AD, "ngs");
				UIManager.selfInstance.VAinstance.mCallBack += OnAdsCallback;
				UIManager.selfInstance.VAinstance.ResetNgsCount();
				if (Application.platform == RuntimePlatform.Android)
				{
					UIManager.selfInstance.noAdsThisTime = true;
				}
			}
		}
		else
		{
			if (VectorAds.invokeAds(CHECK_NGS_READY, string.Empty) == "true")
			{
				isGameVideo = true;
				VectorAds.invokeAds(PLAY_NGS, string.Empty);
				VectorAds.invokeAds(SHOW_BUNDLE_AD, "ngs");
				UIManager.selfInstance.VAinstance.mCallBack += OnAdsCallback;
				UIManager.selfInstance.VAinstance.ResetNgsCount();
				if (Application.platform == RuntimePlatform.Android)
				{
					UIManager.selfInstance.noAdsThisTime = true;
				}
			}
			else if (VectorAds.invokeAds(CHECK_AV_READY, string.Empty) == "true")
			{
				isGameVideo = true;
				VectorAds.invokeAds(PLAY_AV, string.Empty);
				VectorAds.invokeAds(SHOW_BUNDLE_AD, "av");
				UIManager.selfInstance.VAinstance.mCallBack += OnAdsCallback;
				UIManager.selfInstance.VAinstance.ResetNgsCount();
				if (Application.platform == RuntimePlatform.Android)
				{
					UIManager.selfInstance.noAdsThisTime = true;
				}
			}
		}
	}

	/// <summary>
	/// The in-game video case always calls OnResume(false), which reloads counters from the save
	/// through GameStart. Only after that is gameVideoTimes incremented, so a saved 1 becomes 2
	/// before SaveGame. The state flags are cleared and the handler is unsubscribed whether or not
	/// the ad succeeded.
	/// </summary>
	public void OnAdsCallback(int type, string msg)
	{
		bool isSuccess = false;
		if ((type == CALLBACK_SHOW_AD && msg == "true") || type == CALLBACK_CLICK_AD)
		{
			isSuccess = true;
		}
		if (isGameVideo)
		{
			OnResume(false);
			// Makes the next application pause on Android skip the pause panel once.
			androidNoPauseThisTime = true;
		}
		if (isSuccess)
		{
			if (isStartVideo)
			{
				Game.main.ForceAddDot(UIManager.selfInstance.VAinstance.adData.startVideoBalls, 1);
				isRunStartVideo = true;
			}
			else if (isGameVideo)
			{
				countGameVideo = 0;
				Game.main.ForceAddDot(UIManager.selfInstance.VAinstance.adData.gameVideoBalls, 1);
				gameVideoTimes++;
				UIManager.selfInstance.VAinstance.SwitchBanner(true);
			}
			Game.main.SaveGame();
		}
		isStartVideo = false;
		isGameVideo = false;
		UIManager.selfInstance.VAinstance.mCallBack -= OnAdsCallback;
	}

	//继续游戏 true从复活面板或者普通继续来 false从设置里过来
	public void OnResume(bool isResume)
	{
		// isResume true only lifts the block and restores the cached time scale. isResume false
		// also restarts play through GameStart.
		isEnd = false;
		Time.timeScale = cacheTimeScale;
		if (isResume)
		{

		}
		else
		{
			GameStart();
		}
	}

	//重新开始
	public void OnRestart()
	{
		isEnd = false;
		cacheTimeScale = 1.0f;
		Time.timeScale = 1.0f;
		costTim = 0;
		nowScore = 0;
		targetScore = 0;
		isRunStartVideo = false;
		gameVideoTimes = 0;
		GameUser.Instance.ClearLastGameData();
		GameUser.Save();
		//重载方式 不加音效
		gameObject.SetActive(false);
		gameObject.SetActive(true);
	}

	public void OnHowToPlay()
	{
		if (isEnd)
		{
			return;
		}
		AudioSystem.PlayOneShotEffect("btn");
		isEnd = true;
		UIManager.selfInstance.prePanel = this;
		UIManager.selfInstance.howToPlayPanel.gameObject.SetActive(true);
	}

	public void OnFast()
	{
		if (isEnd)
		{
			return;
		}
		fastGo.SetActive(false);
		// cacheTimeScale is stored as well, so OnResume after a pause returns to 5x.
		cacheTimeScale = 5.0f;
		Time.timeScale = 5.0f;
	}

	public void OnStopFast()
	{
		fastGo.SetActive(false);
		cacheTimeScale = 1.0f;
		Time.timeScale = 1.0f;
	}

	//开启复活
	public void OnRevive()
	{
		GameSingle gs = Game.main as GameSingle;
		gs.GameRevive();

		gameObject.SetActive(true);
		isEnd = false;
		UIManager.selfInstance.resumePanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Opens the cheat panel without checking isEnd.
	/// </summary>
	public void OnCheat()
	{
		UIManager.selfInstance.cheatPanel.gameObject.SetActive(true);
	}

	//触摸屏幕开始游戏
	public void OnTouchStart()
	{
		if (isEnd)
		{
			return;
		}
		// Starts the game first; touchStarted is set on Game.main.touchBase only after that.
		GameStart();
		Game.main.touchBase.touchStarted = true;
	}

	/// <summary>
	/// Pauses only a running game. On Android, androidNoPauseThisTime skips exactly one pause and
	/// is cleared either way.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus && Game.main.status == Game.PLAYSTATUS.RUN)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				if (!androidNoPauseThisTime)
				{
					OnPause();
				}
				androidNoPauseThisTime = false;
			}
			else
			{
				OnPause();
			}
		}
	}

	//动画执行完毕 执行音乐和推送
	public override void OnAfterAnimIn()
	{
		// On iOS the request is skipped once the stored refusenotification config is "true"; other
		// platforms always schedule.
		if (firstIn)
		{
			firstIn = false;
			if (Application.platform == RuntimePlatform.IPhonePlayer)//iOS端判断如果没拒绝 请求本地推送
			{
				if (Storage.ReadConfig("refusenotification", "false") == "false")
				{
					RequestLocalNotice();
				}
			}
			else
			{
				RequestLocalNotice();
			}
		}
		GameUser gu = GameUser.Instance;
		// On the first appearance guideStep is only raised and saved. On later appearances, an NGS
		// ad is shown when adData.busyAd is set.
		if (gu.guideStep >= 1)//玩过一遍
		{
			if (UIManager.selfInstance.VAinstance.adData.busyAd)
			{
				UIManager.selfInstance.VAinstance.ShowNGS(false);
			}
		}
		else//没玩过
		{
			gu.guideStep++;
			GameUser.Save();
		}
	}

	//请求本地推送
	public void RequestLocalNotice()
	{
		// iOS asks for permission asynchronously, and scheduling waits for OnRequestLocalNotice.
		// Other platforms schedule directly.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			UIManager.selfInstance.VNinstance.mCallBack += OnRequestLocalNotice;
			VectorNative.invokeNative(REQUEST_LOCAL_NOTICE, string.Empty);
		}
		else
		{
			AddNotification();
		}
	}

	private void AddNotification()
	{
		// 82800 seconds is 23 hours; the notification is sent with isRepeat true.
		int delayTim = 82800;
		string[] noticeIds = new string[] { "txtNotification0", "txtNotification1", "txtNotification2" };
		GameUser gu = GameUser.Instance;
		// Previews tomorrow's bonus, capped at 3. A streak of 1 reads "+2", and a streak of 2 or 3
		// reads "+3". Above 3, one of three localized messages is picked at random, because
		// Random.Range with ints excludes the maximum.
		int keepPlayTimsShow = gu.keepPlayTims + 1;
		keepPlayTimsShow = keepPlayTimsShow >= 3 ? 3 : keepPlayTimsShow;
		string content = Localization.getLocalString("txtToday", "Today") + " +" + keepPlayTimsShow.ToString() + " " + Localization.getLocalString("txtBalls", "Balls") + "!";
		if (gu.keepPlayTims > 3)
		{
			content = Localization.getLocalString(noticeIds[Random.Range(0, noticeIds.Length)], "Let's play PhysicsBalls!");
		}
		VectorNative.invokeNative(ADD_LOCAL_NOTIFICATION, "{\"key\":\"physicsballs_daily\", \"content\":\"" + content + "\", \"isRepeat\":true, \"delayTim\":" + delayTim + ", \"badgeNum\":1}");
		// Records that notifications are allowed, so later iOS launches keep requesting.
		Storage.WriteConfig("refusenotification", "false");
	}

	private void OnRequestLocalNotice(int type, string msg)
	{
		// Other callback types are ignored, and the handler stays subscribed until a type-4 reply
		// arrives. A refusal is stored, so OnAfterAnimIn stops asking on iOS.
		if (type == CALLBACK_REQUEST_LOCAL_NOTICE)
		{
			if (msg == "true")
			{
				AddNotification();
			}
			else
			{
				Storage.WriteConfig("refusenotification", "true");
			}
			UIManager.selfInstance.VNinstance.mCallBack -= OnRequestLocalNotice;
		}
	}

	void Update()
	{
		if (Game.main.status == Game.PLAYSTATUS.RUN)
		{
			// The clock uses unscaled time, but the offer timers below use Time.deltaTime, so they
			// run five times faster in fast mode.
			costTim += Time.unscaledDeltaTime;
			labCostTim.text = ((int)costTim / 60).ToString((costTim / 60 >= 10) ? string.Empty : "D2") + ":" + ((int)costTim % 60).ToString("D2");
			if (!gameVideoGo.activeSelf)
			{
				shakeGameVideo = 0;
				countGameVideo += Time.deltaTime;
				GameSingle gs = Game.main as GameSingle;
				//没显示游戏视频&&没开始 没下一局下落&&没开始有帽小球弹跳
				if (countGameVideo >= UIManager.selfInstance.VAinstance.adData.countGameVideo && !gs.lockTouch && !gs.topWidget.isShot)
				{
					if (gs.controlBalls + UIManager.selfInstance.VAinstance.adData.gameVideoBalls < gs.AllBallLimit)
					{
						ActiveGameVideo();
					}
					else
					{
						countGameVideo = 0;
					}
				}
			}
			else
			{
				shakeGameVideo += Time.deltaTime;
				// An offer left unused for 30 scaled seconds is withdrawn, the wait starts over
				// and the banner returns.
				if (shakeGameVideo >= 30f)
				{
					shakeGameVideo = 0;
					countGameVideo = 0;
					gameVideoGo.SetActive(false);
					UIManager.selfInstance.VAinstance.SwitchBanner(true);
				}
				labGameVideo.text = "+" + UIManager.selfInstance.VAinstance.adData.gameVideoBalls;
			}
		}
		//开局视频广告未显示 没显示每日加 显示引导区域
		if (!startVideoGo.activeSelf && !dailyGo.activeSelf && guideGo.activeSelf && !isStartVideo)
		{
			checkStartVideoCount += Time.deltaTime;
			if (checkStartVideoCount >= 1.0f)
			{
				checkStartVideoCount = 0;
				GameUser gu = GameUser.Instance;
				GameSingle gs = Game.main as GameSingle;
				//之前没有开局视频的金币&&加上之前视频送的金币未超过限定
				if (!gu.lastFirstExtraBalls && UIManager.selfInstance.VAinstance.adData.startVideoBalls + gs.controlBalls < gs.AllBallLimit)
				{
					if (gu.isNoAds || VectorAds.invokeAds(CHECK_AV_READY, string.Empty) == "true" || VectorAds.invokeAds(CHECK_NGS_READY, string.Empty) == "true")
					{
						startVideoGo.SetActive(true);
					}
				}
			}
		}
		if (startVideoGo.activeSelf)//如果需要显示开局视频的金币
		{
			labStartVideo.text = "+" + UIManager.selfInstance.VAinstance.adData.startVideoBalls;
		}
		//显示其他游戏按钮
		if (guideGo.activeSelf && UIManager.selfInstance.VAinstance.adData.adOtherGames >= 0 && UIManager.selfInstance.VAinstance.adData.adOtherGames < otherGamesGo.Length && otherGameIndex != -2)
		{
			if (otherGameIndex == -1)//还未选定要展示的游戏
			{
				otherGameIndex = UIManager.selfInstance.VAinstance.adData.adOtherGames;
				if (GameUser.Instance.otherGamesClick.Contains(otherGameIndex))//已经点击过
				{
					otherGameIndex = -2;
				}
			}
			if (otherGameIndex >= 0 && !otherGamesGo[otherGameIndex].activeSelf)
			{
				otherGamesGo[otherGameIndex].SetActive(true);
			}
		}

		//分数
		if (nowScore != targetScore)
		{
			// Moves a tenth of the remaining gap each frame, truncated. For example, from 0 to
			// 1000 the steps are 100, 90, 81 and so on. When the step reaches one or less, the
			// value snaps, so a gap of 9 closes in one frame.
			long addOne = (long)((targetScore - nowScore) * 0.1);
			if (Mathf.Abs(addOne) <= 1)
			{
				nowScore = targetScore;
			}
			else
			{
				nowScore += addOne;
			}
			labNow.text = nowScore.ToString("N0");
		}
	}
}
