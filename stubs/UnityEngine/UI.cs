// Stand-in for Unity's UI (Image, Text, Button), UnityEvent, SceneManager and TextMesh Pro labels.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { listeners.ForEach(l => l()); }
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour { public Sprite sprite; public Color color = Color.white; }
	public class Text : Behaviour { public string text = string.Empty; }
	public class Button : Behaviour { public Events.UnityEvent onClick = new Events.UnityEvent(); }
}

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Empty here, unlike Unity's, which loads and queries scenes.
	/// </summary>
	public static class SceneManager { }
}

namespace TMPro
{
	public class TMP_Text : UnityEngine.Behaviour
	{
		public string text = string.Empty;
		public UnityEngine.Color color = UnityEngine.Color.white;
		public float fontSize = 36f;
	}

	public class TextMeshProUGUI : TMP_Text { }
	public class TextMeshPro : TMP_Text { }
}
