/*
 * Fires 20 waves of five star bullets, 0.02 s apart, all scattered within 15 degrees of a single
 * aim at Player taken when firing starts.
 */
using UnityEngine;
using System.Collections;

public class GUN_Target_Puke : MonoBehaviour {
    Transform tgt;
    float angle;

    // Use this for initialization
    void Start () {
        tgt = GameObject.Find("Player").transform;
        StartCoroutine("FireGun");
    }
	
    IEnumerator FireGun() {
        angle = GameManager.Instance.AngleBetween(tgt.position, transform.position);
        for(int i = 0; i < 20; i++) {
            for(int j = 0; j < 5; j++) {
                // The cast keeps the division fractional: wave 0 gets speed argument 0.7, wave 15
                // gets 1.7, wave 19 about 1.97.
                GameManager.Instance.FireBullet(transform.position, GameManager.Instance.bulletStar, false, 0.7f + (float)i / 15, angle + Random.Range(-15f, 15f), 0f, 0f, 0f, 0f);
            }
            yield return new WaitForSeconds(.02f);
        }

        Destroy(this);
    }

    public void StopGun() {
        StopAllCoroutines();
        Destroy(this);
    }
}
