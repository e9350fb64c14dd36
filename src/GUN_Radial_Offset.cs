/*
 * Fires the 24-bullet ring turned by 5 degrees, from 5 to 350, so its bullets fall between those
 * of an unturned ring.
 */
using UnityEngine;

public class GUN_Radial_Offset : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        for (int a = 0; a < 24; a++)
        {
            GameManager.Instance.FireBullet(transform.position, GameManager.Instance.bulletStar, false, 1.3f, a * 15f + 5f, 0f, 0f, 0f, 0f);
        }
        Destroy(this);
    }

    public void StopGun()
    {
        StopAllCoroutines();
        Destroy(this);
    }
}
