/*
 * Short-lived spark that shows spriteAlt about half the time and destroys its GameObject after
 * 0.15 seconds.
 */
using UnityEngine;

public class ParticleSpark : MonoBehaviour {

    public Sprite spriteAlt;

	private void Awake () {
        if (Random.Range(0f, 100f) < 50f) {
            GetComponent<SpriteRenderer>().sprite = spriteAlt;
        }
        Invoke("Kill", 0.15f);
	}

    private void Kill() {
        Destroy(gameObject);
    }

}
