/*
 * Spawns as a randomly sized, randomly turned blood fleck that drifts in a straight line and fades
 * until it destroys its GameObject.
 */
using UnityEngine;

public class ParticleBlood : MonoBehaviour {

    public Sprite sprite;
    private SpriteRenderer rnd;

    private float spd;
    private float ang;

    private void Awake() {
        rnd = GetComponent<SpriteRenderer>();
        rnd.sprite = sprite;
        ang = Random.Range(0f, 360f);
        spd = Random.Range(0.5f, 3f);
        transform.localScale = Vector3.one * Random.Range(0.1f, 1f);
        transform.localEulerAngles = new Vector3(0f, 0f, ang);
    }

    private void FixedUpdate() {
        // Sin gives x and cos gives y, so ang is measured clockwise from up; at 0.003 alpha per
        // step, a fleck that starts at alpha 1 lasts about 334 steps.
        Vector2 change = new Vector2(Mathf.Sin(ang * Mathf.Deg2Rad), Mathf.Cos(ang * Mathf.Deg2Rad)).normalized * spd;
        transform.position += new Vector3(change.x, change.y, 0f);
        rnd.color -= new Color(0f, 0f, 0f, 0.003f);
        if (rnd.color.a <= 0) {
            Destroy(gameObject);
        }
    }

}
