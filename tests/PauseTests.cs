/*
 * Checks pausing and saving. A pause writes a snapshot, freezes balls and the timer, and either
 * continues or restarts. The back key and app pause act only once play has begun. A saved board,
 * ball count, score and time come back after Restart through the resume panel. A save with a
 * different version drops the board but keeps records, and a save made mid-shot holds the board as
 * it will be next round.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PauseTests : GameTest
{
	static List<(float, float, long)> Board()
	{
		// Tuples of column, row and number, sorted so the comparison ignores block order; tuples
		// sort item by item.
		return Blocks().Select(b => (b.mColRow.x, b.mColRow.y, b.number)).OrderBy(b => b).ToList();
	}

	static bool Paused { get { return UIManager.selfInstance.pausePanel.gameObject.activeSelf; } }

	[Fact]
	public void PauseSavesFreezesTimeAndContinuesOrRestarts()
	{
		StartAndShoot();
		Wait(0.2f);
		gp.AddScore(7);
		Click("pause");
		Wait(0.3f);
		Assert.True(Paused);
		// The snapshot file exists in the persistent data path as soon as the pause is shown.
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, Res.SNAPSHOT_FILE)));
		Assert.Single(GameUser.Instance.dataDotsList);
		Vector3 ball = Flying()[0].transform.position;
		float time = gp.costTim;
		Wait(1f);
		// During one second of pause the ball does not move and costTim does not grow. After
		// continue the ball's y falls within 0.1 s.
		Assert.Equal(ball.y, Flying()[0].transform.position.y);
		Assert.Equal(time, gp.costTim);
		Click("continue");
		Assert.Equal(Game.PLAYSTATUS.RUN, gs.status);
		Assert.Equal(7L, gp.targetScore);
		Wait(0.1f);
		Assert.True(Flying()[0].transform.position.y < ball.y);
		Click("pause");
		Wait(0.3f);
		Click("restart");
		Assert.Empty(GameUser.Instance.dataDotsList);
		Assert.Equal(0L, gp.targetScore);
		Assert.True(Shows("touch to start"));
	}

	[Fact]
	public void BackKeyAndAppPauseActOnlyDuringPlay()
	{
		Boot();
		// Before touch to start, neither Escape nor an app pause opens the pause panel.
		Input.PressKey(KeyCode.Escape);
		Player.Broadcast("OnApplicationPause", true);
		Wait(0.3f);
		Assert.False(Paused);
		Click("touch to start");
		Input.PressKey(KeyCode.Escape);
		Wait(0.3f);
		Assert.True(Paused);
		Click("continue");
		Player.Broadcast("OnApplicationPause", true);
		Wait(0.3f);
		Assert.True(Paused);
	}

	[Fact]
	public void ASavedGameComesBackAfterTheAppRestarts()
	{
		Boot();
		Click("touch to start");
		// Adds two balls for three in total, and the 2 s wait shows as "00:02" after reload.
		gs.ForceAddDot(2, 1);
		gp.AddScore(30);
		Wait(2f);
		Click("pause");
		var board = Board();
		Restart();
		Assert.True(UIManager.selfInstance.resumePanel.gameObject.activeSelf);
		Assert.Equal(board, Board());
		Assert.Equal(3, gs.topWidget.dotsDownList.Count);
		Assert.Equal("30", gp.labNow.text);
		Assert.Equal("00:02", gp.labCostTim.text);
		Click("continue");
		Click("touch to start");
		Assert.Equal(Game.PLAYSTATUS.RUN, gs.status);
		Assert.Equal(30L, gp.targetScore);
		Click("pause");
		Restart();
		// After this reload, restart throws away the saved game and gives one ball and a score of
		// 0.
		Click("restart");
		Assert.Single(gs.topWidget.dotsDownList);
		Assert.Equal(0L, gp.targetScore);
	}

	[Fact]
	public void ASaveFromAnotherVersionKeepsRecordsButLosesTheBoard()
	{
		Boot();
		Click("touch to start");
		GameUser.Instance.bestRecord = 55;
		GameUser.Instance.dataRecordsList.Add(new DataRecords { score = 55 });
		Click("pause");
		// Rewrites the stored version to 0. On reload the board and balls are dropped, but the
		// best score and records stay.
		Storage.WriteConfig("useInfo", Storage.ReadConfig("useInfo", "").Replace("\"version\":" + InitScript.version, "\"version\":0"));
		Restart();
		Assert.Empty(GameUser.Instance.dataDotsList);
		Assert.False(UIManager.selfInstance.resumePanel.gameObject.activeSelf);
		Assert.Equal("BEST: 55", gp.labBest.text);
		Assert.Single(GameUser.Instance.dataRecordsList);
	}

	[Fact]
	public void ASaveTakenMidShotStoresTheNextRoundsBoard()
	{
		StartAndShoot();
		// Expected positions are shifted down one row, because the save stores the board of the
		// next round, which also gets a new row 0.
		var rows = Blocks().Select(b => (b.mColRow.x, b.mColRow.y + 1f)).OrderBy(c => c).ToList();
		Click("pause");
		Assert.True(GameUser.Instance.lastAddRow);
		Restart();
		Assert.Equal(rows, Blocks().Where(b => b.mColRow.y > 0f).Select(b => (b.mColRow.x, b.mColRow.y)).OrderBy(c => c).ToList());
		Assert.Contains(Blocks(), b => b.mColRow.y == 0f);
		Assert.Single(gs.topWidget.dotsDownList);
	}
}
