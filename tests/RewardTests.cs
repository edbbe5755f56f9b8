/*
 * Covers the rewards. The daily bonus adds the streak as balls once per day. The start and game
 * videos give five balls under their own timing and no-ads rules, and an ad callback rewards on
 * "true" and only resumes on "false". Also checked are the other-game link that hides once saved,
 * and the native message that sets up the next day's bonus.
 */
using System;
using com.vector;
using UnityEngine;
using Xunit;

public class RewardTests : GameTest
{
	/// <summary>
	/// Goes through the cheat panel; MenuTests shows that remove ads sets isNoAds.
	/// </summary>
	static void RemoveAds()
	{
		Click("cheat");
		Click("remove ads");
		Click("close");
	}

	[Fact]
	public void DailyBonusAddsTheStreakOncePerDay()
	{
		// A streak of 2 shows "+2", and claiming it adds two balls for three. The streak becomes 3
		// and dateStr becomes today's UTC long date.
		GameUser.Instance.keepPlayTims = 2;
		GameUser.Save();
		Boot();
		Assert.Equal("+2", gp.labDailyAdd.text);
		Click("daily");
		Assert.Equal(3, gs.topWidget.dotsDownList.Count);
		Assert.Equal(3, GameUser.Instance.keepPlayTims);
		Assert.Equal(DateTime.UtcNow.ToString("D"), GameUser.Instance.dateStr);
		Assert.False(Shows("daily"));
		Restart();
		Assert.Equal(3, GameUser.Instance.dataDotsList.Count);
		Assert.False(Shows("daily"));
	}

	[Fact]
	public void StartVideoShowsOnlyWithNoAdsAndGivesFiveOncePerGame()
	{
		Boot();
		Click("daily");
		Wait(1.1f);
		// Without no-ads the start video stays hidden. Once ads are removed it appears and adds
		// five balls, giving 7, after which it does not come back.
		Assert.False(Shows("start video"));
		RemoveAds();
		Wait(1.1f);
		Click("start video");
		Assert.Equal(7, gs.topWidget.dotsDownList.Count);
		Wait(1.1f);
		Assert.False(Shows("start video"));
	}

	[Fact]
	public void GameVideoShowsAfterAMinuteAtRestAndHidesAfterThirtySeconds()
	{
		Boot();
		RemoveAds();
		Click("daily");
		Click("touch to start");
		// The game video appears after 60 s of play and hides 30 s after that. After another 60 s
		// it can be clicked to give five balls and count one use.
		Wait(59f);
		Assert.False(Shows("game video"));
		Wait(1.1f);
		Assert.True(Shows("game video"));
		Wait(30f);
		Assert.False(Shows("game video"));
		Wait(60.1f);
		Click("game video");
		Assert.Equal(7, gs.topWidget.dotsDownList.Count);
		Assert.Equal(1, gp.gameVideoTimes);
	}

	[Fact]
	public void AShownAdRewardsOnceAndAFailedOneOnlyResumes()
	{
		Boot();
		// With adReady set, the reward waits on VAinstance.mCallBack and the game sits in STOP
		// until it runs.
		VectorAds.adReady = true;
		Click("touch to start");
		Wait(60.1f);
		Click("game video");
		Assert.Equal(Game.PLAYSTATUS.STOP, gs.status);
		Action<int, string> callBack = UIManager.selfInstance.VAinstance.mCallBack;
		// A "true" result clears the callback, adds five to the single ball for 6, and resumes
		// play. A later "false" only resumes.
		callBack(1, "true");
		Assert.Null(UIManager.selfInstance.VAinstance.mCallBack);
		Assert.Equal(6, gs.topWidget.dotsDownList.Count);
		Assert.Equal(Game.PLAYSTATUS.RUN, gs.status);
		Wait(60.1f);
		Click("game video");
		UIManager.selfInstance.VAinstance.mCallBack(1, "false");
		Assert.Equal(6, gs.topWidget.dotsDownList.Count);
		Assert.Equal(Game.PLAYSTATUS.RUN, gs.status);
	}

	[Fact]
	public void AFailedStartVideoComesBackAndLeavesTheGameVideoItsOwnReward()
	{
		Boot();
		VectorAds.adReady = true;
		Click("daily");
		Click("start video");
		// A failed start video brings its button back. The later game video still counts its own
		// reward.
		UIManager.selfInstance.VAinstance.mCallBack(1, "false");
		Wait(1.1f);
		Assert.True(Shows("start video"));
		Click("touch to start");
		Wait(60.1f);
		Click("game video");
		UIManager.selfInstance.VAinstance.mCallBack(1, "true");
		Assert.Equal(1, gp.gameVideoTimes);
		Assert.Equal(Game.PLAYSTATUS.RUN, gs.status);
	}

	[Fact]
	public void OtherGameOpensItsAndroidIdAndStaysGoneOnceSaved()
	{
		Boot();
		Assert.True(Shows("other game 0"));
		// The click sends native code 129 with the Android app id, then the button hides and stays
		// hidden after save and reload.
		Assert.Contains("native: 129 OTHER_GAME_0_ANDROID_APP_ID", Log(() => Click("other game 0")));
		Assert.False(Shows("other game 0"));
		GameUser.Save();
		Restart();
		Player.Step(Frame);
		Assert.False(Shows("other game 0"));
	}

	[Fact]
	public void TheFirstGameScreenSchedulesTomorrowsBonus()
	{
		Boot();
		string log = Log(() => Wait(0.4f));
		Assert.Contains("native: 123 ", log);
		Assert.Contains("Today +2 Balls!", log);
		// 82800 seconds is 23 hours, the delay set for the next day's bonus message.
		Assert.Contains("\"delayTim\":82800", log);
	}
}
