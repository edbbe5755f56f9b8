/*
 * A one-use pickup. The first dot to enter its trigger either gets an extra dot beside it or
 * doubles in size. The prop then shrinks away and is recycled through Game.main. isActive drops
 * the moment the prop is used, which ignores later triggers and hides the prop from board
 * listings.
 */
using UnityEngine;
using System.Collections;

public class PropsWidget : MonoBehaviour
{
	public enum PropsType { EXTRA_DOT, DOUBLE }

	internal PropsType mType;
	internal Vector2 mColRow;
	internal bool isHalfRow;
	internal bool isActive = true;

	public void GotoTarget(Vector2 colRow, Vector2 pos)
	{
		mColRow = colRow;
		transform.localPosition = pos;
	}

	public void PlayGoneScale(float delay)
	{
		isActive = false;
		StartCoroutine (GoneScale (delay));
	}

	IEnumerator GoneScale(float delay)
	{
		yield return new WaitForSeconds (delay);
		// Scale falls linearly from 1 toward 0 over 0.3 s of frame time; at t 0.15 it is 0.5.
		for (float t = 0.3f; t > 0f; t -= Time.deltaTime) {
			transform.localScale = new Vector3 (t / 0.3f, t / 0.3f, 1f);
			yield return null;
		}
		Game.main.RecycleProp (this);
	}

	// Each prop is used once, by the first dot that passes through it.
	void OnTriggerEnter2D(Collider2D other)
	{
		DotWidget dot = other.GetComponent<DotWidget> ();
		if (!isActive || dot == null) {
			return;
		}
		// Board-space position is the prop's local position plus its parent's offset, so text and
		// effects appear where the prop was.
		Vector2 pos = transform.localPosition + transform.parent.localPosition;
		if (mType == PropsType.EXTRA_DOT) {
			AudioSystem.PlayOneShotEffect (Res.SFX_EXTRABALL);
			Game.main.ExtraDot (dot);
			Game.main.ShowText (pos, "+1", Color.white);
		} else {
			AudioSystem.PlayOneShotEffect (Res.SFX_DOUBLESIZE);
			dot.DoubleSize ();
		}
		Game.main.ShowPs (pos, PSWidget.PSType.PROPS, Color.white);
		PlayGoneScale (0f);
	}
}
