/*
 * Expanding, fading sprite that grows by 0.05 and moves 0.1 in z on each fixed step, then destroys
 * itself.
 */
using UnityEngine;

public class ParticleRage : MonoBehaviour {

    public Sprite sprite;
    private SpriteRenderer rnd;

    /// <summary>
    /// Starting at 2 keeps alpha at 1 or above for the first 14 steps; it reaches zero on step 29.
    /// </summary>
    private float alpha = 2;

    private void Awake() {
        rnd = GetComponent<SpriteRenderer>();
        rnd.sprite = sprite;
    }

    private void FixedUpdate() {
        transform.localScale += new Vector3(0.05f, 0.05f, 0.05f);
        transform.position += new Vector3(0f, 0f, 0.1f);
        alpha -= 0.07f;
        rnd.color = new Color(1f, 1f, 1f, alpha);
        if (alpha <= 0) {
            Destroy(gameObject);
        }
    }

}
