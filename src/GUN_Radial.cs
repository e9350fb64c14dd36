/*
 * Fires one ring of 24 star bullets 15 degrees apart, a full circle, inside Start, then removes
 * itself at once.
 */
using UnityEngine;

public class GUN_Radial : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        for (int a = 0; a < 24; a++)
        {
            GameManager.Instance.FireBullet(transform.position, GameManager.Instance.bulletStar, false, 1.3f, a * 15f, 0f, 0f, 0f, 0f);
        }
        Destroy(this);
    }

    public void StopGun()
    {
        StopAllCoroutines();
        Destroy(this);
    }
}
