using UnityEngine;

public class DotWidget : MonoBehaviour
{
	public SpriteRenderer sprite;
	public TrailRenderer trail;
	public Rigidbody2D body;
	internal bool isDouble;
	internal bool isDead;
	internal bool isShooter = true;

	/// <summary>
	/// Takes the skin's sprite and trail from GameSingle; a shooter dot rests. With refresh only
	/// the look changes, so a flying dot keeps flying.
	/// </summary>
	public void SwitchShooter(bool isShooter, bool refresh)
	{
		GameSingle gs = Game.main as GameSingle;
		sprite.sprite = isShooter ? gs.dotStatus0 : gs.dotStatus1;
		trail.enabled = !isShooter && gs.acceptTrail;
		trail.startColor = gs.trailColor;
		trail.startWidth = gs.trailStartWidth;
		if (!refresh) {
			this.isShooter = isShooter;
			body.isKinematic = isShooter;
			body.velocity = Vector2.zero;
		}
	}

	public void DoubleSize()
	{
		isDouble = true;
		transform.localScale = new Vector3 (2f, 2f, 1f);
	}

	public void Force(Vector2 force, bool isShot)
	{
		body.velocity = force;
		if (isShot) {
			AudioSystem.PlayOneShotEffect (Res.SFX_SHOOT);
		}
	}

	void Update()
	{
		GameSingle gs = Game.main as GameSingle;
		if (!isShooter && !isDead && transform.position.y < gs.bottomWidget.transform.position.y) {
			transform.localPosition = gs.topWidget.mPos;
			gs.topWidget.InsertPrepareDots (this);
		}
	}

	// A flying dot that leaves the view is lost.
	void OnBecameInvisible()
	{
		if (!isShooter && !isDead) {
			isDead = true;
			body.isKinematic = true;
			body.velocity = Vector2.zero;
			Game.main.MissDot ();
		}
	}
}
