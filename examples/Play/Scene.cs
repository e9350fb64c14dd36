// The host's part: the scene that Unity would load, built in code (engine scenes are not written).
// Every object that src/ finds by name or reads from a field, with its inspector values; the sprites
// and sound clips are blank placeholders.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Program looks up "Player", "Monster", "Girl" and "Bullets" by these names, so renaming one of
/// them here breaks those lookups.
/// </summary>
public static class Scene
{
    // Registers the scene as scene 0, so that Application.LoadLevel(0) builds it again, and loads it.
    public static void Load()
    {
        // AddScene must run first, because LoadScene looks the index up among the registered
        // scenes and would throw KeyNotFoundException without it.
        PlayerLoop.AddScene(0, Build);
        PlayerLoop.LoadScene(0);
    }

    /// <summary>
    /// Build runs inside LoadScene while Awake calls are deferred. Each script's Awake therefore
    /// sees the fields set below, even though they are assigned after AddComponent, for example
    /// hero.speed after AddComponent&lt;Hero&gt;.
    /// </summary>
    public static void Build()
    {
        Make("Main Camera", null, 0f, 0f, -10f).AddComponent<Shake>();
        // An empty holder; Program.Bullets counts its active direct children.
        Make("Bullets", null, 0f, 0f);

        // Prefabs wait under an inactive holder until Instantiate clones them.
        GameObject prefabs = Make("Prefabs", null, 0f, 0f);
        // The holder is deactivated before its children are added, so they are inactive in the
        // hierarchy: their scripts get no Awake here, and GameObject.Find skips names such as
        // "Blood". A clone keeps the root's own activeSelf, which is true, and has no parent, so
        // the clone is active.
        prefabs.SetActive(false);
        GameObject rage = Make("Rage", prefabs, 0f, 0f);
        rage.AddComponent<SpriteRenderer>();
        // Instantiate copies the public fields of game scripts, so this sprite is carried into
        // each clone.
        rage.AddComponent<ParticleRage>().sprite = Blank("rage", 32, 32);
        GameObject blood = Make("Blood", prefabs, 0f, 0f);
        blood.AddComponent<SpriteRenderer>();
        blood.AddComponent<ParticleBlood>().sprite = Blank("blood", 3, 3);
        GameObject spark = Make("Spark", prefabs, 0f, 0f);
        spark.AddComponent<SpriteRenderer>().sprite = Blank("spark", 3, 3);
        spark.AddComponent<ParticleSpark>().spriteAlt = Blank("spark alt", 5, 5);

        // Only a RectTransform holder: no Canvas component is added, and the UI objects below are
        // just parented to it.
        GameObject canvas = Ui("Canvas", null);
        GameManager manager = Make("GameManager", null, 0f, 0f).AddComponent<GameManager>();
        manager.bulletRoundSmall = Blank("bullet round small", 7, 7);
        manager.bulletRoundBig = Blank("bullet round big", 12, 12);
        manager.bulletStar = Blank("bullet star", 9, 9);
        manager.bulletLinear = Blank("bullet linear", 4, 11);
        manager.bulletShadow = Blank("bullet shadow", 6, 3);
        // Program tells the tutorial apart from play by whether this image's object is active; it
        // starts active.
        manager.screenTutorial = Ui("Tutorial", canvas).AddComponent<Image>();
        GameObject splash = Ui("SplashScreen", canvas);
        // The CanvasGroup and the SplashScreen script share one object, so deactivating that
        // object both hides what Program checks and stops the script's coroutines.
        manager.splashScreen = splash.AddComponent<CanvasGroup>();
        SplashScreen splashScreen = splash.AddComponent<SplashScreen>();
        splashScreen.title = Ui("Title", splash);
        splashScreen.title.AddComponent<Image>();
        splashScreen.pressStart = Ui("PressStart", splash);
        splashScreen.pressStart.AddComponent<Text>().text = "PRESS ENTER";
        manager.screenDark = Ui("Dark", canvas).AddComponent<Image>();
        manager.screenFlash = Ui("Flash", canvas).AddComponent<Image>();
        // White with alpha 0, so the flash starts invisible; Program prints this alpha clamped to
        // 0..1.
        manager.screenFlash.color = new Color(1f, 1f, 1f, 0f);
        manager.bgm_music = Clip("bgm_music");
        manager.sfx_bullet = Clip("sfx_bullet");
        manager.sfx_coin = Clip("sfx_coin");

        // At world (0, -60); children made with Make are placed relative to it.
        GameObject player = Make("Player", null, 0f, -60f);
        player.AddComponent<SpriteRenderer>().sprite = Blank("hero shadow", 12, 4);
        GameObject heroSprite = Make("Sprite", player, 0f, 12f);
        heroSprite.AddComponent<SpriteRenderer>().sprite = Blank("hero", 16, 24);
        Hero hero = player.AddComponent<Hero>();
        hero.speed = 2f;
        hero.heartOn = Blank("hero heart on", 9, 8);
        hero.heartOff = Blank("hero heart off", 9, 8);
        GameObject heroHearts = Ui("HeroHearts", canvas);
        // All three hero hearts start on the heartOn sprite, so Program shows "###" until a heart
        // changes.
        hero.heart_1 = Heart("Heart1", heroHearts, hero.heartOn);
        hero.heart_2 = Heart("Heart2", heroHearts, hero.heartOn);
        hero.heart_3 = Heart("Heart3", heroHearts, hero.heartOn);
        hero.bookHit = Clip("bookHit");
        hero.bookPick = Clip("bookPick");
        hero.hurt = Clip("hurt");
        hero.dead = Clip("dead");
        hero.scream = Clip("scream");
        hero.flash = Clip("flash");
        hero.particleDead = blood;

        // The book starts in the hero's hand, its shadow off.
        GameObject bookObject = Make("Book", player, 11f, 12f, 1f);
        SpriteRenderer bookShadow = bookObject.AddComponent<SpriteRenderer>();
        bookShadow.sprite = Blank("book shadow", 8, 3);
        bookShadow.enabled = false;
        // The Book script goes on the object made above. Make parents before setting
        // localPosition, so (11, 12, 1) is local, and the book's world position starts at (11,
        // -48, 1) under the player at (0, -60).
        hero.book = bookObject.AddComponent<Book>();
        hero.book.bookOpen = Blank("book open", 12, 8);
        hero.book.bookClose = Blank("book close", 8, 10);
        hero.book.bookFallen = Blank("book fallen", 10, 6);
        hero.book.bookFall = Clip("bookFall");
        // Program reads the book through hero.book.transform, the object holding the Book script,
        // not through this child.
        Make("Sprite", bookObject, 0f, 2f).AddComponent<SpriteRenderer>().sprite = hero.book.bookOpen;

        Exorcism exorcism = player.AddComponent<Exorcism>();
        GameObject text = Ui("Exorcism", canvas);
        exorcism.textCanvas = text.AddComponent<CanvasGroup>();
        // Starting at 0 keeps the exorcism lines out of Program's screen until the alpha rises.
        exorcism.textCanvas.alpha = 0f;
        exorcism.exoObject = Ui("Text", text).AddComponent<Text>();
        exorcism.exoCompleteObject = Ui("TextComplete", text).AddComponent<Text>();
        GameObject wordGroup = Ui("WordGroup", text);
        // The cast holds because Ui creates the object with typeof(RectTransform), which then
        // serves as its transform.
        exorcism.wordGroup = (RectTransform)wordGroup.transform;
        exorcism.wordObject = Ui("Word", wordGroup).AddComponent<Text>();
        exorcism.wordRect = (RectTransform)exorcism.wordObject.transform;
        // Only the word's rect gets a size, 80 by 12; the other Ui objects keep a zero sizeDelta.
        exorcism.wordRect.sizeDelta = new Vector2(80f, 12f);
        exorcism.wordCompleteObject = Ui("WordComplete", wordGroup).AddComponent<Text>();
        exorcism.wordCompleteRect = (RectTransform)exorcism.wordCompleteObject.transform;
        // The hero's "Sprite" child object, not its renderer.
        exorcism.playerSprite = heroSprite;
        exorcism.sfx_type = Clip("sfx_type");

        // Placed at (0, 65), the same value that offsetMove gets below.
        GameObject monsterObject = Make("Monster", null, 0f, 65f);
        monsterObject.AddComponent<SpriteRenderer>().sprite = Blank("monster shadow", 40, 8);
        Monster monster = monsterObject.AddComponent<Monster>();
        monster.speedMove = new Vector2(0.5f, 1f);
        monster.amplitudeMove = new Vector2(80f, 8f);
        monster.offsetMove = new Vector2(0f, 65f);
        monster.speedFloatY = 3f;
        monster.amplitudeFloatY = 4f;
        monster.offsetFloatY = 24f;
        monster.heartOn = Blank("monster heart on", 9, 8);
        monster.heartOff = Blank("monster heart off", 9, 8);
        GameObject monsterHearts = Ui("MonsterHearts", canvas);
        // The monster's hearts also start on, shown as "###".
        monster.heart_1 = Heart("Heart1", monsterHearts, monster.heartOn);
        monster.heart_2 = Heart("Heart2", monsterHearts, monster.heartOn);
        monster.heart_3 = Heart("Heart3", monsterHearts, monster.heartOn);
        monster.emote_idle = Blank("monster idle", 48, 48);
        monster.emote_anger = Blank("monster anger", 48, 48);
        monster.emote_fire = Blank("monster fire", 48, 48);
        // The visible monster sprite sits on this child at local y 24, the same number as
        // offsetFloatY, and starts with the idle emote.
        Make("Sprite", monsterObject, 0f, 24f).AddComponent<SpriteRenderer>().sprite = monster.emote_idle;
        // Both fields refer to prefabs under the inactive holder; Blood is shared with the hero's
        // particleDead.
        monster.particle_rage = rage;
        monster.particle_blood = blood;
        monster.sfx_scream = Clip("sfx_scream");
        monster.sfx_flash_1 = Clip("sfx_flash_1");
        monster.sfx_flash_2 = Clip("sfx_flash_2");
        monster.sfx_flash_3 = Clip("sfx_flash_3");
        monster.sfx_debris = Clip("sfx_debris");

        // The girl waits unseen until the monster's death hands over to her.
        GameObject girlObject = Make("Girl", null, 0f, 20f);
        Girl girl = girlObject.AddComponent<Girl>();
        // The girl object sits at (0, 20), so this child at local y 60 is at world y 80.
        GameObject girlSprite = Make("Sprite", girlObject, 0f, 60f);
        girlSprite.AddComponent<SpriteRenderer>().sprite = Blank("girl", 16, 24);
        // The outline sits at the girl sprite's own spot and is two pixels wider and taller.
        Make("Outline", girlSprite, 0f, 0f).AddComponent<SpriteRenderer>().sprite = Blank("girl outline", 18, 26);
        girl.rays = Make("Rays", girlObject, 0f, 0f).AddComponent<SpriteRenderer>();
        girl.rays.sprite = Blank("rays", 64, 64);
        girl.rays.color = new Color(1f, 1f, 1f, 0f);
        girl.outlineColor1 = new Color(1f, 1f, 1f, 1f);
        girl.outlineColor2 = new Color(1f, 0.9f, 0.4f, 1f);
        // The Spark prefab; its public spriteAlt is carried into each clone.
        girl.spark = spark;
        girl.sfxMagic = Clip("sfxMagic");
    }

