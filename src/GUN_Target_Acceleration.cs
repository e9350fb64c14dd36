/*
 * Fires ten big round bullets at the Player object, one every 0.2 s, taking a fresh aim before
 * each shot so later bullets follow the player's movement.
 */
using UnityEngine;
using System.Collections;

public class GUN_Target_Acceleration : MonoBehaviour
{
    private Transform tgt;
    private float angle;

    void Awake() {
        // Player must exist when this component is added: Find returns null otherwise, and reading
        // transform from it throws.
        tgt = GameObject.Find("Player").transform;
        StartCoroutine("FireGun");
    }

    IEnumerator FireGun()
    {
        for (int i = 0; i < 10; i++)
        {

            angle = GameManager.Instance.AngleBetween(tgt.transform.position, transform.position);
            // Starts at speed 0 and gains 0.04 per tick from the acceleration.
            GameManager.Instance.FireBullet(transform.position, GameManager.Instance.bulletRoundBig, false, 0f, angle, 0f, 0.04f, 0f, 0f);

            yield return new WaitForSeconds(.2f);
        }

        Destroy(this);
    }

    public void StopGun()
    {
        StopAllCoroutines();
        Destroy(this);
    }
}
