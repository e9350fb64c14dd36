/*
 * Fires a turning cross of star bullets from this object: twelve volleys 0.3 s apart, each of four
 * shots 90 degrees apart, then removes itself; StopGun ends it early.
 */
using UnityEngine;
using System.Collections;

public class GUN_Cross_Spin : MonoBehaviour {

    // Use this for initialization
    void Start () {
        StartCoroutine("FireGun");
    }
	
    IEnumerator FireGun() {
        for(int i = 0; i < 12; i++) {
            // Each volley turns the cross 7.5 degrees further, so volley 11 fires at 82.5, 172.5,
            // 262.5 and 352.5.
            float angle = i * 7.5f;
            GameManager.Instance.FireBullet(transform.position, GameManager.Instance.bulletStar, false, 1.3f, angle, 0f, 0f, 0f, 0f);
            GameManager.Instance.FireBullet(transform.position, GameManager.Instance.bulletStar, false, 1.3f, angle + 90f, 0f, 0f, 0f, 0f);
            GameManager.Instance.FireBullet(transform.position, GameManager.Instance.bulletStar, false, 1.3f, angle + 180f, 0f, 0f, 0f, 0f);
            GameManager.Instance.FireBullet(transform.position, GameManager.Instance.bulletStar, false, 1.3f, angle + 270f, 0f, 0f, 0f, 0f);
            yield return new WaitForSeconds(.3f);
        }
        // Removes only this component, not the monster's GameObject.
        Destroy(this);
    }

    public void StopGun() {
        StopAllCoroutines();
        Destroy(this);
    }
}
