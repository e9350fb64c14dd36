/*
 * Moves a pooled projectile along a heading that can speed up, curve and sway sideways.
 * StartMovement records the start, schedules Stop after five seconds and starts a 60 Hz DoUpdate
 * tick. DoUpdate advances the path in prevPos, adds the sway and calls CheckBounce, which reflects
 * the bullet off the bounds or stops it. Stop cancels both timers, parks the object inactive and
 * returns it to bulletPool.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	public float spd;
	public float ang;
	public float crv;
	public float acc;
	public float swgSpd;
	public float swgSiz;
	public bool bounce;
	public SpriteRenderer rnd;

	/// <summary>
	/// Unswayed path position; keeping it separate stops the sway offset from adding up tick after
	/// tick.
	/// </summary>
	private Vector3 prevPos = new Vector3 ();
	private int listIndex;
	private float swingAngle = 90;

	void Awake ()
	{
		rnd = this.transform.FindChild ("Sprite").gameObject.AddComponent<SpriteRenderer> ();
	}
		
	public void StartMovement ()
	{
		prevPos = this.transform.position;
		
		Invoke ("Stop", 5f);
		// Keeps a repeated StartMovement from adding a second tick.
		if (!IsInvoking ("DoUpdate")) {
			InvokeRepeating ("DoUpdate", 0f, 1.0f / 60.0f);
		}
	}

	void DoUpdate ()
	{
		spd = spd + acc;
		ang = ang + crv;
		// Curve decays by 1% per tick, so the total turn tends to 100 times the starting crv: a
		// crv of 0.5 turns about 50 degrees.
		crv = crv * 0.99f;
		swingAngle = swingAngle + swgSpd;
			
		Vector2 diff = (new Vector2 (Mathf.Sin (ang * Mathf.Deg2Rad), Mathf.Cos (ang * Mathf.Deg2Rad))) * spd;
		prevPos = prevPos + new Vector3 (diff.x, diff.y, 0);
		Vector2 diffSwg = (new Vector2 (Mathf.Sin ((ang + 90) * Mathf.Deg2Rad), Mathf.Cos ((ang + 90) * Mathf.Deg2Rad))) * (Mathf.Cos (swingAngle * Mathf.Deg2Rad) * swgSiz);
		// Coordinates are truncated to whole numbers before PixelPerfect; rnd.sprite must be set
		// by now, because its texture size is passed.
		this.transform.position = GameManager.Instance.PixelPerfect (new Vector3 ((int)(prevPos.x + diffSwg.x), (int)(prevPos.y + diffSwg.y), -10f), new Vector2 (rnd.sprite.texture.width, rnd.sprite.texture.height));
		this.transform.position = new Vector3 (this.transform.position.x, this.transform.position.y, 90f);
		
		rnd.gameObject.transform.position = new Vector3 (rnd.gameObject.transform.position.x, rnd.gameObject.transform.position.y, this.transform.position.y / 10f);
		
		CheckBounce ();
	}

	public void Stop ()
	{
		// A stopped bullet is already inactive and in the pool, so stopping it again leaves it
		// there once.
		if (!this.gameObject.activeSelf) {
			return;
		}
		spd = 0;
		acc = 0;
		crv = 0;
		ang = 0;
		
		CancelInvoke ("Stop");
		CancelInvoke ("DoUpdate");
		this.rnd.gameObject.transform.localEulerAngles = Vector3.zero;
		this.transform.position = new Vector3 (1000, 1000, 1000);
		this.gameObject.SetActive (false);
		
		GameManager.Instance.bulletPool.Add (this);
	}

	void CheckBounce ()
	{
		float spdX = Mathf.Sin (ang * Mathf.Deg2Rad);
		float spdY = Mathf.Cos (ang * Mathf.Deg2Rad);
		
		if (this.transform.position.x < GameManager.Instance.maxLeft && spdX < 0) {
			if (bounce) {
				spdX = -spdX;
			} else {
				this.Stop ();
			}
		}
		if (this.transform.position.x > GameManager.Instance.maxRight && spdX > 0) {
			if (bounce) {
				spdX = -spdX;
			} else {
				this.Stop ();
			}
		}
		if (this.transform.position.y > GameManager.Instance.maxUp && spdY > 0) {
			if (bounce) {
				spdY = -spdY;
			} else {
				this.Stop ();
			}
		}
		if (this.transform.position.y < GameManager.Instance.maxDown && spdY < 0) {
			if (bounce) {
				spdY = -spdY;
			} else {
				this.Stop ();
			}
		}
		ang = Mathf.Atan2 (spdX, spdY) * Mathf.Rad2Deg;
	}
}
