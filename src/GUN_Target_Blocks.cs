/*
 * Fires five bursts at the Player object, 0.6 s apart; each burst is four clusters of ten small
 * round bullets, 0.03 s apart, each scattered up to 15 degrees off the aim with a speed argument
 * from 1.2 to 1.3.
 */
using UnityEngine;
using System.Collections;

public class GUN_Target_Blocks : MonoBehaviour {
    private Transform tgt;
    private float angle;

    void Awake() {
        tgt = GameObject.Find("Player").transform;
        StartCoroutine("FireGun");
    }

    IEnumerator FireGun() {
        for(int j = 0; j < 5; j++) {
            // The aim is taken once per burst, so all 40 bullets share it even if the player moves
            // during the clusters.
            angle = GameManager.Instance.AngleBetween(tgt.transform.position, transform.position);
            for(int i = 0; i < 10; i++) {
                GameManager.Instance.FireBullet(transform.position, GameManager.Instance.bulletRoundSmall, false, Random.Range(1.2f, 1.3f), angle + Random.Range(-15f, 15f), 0f, 0f, 0f, 0f);
            }
            yield return new WaitForSeconds(.03f);
            for(int i = 0; i < 10; i++) {
                GameManager.Instance.FireBullet(transform.position, GameManager.Instance.bulletRoundSmall, false, Random.Range(1.2f, 1.3f), angle + Random.Range(-15f, 15f), 0f, 0f, 0f, 0f);
            }
            yield return new WaitForSeconds(.03f);
            for(int i = 0; i < 10; i++) {
                GameManager.Instance.FireBullet(transform.position, GameManager.Instance.bulletRoundSmall, false, Random.Range(1.2f, 1.3f), angle + Random.Range(-15f, 15f), 0f, 0f, 0f, 0f);
            }
            yield return new WaitForSeconds(.03f);
            for(int i = 0; i < 10; i++) {
                GameManager.Instance.FireBullet(transform.position, GameManager.Instance.bulletRoundSmall, false, Random.Range(1.2f, 1.3f), angle + Random.Range(-15f, 15f), 0f, 0f, 0f, 0f);
            }
            // One burst takes 0.69 s, so the five end after about 3.45 s.
            yield return new WaitForSeconds(.6f);
        }

        Destroy(this);
    }

    public void StopGun() {
        StopAllCoroutines();
        Destroy(this);
    }
}
