using UnityEngine;

public class GUN_Spiral : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // 18 large bullets at 20 degree steps; the extra 2 is passed to FireBullet.
        for (int a = 0; a < 18; a++)
        {
            GameManager.Instance.FireBullet(transform.position, GameManager.Instance.bulletRoundBig, false, 1.6f, a * 20f, 2f, 0f, 0f, 0f);
        }
        Destroy(this);
    }

    public void StopGun()
    {
        StopAllCoroutines();
        Destroy(this);
    }
}
