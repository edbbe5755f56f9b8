// The host's part, as Unity would play it: boots the game's first script, reads one command a
// line from standard input, runs frames of 1/60 s, and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	const float Frame = 1f / 60f;

	public static void Main()
	{
		new GameObject ("InitScript").AddComponent<InitScript> ();
		Player.Step (Frame);
		string line;
		while ((line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			if (Console.IsInputRedirected) Console.WriteLine ("> " + line);
			string[] words = line.Trim ().Split (' ', 2);
			try {
				Run (words [0], words.Length > 1 ? words [1] : string.Empty);
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
				Console.WriteLine ("error: bad arguments: " + line);
			}
		}
	}

	static void Run(string cmd, string arg)
	{
		string[] a = arg.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		GameSingle gs = Game.main as GameSingle;
		switch (cmd) {
		case "down": case "move": case "up":
			Input.mousePosition = new Vector3 (ParseFloat (a [0]), ParseFloat (a [1]), 0f);
			Input.mouseHeld = cmd != "up";
			Player.Step (Frame);
			break;
		case "wait":
			for (int i = Mathf.RoundToInt (ParseFloat (a [0]) / Frame); i > 0; i--) Player.Step (Frame);
			break;
		case "click":
			Button button = Canvas ().SelectMany (p => p.GetComponentsInChildren<Button> ()).FirstOrDefault (b => b.name == arg);
			if (button == null) { Console.WriteLine ("error: no active button '" + arg + "'"); return; }
			button.onClick.Invoke ();
			Player.Step (Frame);
			break;
		case "hit":
			DotWidget dot = Flying (gs).FirstOrDefault ();
			Vector2 cell = new Vector2 (ParseFloat (a [0]), ParseFloat (a [1]));
			Component target = (Component)gs.blocksParent.GetComponentsInChildren<BlockWidget> ().FirstOrDefault (b => b.mColRow.x == cell.x && b.mColRow.y == cell.y)
				?? gs.blocksParent.GetComponentsInChildren<PropsWidget> ().FirstOrDefault (p => p.isActive && p.mColRow.x == cell.x && p.mColRow.y == cell.y);
			if (dot == null || target == null) { Console.WriteLine (dot == null ? "error: no ball in flight" : "error: nothing at " + arg); return; }
			Player.Contact (target.gameObject, dot.gameObject);
			Player.Step (Frame);
			break;
		case "lose":
			DotWidget flying = Flying (gs).FirstOrDefault ();
			if (flying == null) { Console.WriteLine ("error: no ball in flight"); return; }
			Player.Send (flying.gameObject, "OnBecameInvisible");
			Player.Step (Frame);
			break;
		case "back":
			Input.PressKey (KeyCode.Escape);
			Player.Step (Frame);
			break;
		case "app":
			Player.Broadcast ("OnApplicationPause", arg == "pause");
			Player.Step (Frame);
			break;
		case "show":
			Show (gs);
			break;
		default:
			Console.WriteLine ("error: unknown command '" + cmd + "'");
			break;
		}
	}

	static float ParseFloat(string s) { return float.Parse (s, CultureInfo.InvariantCulture); }

	static IEnumerable<DotWidget> Flying(GameSingle gs)
	{
		return gs.dotsParent.GetComponentsInChildren<DotWidget> ().Where (d => !d.isShooter && !d.isDead);
	}

	static IEnumerable<Transform> Canvas()
	{
		Transform canvas = GameObject.all.First (g => g.name == "Canvas").transform;
		return Enumerable.Range (0, canvas.childCount).Select (canvas.GetChild).Where (p => p.gameObject.activeInHierarchy);
	}

	static void Show(GameSingle gs)
	{
		foreach (Transform panel in Canvas ()) {
			Console.WriteLine ("== " + panel.name + " ==");
			Walk (panel);
		}
		Console.WriteLine ("board " + gs.blockRowCol.y + " rows x " + gs.blockRowCol.x + " columns, top row first:");
		BlockWidget[] blocks = gs.blocksParent.GetComponentsInChildren<BlockWidget> ();
		PropsWidget[] props = gs.blocksParent.GetComponentsInChildren<PropsWidget> ().Where (p => p.isActive).ToArray ();
		for (int row = (int)gs.blockRowCol.y - 1; row >= 0; row--) {
			bool half = blocks.Any (b => b.mColRow.y == row && b.isHalfRow) || props.Any (p => p.mColRow.y == row && p.isHalfRow);
			string cells = half ? "   " : string.Empty;
			for (int col = 0; col < gs.blockRowCol.x; col++) {
				BlockWidget b = blocks.FirstOrDefault (x => x.mColRow.x == col && x.mColRow.y == row);
				PropsWidget p = props.FirstOrDefault (x => x.mColRow.x == col && x.mColRow.y == row);
				cells += (b != null ? b.number + (b.isSwing ? "~" : string.Empty) : p != null ? (p.mType == PropsWidget.PropsType.EXTRA_DOT ? "+ball" : "x2") : ".").PadRight (6);
			}
			Console.WriteLine ("  " + row + " | " + cells.TrimEnd ());
		}
		int flying = Flying (gs).Count ();
		Console.WriteLine ("balls: " + gs.topWidget.dotsDownList.Count + " ready, " + flying + " flying, " + gs.topWidget.dotsSecPrepareList.Count + " back"
			+ (gs.topWidget.lineGo.activeSelf ? ", aim " + Mathf.RoundToInt (gs.topWidget.angle) + " deg" : string.Empty));
	}

	// Buttons print as [name label]; labels and images print as they stand.
	static void Walk(Transform t)
	{
		for (int i = 0; i < t.childCount; i++) {
			GameObject go = t.GetChild (i).gameObject;
			if (!go.activeInHierarchy) continue;
			string text = go.GetComponent<Text> ()?.text ?? go.GetComponent<TMP_Text> ()?.text;
			Sprite sprite = go.GetComponent<Image> ()?.sprite;
			if (go.GetComponent<Button> () != null) {
				string label = string.Join (" ", go.GetComponentsInChildren<Text> ().Select (l => l.text).Where (l => l != string.Empty));
				Console.WriteLine ("  [" + go.name + (label == string.Empty ? string.Empty : " " + label) + "]");
				continue;
			}
			if (!string.IsNullOrEmpty (text)) Console.WriteLine ("  " + text);
			if (sprite != null) Console.WriteLine ("  (" + sprite.name + ")");
			// A row of plain labels, such as a record, prints on one line.
			Text[] row = go.GetComponentsInChildren<Text> ().Where (l => l.transform.parent == go.transform).ToArray ();
			if (row.Length > 1 && row.Length == go.transform.childCount && row.All (l => l.transform.childCount == 0)) {
				Console.WriteLine ("  " + string.Join ("  ", row.Select (l => l.text)));
				continue;
			}
			Walk (go.transform);
		}
	}
}
