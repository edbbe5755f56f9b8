/*
 * Covers play. Touch to start shows the play screen, and touches before it do nothing. Holding
 * aims and releasing shoots the balls one after another, while a quick tap aims at its point.
 * Round end moves the board down a row, touch stays locked for a second, fast forward runs the
 * rest of a round, and a block in the last row ends the game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
	// A tap below the launch point, in screen pixels.
	const float X = 540f, Y = 1500f;

	/// <summary>
	/// Assumes a round finishes within 2.5 s; ABlockInTheTopRowStopsTheGame checks the status
	/// between rounds.
	/// </summary>
	static void PlayRound()
	{
		Tap(X, Y);
		Wait(2.5f);
	}

	[Fact]
	public void TouchToStartShowsThePlayScreen()
	{
		Boot();
		Click("touch to start");
		Assert.Equal(Game.PLAYSTATUS.RUN, gs.status);
		Assert.True(Shows("pause") && !Shows("setting") && !Shows("touch to start"));
		Assert.Equal("0", gp.labNow.text);
		Wait(2f);
		Assert.Equal("00:02", gp.labCostTim.text);
	}

	[Fact]
	public void TouchesBeforeTheStartDoNothing()
	{
		Boot();
		Tap(X, Y);
		Assert.False(gs.topWidget.isShot);
		Assert.Empty(Flying());
	}

	[Fact]
	public void HoldAimsAndReleaseShootsEachBallInTurn()
	{
		Boot();
		Click("touch to start");
		gs.ForceAddDot(1, 1);
		// Holding shows the aim line, and moving the touch to x 300 sets the angle. Release hides
		// the line and shoots one ball along that angle, within 1.0.
		Touch(X, Y, true);
		Wait(0.3f);
		Assert.True(gs.topWidget.lineGo.activeSelf);
		Touch(300f, Y, true);
		float aim = gs.topWidget.angle;
		Touch(300f, Y, false);
		Assert.False(gs.topWidget.lineGo.activeSelf);
		Assert.Single(Flying());
		Vector2 v = Flying()[0].body.velocity;
		Assert.Equal(aim, utils.xAxleVTD(v), 1.0);
		Wait(0.1f);
		// The second ball leaves about 0.1 s after the first.
		Assert.Equal(2, Flying().Length);
		// Touches while the balls are out do nothing.
		Tap(X, 1900f);
		Assert.Equal(aim, gs.topWidget.angle);
		// The first ball below the bottom goes back to the top while the second still flies.
		while (gs.topWidget.dotsSecPrepareList.Count == 0) Player.Step(Frame);
		Assert.Single(Flying());
		Assert.Equal(gs.topWidget.mPos.y, gs.topWidget.dotsSecPrepareList[0].localPosition.y);
	}

	[Fact]
	public void QuickTapShootsTowardTheTouchPoint()
	{
		Boot();
		Click("touch to start");
		Vector2 ball = gs.topWidget.dotsDownList[0].position;
		Vector2 touch = Camera.main.ScreenToWorldPoint(new Vector3(900f, 1000f, 0f));
		Tap(900f, 1000f);
		// The shot's direction matches the vector from the ball to the tap point, within 1.0.
		Assert.Equal(utils.xAxleVTD(touch - ball), utils.xAxleVTD(Flying()[0].body.velocity), 1.0);
	}

	[Fact]
	public void NextRoundRaisesTheBoardAndUnlocksTouchASecondLater()
	{
		Boot();
		Click("touch to start");
		// Keyed by block so that each block's row can be compared after the round; every row rises
		// by 1 and a new row 0 appears.
		var before = Blocks().ToDictionary(b => b, b => b.mColRow.y);
		Tap(X, Y);
		while (gs.topWidget.isShot) Player.Step(Frame);
		Assert.All(before, p => Assert.Equal(p.Value + 1f, p.Key.mColRow.y));
		Assert.Contains(Blocks(), b => b.mColRow.y == 0f);
		Assert.Single(gs.topWidget.dotsDownList);
		Assert.True(gs.lockTouch);
		Wait(1f);
		Assert.False(gs.lockTouch);
	}

	[Fact]
	public void FastForwardAfterSixSecondsUntilTheRoundEnds()
	{
		Boot();
		Click("touch to start");
		Tap(X, 1900f);
		Wait(6.1f);
		// Fast is offered after 6 s in flight and sets timeScale to 5. At round end timeScale
		// returns to 1 and the button hides. The timer label is the same at round end as when fast
		// began.
		Click("fast");
		Assert.Equal(5f, Time.timeScale);
		string shown = gp.labCostTim.text;
		while (gs.topWidget.isShot) Player.Step(Frame);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shows("fast"));
		Assert.Equal(shown, gp.labCostTim.text);
	}

	[Fact]
	public void ABlockInTheTopRowStopsTheGame()
	{
		Boot();
		Click("touch to start");
		// Plays rounds until a block reaches the last row, index 7 with 8 rows. Then the status is
		// STOP and blocks swing, and one second later it is NONE.
		while (!Blocks().Any(b => b.mColRow.y >= gs.blockRowCol.y - 1f)) {
			Assert.Equal(Game.PLAYSTATUS.RUN, gs.status);
			PlayRound();
		}
		Assert.Equal(Game.PLAYSTATUS.STOP, gs.status);
		Assert.Contains(Blocks(), b => b.isSwing);
		Wait(1f);
		Assert.Equal(Game.PLAYSTATUS.NONE, gs.status);
	}
}
