/*
 * Sweeps one turn of star bullets: 24 shots 15 degrees apart, one every 0.05 s, so the ring builds
 * over about 1.2 s rather than at once.
 */
using UnityEngine;
using System.Collections;

public class GUN_Swirl : MonoBehaviour {

    // Use this for initialization
    void Start () {
        StartCoroutine("FireGun");
    }
	
    IEnumerator FireGun() {
        for(int i = 0; i < 24; i++) {
            GameManager.Instance.FireBullet(transform.position, GameManager.Instance.bulletStar, false, 1.3f, i * 15f, 0f, 0f, 0f, 0f);
            yield return new WaitForSeconds(.05f);
        }
        Destroy(this);
    }

    public void StopGun() {
        StopAllCoroutines();
        Destroy(this);
    }
}
