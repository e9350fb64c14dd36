/*
 * Fires a fixed burst at the object named Player: three volleys of three small bullets fanned 20
 * degrees apart, re-aimed before each volley and spaced 0.3 seconds, then after 0.8 seconds one
 * volley of three big, slower bullets with acceleration. The burst starts itself in Awake, and the
 * component removes itself when the burst ends or when StopGun is called.
 */
using UnityEngine;
using System.Collections;

public class GUN_Target_Triple : MonoBehaviour {

    private Transform tgt;
    private float angle;

    private void Awake() {
        // Player is looked up once by name, so it must exist when this component is added,
        // otherwise Find returns null and reading transform throws.
        tgt = GameObject.Find("Player").transform;
        StartCoroutine("FireGun");
    }

    private IEnumerator FireGun() {
        // Small 
        angle = GameManager.Instance.AngleBetween(tgt.position, transform.position);
        GameManager.Instance.FireBullet(
            transform.position, GameManager.Instance.bulletRoundSmall, false, 1.3f, angle - 20, 0, 0, 0, 0
        );
        GameManager.Instance.FireBullet(
            transform.position, GameManager.Instance.bulletRoundSmall, false, 1.3f, angle, 0, 0, 0, 0
        );
        GameManager.Instance.FireBullet(
            transform.position, GameManager.Instance.bulletRoundSmall, false, 1.3f, angle + 20, 0, 0, 0, 0
        );
        // Wait
        yield return new WaitForSeconds(0.3f);
        // Repeat
        angle = GameManager.Instance.AngleBetween(tgt.position, transform.position);
        GameManager.Instance.FireBullet(
            transform.position, GameManager.Instance.bulletRoundSmall, false, 1.3f, angle - 20, 0, 0, 0, 0
        );
        GameManager.Instance.FireBullet(
            transform.position, GameManager.Instance.bulletRoundSmall, false, 1.3f, angle, 0, 0, 0, 0
        );
        GameManager.Instance.FireBullet(
            transform.position, GameManager.Instance.bulletRoundSmall, false, 1.3f, angle + 20, 0, 0, 0, 0
        );
        // Wait
        yield return new WaitForSeconds(0.3f);
        // Repeat
        angle = GameManager.Instance.AngleBetween(tgt.position, transform.position);
        GameManager.Instance.FireBullet(
            transform.position, GameManager.Instance.bulletRoundSmall, false, 1.3f, angle - 20, 0, 0, 0, 0
        );
        GameManager.Instance.FireBullet(
            transform.position, GameManager.Instance.bulletRoundSmall, false, 1.3f, angle, 0, 0, 0, 0
        );
        GameManager.Instance.FireBullet(
            transform.position, GameManager.Instance.bulletRoundSmall, false, 1.3f, angle + 20, 0, 0, 0, 0
        );
        // Wait
        yield return new WaitForSeconds(0.8f);
        // Big
        angle = GameManager.Instance.AngleBetween(tgt.position, transform.position);
        // Big bullets start at speed 1.0 instead of 1.3 but pass 0.02 as acceleration, so they
        // start slower than the small ones.
        GameManager.Instance.FireBullet(
            transform.position, GameManager.Instance.bulletRoundBig, false, 1.0f, angle - 20, 0, 0.02f, 0, 0
        );
        GameManager.Instance.FireBullet(
            transform.position, GameManager.Instance.bulletRoundBig, false, 1.0f, angle, 0, 0.02f, 0, 0
        );
        GameManager.Instance.FireBullet(
            transform.position, GameManager.Instance.bulletRoundBig, false, 1.0f, angle + 20, 0, 0.02f, 0, 0
        );
        // Destroy(this) removes only this component, not its GameObject; the whole burst lasts
        // about 1.4 seconds (0.3 + 0.3 + 0.8).
        Destroy(this);
    }

    public void StopGun() {
        // Stopping the coroutine first ends the burst at once rather than relying on the deferred
        // Destroy.
        StopAllCoroutines();
        Destroy(this);
    }

}
