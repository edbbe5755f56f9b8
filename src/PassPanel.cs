/*
 * On each enable, adds a record with today's date and the game panel's time and target score, then
 * counts a play. It raises the best score if beaten, clears the saved game, saves, and shows score
 * and best. Restart and revive hide the panel and hand over to the game panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game over: records the game, raises the best score and clears the saved board.
/// </summary>
public class PassPanel : BasePanel
{
	public Text labScore;
	public Text labBest;

	protected new void OnEnable()
	{
		base.OnEnable ();
		GamePanel gamePanel = UIManager.selfInstance.gamePanel;
		GameUser gu = GameUser.Instance;
		DataRecords record = new DataRecords ();
		record.date = DateTime.Now.ToString ("yyyy-MM-dd");
		record.costTim = gamePanel.costTim;
		record.score = gamePanel.targetScore;
		gu.dataRecordsList.Add (record);
		gu.playTimes++;
		// A score equal to the best leaves bestRecord unchanged.
		if (record.score > gu.bestRecord) {
			gu.bestRecord = record.score;
		}
		gu.ClearLastGameData ();
		GameUser.Save ();
		labScore.text = record.score.ToString ("N0");
		labBest.text = Localization.getLocalString ("txtBest", "BEST") + ": " + gu.bestRecord.ToString ("N0");
		AudioSystem.PlayOneShotEffect (Res.SFX_LEVEL_COMPLETE);
	}

	public void OnRestart()
	{
		gameObject.SetActive (false);
		UIManager.selfInstance.gamePanel.OnRestart ();
	}

	public void OnRevive()
	{
		gameObject.SetActive (false);
		UIManager.selfInstance.gamePanel.OnRevive ();
	}
}
