/*
 * Controls the player: arrow-key movement clamped to the play bounds, bullet hits, recovering the
 * thrown book and the death sequence. FixedUpdate ties into Exorcism through canWrite. A hit while
 * canWrite is true costs no life but knocks the book away and blocks typing until the book is
 * picked up, while a hit without it removes a heart. Each hit that is not fatal gives two seconds
 * of flashing invincibility. At zero life DoDead halts the monster and bullets, plays particles
 * and sounds, then fades to scene 0, and Init must be called before the player can move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Hero : MonoBehaviour
{
	public bool DEBUG = false;
	public float speed;
		
	private Transform spriteObj;
	private SpriteRenderer rend;
	private SpriteRenderer rendShadow;
	private bool invincible = false;
	
	public Sprite heartOn;
	public Sprite heartOff;
	public Image heart_1;
	public Image heart_2;
	public Image heart_3;
	
	public Book book;

	public AudioClip bookHit;
	public AudioClip bookPick;
	public AudioClip hurt;
	public AudioClip dead;
	public AudioClip scream;
	public AudioClip flash;
	
	public GameObject particleDead;
	private AudioSource audioHit;
	private AudioSource audioScream;

	private bool canPickBook = false;
	private Exorcism exorcism;

	private int life = 3;

	private void Awake ()
	{
		spriteObj = this.transform.FindChild ("Sprite");
		rend = spriteObj.GetComponent<SpriteRenderer> ();
		rendShadow = this.gameObject.GetComponent<SpriteRenderer> ();
		exorcism = this.GetComponent<Exorcism>();
		audioHit = this.gameObject.AddComponent<AudioSource> ();
		audioHit.playOnAwake = false;
		audioScream = this.gameObject.AddComponent<AudioSource> ();
		audioScream.playOnAwake = false;
	}

	[HideInInspector] public bool canMove;
	public void Init ()
	{
		canMove = true;
	}

	private void FixedUpdate ()
	{
		float inputX = 0;
		float inputY = 0;
		// Up wins over down, and left over right, when both are held.
		if (Input.GetKey (KeyCode.UpArrow)) {
			inputY = 1;
		} else if (Input.GetKey (KeyCode.DownArrow)) {
			inputY = -1;
		}
		if (Input.GetKey (KeyCode.LeftArrow)) {
			inputX = -1;
		} else if (Input.GetKey (KeyCode.RightArrow)) {
			inputX = 1;			
		}

		if (canMove) {
			// Normalizing keeps diagonal moves from being faster before each axis is rounded; with
			// a speed of 2, a diagonal gives 1.41, which rounds to 1 on each axis.
			Vector2 tempSpd = new Vector2 (inputX, inputY).normalized * speed;
			this.transform.position += new Vector3 (Mathf.RoundToInt (tempSpd.x), Mathf.RoundToInt (tempSpd.y), this.transform.position.z);
		}
		// Clamping and fixing z at 90 happen even when canMove is false.
		this.transform.position = new Vector3 (Mathf.Clamp (this.transform.position.x, GameManager.Instance.maxLeft, GameManager.Instance.maxRight), Mathf.Clamp (this.transform.position.y, GameManager.Instance.maxDown, GameManager.Instance.maxUp), 90f);
		spriteObj.transform.position = new Vector3 (spriteObj.transform.position.x, spriteObj.transform.position.y, this.transform.position.y / 10f);
		
		Vector2 posPlayer = new Vector2 (this.transform.position.x, this.transform.position.y);
		
		if (!DEBUG) {			
			foreach (Transform bulletTransform in GameManager.Instance.bulletParent.transform) {			
				Vector2 posBullet = new Vector2 (bulletTransform.position.x, bulletTransform.position.y);
				// invincible is set at once, so only the first bullet within 5 units in a frame
				// counts.
				if (Vector2.Distance (posPlayer, posBullet) < 5f && !invincible) {
					invincible = true;
					if (exorcism.canWrite) {
						GameObject.Find ("Main Camera").GetComponent<Shake> ().range = 2f;
						audioHit.volume = 0.6f;
						audioHit.clip = bookHit;
						audioHit.Play ();
						exorcism.canWrite = false;
						book.gameObject.SetActive (true);
						book.Throw ();
						canPickBook = false;
						// The book cannot be picked up for 2 s while it flies off.
						Invoke ("CanPickBook", 2f);
						InvokeRepeating ("FlashDamage", 0f, 0.05f);
						Invoke ("StopFlashDamage", 2f);
					} else {
						GameObject.Find ("Main Camera").GetComponent<Shake> ().range = 5f;
						audioHit.volume = 1f;
						audioHit.clip = hurt;
						audioHit.Play ();
						life--;
						ActivateHearts ();
						// No flashing starts on the fatal hit, so invincible stays true and later
						// bullets are ignored.
						if (life == 0) {
							StartCoroutine ("DoDead");
						} else {
							InvokeRepeating ("FlashDamage", 0f, 0.05f);
							Invoke ("StopFlashDamage", 2f);
						}
					}
				}
			}
		}
		
		if (!exorcism.canWrite && canPickBook) {
			Vector2 posBook = new Vector2 (book.gameObject.transform.position.x, book.gameObject.transform.position.y);
			// Pickup radius is 20 units; the book is then reparented at a fixed offset, and Throw
			// detaches it again.
			if (Vector2.Distance (posPlayer, posBook) < 20) {
				audioHit.clip = bookPick;
				audioHit.volume = 1f;
				audioHit.Play ();
				exorcism.canWrite = true;
				canPickBook = false;
				book.Stop ();
				book.transform.SetParent (this.gameObject.transform);
				book.transform.localPosition = new Vector3 (11f, 12f, 1f);
			}
		}
	}
	
	private IEnumerator DoDead ()
	{
		Monster monster = GameObject.Find ("Monster").GetComponent<Monster> ();
		// DontRequireReceiver lets the monster and its children lack a StopGun handler.
		monster.BroadcastMessage ("StopGun", SendMessageOptions.DontRequireReceiver);
		monster.StopAllCoroutines ();
		foreach (Transform bulletTransform in GameManager.Instance.bulletParent.transform) {
			bulletTransform.GetComponent<Bullet>().Stop();
		}
		this.exorcism.canWrite = false;
		this.canMove = false;
		GameManager.Instance.audioMusic.Stop ();
		yield return new WaitForSeconds (1f);
			
		float interval = 0.2f;
		// Runs 20 bursts of 5 particles with waits of 0.21, 0.20 and so on down to 0.02 s, so the
		// bursts speed up.
		for (int i = 0; i < 20; i++) {
			for (int j = 0; j < 5; j++) {
				Vector3 spawnPos = new Vector3 (this.spriteObj.transform.position.x, this.spriteObj.transform.position.y + 10, 5);
				GameObject particle = (GameObject)Instantiate (particleDead, spawnPos, Quaternion.identity);
				particle.transform.position += new Vector3 (0, 0, -50f);
			}
			this.audioHit.clip = this.dead;
			this.audioHit.Play ();
			yield return new WaitForSeconds (0.01f + Mathf.Clamp01 (interval));
			GameObject.Find ("Main Camera").GetComponent<Shake> ().range = 2f;
			interval -= 0.01f;
		}
		
		yield return new WaitForSeconds (1f);
		// FadeOut runs alongside: after 1 s it darkens the screen and loads scene 0, while this
		// coroutine waits for DoScreenFlash and then stretches the sprite.
		PlayFlash ();
		Invoke ("PlayScream", 0.3f);
		StartCoroutine ("FadeOut");			
		yield return GameManager.Instance.StartCoroutine ("DoScreenFlash");
		GameObject.Find ("Main Camera").GetComponent<Shake> ().range = 15f;
		
		// Each step adds 0.05 to the height and takes 0.005 from the width while both renderers
		// fade; from a scale of 1 this takes 180 steps.
		while (this.transform.localScale.y < 10f) {
			rendShadow.color -= new Color (0, 0, 0, 0.015f);
			rend.color -= new Color (0, 0, 0, 0.02f);
			this.transform.localScale += new Vector3 (-0.005f, 0.05f, 0);
			yield return new WaitForSeconds (1.0f / 60f);
		}
	}
	
	private IEnumerator FadeOut ()
	{
		yield return new WaitForSeconds (1f);
	
		while (GameManager.Instance.screenDark.color.a < 1f) {
			GameManager.Instance.screenDark.color = GameManager.Instance.screenDark.color + new Color (0, 0, 0, 0.01f);
			yield return new WaitForSeconds (1.0f / 60f);
		}

		Application.LoadLevel (0);
	}

	private void PlayScream ()
	{
		this.audioScream.clip = this.scream;
		this.audioScream.Play ();
	}

	private void PlayFlash ()
	{
		this.audioHit.clip = this.flash;
		this.audioHit.Play ();
	}

	void CanPickBook ()
	{
		canPickBook = true;
	}
	
	void FlashDamage ()
	{
		rend.enabled = !rend.enabled;
	}

	void StopFlashDamage ()
	{
		CancelInvoke ("FlashDamage");
		rend.enabled = true;
		invincible = false;
	}

	/// <summary>
	/// Hearts light from the first: a life of 2 turns on hearts 1 and 2 and leaves heart 3 off.
	/// </summary>
	void ActivateHearts ()
	{
		heart_1.sprite = heartOff;
		heart_2.sprite = heartOff;
		heart_3.sprite = heartOff;
		if (this.life > 2) {
			heart_3.sprite = heartOn;
		}
		if (this.life > 1) {
			heart_2.sprite = heartOn;
		}
		if (this.life > 0) {
			heart_1.sprite = heartOn;
		}
	}
}
