/*
 * Runs a boss: each physics step it bobs its sprite and drifts along a cosine/sine path, while a
 * looping sequence attacks by adding GUN_ components to itself. Init starts the fight; Damage
 * handles a hit by stopping every gun and bullet, locking the player, dropping a heart and playing
 * hit effects. With lives left it generates a new exorcism and resumes a harder sequence; at zero
 * lives it plays flashes and blood, stretches and fades the monster, calls Init on the Girl object
 * and destroys itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Monster : MonoBehaviour
{
    /// <summary>
    /// When set, every exorcism is generated with arguments 1, (3, 3), 18 in place of the
    /// life-based ones.
    /// </summary>
    public bool DEBUG;

    private float angleY;

    /// <summary>
    /// Degrees added each physics step to the x and y drift phases; unequal values trace a
    /// Lissajous figure instead of an ellipse.
    /// </summary>
    public Vector2 speedMove;
    /// <summary>
    /// Half-width and half-height of the drift path around offsetMove.
    /// </summary>
    public Vector2 amplitudeMove;
    public Vector2 offsetMove;
    /// <summary>
    /// Degrees per physics step for the bob phase; DoDamage sets 100 while the monster is angry and
    /// 3 afterwards.
    /// </summary>
    public float speedFloatY;
    public float amplitudeFloatY;
    public float offsetFloatY;

    private float spriteY;
    private float angleMoveX;
    private float angleMoveY;

    /// <summary>
    /// Child named Sprite that bobs and shows the emote; rend is its renderer and rendShadow the
    /// one on this object, and FadeOut fades both.
    /// </summary>
    private Transform spriteObj;
    private SpriteRenderer rend;
    private SpriteRenderer rendShadow;

    /// <summary>
    /// Hits left; each DoDamage takes one, and the value after the hit picks the next round: 2
    /// medium, 1 hard, 0 death.
    /// </summary>
    private int life = 3;

    public Sprite heartOn;
    public Sprite heartOff;

    /// <summary>
    /// Heart n shows heartOn while life is at least n.
    /// </summary>
    public Image heart_1;
    public Image heart_2;
    public Image heart_3;

    public Sprite emote_idle;
    public Sprite emote_anger;
    public Sprite emote_fire;

    public GameObject particle_rage;
    public GameObject particle_blood;

    private Exorcism exorcism;
    private Hero hero;

    /// <summary>
    /// Three separate sources let flash, scream and debris sounds overlap; only audioFlash changes
    /// clip at run time.
    /// </summary>
    private AudioSource audioFlash;
    private AudioSource audioScream;
    private AudioSource audioDebris;

    public AudioClip sfx_scream;
    public AudioClip sfx_flash_1;
    public AudioClip sfx_flash_2;
    public AudioClip sfx_flash_3;
    public AudioClip sfx_debris;

    /// <summary>
    /// Player must exist at Awake, as Find's result is used directly; the sources are created here
    /// so they exist before Init or Damage.
    /// </summary>
    void Awake() {
        spriteObj = transform.FindChild("Sprite");
        rend = spriteObj.GetComponent<SpriteRenderer>();
        rendShadow = GetComponent<SpriteRenderer>();

        // DoDamage clears and later restores these components' canWrite and canMove flags.
        exorcism = GameObject.Find("Player").GetComponent<Exorcism>();
        hero = GameObject.Find("Player").GetComponent<Hero>();

        audioFlash = gameObject.AddComponent<AudioSource>();
        audioFlash.playOnAwake = false;

        audioScream = gameObject.AddComponent<AudioSource>();
        audioScream.playOnAwake = false;
        audioScream.clip = sfx_scream;

        audioDebris = gameObject.AddComponent<AudioSource>();
        audioDebris.playOnAwake = false;
        audioDebris.clip = sfx_debris;
    }

    /// <summary>
    /// Must be called to start the fight; the non-debug arguments match DoDamage's fallback branch,
    /// and the easy sequence matches life 3.
    /// </summary>
    public void Init() {
        if(DEBUG) {
        exorcism.GenerateExorcism(1, new Vector2(3f, 3f), 18);
        } else {
            exorcism.GenerateExorcism(5, new Vector2(3f, 6f), 18);
         }
        exorcism.canWrite = true;
        StartCoroutine("SequenceEasy");
    }
	
    void FixedUpdate()
    {
        // At speed 3 the bob completes a cycle every 120 steps; at 100 the phase jumps through a
        // cycle in 3.6 steps, so the sprite jitters.
        angleY += speedFloatY;
        float floatY = Mathf.Sin(angleY * Mathf.Deg2Rad) * amplitudeFloatY;
        // The bob is rounded to whole units, e.g. offset 10 plus a sine term of 2.6 gives 13.
        spriteObj.localPosition = new Vector3(spriteObj.localPosition.x, Mathf.RoundToInt(offsetFloatY + floatY), spriteObj.localPosition.z);

        angleMoveX += speedMove.x;
        angleMoveY += speedMove.y;

        // Cosine for x and sine for y; with equal speeds and amplitudes the body circles
        // offsetMove.
        Vector2 pos = new Vector2(Mathf.Cos(angleMoveX * Mathf.Deg2Rad) * amplitudeMove.x, Mathf.Sin(angleMoveY * Mathf.Deg2Rad) * amplitudeMove.y);
        transform.position = new Vector3(Mathf.RoundToInt(pos.x + offsetMove.x), Mathf.RoundToInt(pos.y + offsetMove.y), 0f);
        transform.position = new Vector3(transform.position.x, transform.position.y, 90f);
        // Sprite depth tracks the body's height: at y 50 the sprite sits at z 5.
        spriteObj.transform.position = new Vector3(spriteObj.transform.position.x, spriteObj.transform.position.y, transform.position.y / 10f);
    }

    /// <summary>
    /// Resets all hearts, then lights one per life left: life 2 lights heart_1 and heart_2, life 0
    /// none.
    /// </summary>
    void ActivateHearts() {
        heart_1.sprite = heartOff;
        heart_2.sprite = heartOff;
        heart_3.sprite = heartOff;

        if(life > 2) heart_3.sprite = heartOn;
        if(life > 1) heart_2.sprite = heartOn;
        if(life > 0) heart_1.sprite = heartOn;
    }

    /// <summary>
    /// Runs the hit as a coroutine because it spans several seconds of waits.
    /// </summary>
    public void Damage() {
        StartCoroutine("DoDamage");
    }

    IEnumerator DoDamage() {
        // Calls StopGun on every component of this object and its children, so each running GUN_
        // component halts and removes itself; DontRequireReceiver avoids an error when none is
        // attached.
        gameObject.BroadcastMessage("StopGun", SendMessageOptions.DontRequireReceiver);

        // Every child of bulletParent must carry a Bullet component, or GetComponent returns null
        // and Stop throws.
        foreach(Transform t in GameManager.Instance.bulletParent.transform) {
            t.GetComponent<Bullet>().Stop();
        }

        // All three are stopped because the running one depends on the life before the hit;
        // stopping by name works since each was started by name.
        StopCoroutine("SequenceEasy");
        StopCoroutine("SequenceMedium");
        StopCoroutine("SequenceHard");

        exorcism.canWrite = false;
        hero.canMove = false;

        life--;

        ActivateHearts();

        speedFloatY = 100f;
        rend.sprite = emote_anger;

        if(life > 0) {
            audioFlash.clip = sfx_flash_1;
            audioFlash.Play();
            // Yielding on the Coroutine started on GameManager waits until the screen flash ends.
            yield return GameManager.Instance.StartCoroutine("DoScreenFlash");

            // Shake takes 0.1 off its range each frame, so a range of 10 dies out in 100 frames.
            GameObject.Find("Main Camera").GetComponent<Shake>().range = 10f;
            yield return new WaitForSeconds(0.5f);

            audioScream.Play();
            yield return new WaitForSeconds(1.5f);


            // The next exorcism's arguments grow as lives drop: (5, 7), 16 at life 2, (7, 9), 15
            // at life 1; DEBUG overrides all.
            if(DEBUG) {
                exorcism.GenerateExorcism(1, new Vector2(3f, 3f), 18);
            } else if(life == 1) {
                exorcism.GenerateExorcism(5, new Vector2(7f, 9f), 15);
            } else if(life == 2) {
                exorcism.GenerateExorcism(5, new Vector2(5f, 7f), 16);
            } else {
                exorcism.GenerateExorcism(5, new Vector2(3f, 6f), 18);
            }


            speedFloatY = 3f;
            rend.sprite = emote_idle;

            // Five rage particles 0.15 s apart, each moved 10 toward negative z from the sprite.
            for(int i = 0; i < 5; i++) {
                GameObject particle = (GameObject)Instantiate(particle_rage, spriteObj.transform.position, Quaternion.identity);
                particle.transform.position += new Vector3(0f, 0f, -10f);
                yield return new WaitForSeconds(0.15f);
            }

            yield return new WaitForSeconds(0.6f);

            // Control comes back only after about 5 s of hit animation, the flash included.
            exorcism.canWrite = true;
            hero.canMove = true;

            // Life 2 resumes with SequenceMedium and life 1 with SequenceHard.
            switch(life) {
                case 1:
                    StartCoroutine("SequenceHard");
                    break;
                case 2:
                    StartCoroutine("SequenceMedium");
                    break;
                case 3:
                    StartCoroutine("SequenceEasy");
                    break;
            }
        } else {
            // Death: three flashes with shake ranges 5, 10 and 20, music stopped, a higher-pitched
            // scream, then fade and blood spray.
            audioFlash.clip = sfx_flash_1;
            audioFlash.Play();
            yield return GameManager.Instance.StartCoroutine("DoScreenFlash");

            GameObject.Find("Main Camera").GetComponent<Shake>().range = 5f;
            GameManager.Instance.audioMusic.Stop();

            yield return new WaitForSeconds(0.5f);

            // Pitch 1.5 plays the scream higher and faster.
            audioScream.pitch = 1.5f;
            audioScream.Play();
            yield return new WaitForSeconds(1f);

            audioFlash.clip = sfx_flash_2;
            audioFlash.Play();
            yield return GameManager.Instance.StartCoroutine("DoScreenFlash");

            GameObject.Find("Main Camera").GetComponent<Shake>().range = 10f;
            yield return new WaitForSeconds(1.5f);


            audioFlash.clip = sfx_flash_3;
            audioFlash.Play();
            yield return GameManager.Instance.StartCoroutine("DoScreenFlash");

            GameObject.Find("Main Camera").GetComponent<Shake>().range = 20f;
            // Invoke plays the debris sound 1.5 s later without holding up this coroutine.
            Invoke("PlayDebris", 1.5f);

            yield return new WaitForSeconds(0.2f);
            // FadeOut runs alongside the blood spray below, not after it.
            StartCoroutine("FadeOut");

            // 500 blood particles in 100 rounds; each wait lasts at least a frame, so the spray
            // takes at least 1 s and longer at lower frame rates.
            for(int i = 0; i < 100; i++) {
                for(int j = 0; j < 5; j++) {
                    // Spawned at z 5 and then shifted by -10, each particle ends at z -5.
                    Vector3 spawnPos = new Vector3(spriteObj.transform.position.x, spriteObj.transform.position.y, 5f);
                    GameObject particle = (GameObject)Instantiate(particle_blood, spawnPos, Quaternion.identity);
                    particle.transform.position += new Vector3(0f, 0f, -10f);
                }
                yield return new WaitForSeconds(0.01f);
            }
        }
    }

    void PlayDebris()
    {
        audioDebris.Play();
    }

    /// <summary>
    /// Each step takes 0.02 off both alphas and stretches the body. From a scale of 1 it takes 180
    /// steps, about 3 s, for y to reach 10, with x shrunk to 0.1; an alpha of 1 reaches 0 after 50
    /// steps.
    /// </summary>
    IEnumerator FadeOut() {
        while(transform.localScale.y < 10f) {
            rendShadow.color -= new Color(0f, 0f, 0f, 0.02f);
            rend.color -= new Color(0f, 0f, 0f, 0.02f);
            transform.localScale += new Vector3(-0.005f, 0.05f, 0f);
            yield return new WaitForSeconds(1f / 60f);
        }
        // Destroying the GameObject a second later also ends any coroutine still running on it.
        GameObject.Find("Girl").GetComponent<Girl>().Init();
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }

    /// <summary>
    /// Walks through fourteen patterns, 4 s apart, then starts a fresh copy of itself.
    /// </summary>
    IEnumerator Sequence() {
        gameObject.AddComponent<GUN_Target_Sinusoid>();
        yield return new WaitForSeconds(4f);
        gameObject.AddComponent<GUN_Target_Blocks>();
        yield return new WaitForSeconds(4f);
        gameObject.AddComponent<GUN_Random_Round>();
        yield return new WaitForSeconds(4f);
        gameObject.AddComponent<GUN_Spiral>();
        yield return new WaitForSeconds(4f);
        gameObject.AddComponent<GUN_Target_Acceleration>();
        yield return new WaitForSeconds(4f);
        gameObject.AddComponent<GUN_Radial>();
        yield return new WaitForSeconds(4f);
        gameObject.AddComponent<GUN_Target_Wave_Single>();
        yield return new WaitForSeconds(4f);
        gameObject.AddComponent<GUN_Target_Wave_Double>();
        yield return new WaitForSeconds(4f);
        gameObject.AddComponent<GUN_Target_Wave_Mirror>();
        yield return new WaitForSeconds(4f);
        gameObject.AddComponent<GUN_Target_Puke>();
        yield return new WaitForSeconds(4f);
        gameObject.AddComponent<GUN_Cross_Spin>();
        yield return new WaitForSeconds(4f);
        gameObject.AddComponent<GUN_Swirl>();
        yield return new WaitForSeconds(4f);
        gameObject.AddComponent<GUN_Target_Short>();
        yield return new WaitForSeconds(4f);
        gameObject.AddComponent<GUN_Target_Triple>();
        yield return new WaitForSeconds(4f);
        StartCoroutine("Sequence");
    }

    /// <summary>
    /// Life 3 round: aimed shots, rings, sinusoid shots, then three rings 0.3 s apart; one cycle
    /// takes about 27.1 s.
    /// </summary>
    IEnumerator SequenceEasy() {
        // Adding a GUN_ component fires it; several of one type can run at once, each with its own
        // coroutine.
        gameObject.AddComponent<GUN_Target_Short>();
        yield return new WaitForSeconds(3f);
        gameObject.AddComponent<GUN_Target_Short>();
        yield return new WaitForSeconds(3f);
        gameObject.AddComponent<GUN_Target_Short>();
        yield return new WaitForSeconds(2f);
        gameObject.AddComponent<GUN_Target_Short>();
        yield return new WaitForSeconds(2.5f);
        gameObject.AddComponent<GUN_Radial>();
        yield return new WaitForSeconds(2f);
        gameObject.AddComponent<GUN_Radial_Offset>();
        yield return new WaitForSeconds(1f);
        gameObject.AddComponent<GUN_Radial>();
        yield return new WaitForSeconds(2.5f);
        gameObject.AddComponent<GUN_Target_Sinusoid>();
        yield return new WaitForSeconds(5f);
        gameObject.AddComponent<GUN_Target_Sinusoid>();
        yield return new WaitForSeconds(2.5f);
        gameObject.AddComponent<GUN_Radial>();
        yield return new WaitForSeconds(0.3f);
        gameObject.AddComponent<GUN_Radial_Offset>();
        yield return new WaitForSeconds(0.3f);
        gameObject.AddComponent<GUN_Radial>();
        yield return new WaitForSeconds(3f);
        // Restarting by name lets DoDamage's StopCoroutine by name reach the new copy, while this
        // one ends here.
        StartCoroutine("SequenceEasy");
    }

    /// <summary>
    /// Life 2 round of about 27 s, with aimed accelerating shots, rings, random sprays and triples.
    /// </summary>
    IEnumerator SequenceMedium() {
        gameObject.AddComponent<GUN_Target_Acceleration>();
        yield return new WaitForSeconds(3f);
        gameObject.AddComponent<GUN_Target_Acceleration>();
        yield return new WaitForSeconds(3f);
        gameObject.AddComponent<GUN_Radial>();
        yield return new WaitForSeconds(1f);
        gameObject.AddComponent<GUN_Radial_Offset>();
        yield return new WaitForSeconds(1f);
        gameObject.AddComponent<GUN_Random_Round>();
        yield return new WaitForSeconds(3f);
        gameObject.AddComponent<GUN_Target_Triple>();
        yield return new WaitForSeconds(2f);
        gameObject.AddComponent<GUN_Target_Triple>();
        yield return new WaitForSeconds(2f);
        gameObject.AddComponent<GUN_Target_Triple>();
        yield return new WaitForSeconds(2f);
        gameObject.AddComponent<GUN_Target_Triple>();
        yield return new WaitForSeconds(2f);
        // Two patterns added in the same frame fire together.
        gameObject.AddComponent<GUN_Target_Sinusoid>();
        gameObject.AddComponent<GUN_Target_Short>();
        yield return new WaitForSeconds(4f);
        gameObject.AddComponent<GUN_Target_Blocks>();
        yield return new WaitForSeconds(4f);
        StartCoroutine("SequenceMedium");
    }

    /// <summary>
    /// Life 1 round of about 38.1 s, often adding two patterns at once and spacing some only 0.1 to
    /// 0.5 s apart.
    /// </summary>
    IEnumerator SequenceHard() {
        gameObject.AddComponent<GUN_Swirl>();
        yield return new WaitForSeconds(0.5f);
        gameObject.AddComponent<GUN_Swirl>();
        yield return new WaitForSeconds(0.5f);
        gameObject.AddComponent<GUN_Swirl>();
        yield return new WaitForSeconds(0.5f);
        gameObject.AddComponent<GUN_Swirl>();
        yield return new WaitForSeconds(0.1f);
        gameObject.AddComponent<GUN_Target_Short>();
        yield return new WaitForSeconds(2f);
        gameObject.AddComponent<GUN_Target_Sinusoid>();
        gameObject.AddComponent<GUN_Cross_Spin>();
        yield return new WaitForSeconds(0.5f);
        gameObject.AddComponent<GUN_Cross_Spin>();
        yield return new WaitForSeconds(3f);
        gameObject.AddComponent<GUN_Target_Triple>();
        gameObject.AddComponent<GUN_Target_Wave_Single>();
        yield return new WaitForSeconds(2f);
        gameObject.AddComponent<GUN_Target_Triple>();
        gameObject.AddComponent<GUN_Target_Wave_Single>();
        yield return new WaitForSeconds(2f);
        gameObject.AddComponent<GUN_Target_Triple>();
        gameObject.AddComponent<GUN_Target_Wave_Single>();
        yield return new WaitForSeconds(2f);
        gameObject.AddComponent<GUN_Target_Triple>();
        gameObject.AddComponent<GUN_Target_Wave_Single>();
        yield return new WaitForSeconds(2f);
        gameObject.AddComponent<GUN_Target_Triple>();
        yield return new WaitForSeconds(2f);
        gameObject.AddComponent<GUN_Spiral>();
        gameObject.AddComponent<GUN_Target_Blocks>();
        yield return new WaitForSeconds(2f);
        gameObject.AddComponent<GUN_Spiral>();
        gameObject.AddComponent<GUN_Target_Blocks>();
        yield return new WaitForSeconds(4f);
        gameObject.AddComponent<GUN_Random_Round>();
        gameObject.AddComponent<GUN_Target_Puke>();
        yield return new WaitForSeconds(0.5f);
        gameObject.AddComponent<GUN_Target_Puke>();
        yield return new WaitForSeconds(0.5f);
        gameObject.AddComponent<GUN_Target_Puke>();
        yield return new WaitForSeconds(2f);
        gameObject.AddComponent<GUN_Target_Wave_Double>();
        yield return new WaitForSeconds(1f);
        gameObject.AddComponent<GUN_Target_Wave_Double>();
        yield return new WaitForSeconds(1f);
        gameObject.AddComponent<GUN_Target_Wave_Double>();
        yield return new WaitForSeconds(1f);
        gameObject.AddComponent<GUN_Random_Round>();
        yield return new WaitForSeconds(3f);
        gameObject.AddComponent<GUN_Spiral>();
        gameObject.AddComponent<GUN_Target_Acceleration>();
        yield return new WaitForSeconds(2f);
        gameObject.AddComponent<GUN_Spiral>();
        gameObject.AddComponent<GUN_Target_Acceleration>();
        yield return new WaitForSeconds(2f);
        gameObject.AddComponent<GUN_Spiral>();
        gameObject.AddComponent<GUN_Target_Acceleration>();
        yield return new WaitForSeconds(2f);
        StartCoroutine("SequenceHard");
    }

}
