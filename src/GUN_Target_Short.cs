using UnityEngine;
using System.Collections;

public class GUN_Target_Short : MonoBehaviour
{
    private Transform tgt;
    private float angle;

    // Use this for initialization
    void Start()
    {
        tgt = GameObject.Find("Player").transform;
        StartCoroutine("FireGun");
    }

    /// <summary>
    /// Ten aimed shots 0.15 s apart, each re-aimed at the player.
    /// </summary>
    IEnumerator FireGun()
    {
        for (int i = 0; i < 10; i++)
        {

            angle = GameManager.Instance.AngleBetween(tgt.transform.position, transform.position);
            // The only pattern that fires directional bullets, turned to their heading, and the one
            // with the fastest start, speed 2.
            GameManager.Instance.FireBullet(transform.position, GameManager.Instance.bulletLinear, true, 2F, angle, 0f, 0f, 0f, 0f);

            yield return new WaitForSeconds(0.15f);
        }

        Destroy(this);

    }

    public void StopGun()
    {
        StopAllCoroutines();
        Destroy(this);
    }
}
