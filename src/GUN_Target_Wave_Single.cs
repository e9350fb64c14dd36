/*
 * Fires 30 small bullets 0.1 seconds apart, swinging up to 50 degrees either side of an aim at
 * Player that is fixed when the coroutine starts.
 */
using UnityEngine;
using System.Collections;

public class GUN_Target_Wave_Single : MonoBehaviour {

    private Transform tgt;
    private float angle;

    private float rotation;
    private float sin;

    private void Awake() {
        tgt = GameObject.Find("Player").transform;
        StartCoroutine("FireGun");
    }

    private void FixedUpdate() {
        rotation += 3f;
        // The coroutine reads sin at each shot, so the sweep speed follows the fixed timestep, not
        // the 0.1-second firing interval.
        sin = Mathf.Sin(rotation * Mathf.Deg2Rad);
    }

    private IEnumerator FireGun() {
        angle = GameManager.Instance.AngleBetween(tgt.position, transform.position);
        int i = 0;
        while (i < 30) {
            GameManager.Instance.FireBullet(
                transform.position, GameManager.Instance.bulletRoundSmall, false, 1.3f, angle + (sin * 50f), 0, 0, 0, 0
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
