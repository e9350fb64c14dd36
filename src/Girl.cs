/*
 * Plays a timed appearance in which the sprite fades in and slides down, the rays flicker and
 * grow, the outline blinks and sparks spawn. After seven seconds the screen darkens and scene 0
 * loads. Init starts every timer at once, and none is cancelled before the scene changes; Awake
 * must have run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Girl : MonoBehaviour
{
	public SpriteRenderer rays;
	public AudioClip sfxMagic;
	public Color outlineColor1;
	public Color outlineColor2;

	public GameObject spark;

	private SpriteRenderer rend;
	private SpriteRenderer rendOutline;
	private float alpha = 0;
	private float time = 0;
	private float posY = 60f;

	private AudioSource audioMagic;

	private void Awake ()
	{
		rend = this.transform.FindChild ("Sprite").GetComponent<SpriteRenderer> ();
		rendOutline = rend.transform.FindChild ("Outline").GetComponent<SpriteRenderer> ();
		
		rend.color = new Color (1, 1, 1, 0);
		rendOutline.color = new Color (1, 1, 1, 0);
		
		this.audioMagic = this.gameObject.AddComponent<AudioSource> ();
		this.audioMagic.playOnAwake = false;
		this.audioMagic.volume = 0.4f;
		this.audioMagic.clip = this.sfxMagic;
	}
	
	public void Init ()
	{
		Invoke ("PlaySound", 1.4f);
		StartCoroutine ("FadeOut");
		InvokeRepeating ("SpawnSpark", 0f, 0.1f);
		InvokeRepeating ("DoUpdate", 0f, 1.0f / 60.0f);
		InvokeRepeating ("BlinkOutline", 0f, 1.0f / 25.0f);
	}
	
	private void PlaySound ()
	{
		this.audioMagic.Play ();
	}
	
	void DoUpdate ()
	{
		time += 0.0025f;
		// Alpha reaches 1 after about 143 ticks, roughly 2.4 s at 60 Hz. Time reaches 1 after 400
		// ticks, about 6.7 s, so the slide from 60 to 0 ends just before the fade starts at 7 s.
		alpha += 0.007f;
		alpha = Mathf.Clamp01 (alpha);
		
		rend.color = new Color (rend.color.r, rend.color.g, rend.color.b, alpha);
		rendOutline.color = new Color (rendOutline.color.r, rendOutline.color.g, rendOutline.color.b, alpha);
		rays.color = new Color (1f, 1f, 1f, alpha + Random.Range (-0.1f, 0.1f));

		rays.gameObject.transform.localScale = Vector3.one * (0.5f + alpha / 2);

		posY = Mathf.SmoothStep (60f, 0f, Mathf.Clamp01 (time));
		rend.transform.localPosition = new Vector3 (0, posY, 0);
	}
	
	void BlinkOutline ()
	{
		if (rendOutline.color == outlineColor1) {
			rendOutline.color = outlineColor2;
		} else {
			rendOutline.color = outlineColor1;
		}
	}
	
	void SpawnSpark ()
	{
		GameObject particle = (GameObject)Instantiate (this.spark);
		// Integer Random.Range excludes its maximum, so sparks land from -20 to 19 in x and from
		// -18 to 41 above the sprite.
		particle.transform.position = rend.gameObject.transform.position + new Vector3 (Random.Range (-20, 20), 12 + Random.Range (-30, 30), -90);
	}
	
	IEnumerator FadeOut ()
	{
		yield return new WaitForSeconds (7f);
	
		// Darkens by 0.01 alpha per 1/60 s step, so going from clear to black takes about 100
		// steps.
		while (GameManager.Instance.screenDark.color.a < 1f) {
			GameManager.Instance.screenDark.color = GameManager.Instance.screenDark.color + new Color (0, 0, 0, 0.01f);
			yield return new WaitForSeconds (1.0f / 60f);
		}

		Application.LoadLevel (0);
	}
}
