/*
 * Drives the menu panels by clicking buttons and reading their labels. The sound setting is turned
 * off and must survive Restart. Only fully unlocked skins can be picked, and the pick changes the
 * ball sprite. Help text and panel switching are checked. The cheat panel unlocks skins, adds
 * balls, and sets score and time within ranges.
 */
using System.Linq;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	static string[] SkinRows()
	{
		// Reads every Text under the skins list in child order, so each row is expected to give
		// one label.
		return UIManager.selfInstance.skinsPanel.content.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
	}

	[Fact]
	public void SoundOffSilencesEffectsAndIsKept()
	{
		Boot();
		// Log captures output during the click; a button logs "sound: btn" while sound is on and
		// logs nothing with "sound:" once it is off.
		Assert.Contains("sound: btn", Log(() => Click("setting")));
		Click("sound");
		Assert.Equal("sound: off", UIManager.selfInstance.settingPanel.labSound.text);
		Assert.DoesNotContain("sound:", Log(() => Click("back")));
		Click("how to play");
		Assert.True(UIManager.selfInstance.howToPlayPanel.gameObject.activeSelf);
		Restart();
		Click("setting");
		Assert.Equal("sound: off", UIManager.selfInstance.settingPanel.labSound.text);
	}

	[Fact]
	public void SkinsPickOnlyUnlockedOnesAndDressTheBalls()
	{
		// Seeded before Boot so the skins load with skin 0 and skin 2 at 100 and skin 1 at 40.
		// That is why clicking skin 1 leaves curSkin at 0 while skin 2 is taken.
		GameUser.Instance.keepSkins.AddRange(new[] { 100, 40, 100 });
		Boot();
		Click("skins");
		Assert.Equal(new[] { "in use", "40%", "100%" }, SkinRows());
		Click("skin 1");
		Assert.Equal(0, GameUser.Instance.curSkin);
		Click("skin 2");
		Assert.Equal(new[] { "100%", "40%", "in use" }, SkinRows());
		// The ball sprite name follows the chosen skin, here "2-1" for skin 2.
		Assert.Equal("2-1", gs.topWidget.dotsDownList[0].GetComponent<DotWidget>().sprite.sprite.name);
		Click("back");
		Click("records");
		Assert.True(UIManager.selfInstance.historyPanel.gameObject.activeSelf);
		Restart();
		Assert.Equal(2, GameUser.Instance.curSkin);
	}

	[Fact]
	public void HowToPlayShowsTheHelpText()
	{
		Boot();
		Click("how to play");
		Assert.Equal(Localization.getLocalString("txtHowToPlay", null), UIManager.selfInstance.howToPlayPanel.GetComponentInChildren<Text>().text);
		Click("back");
		Assert.False(UIManager.selfInstance.howToPlayPanel.gameObject.activeSelf);
		Click("setting");
		Assert.True(UIManager.selfInstance.settingPanel.gameObject.activeSelf);
	}

	[Fact]
	public void CheatPanelRemovesAdsAndAddsBallsScoreAndTime()
	{
		Boot();
		Click("touch to start");
		Click("cheat");
		Click("remove ads");
		Assert.True(GameUser.Instance.isNoAds);
		// Remove ads sets every skin to 100. The first press leaves curSkin at 1, and a second
		// press with curSkin 2 gives 0.
		Assert.Equal(new[] { 100, 100, 100 }, GameUser.Instance.keepSkins);
		Assert.Equal(1, GameUser.Instance.curSkin);
		Assert.False(Shows("game video"));
		GameUser.Instance.curSkin = 2;
		Click("remove ads");
		Assert.Equal(0, GameUser.Instance.curSkin);
		Click("add ball");
		Assert.Equal(2, gs.topWidget.dotsDownList.Count);
		Click("score");
		Assert.InRange(gp.targetScore, 100L, 999L);
		Click("time");
		Assert.InRange(gp.costTim, 30f, 120f);
		// The label is minutes and seconds of costTim, each two digits; for example 75 gives
		// "01:15".
		Assert.Equal(((int)gp.costTim / 60).ToString("D2") + ":" + ((int)gp.costTim % 60).ToString("D2"), gp.labCostTim.text);
		Click("close");
		Assert.False(UIManager.selfInstance.cheatPanel.gameObject.activeSelf);
	}
}
