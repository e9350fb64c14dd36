using UnityEngine;

public class GUN_Spiral : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // 18 large bullets at 20 degree steps, each with a curve of 2 degrees per tick, so the ring
        // turns into a spiral.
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
