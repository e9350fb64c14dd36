/*
 * Singleton that holds shared sprites, UI images and audio, runs the intro sequence and fires
 * bullets. Awake publishes Instance, adds two AudioSources and starts the SplashScreen coroutine.
 * That coroutine fades in, waits for two Return presses, then calls Init on the Hero of Player and
 * the Monster of Monster. FireBullet takes a Bullet from bulletPool or builds one, sets its fields
 * and starts it moving. AngleBetween supplies the aim angles that the gun components pass to
 * FireBullet.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {

    [HideInInspector]
    public static GameManager Instance;
    [HideInInspector]
    public GameObject bulletParent;

    // Variables
    [Header("Game Manager")]
    public Sprite bulletRoundSmall;
    public Sprite bulletRoundBig;
    public Sprite bulletStar;
    public Sprite bulletLinear;
    public Sprite bulletShadow;
    public Image screenFlash;
    public Image screenDark;
    public Image screenTutorial;
    public CanvasGroup splashScreen;
    public AudioClip bgm_music;
    public AudioClip sfx_bullet;
    public AudioClip sfx_coin;
    [HideInInspector]
    public AudioSource audioMusic;
    private AudioSource audioBullet;

    // ObjectPool
    [HideInInspector]
    public ArrayList bulletPool = new ArrayList();

    // Variables
    public float maxLeft = -126;
    public float maxRight = 126;
    public float maxUp = 40;
    public float maxDown = -95;

    private static bool isInstantiated = false;

    private void Awake() {
        // Cursor
        Cursor.visible = false;
        // Global
        Instance = this;
        // Game Setup
        bulletParent = GameObject.Find("Bullets");
        // Splashscreen
        splashScreen.alpha = 1f;
        screenDark.color = new Color(0, 0, 0, 1);
        // Audio
        audioBullet = gameObject.AddComponent<AudioSource>();
        audioBullet.playOnAwake = false;
        audioBullet.clip = sfx_bullet;
        audioMusic = gameObject.AddComponent<AudioSource>();
        audioMusic.playOnAwake = false;
        audioMusic.clip = bgm_music;
        StartCoroutine("SplashScreen");
    }
    
    /*
     *  OBJECT POOL
     */

    // Create new Bullet Object
    private Bullet CreateBullet() {
        // Builds a root named Bullet that draws the shadow sprite and a child named Sprite raised
        // 12 units; FireBullet finds that child by name to rotate it.
        GameObject obj = new GameObject();
        GameObject spr = new GameObject();
        obj.name = "Bullet";
        SpriteRenderer rnd = obj.AddComponent<SpriteRenderer>();
        rnd.sprite = bulletShadow;
        spr.transform.SetParent(obj.transform);
        spr.transform.localPosition = new Vector3(0, 12f, 0);
        spr.name = "Sprite";
        Bullet bul = obj.AddComponent<Bullet>(); 
        bul.transform.SetParent(bulletParent.transform);
        return bul;
    }

    // Fire Bullets
    public void FireBullet(Vector3 pos, Sprite sprite, bool directional, float speed, float angle, float curve, float acceleration, float swingSpeed, float swingSize) {
        // Play restarts the one shared source, so rapid volleys cut each other's sound short
        // rather than overlapping.
        audioBullet.Play();
        Bullet obj;
        if (bulletPool.Count > 0) {
            obj = (Bullet)bulletPool[0];
            bulletPool.RemoveAt(0);
        } else {
            obj = CreateBullet();
        }
        obj.gameObject.SetActive(true);
        obj.transform.position = pos;
        if (directional) {
            // Rotating by -angle turns the clockwise bearing from AngleBetween into a
            // counter-clockwise z rotation; only the child turns, so the shadow stays unrotated.
            obj.transform.FindChild("Sprite").transform.localEulerAngles = new Vector3(0, 0, -angle);
        }
        obj.rnd.sprite = sprite;
        obj.spd = speed;
        obj.ang = angle;
        obj.crv = curve;
        obj.acc = acceleration;
        obj.swgSpd = swingSpeed;
        obj.swgSiz = swingSize;
        obj.StartMovement();
    }

    // Pixel perfect offset
    public Vector3 PixelPerfect(Vector3 input, Vector2 spriteSize) {
        // A sprite with an even width or height has no centre pixel, so its position shifts by
        // half a unit; a 16x15 sprite moves x by 0.5 and leaves y.
        if (spriteSize.x % 2 == 0) {
            input.x += 0.5f;
        }
        if (spriteSize.y % 2 == 0) {
            input.y += 0.5f;
        }
        return input;
    }

    // Angle between two vectors (2D)
    public float AngleBetween(Vector3 target, Vector3 position) {
        float angle = Mathf.Atan2(target.y - position.y, target.x - position.x) * Mathf.Rad2Deg;
        // Turns the atan2 angle (counter-clockwise from +x) into a clockwise bearing from +y in
        // (0, 360]: a target to the right gives 0, Repeat(-90) = 270, result 90; a target straight
        // up gives 360, not 0.
        return (360 - (Mathf.Repeat((angle - 90), 360)));
    }

    // Screen Flash
    public void ScreenFlash() {
        StartCoroutine("DoScreenFlash");
    }

    /*
     *  COROUTINES
     */

    // Splashscreen
    private IEnumerator SplashScreen() {
        // Each step removes 0.02 alpha, so the fade from 1 takes about 50 frames.
        while(screenDark.color.a > 0) {
            yield return new WaitForEndOfFrame();
            screenDark.color -= new Color(0f, 0f, 0f, 0.02f);
        }
        while (!Input.GetKey(KeyCode.Return)) {
            yield return new WaitForEndOfFrame();
        }
        ScreenFlash();
        splashScreen.gameObject.SetActive(false);
        audioBullet.clip = sfx_coin;
        audioBullet.Play();
        // The one-second pause keeps the Return press that closed the splash from also closing the
        // tutorial.
        yield return new WaitForSeconds(1f);
        while (!Input.GetKey(KeyCode.Return)) {
            yield return new WaitForEndOfFrame();
        }
        ScreenFlash();
        screenTutorial.gameObject.SetActive(false);
        audioBullet.clip = sfx_coin;
        audioBullet.Play();
        // Music starts two seconds later; play begins after three, once the clip is back to the
        // bullet sound.
        Invoke("PlayMusic", 2);
        yield return new WaitForSeconds(3f);
        audioBullet.clip = sfx_bullet;
        audioBullet.volume = 1f;
        GameObject.Find("Player").GetComponent<Hero>().Init();
        GameObject.Find("Monster").GetComponent<Monster>().Init();
    }

    private void PlayMusic() {
        audioMusic.Play();
    }

    // Flash Screen
    private IEnumerator DoScreenFlash() {
        screenFlash.color = new Color(1, 1, 1, 1);
        // Each 1/60-second step removes 0.01 alpha, so a flash fades over about 100 steps, roughly
        // 1.7 seconds; calling ScreenFlash again resets alpha to 1 while the earlier loop keeps
        // subtracting too.
        while (screenFlash.color.a > 0) {
            screenFlash.color -= new Color(0f, 0f, 0f, 0.01f);
            yield return new WaitForSeconds(1f / 60f);
        }
    }

}
