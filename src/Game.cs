/*
 * Base of the board. Awake makes this instance Game.main, and OnEnable and OnDisable attach and
 * detach the touch handlers. GameInit clears the board and resets status, and GameStart sets it to
 * RUN. Subclasses override the virtual hooks. This class also spawns dots, blocks, props, floating
 * text and effects from Resources paths; text and effects remove themselves after one second.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

/// <summary>
/// The board's base: game status, touch hooks and the factories for the Res.GAME_* prefabs.
/// </summary>
public class Game : MonoBehaviour
{
	public enum PLAYSTATUS { NONE, RUN, STOP }

	/// <summary>
	/// Assigned in Awake, so the last Game to wake is the one every widget talks to.
	/// </summary>
	public static Game main;
	internal PLAYSTATUS status = PLAYSTATUS.NONE;
	[Tooltip("发射速度 (世界单位/秒)")]
	public float force = 10f;
	internal Vector2 gameSize;
	public TouchBase touchBase;

	/// <summary>
	/// Indexed by casting BlockType to int, so the order must stay SQUARE, CIRCLE, TRIANGLE,
	/// PENTAGON. psPrefabs follows PSType the same way, with PROPS last.
	/// </summary>
	internal static readonly string[] blockPrefabs = { Res.GAME_BLOCK_SQUARE, Res.GAME_BLOCK_CIRCLE, Res.GAME_BLOCK_TRIANGLE, Res.GAME_BLOCK_PENTAGON };
	internal static readonly string[] psPrefabs = { Res.GAME_PS_SQUARE, Res.GAME_PS_CIRCLE, Res.GAME_PS_TRIANGLE, Res.GAME_PS_PENTAGON, Res.GAME_PS_PROPS };

	protected void Awake()
	{
		main = this;
	}

	protected void Start()
	{
	}

	protected void OnEnable()
	{
		// Handlers are added on each enable and removed in OnDisable, so re-enabling the board
		// never subscribes them twice.
		touchBase.onTouchStart += StartTouch;
		touchBase.onTouchHold += HoldTouch;
		touchBase.onTouchEnd += EndTouch;
	}

	protected void OnDisable()
	{
		touchBase.onTouchStart -= StartTouch;
		touchBase.onTouchHold -= HoldTouch;
		touchBase.onTouchEnd -= EndTouch;
	}

	protected void Update()
	{
	}

	/// <summary>
	/// Example of the size step: a canvas width of 720 on a 1080x1920 screen gives 720 x 1280. The
	/// product is formed before dividing by Screen.width.
	/// </summary>
	public virtual void GameInit()
	{
		// Destroys every dot, block and prop under the board, inactive ones included, before
		// status goes back to NONE. Unity's Destroy takes effect at the end of the frame.
		GameClear (true);
		status = PLAYSTATUS.NONE;
		touchBase.touchStarted = false;
		// The canvas keeps its width; its height follows the screen's aspect.
		gameSize = new Vector2 (UIManager.selfInstance.canvasSize.x, UIManager.selfInstance.canvasSize.x * Screen.height / Screen.width);
	}

	public virtual void GameStart()
	{
		status = PLAYSTATUS.RUN;
	}

	public virtual void GameFinish()
	{
	}

	public virtual void GameClear(bool isRemove)
	{
		TopWidget topWidget = GetComponentInChildren<TopWidget> ();
		// The TopWidget lists are emptied and isShot reset even when objects are kept, so no dot
		// stays queued from the last game.
		topWidget.dotsDownList.Clear ();
		topWidget.dotsSecPrepareList.Clear ();
		topWidget.isShot = false;
		if (isRemove) {
			foreach (DotWidget one in GetComponentsInChildren<DotWidget> (true)) Destroy (one.gameObject);
			foreach (BlockWidget one in GetComponentsInChildren<BlockWidget> (true)) Destroy (one.gameObject);
			foreach (PropsWidget one in GetComponentsInChildren<PropsWidget> (true)) Destroy (one.gameObject);
		}
	}

	public virtual void SaveGame() { }
	public virtual void ShowText(Vector2 bornPos, string str, Color c, float fontSize = 280f) { }
	public virtual void ShowPs(Vector2 bornPos, PSWidget.PSType useType, Color c) { }
	public virtual void ForceAddDot(int number, int lv) { }
	public virtual void MissDot() { }
	protected virtual void StartTouch(Vector3 pos) { }
	protected virtual void HoldTouch(Vector3 pos) { }
	protected virtual void EndTouch(Vector3 pos) { }

	/// <summary>
	/// New flying dots at the source dot; with needSameLevel they take its double size.
	/// </summary>
	public virtual List<DotWidget> ExtraDot(DotWidget sourceDot, int number = 1, bool needSameLevel = false)
	{
		List<DotWidget> dots = new List<DotWidget> ();
		// Each new dot is created as a non-shooter, so it flies from the source dot's local
		// position under the same parent. A number of 0 returns an empty list.
		for (int i = 0; i < number; i++) {
			DotWidget dot = NewDot (sourceDot.transform.parent, sourceDot.transform.localPosition, false);
			if (needSameLevel && sourceDot.isDouble) {
				dot.DoubleSize ();
			}
			dots.Add (dot);
		}
		return dots;
	}

	public virtual void RecycleBlocks(BlockWidget block)
	{
		Destroy (block.gameObject);
	}

	public virtual void RecycleProp(PropsWidget props)
	{
		Destroy (props.gameObject);
	}

	GameObject NewObject(string prefab, Transform parent, Vector2 pos)
	{
		// Every factory below goes through here. The object is copied from the resource registered
		// at that path and placed in the parent's local space.
		GameObject go = Instantiate (Resources.Load<GameObject> (prefab), parent);
		go.transform.localPosition = pos;
		return go;
	}

	public DotWidget NewDot(Transform parent, Vector2 pos, bool isShooter)
	{
		DotWidget dot = NewObject (Res.GAME_DOT, parent, pos).GetComponent<DotWidget> ();
		dot.SwitchShooter (isShooter, false);
		return dot;
	}

	public BlockWidget NewBlock(Transform parent, BlockWidget.BlockType type, Vector2 pos)
	{
		// The block's type both picks the prefab and is stored on the block. Clear later uses it
		// as a PSType for the matching effect.
		BlockWidget block = NewObject (blockPrefabs [(int)type], parent, pos).GetComponent<BlockWidget> ();
		block.mType = type;
		return block;
	}

	public PropsWidget NewProps(Transform parent, PropsWidget.PropsType type, Vector2 pos)
	{
		PropsWidget props = NewObject (Res.GAME_PROP, parent, pos).GetComponent<PropsWidget> ();
		props.mType = type;
		return props;
	}

	public void NewText(Transform parent, Vector2 pos, string str, Color c, float fontSize)
	{
		GameObject go = NewObject (Res.GAME_TEXT, parent, pos);
		TextMeshPro lab = go.GetComponent<TextMeshPro> ();
		lab.text = str;
		lab.color = c;
		lab.fontSize = fontSize;
		Destroy (go, 1f);
	}

	public void NewPS(Transform parent, Vector2 pos, PSWidget.PSType type, Color c)
	{
		GameObject go = NewObject (psPrefabs [(int)type], parent, pos);
		go.GetComponent<SpriteRenderer> ().color = c;
		Destroy (go, 1f);
	}

	/// <summary>
	/// number dots, rowCount to a row, 50 apart, handed to the board's TopWidget.
	/// </summary>
	public void BornBalls(Transform parent, Vector2 pos, int number, int rowCount, bool isShooter)
	{
		TopWidget topWidget = GetComponentInChildren<TopWidget> ();
		for (int i = 0; i < number; i++) {
			// Layout example: with rowCount 5, dot 7 lands at column 7 % 5 = 2, row 7 / 5 = 1,
			// that is pos + (100, 50). rowCount must be positive, since 0 fails on the modulo.
			DotWidget dot = NewDot (parent, pos + new Vector2 (i % rowCount * 50f, i / rowCount * 50f), isShooter);
			topWidget.InsertPrepareDots (dot);
		}
	}
}
