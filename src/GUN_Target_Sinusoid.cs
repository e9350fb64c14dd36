using UnityEngine;
using System.Collections;

public class GUN_Target_Sinusoid : MonoBehaviour {
    private Transform tgt;
    private float angle;

    // Use this for initialization
    void Start () {
        tgt = GameObject.Find("Player").transform;
        StartCoroutine("FireGun");
    }
	
    /// <summary>
    /// Ten aimed shots 0.3 s apart; each bullet swings 10 units to either side of its path, 10
    /// degrees of the swing per tick.
    /// </summary>
    IEnumerator FireGun() {
        for(int i = 0; i < 10; i++) {

            angle = GameManager.Instance.AngleBetween(tgt.transform.position, transform.position);
            GameManager.Instance.FireBullet(transform.position, GameManager.Instance.bulletRoundBig, false, 1.5f, angle, 0f, 0f, 10f, 10f);

            yield return new WaitForSeconds(.3f);
        }

        Destroy(this);
    }

    public void StopGun() {
        StopAllCoroutines();
        Destroy(this);
    }
}
