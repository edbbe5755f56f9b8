using System;
using System.IO;
using System.Linq;
using com.vector;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game through InitScript on the stand-in, with a fresh save folder, and drives it as
/// the example host does.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected const float Frame = 1f / 60f;
	protected static GameSingle gs { get { return Game.main as GameSingle; } }
	protected static GamePanel gp { get { return UIManager.selfInstance.gamePanel; } }

	protected GameTest()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ballcrash-test-" + Guid.NewGuid());
		Quit();
		VectorAds.adReady = false;
	}

	public void Dispose()
	{
		Player.Reset();
		if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
	}

	protected static void Boot()
	{
		new GameObject("InitScript").AddComponent<InitScript>();
		Player.Step(Frame);
	}

	// The app's objects and its user in memory go; the save folder stays.
	static void Quit()
	{
		Player.Reset();
		typeof(GameUser).GetProperty("Instance").SetValue(null, new GameUser());
	}

	protected static void Restart()
	{
		Quit();
		Boot();
	}

	protected static void Wait(float seconds)
	{
		for (int i = Mathf.RoundToInt(seconds / Frame); i > 0; i--) Player.Step(Frame);
	}

	protected static bool Shows(string button)
	{
		return GameObject.all.Any(g => g.activeInHierarchy && g.name == button && g.GetComponent<Button>() != null);
	}

	protected static void Click(string button)
	{
		GameObject.all.First(g => g.activeInHierarchy && g.name == button && g.GetComponent<Button>() != null).GetComponent<Button>().onClick.Invoke();
		Player.Step(Frame);
	}

	protected static void Touch(float x, float y, bool held)
	{
		Input.mousePosition = new Vector3(x, y, 0f);
		Input.mouseHeld = held;
		Player.Step(Frame);
	}

	protected static void Tap(float x, float y)
	{
		Touch(x, y, true);
		Touch(x, y, false);
	}

	// Starts a game and shoots its ball straight down; returns the ball in flight.
	protected static DotWidget StartAndShoot()
	{
		Boot();
		Click("touch to start");
		Tap(540f, 1500f);
		return Flying()[0];
	}

	// What the stand-in logs (sounds, ad and native calls) while the action runs.
	protected static string Log(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); } finally { Console.SetOut(console); }
		return log.ToString();
	}

	protected static BlockWidget[] Blocks() { return gs.blocksParent.GetComponentsInChildren<BlockWidget>(); }
	protected static PropsWidget[] Props() { return gs.blocksParent.GetComponentsInChildren<PropsWidget>().Where(p => p.isActive).ToArray(); }
	protected static DotWidget[] Flying() { return gs.dotsParent.GetComponentsInChildren<DotWidget>().Where(d => !d.isShooter && !d.isDead).ToArray(); }
}
