/*
 * Checks what a flying ball does when it hits blocks and props. Each hit lowers a block's number
 * and raises the score. A double prop makes each hit count two, and an extra-ball prop adds a ball
 * for this round and later ones. A lost ball leaves the next round one ball short, and a block's
 * colour follows its number. The tests share the static game objects gs and gp, start play through
 * StartAndShoot or Boot, and move time with Player.Step and Wait.
 */
using System.Linq;
using UnityEngine;
using TMPro;
using Xunit;

public class HitTests : GameTest
{
	static PropsWidget NewProp(PropsWidget.PropsType type)
	{
		// Props are placed at the world origin under blocksParent, and Player.Contact touches them
		// directly, so no aiming is needed.
		return gs.NewProps(gs.blocksParent, type, Vector2.zero);
	}

	static void WaitRoundEnd()
	{
		while (gs.topWidget.isShot) Player.Step(Frame);
	}

	[Fact]
	public void HitsTakeOneAndScoreUntilTheBlockBreaks()
	{
		DotWidget dot = StartAndShoot();
		BlockWidget block = Blocks()[0];
		// With 2 the first contact leaves 1 and scores 1, and the second brings it to 0 and breaks
		// the block.
		block.UpdateNumber(2);
		Player.Contact(block.gameObject, dot.gameObject);
		Assert.Equal(1L, block.number);
		Assert.Equal("1", block.labNumber.text);
		Assert.Equal(1L, gp.targetScore);
		Player.Contact(block.gameObject, dot.gameObject);
		// Unity's == reports a destroyed object as null, which is how the break is seen.
		Assert.True(block == null);
		Assert.Single(gs.psParent.GetComponentsInChildren<PSWidget>());
		Player.Step(Frame);
		Assert.Equal("2", gp.labNow.text);
		gs.SaveGame();
		// The saved list matches the live blocks, so the broken block is not saved.
		Assert.Equal(Blocks().Length, GameUser.Instance.dataBlocksList.Count);
	}

	[Fact]
	public void DoublePropDoublesTheBallItsHitsAndItsSave()
	{
		DotWidget dot = StartAndShoot();
		PropsWidget prop = NewProp(PropsWidget.PropsType.DOUBLE);
		Player.Contact(prop.gameObject, dot.gameObject);
		Assert.True(dot.isDouble);
		Assert.Equal(2f, dot.transform.localScale.x);
		Assert.False(prop.isActive);
		BlockWidget block = Blocks()[0];
		block.UpdateNumber(5);
		Player.Contact(block.gameObject, dot.gameObject);
		// 5 minus a double hit of 2 leaves 3, and the score rises by 2.
		Assert.Equal(3L, block.number);
		Assert.Equal(2L, gp.targetScore);
		gs.SaveGame();
		Assert.True(GameUser.Instance.dataDotsList.Single().isDouble);
	}

	[Fact]
	public void ExtraBallPropAddsAFlyingBallForThisAndLaterRounds()
	{
		DotWidget dot = StartAndShoot();
		PropsWidget prop = NewProp(PropsWidget.PropsType.EXTRA_DOT);
		Player.Contact(prop.gameObject, dot.gameObject);
		// The second contact adds no third ball, so the prop only acts while it is active.
		Player.Contact(prop.gameObject, dot.gameObject);
		Assert.Equal(2, Flying().Length);
		Assert.True(Flying()[1].body.velocity.y > 0f);
		Assert.Equal("+1", gs.textParent.GetComponentInChildren<TextMeshPro>().text);
		Wait(1.1f);
		Assert.True(prop == null);
		Assert.Null(gs.textParent.GetComponentInChildren<TextMeshPro>());
		WaitRoundEnd();
		Assert.Equal(2, gs.topWidget.dotsDownList.Count);
	}

	[Fact]
	public void ALostBallEndsTheRoundWithOneBallFewer()
	{
		Boot();
		Click("touch to start");
		// Adds a ball, so two are shot; one is then sent OnBecameInvisible as if it had left the
		// screen.
		gs.ForceAddDot(1, 1);
		Tap(540f, 1500f);
		Player.Send(Flying()[0].gameObject, "OnBecameInvisible");
		WaitRoundEnd();
		Assert.Single(gs.topWidget.dotsDownList);
		Assert.Equal(1, gs.controlBalls);
	}

	[Fact]
	public void BlockColourStepsEveryTenAndStopsAtTheLastLevelColor()
	{
		Boot();
		BlockWidget block = Blocks()[0];
		// Pairs of block number and expected LevelColor index. They fit (number - 1) / 10 capped
		// at 7: 10 gives 0, 11 gives 1, 71 gives 7, and 5000 also gives 7.
		foreach (var (number, level) in new[] { (1L, 0), (10L, 0), (11L, 1), (70L, 6), (71L, 7), (5000L, 7) }) {
			block.UpdateNumber(number);
			Assert.Equal(Res.LevelColor[level], block.sprite.color);
		}
	}
}
