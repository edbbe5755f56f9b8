/*
 * Covers the end of a game: the pass panel, the stored record, and the cleared save. It also
 * checks restarting from the pass panel, reviving the board, and the records list. PlayToGameOver
 * boots, starts, adds a fixed score, then keeps shooting rounds until the status leaves RUN. The
 * new rows that come with each round end the game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PassTests : GameTest
{
	static void PlayToGameOver(long score)
	{
		Boot();
		Click("touch to start");
		gp.AddScore(score);
		// Each pass shoots one round. The inner loop waits while the shot is out or touch is
		// locked, so the next tap lands on a ready board.
		while (gs.status == Game.PLAYSTATUS.RUN) {
			Tap(540f, 1500f);
			while (gs.status == Game.PLAYSTATUS.RUN && (gs.topWidget.isShot || gs.lockTouch)) Player.Step(Frame);
		}
	}

	[Fact]
	public void GameOverRecordsTheGameAndClearsTheSave()
	{
		PlayToGameOver(120);
		// The pass panel is still hidden 1.4 s after game over and shown by 1.6 s.
		Wait(1.4f);
		Assert.False(UIManager.selfInstance.passPanel.gameObject.activeSelf);
		Wait(0.2f);
		Assert.True(UIManager.selfInstance.passPanel.gameObject.activeSelf);
		Assert.Equal("120", UIManager.selfInstance.passPanel.labScore.text);
		Assert.Equal("BEST: 120", UIManager.selfInstance.passPanel.labBest.text);
		DataRecords record = GameUser.Instance.dataRecordsList.Single();
		Assert.Equal(120L, record.score);
		// The played rounds took over ten seconds of game time, so costTim is stored.
		Assert.True(record.costTim > 10f);
		Restart();
		Assert.Equal(120L, GameUser.Instance.bestRecord);
		Assert.Empty(GameUser.Instance.dataDotsList);
		Assert.False(UIManager.selfInstance.resumePanel.gameObject.activeSelf);
	}

	[Fact]
	public void RestartFromThePassPanelShowsTheBest()
	{
		PlayToGameOver(80);
		Wait(1.6f);
		Click("restart");
		Assert.True(gp.gameObject.activeSelf);
		Assert.Equal("BEST: 80", gp.labBest.text);
		// A restart lays out two fresh rows of blocks, as on first start.
		Assert.Equal(2, Blocks().Select(b => b.mColRow.y).Distinct().Count());
	}

	[Fact]
	public void ReviveClearsTheTopThreeRowsAndGoesOn()
	{
		PlayToGameOver(80);
		Wait(1.6f);
		float time = gp.costTim;
		Click("revive");
		Assert.NotEmpty(Blocks());
		// Revive removes every block in the last three rows; with 8 rows that is rows 5, 6 and 7.
		// Score and elapsed time are kept.
		Assert.DoesNotContain(Blocks(), b => b.mColRow.y >= gs.blockRowCol.y - 3f);
		Assert.Equal(80L, gp.targetScore);
		Assert.Equal(time, gp.costTim);
		Click("touch to start");
		Assert.Equal(Game.PLAYSTATUS.RUN, gs.status);
		Assert.False(gs.lockTouch);
	}

	[Fact]
	public void RecordsListBestFirstAndBackReturns()
	{
		Boot();
		Click("records");
		Assert.Empty(UIManager.selfInstance.historyPanel.content.GetComponentsInChildren<HistoryItem>());
		Click("back");
		// Added out of order; the list shows the higher score first, as row 1. Its 5 s reads
		// "00:05" and the other's 75 s reads "01:15".
		GameUser.Instance.dataRecordsList.Add(new DataRecords { date = "2026-12-01", costTim = 75f, score = 40 });
		GameUser.Instance.dataRecordsList.Add(new DataRecords { date = "2026-12-02", costTim = 5f, score = 900 });
		Click("records");
		HistoryItem[] rows = UIManager.selfInstance.historyPanel.content.GetComponentsInChildren<HistoryItem>();
		Assert.Equal(new[] { "1", "2026-12-02", "00:05", "900" }, new[] { rows[0].labIndex.text, rows[0].labDate.text, rows[0].labSpendTim.text, rows[0].labScore.text });
		Assert.Equal("01:15", rows[1].labSpendTim.text);
		Click("back");
		Assert.False(UIManager.selfInstance.historyPanel.gameObject.activeSelf);
		Click("skins");
		Assert.True(UIManager.selfInstance.skinsPanel.gameObject.activeSelf);
	}
}
