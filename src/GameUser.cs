/*
 * Holds the player profile and an unfinished-game snapshot in one static instance, stored as JSON
 * under the "useInfo" key through Storage. ReadFromLocal replaces the instance from storage and,
 * on a version change, drops the snapshot and writes back. SaveLastGameData overwrites the
 * snapshot and saves at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class GameUser
{
	public int guideStep=0;
	public bool alreadyRate=false;
	public bool isNoAds=false;
	public long playTimes=0;

	public int curSkin=0;
	public long videoSkinDateInt=0;
	public float lastTime = 0f;

	public long bestRecord = -1; 
	public long lastRecord = 0; 
	public long lastRollNumber = 0;
	public bool lastFirstExtraBalls = false;
	public int lastGameExtraBallsTimes = 0;

	public bool lastAddRow=false;
	public List<DataRecords> dataRecordsList = new List<DataRecords>();
	public string dateStr = string.Empty;  //日期 一个月不记录则数据回归初始 
	public int keepPlayTims = 1; //已经坚持玩的时间
    public int curSkills = 3;
    public List<int> keepSkins = new List<int>();
	public int version=InitScript.version;
	public List<int> otherGamesClick = new List<int> () ;

	public bool lastNewGameStatus = true;//存档是否是游戏开始得到的
	/// <summary>
	/// ResumeGame treats a non-empty dot list as the presence of a saved game.
	/// </summary>
	public List<DataDots> dataDotsList = new List<DataDots>();
	public List<DataBlocks> dataBlocksList = new List<DataBlocks>();
	public List<DataProps> dataPropsList = new List<DataProps>();
	
	public GameUser()
	{
		
	}

	public void CheckCompatible()
	{
		// A stored version different from InitScript.version drops the saved game but keeps the
		// profile.
		if (version != InitScript.version) {
			version = InitScript.version;
			ClearLastGameData ();
			Save ();
		}
	}

	/// <summary>
	/// Created eagerly, so Instance is usable before ReadFromLocal and keeps defaults when nothing
	/// is stored.
	/// </summary>
	static GameUser instance = new GameUser();

	/// <summary>
	/// 返回instance
	/// </summary>
	public static GameUser Instance{
		get{
			return instance;
		}
		private set{
			instance = value;
		}
	}

	public void SaveLastGameData(bool isNewGame, bool firstExtraBalls, int gameExtraBallsTimes, float costTim, long rollNumber, bool isAddRow, List<DataDots> dotList, List<DataBlocks> blocksList, List<DataProps> propsList)
	{
		// Without a running Game.main nothing is cleared or written.
		if (Game.main != null) {
			ClearLastGameData ();
			lastTime = costTim;
			lastAddRow = isAddRow;
			lastNewGameStatus = isNewGame;
			lastRollNumber = rollNumber;
			lastRecord = UIManager.selfInstance.gamePanel.targetScore;
			// The caller's lists are kept by reference and become the instance's own.
			dataDotsList = dotList;
			dataBlocksList = blocksList;
			dataPropsList = propsList;
			lastFirstExtraBalls = firstExtraBalls;
			lastGameExtraBallsTimes = gameExtraBallsTimes;
			Save ();
		}
	}

	public void ClearLastGameData()
	{
		dataDotsList.Clear ();
		dataBlocksList.Clear ();
		dataPropsList.Clear ();
		lastTime = 0f;
		lastAddRow = false;
		lastNewGameStatus = true;
		lastRecord = 0;
		lastRollNumber = 0;
		lastFirstExtraBalls = false;
		lastGameExtraBallsTimes = 0;
	}

	/// <summary>
	/// 从存档当中读取
	/// </summary>
	public static bool ReadFromLocal()
	{
		string str = Storage.ReadConfig("useInfo",string.Empty);
		if (string.IsNullOrEmpty (str)) {
			return false;
		}
		// Replaces the whole instance, so references taken to the old one beforehand no longer see
		// saved changes.
		Instance = JsonUtility.FromJson<GameUser> (str);
		Instance.CheckCompatible ();
		return true;
	}

	/// <summary>
	/// Saves this instance.
	/// </summary>
	public static void Save()
	{
		string str = JsonUtility.ToJson(Instance);
		Storage.WriteConfig("useInfo",str);
	}
}