    /// <summary>
    /// Parents before placing, so x, y and z are local to the parent; SetParent keeps the world
    /// position, but the localPosition set right after overrides it.
    /// </summary>
    private static GameObject Make(string name, GameObject parent, float x, float y, float z = 0f)
    {
        GameObject made = new GameObject(name);
        if (parent != null) {
            made.transform.SetParent(parent.transform);
        }
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    /// <summary>
    /// No position is set, so a UI object stays at local zero; passing typeof(RectTransform) makes
    /// that type the object's transform.
    /// </summary>
    private static GameObject Ui(string name, GameObject parent)
    {
        GameObject made = new GameObject(name, typeof(RectTransform));
        if (parent != null) {
            made.transform.SetParent(parent.transform);
        }
        return made;
    }

    private static Image Heart(string name, GameObject parent, Sprite sprite)
    {
        Image heart = Ui(name, parent).AddComponent<Image>();
        heart.sprite = sprite;
        return heart;
    }

    // A blank placeholder of the given size, made as Unity makes a sprite from a texture.
    private static Sprite Blank(string name, int width, int height)
    {
        // The pivot is at the centre and the rect covers the whole texture; the stub Sprite.Create
        // keeps only the texture.
        Sprite sprite = Sprite.Create(new Texture2D(width, height), new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    // A silent placeholder clip of one second.
    private static AudioClip Clip(string name)
    {
        // 44100 samples at 44100 Hz on one channel, not streamed.
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }
}
