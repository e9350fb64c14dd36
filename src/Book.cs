/*
 * Animates a thrown object that slides across the play area, bounces off its edges and hops in
 * shrinking arcs. Throw detaches it and sets its speed and a diagonal heading. Each Update then
 * advances the hop, moves the object with decaying speed and reflects it off the bounds in
 * CheckBounce. Stop zeroes the motion and shows the open sprite, and Start must run before Throw
 * or Stop.
 */
using System;
using UnityEngine;

public class Book : MonoBehaviour
{
	private float spd;
	private float ang;
	private float flyAngle;
	private float flyHeight;
	private float startHeight;
	/// <summary>
	/// Half-width in degrees of the current hop, halved at each landing: 70, 35, 17.5 and so on.
	/// </summary>
	private float cosRange;
		
	public Sprite bookOpen;
	public Sprite bookClose;
	public Sprite bookFallen;
	
	private SpriteRenderer shadow;
	private GameObject spriteObj;

	public AudioClip bookFall;
	private AudioSource soundBook;

	private void Start()
	{
		shadow = this.GetComponent<SpriteRenderer>();
		spriteObj = this.transform.FindChild("Sprite").gameObject;
		
		soundBook = this.gameObject.AddComponent<AudioSource>();
		soundBook.playOnAwake = false;
		soundBook.clip = this.bookFall;

	}
	
	public void Throw ()
	{
		this.transform.SetParent(null);
		
		spd = 2.5f;
		cosRange = 70f;

		flyAngle = -cosRange;
		startHeight = Mathf.Cos(flyAngle * Mathf.Deg2Rad);
		
		spriteObj.GetComponent<SpriteRenderer>().sprite = bookClose;
		shadow.enabled = true;
		
		switch (UnityEngine.Random.Range(0, 4)) {
			case 0:
				ang = UnityEngine.Random.Range(20f, 70f);
				break;
			case 1:
				ang = UnityEngine.Random.Range(110f, 160f);
				break;
			case 2:
				ang = UnityEngine.Random.Range(200f, 250f);
				break;
			case 3:
				ang = UnityEngine.Random.Range(290f, 340f);
				break;
		}
	}

	private void Update ()
	{		
		flyAngle += 3f;
		flyAngle = Mathf.Clamp(flyAngle, -cosRange, cosRange);
		flyHeight = Mathf.Cos(flyAngle * Mathf.Deg2Rad);
		if (flyAngle >= cosRange) {
			// Only landings from arcs wider than 10 degrees play the sound: 70, 35 and 17.5 do,
			// and 8.75 does not.
			if (cosRange > 10f) {
				soundBook.volume = 0.7f;
				soundBook.Play();
			}
			cosRange /= 2;
			flyAngle = -cosRange;
			startHeight = Mathf.Cos(flyAngle * Mathf.Deg2Rad);
		}
		if (cosRange > 0.1f && cosRange < 20f) {
			spriteObj.GetComponent<SpriteRenderer>().sprite = bookFallen;
		}
		
		// Speed drops by 0.02 per frame from 2.5 and rests at zero after 125 frames.
		spd -= 0.02f;
		spd = Mathf.Clamp(spd, 0, Mathf.Infinity);

		Vector2 diff = (new Vector2(Mathf.Sin(ang * Mathf.Deg2Rad), Mathf.Cos(ang * Mathf.Deg2Rad))) * spd;
		this.transform.position += new Vector3(diff.x, diff.y, 0);

		CheckBounce();
		
		// Sprite height is 2 + (cos(angle) - startHeight) * 50, never below 2; the first hop peaks
		// near 2 + (1 - 0.342) * 50 ≈ 35.
		spriteObj.transform.localPosition = new Vector3(0, Mathf.Clamp(2 + (flyHeight - startHeight) * 50, 2, Mathf.Infinity), 0);
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 90f);
		spriteObj.transform.position = new Vector3(spriteObj.transform.position.x, spriteObj.transform.position.y, this.transform.position.y / 10f);
	}

	private void CheckBounce ()
	{
		float spdX = Mathf.Sin(ang * Mathf.Deg2Rad);
		float spdY = Mathf.Cos(ang * Mathf.Deg2Rad);
		
		if (this.transform.position.x < GameManager.Instance.maxLeft && spdX < 0) {
			spdX = -spdX;
		}
		if (this.transform.position.x > GameManager.Instance.maxRight && spdX > 0) {
			spdX = -spdX;
		}
		if (this.transform.position.y > GameManager.Instance.maxUp && spdY > 0) {
			spdY = -spdY;
		}
		if (this.transform.position.y < GameManager.Instance.maxDown && spdY < 0) {
			spdY = -spdY;
		}
		ang = Mathf.Atan2(spdX, spdY) * Mathf.Rad2Deg;
	}
	
	/// <summary>
	/// With cosRange at zero, Update pins flyAngle at 0 without sound, so the sprite rests at
	/// height 2.
	/// </summary>
	public void Stop ()
	{
		spriteObj.GetComponent<SpriteRenderer>().sprite = bookOpen;
		shadow.enabled = false;
		
		spd = 0;
		flyHeight = 0;
		startHeight = 0;
		cosRange = 0;
	}
}
