using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sound on and off; the choice is kept in Storage.
/// </summary>
public class SettingPanel : BasePanel
{
	public Text labSound;

	protected new void OnEnable()
	{
		base.OnEnable ();
		ShowSound ();
	}

	void ShowSound()
	{
		labSound.text = AudioSystem.isSoundOn ? "sound: on" : "sound: off";
	}

	public void OnSound()
	{
		AudioSystem.isSoundOn = !AudioSystem.isSoundOn;
		AudioSystem.PlayOneShotEffect (Res.SFX_BTN);
		ShowSound ();
	}
}
