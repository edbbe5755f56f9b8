using UnityEngine;

public class BasePanel : MonoBehaviour
{
	internal bool isEnd;

	protected void Start()
	{
	}

	// OnAfterAnimIn runs once the panel's in-animation has played.
	protected void OnEnable()
	{
		Invoke ("OnAfterAnimIn", 0.3f);
	}

	protected void OnDisable()
	{
		CancelInvoke ("OnAfterAnimIn");
	}

	public virtual void OnAfterAnimIn()
	{
	}

	/// <summary>
	/// Called on the panel that a closing panel returns to.
	/// </summary>
	public virtual void OnBackPanel()
	{
	}

	public void NextPanel(GameObject panel)
	{
		gameObject.SetActive (false);
		panel.SetActive (true);
	}

	/// <summary>
	/// Closes this panel and returns to UIManager.prePanel.
	/// </summary>
	public void OnBack()
	{
		AudioSystem.PlayOneShotEffect (Res.SFX_BTN);
		gameObject.SetActive (false);
		UIManager.selfInstance.prePanel.OnBackPanel ();
	}
}
