/*
 * A numbered block on the board. A dot's hit lowers the number, which recolours the block by tens,
 * and at zero the block is cleared through Game.main for effects and recycling. GotoTarget keeps
 * mColRow and position in step, and the swing coroutine sets isSwing only while it shakes the
 * block.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class BlockWidget : MonoBehaviour
{
	public enum BlockType { SQUARE, CIRCLE, TRIANGLE, PENTAGON }

	public SpriteRenderer sprite;
	public TextMeshPro labNumber;
	internal BlockType mType;
	internal long number;
	internal Vector2 mColRow;
	internal bool isHalfRow;
	internal bool isSwing;

	public void GotoTarget(Vector2 colRow, Vector2 pos)
	{
		mColRow = colRow;
		transform.localPosition = pos;
	}

	/// <summary>
	/// Every ten points take the next colour of Res.LevelColor; from 71 on the last one stays.
	/// </summary>
	public void UpdateNumber(long num)
	{
		number = num;
		labNumber.text = num.ToString ();
		// Index is (num - 1) / 10 in integer division: 1 to 10 give 0, 11 to 20 give 1, and 25
		// gives 2. num 0 gives -1 / 10, which truncates to 0.
		sprite.color = Res.LevelColor [Mathf.Min ((int)((num - 1) / 10), Res.LevelColor.Length - 1)];
	}

	public void Clear(bool showPs)
	{
		if (showPs) {
			Game.main.ShowPs (transform.localPosition + transform.parent.localPosition, (PSWidget.PSType)mType, sprite.color);
		}
		Game.main.RecycleBlocks (this);
	}

	public void PlaySwing(float delay)
	{
		StopCoroutine ("Swing");
		StartCoroutine (Swing (delay));
	}

	IEnumerator Swing(float delay)
	{
		yield return new WaitForSeconds (delay);
		isSwing = true;
		for (float t = 0f; t < 1f; t += Time.deltaTime) {
			// Rotation swings between -10 and 10 degrees for one second of frame time, then is
			// reset to zero.
			transform.localEulerAngles = new Vector3 (0f, 0f, Mathf.Sin (t * 30f) * 10f);
			yield return null;
		}
		transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
		isSwing = false;
	}

	// A dot's hit takes 1, or 2 for a double dot, and scores as much.
	void OnCollisionEnter2D(Collision2D collision)
	{
		DotWidget dot = collision.gameObject.GetComponent<DotWidget> ();
		if (dot == null || number <= 0) {
			return;
		}
		GameSingle gs = Game.main as GameSingle;
		// The hit sound plays only when waitNextSound is at or below zero, and it is then set to
		// 0.05, so several hits at once make one sound.
		if (gs.waitNextSound <= 0f) {
			gs.waitNextSound = 0.05f;
			AudioSystem.PlayOneShotEffect (Res.SFX_DOT_DEFAULT);
		}
		// A double dot takes 2 only while at least 2 remain, so a block at 1 loses 1 and scores 1.
		long hit = dot.isDouble && number > 1 ? 2 : 1;
		UIManager.selfInstance.gamePanel.AddScore (hit);
		if (number - hit <= 0) {
			number = 0;
			Clear (true);
		} else {
			UpdateNumber (number - hit);
		}
	}
}
