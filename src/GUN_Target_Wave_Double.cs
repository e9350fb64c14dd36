/*
 * Sprays 30 pairs of small bullets, one pair every 0.1 seconds, around one aim at Player taken
 * when the coroutine starts. FixedUpdate drives a sine that swings both bullets of a pair to the
 * same side, by 50 and 40 degrees at most, so the inner stream trails the outer one.
 */
using UnityEngine;
using System.Collections;

public class GUN_Target_Wave_Double : MonoBehaviour {

    private Transform tgt;
    private float angle;

    private float rotation;
    private float sin;

    private void Awake() {
        tgt = GameObject.Find("Player").transform;
        StartCoroutine("FireGun");
    }

    private void FixedUpdate() {
        // Three degrees per fixed step gives one full sine period every 120 steps.
        rotation += 3f;
        sin = Mathf.Sin(rotation * Mathf.Deg2Rad);
    }

    private IEnumerator FireGun() {
        angle = GameManager.Instance.AngleBetween(tgt.position, transform.position);
        int i = 0;
        while (i < 30) {
            GameManager.Instance.FireBullet(
                transform.position, GameManager.Instance.bulletRoundSmall, false, 1.3f, angle + (sin * 50f), 0, 0, 0, 0
            );
            GameManager.Instance.FireBullet(
                transform.position, GameManager.Instance.bulletRoundSmall, false, 1.3f, angle + (sin * 40f), 0, 0, 0, 0
            );
            yield return new WaitForSeconds(0.1f);
            i++;
        }
        Destroy(this);
    }

    public void StopGun() {
        StopAllCoroutines();
        Destroy(this);
    }

}
