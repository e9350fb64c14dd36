/*
 * Sprays 64 star bullets, one every 0.03 s, each at a random angle over the whole circle with a
 * random speed argument from 1 to 1.4, then removes itself.
 */
using UnityEngine;
using System.Collections;

public class GUN_Random_Round : MonoBehaviour {

    // Use this for initialization
    void Start () {
        StartCoroutine("FireGun");
    }
	
    IEnumerator FireGun() {
        for(int i = 0; i < 64; i++) {
            GameManager.Instance.FireBullet(transform.position, GameManager.Instance.bulletStar, false, Random.Range(1f, 1.4f), Random.Range(0f, 360f), 0f, 0f, 0f, 0f);
            yield return new WaitForSeconds(.03f);
        }
        Destroy(this);
    }

    public void StopGun() {
        StopAllCoroutines();
        Destroy(this);
    }
}
