using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row per dot skin with its progress; skin 0 and any skin at 100 can be picked.
/// </summary>
public class SkinsPanel : BasePanel
{
	[Tooltip("皮肤行模板")]
	public Button itemTemplate;
	public Transform content;

	protected new void OnEnable()
	{
		base.OnEnable ();
		Refresh ();
	}

	void Refresh()
	{
		foreach (Button old in content.GetComponentsInChildren<Button> (true)) {
			Destroy (old.gameObject);
		}
		GameUser gu = GameUser.Instance;
		for (int i = 0; i < DotSkins.DotSkinInfos.Count; i++) {
			int index = i;
			Button item = Instantiate (itemTemplate.gameObject, content).GetComponent<Button> ();
			item.gameObject.SetActive (true);
			item.name = "skin " + i;
			item.GetComponentInChildren<Text> ().text = i == gu.curSkin ? "in use" : IsUnlocked (i) ? "100%" : Progress (i) + "%";
			item.onClick.AddListener (() => OnPick (index));
		}
	}

	static int Progress(int index)
	{
		return index < GameUser.Instance.keepSkins.Count ? GameUser.Instance.keepSkins [index] : 0;
	}

	static bool IsUnlocked(int index)
	{
		return index == 0 || Progress (index) >= 100;
	}

	public void OnPick(int index)
	{
		if (!IsUnlocked (index)) {
			return;
		}
		AudioSystem.PlayOneShotEffect (Res.SFX_BTN);
		GameUser.Instance.curSkin = index;
		GameUser.Save ();
		(Game.main as GameSingle).UpdateSkin ();
		Refresh ();
	}
}
