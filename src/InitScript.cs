/*
 * Entry point and scene builder. InitScript's Awake loads the saved user, then Scene.Build creates
 * the camera, the UIManager with its helpers, the prefab objects, the board and the canvas panels.
 * Each button is wired to its handler when it is created. Objects whose components read others are
 * made inactive, filled in, then activated; the game panel is switched on last, after every other
 * panel is assigned.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using com.vector;
using NORVIZA.BallCrash;

/// <summary>
/// The game's first script: reads the save, then builds the scene.
/// </summary>
public class InitScript : MonoBehaviour
{
	public static int version = 1;

	void Awake()
	{
		// GameUser is loaded before any scene object exists, so every component enabled during
		// Build sees the saved data.
		GameUser.ReadFromLocal ();
		Scene.Build ();
	}
}

namespace NORVIZA.BallCrash
{
	/// <summary>
	/// Builds in code what the Unity scene holds. A component whose Awake or OnEnable reads other
	/// objects is added to an inactive object and activated once its fields are set.
	/// </summary>
	public static class Scene
	{
		public static void Build()
		{
			// An orthographic size of 6.4 makes the view 12.8 world units tall, which the board's
			// 0.01 scale turns into 1280 board units.
			new GameObject ("Camera").AddComponent<Camera> ().orthographicSize = 6.4f;

			// UIManager stays inactive until its ad, native and back-key helpers are attached.
			GameObject uiGo = Go ("UIManager", null, false);
			UIManager ui = uiGo.AddComponent<UIManager> ();
			ui.VAinstance = uiGo.AddComponent<VectorAds> ();
			ui.VNinstance = uiGo.AddComponent<VectorNative> ();
			ui.kbl = uiGo.AddComponent<KeyBackListener> ();
			uiGo.SetActive (true);

			// Prefabs are registered before the board and panels are built or activated.
			BuildPrefabs ();

			// Board units are canvas units: the root is scaled to world units (canvas / 100).
			GameObject boardGo = Go ("Game", null, false);
			// With scale 0.01, a block at local x 300 sits 3 world units from the board origin.
			boardGo.transform.localScale = new Vector3 (0.01f, 0.01f, 1f);
			GameSingle gs = boardGo.AddComponent<GameSingle> ();
			gs.touchBase = boardGo.AddComponent<TouchBase> ();
			// Dots, blocks, texts and effects each get their own parent under the board. Program's
			// commands search dotsParent and blocksParent.
			gs.dotsParent = Go ("dots", boardGo.transform).transform;
			gs.blocksParent = Go ("blocks", boardGo.transform).transform;
			gs.textParent = Go ("texts", boardGo.transform).transform;
			gs.psParent = Go ("effects", boardGo.transform).transform;
			gs.topWidget = Go ("top", boardGo.transform).AddComponent<TopWidget> ();
			// The aim line starts hidden; Program prints an aim angle only while it is active.
			gs.topWidget.lineGo = Go ("aim", gs.topWidget.transform, false);
			gs.bottomWidget = Go ("bottom", boardGo.transform).AddComponent<BottomWidget> ();
			gs.bounceMat = new PhysicsMaterial2D ();
			gs.dotMat = new Material ();
			// Activated only after touchBase is set, because Game.OnEnable subscribes to
			// touchBase's events.
			boardGo.SetActive (true);

			// Panels are the canvas's direct children, and Program lists the active ones in this
			// creation order.
			Transform canvas = Go ("Canvas", null).transform;
			GameObject gpGo = Go ("game", canvas, false);
			GamePanel gp = gpGo.AddComponent<GamePanel> ();
			Transform t = gpGo.transform;
			ui.gamePanel = gp;
			gp.logoEN = Resources.Load<Sprite> ("tex/logoEN");
			gp.logoCN = Resources.Load<Sprite> ("tex/logoCN");
			gp.logoGo = Go ("logo", t);
			gp.logoGo.AddComponent<Image> ();
			gp.logoSmallGo = Go ("logo small", t);
			gp.logoSmallGo.AddComponent<Image> ();
			gp.labBest = Lab ("best", t, string.Empty);
			gp.labNow = Go ("score", t).AddComponent<TextMeshProUGUI> ();
			gp.timeGo = Go ("time", t);
			gp.labCostTim = gp.timeGo.AddComponent<TextMeshProUGUI> ();
			gp.settingGo = Btn ("setting", t, gp.OnSetting);
			gp.pauseGo = Btn ("pause", t, gp.OnPause);
			gp.fastGo = Btn ("fast", t, gp.OnFast);
			gp.howToPlayGo = Btn ("how to play", t, gp.OnHowToPlay);
			gp.skinGo = Btn ("skins", t, gp.OnSkin);
			gp.recordsGo = Btn ("records", t, gp.OnRecords);
			Btn ("cheat", t, gp.OnCheat);
			gp.dailyGo = Btn ("daily", t, gp.OnDailyAdd);
			gp.labDailyAdd = Lab ("daily", gp.dailyGo.transform, string.Empty);
			gp.startVideoGo = Btn ("start video", t, gp.OnStartVideo);
			gp.labStartVideo = Lab ("start video", gp.startVideoGo.transform, string.Empty);
			gp.gameVideoGo = Btn ("game video", t, gp.OnGameVideo);
			gp.labGameVideo = Lab ("game video", gp.gameVideoGo.transform, string.Empty);
			// All three other-game buttons share the same handler.
			gp.otherGamesGo = new GameObject[] { Btn ("other game 0", t, gp.OnOtherGames), Btn ("other game 1", t, gp.OnOtherGames), Btn ("other game 2", t, gp.OnOtherGames) };
			gp.bottomGo = Go ("bottom area", t);
			// The start guide is a child of the bottom area, so hiding that area hides the guide
			// as well.
			gp.guideGo = Btn ("touch to start", gp.bottomGo.transform, gp.OnTouchStart);

			// Resume and pause are plain BasePanels. Their buttons close the panel themselves
			// before calling the game panel, with true for resume and false for pause.
			BasePanel resume = Panel<BasePanel> ("resume", canvas, "Continue the last game?");
			Btn ("continue", resume.transform, () => { resume.gameObject.SetActive (false); gp.OnResume (true); });
			Btn ("restart", resume.transform, () => { resume.gameObject.SetActive (false); gp.OnRestart (); });
			ui.resumePanel = resume;

			BasePanel pause = Panel<BasePanel> ("pause", canvas, "Paused");
			Btn ("continue", pause.transform, () => { pause.gameObject.SetActive (false); gp.OnResume (false); });
			Btn ("restart", pause.transform, () => { pause.gameObject.SetActive (false); gp.OnRestart (); });
			ui.pausePanel = pause;

			PassPanel pass = Panel<PassPanel> ("pass", canvas, "Game over");
			pass.labScore = Lab ("score", pass.transform, string.Empty);
			pass.labBest = Lab ("best", pass.transform, string.Empty);
			Btn ("restart", pass.transform, pass.OnRestart);
			Btn ("revive", pass.transform, pass.OnRevive);
			ui.passPanel = pass;

			HistoryPanel history = Panel<HistoryPanel> ("records", canvas, "Records");
			history.content = Go ("rows", history.transform).transform;
			// The record row is an inactive template. HistoryPanel copies it for each record and
			// activates the copies.
			history.itemTemplate = Go ("record", history.transform, false).AddComponent<HistoryItem> ();
			Transform row = history.itemTemplate.transform;
			history.itemTemplate.imgBottom = row.gameObject.AddComponent<Image> ();
			history.itemTemplate.labIndex = Lab ("rank", row, string.Empty);
			history.itemTemplate.labDate = Lab ("date", row, string.Empty);
			history.itemTemplate.labSpendTim = Lab ("time", row, string.Empty);
			history.itemTemplate.labScore = Lab ("score", row, string.Empty);
			Btn ("back", history.transform, history.OnBack);
			ui.historyPanel = history;

			SkinsPanel skins = Panel<SkinsPanel> ("skins", canvas, "Skins");
			skins.content = Go ("rows", skins.transform).transform;
			// Skin rows are copied from this inactive button together with its progress label.
			skins.itemTemplate = Go ("skin", skins.transform, false).AddComponent<Button> ();
			Lab ("progress", skins.itemTemplate.transform, string.Empty);
			Btn ("back", skins.transform, skins.OnBack);
			ui.skinsPanel = skins;

			SettingPanel setting = Panel<SettingPanel> ("setting", canvas, "Settings");
			setting.labSound = Lab ("sound", setting.transform, string.Empty);
			Btn ("sound", setting.transform, setting.OnSound);
			Btn ("back", setting.transform, setting.OnBack);
			ui.settingPanel = setting;

			// The title comes from the localization table and falls back to the English text given
			// here.
			BasePanel howToPlay = Panel<BasePanel> ("how to play", canvas, Localization.getLocalString ("txtHowToPlay", "Aim and shoot."));
			Btn ("back", howToPlay.transform, howToPlay.OnBack);
			ui.howToPlayPanel = howToPlay;

			CheatPanel cheat = Panel<CheatPanel> ("cheat", canvas, "Cheat");
			cheat.gamePanel = gp;
			Btn ("remove ads", cheat.transform, cheat.OnRemoveAds);
			Btn ("add ball", cheat.transform, cheat.OnAddBall);
			Btn ("score", cheat.transform, cheat.OnScore);
			Btn ("time", cheat.transform, cheat.OnTime);
			Btn ("close", cheat.transform, cheat.OnClose);
			ui.cheatPanel = cheat;

			// Activating the game panel last runs its OnEnable after every reference on ui and on
			// the panels is set.
			gpGo.SetActive (true);
		}

		// Prefabs live outside the scene, under their Res.GAME_* names.
		static void BuildPrefabs()
		{
			// The dot gets a dynamic body with gravity scale 0.3. SwitchShooter makes shooter dots
			// kinematic and lets fired ones fall slowly.
			GameObject dotGo = Prefab (Res.GAME_DOT);
			DotWidget dot = dotGo.AddComponent<DotWidget> ();
			dot.sprite = dotGo.AddComponent<SpriteRenderer> ();
			dot.trail = dotGo.AddComponent<TrailRenderer> ();
			dot.body = dotGo.AddComponent<Rigidbody2D> ();
			dot.body.gravityScale = 0.3f;
			dotGo.AddComponent<Collider2D> ();

			// One prefab per blockPrefabs entry, each with its number label as a child.
			foreach (string path in Game.blockPrefabs) {
				GameObject blockGo = Prefab (path);
				BlockWidget block = blockGo.AddComponent<BlockWidget> ();
				block.sprite = blockGo.AddComponent<SpriteRenderer> ();
				blockGo.AddComponent<Collider2D> ();
				block.labNumber = Go ("number", blockGo.transform).AddComponent<TextMeshPro> ();
			}

			GameObject propGo = Prefab (Res.GAME_PROP);
			propGo.AddComponent<PropsWidget> ();
			propGo.AddComponent<SpriteRenderer> ();
			// Props get a trigger collider, so dots pass through and PropsWidget reacts in
			// OnTriggerEnter2D. Blocks get plain colliders that raise OnCollisionEnter2D instead.
			propGo.AddComponent<Collider2D> ().isTrigger = true;

			Prefab (Res.GAME_TEXT).AddComponent<TextMeshPro> ();

			foreach (string path in Game.psPrefabs) {
				GameObject psGo = Prefab (path);
				psGo.AddComponent<PSWidget> ();
				psGo.AddComponent<SpriteRenderer> ();
			}
		}

		/// <summary>
		/// The object is registered under its path, so Resources.Load with that path returns it for
		/// the Game factories.
		/// </summary>
		static GameObject Prefab(string path)
		{
			GameObject go = new GameObject (path);
			Resources.Register (path, go);
			return go;
		}

		/// <summary>
		/// Active by default; pass false for objects that must be filled in before their components
		/// run.
		/// </summary>
		static GameObject Go(string name, Transform parent, bool active = true)
		{
			GameObject go = new GameObject (name);
			go.SetActive (active);
			go.transform.parent = parent;
			return go;
		}

		static Text Lab(string name, Transform parent, string text)
		{
			Text lab = Go (name, parent).AddComponent<Text> ();
			lab.text = text;
			return lab;
		}

		/// <summary>
		/// The listener is attached when the button is made, so Program's click by name invokes
		/// exactly this call.
		/// </summary>
		static GameObject Btn(string name, Transform parent, UnityAction call)
		{
			GameObject go = Go (name, parent);
			go.AddComponent<Button> ().onClick.AddListener (call);
			return go;
		}

		/// <summary>
		/// Each panel starts inactive with its title label as first child. The caller must activate
		/// it, directly or through UIManager.
		/// </summary>
		static T Panel<T>(string name, Transform canvas, string title) where T : BasePanel, new()
		{
			GameObject go = Go (name, canvas, false);
			Lab ("title", go.transform, title);
			return go.AddComponent<T> ();
		}
	}
}
