/*
 * Plays the scene frame by frame through Program's commands, one test per stage of the game, and
 * checks what the screen and objects show: the opening fade and tutorial, moving, typing, hurting
 * and killing the monster, losing the book, dying, and each bullet pattern. Every test starts from
 * Game.Load, which seeds Random with 1 and reloads the scene, so the words and bullets come out
 * the same on every run. Fires reloads the scene for each pattern, with far bounds and a still
 * monster, and watches bullets appear until the pattern's component removes itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// One test a job, played through the scene as examples/Play builds and drives it.
public class JobTests
{
    [Fact]
    public void SplashAndTutorialLeadIntoPlay()
    {
        Game.Load();
        GameManager manager = GameManager.Instance;
        // The dark screen starts opaque, is about half gone after 25 frames and has faded out by
        // 55.
        Assert.Equal(1f, manager.screenDark.color.a);
        Game.Play("wait 25");
        Assert.InRange(manager.screenDark.color.a, 0.4f, 0.6f);
        Game.Play("wait 30");
        Assert.True(manager.screenDark.color.a <= 0f);
        Assert.True(manager.splashScreen.gameObject.activeSelf);

        // Enter on the splash hides it and sets off a full-strength flash.
        Game.Play("enter");
        Assert.False(manager.splashScreen.gameObject.activeSelf);
        Assert.Equal(1f, manager.screenFlash.color.a, 0.02f);
        Game.Play("enter", "wait 30", "enter");
        Assert.True(manager.screenTutorial.gameObject.activeSelf);
        Game.Play("wait 40", "enter");
        Assert.False(manager.screenTutorial.gameObject.activeSelf);

        // Play doesn't start the moment the tutorial closes: 175 frames later the hero still
        // stands at x 0 and no exorcism is shown, yet 15 frames after that both have begun.
        Game.Play("wait 170", "right 5");
        Assert.Equal(0f, Game.Player.transform.position.x);
        Assert.Equal(string.Empty, Game.Exorcism.exoObject.text);
        Game.Play("wait 10", "right 5");
        Assert.True(Game.Player.transform.position.x > 0f);
        Assert.NotEqual(string.Empty, Game.Exorcism.exoObject.text);
        Assert.True(Game.Exorcism.textCanvas.alpha > 0f);
    }

    [Fact]
    public void ArrowsMoveTheHeroInsideThePlayArea()
    {
        Game.Load();
        // Before ToPlay the arrows do nothing, so the hero keeps the starting place.
        Game.Play("right 30");
        Assert.Equal(new Vector3(0f, -60f, 90f), Game.Player.transform.position);

        Game.ToPlay();
        Game.Play("right 30");
        Assert.Equal(new Vector3(50f, -60f, 90f), Game.Player.transform.position);
        // 25 fixed steps at speed 2: straight 2 a step, diagonal 1.41 rounded to 1 on each axis.
        Game.Play("up left 30");
        Assert.Equal(new Vector3(25f, -35f, 90f), Game.Player.transform.position);
        Game.Play("up right 240");
        // From (25, -35), 200 diagonal steps of 1 would reach (225, 165), so x stops at the right
        // edge, 126, and y at the top, 40.
        Assert.Equal(new Vector3(126f, 40f, 90f), Game.Player.transform.position);
        Game.Play("down left 320");
        // Likewise from (126, 40) the left and bottom edges hold the hero at -126 and -95, which
        // with the last step bound the play area.
        Assert.Equal(new Vector3(-126f, -95f, 90f), Game.Player.transform.position);
    }

    [Fact]
    public void TypingFollowsTheExorcism()
    {
        Game.Load();
        Game.ToPlay();
        Exorcism exorcism = Game.Exorcism;
        string text = exorcism.exoObject.text;
        // The first two words, cut at the first two spaces of the exorcism.
        string first = text.Substring(0, text.IndexOf(' '));
        string second = text.Substring(first.Length + 1, text.IndexOf(' ', first.Length + 1) - first.Length - 1);
        Assert.Equal(first, exorcism.wordObject.text);

        // A lower-case first letter still counts, and a wrong second letter, chosen so it can
        // never be the right one, adds nothing.
        Game.Play("type " + char.ToLower(first[0]), "type " + (first[1] == 'z' ? 'y' : 'z'));
        Assert.Equal(first.Substring(0, 1), exorcism.exoCompleteObject.text);
        Assert.Equal(first.Substring(0, 1), exorcism.wordCompleteObject.text);

        // The rest of the first word in capitals, its space and one letter of the second: the
        // completed text grows by first.Length + 2 and the word display moves on to the second
        // word.
        Game.Play("type " + first.Substring(1).ToUpper() + " " + second[0]);
        Assert.Equal(text.Substring(0, first.Length + 2), exorcism.exoCompleteObject.text);
        Assert.Equal(second, exorcism.wordObject.text);
        Assert.Equal(second.Substring(0, 1), exorcism.wordCompleteObject.text);

        // After walking, the word group still sits over the player sprite, raised by
        // wordGroupOffset.
        Game.Play("left 20");
        Vector3 sprite = exorcism.playerSprite.transform.position;
        Assert.Equal(sprite.x, exorcism.wordGroup.anchoredPosition.x);
        Assert.Equal(sprite.y + exorcism.wordGroupOffset, exorcism.wordGroup.anchoredPosition.y);
    }

    [Fact]
    public void CompletedExorcismHurtsTheMonster()
    {
        Game.Load();
        Game.ToPlay();
        // Typing only part of the exorcism gives the monster time to fire.
        Game.Play("type " + Game.Exorcism.exoObject.text.Substring(0, 12));
        Assert.NotEmpty(Game.Bullets);
        // Finishing it costs the monster a heart, clears every bullet, removes the pattern it was
        // firing and takes typing and movement away for the hit.
        Game.TypeExorcism();
        Assert.Equal("##-", Game.MonsterHearts);
        Assert.Empty(Game.Bullets);
        Assert.Null(Game.Monster.GetComponent<GUN_Target_Short>());
        Assert.False(Game.Exorcism.canWrite);
        Assert.False(Game.Hero.canMove);

        // The shake waits for the flash to fade.
        Game.Play("wait 60");
        Transform camera = GameObject.Find("Main Camera").transform;
        Assert.True(GameManager.Instance.screenFlash.color.a > 0f);
        Assert.Equal(new Vector3(0f, 0f, -10f), camera.position);
        Game.Until(() => !camera.position.Equals(new Vector3(0f, 0f, -10f)), 60);
        Assert.True(GameManager.Instance.screenFlash.color.a <= 0f);
        Game.Play("wait 60");
        Assert.Empty(Game.Bullets);
        // Typing and movement come back together within 180 frames.
        Game.Until(() => Game.Exorcism.canWrite, 180);
        Assert.True(Game.Hero.canMove);
        // The shake has settled back where the camera stands.
        Assert.Equal(new Vector3(0f, 0f, -10f), camera.position);
        // The next exorcism is set in size 16, with words of 5 to 7 letters.
        Assert.Equal(16, Game.Exorcism.exoObject.fontSize);
        foreach (string word in Game.Exorcism.exoObject.text.Trim().Split(' ')) {
            Assert.InRange(word.Length, 5, 7);
        }
        Game.Play("wait 1");
        // One frame later the monster fires a new pattern.
        Assert.NotNull(Game.Monster.GetComponent<GUN_Target_Acceleration>());
    }

    [Fact]
    public void ThirdExorcismKillsTheMonsterAndEndsTheGame()
    {
        Game.Load();
        Game.ToPlay();
        Game.TypeExorcism();
        Game.Until(() => Game.Exorcism.canWrite, 400);
        Game.TypeExorcism();
        Game.Until(() => Game.Exorcism.canWrite, 400);
        // After a second completion the exorcism shrinks to size 15.
        Assert.Equal(15, Game.Exorcism.exoObject.fontSize);
        Game.TypeExorcism();
        Assert.Equal("---", Game.MonsterHearts);

        SpriteRenderer girl = GameObject.Find("Girl").transform.FindChild("Sprite").GetComponent<SpriteRenderer>();
        // The girl begins to fade in within 900 frames of the last heart, by which time every
        // bullet is gone.
        Game.Until(() => girl.color.a > 0f, 900);
        Assert.Empty(Game.Bullets);
        Game.Play("wait 60");
        // 60 frames later no object named Monster is left in the scene.
        Assert.Null(Game.Monster);
        Game.Play("wait 400");
        Assert.Equal(1f, girl.color.a);

        // The game then returns to the splash, with the monster's hearts and the hero's book
        // restored.
        Game.Until(() => GameManager.Instance.splashScreen.gameObject.activeSelf, 600);
        Assert.Equal("###", Game.MonsterHearts);
        Assert.True(Game.BookHeld);
    }

    [Fact]
    public void BulletKnocksTheBookAwayUntilPickedUp()
    {
        Game.Load();
        Game.ToPlay();
        // A hit that knocks the book off the player costs no heart and stops typing at once.
        Game.Until(() => !Game.BookHeld, 300);
        Assert.False(Game.Exorcism.canWrite);
        Assert.Equal("###", Game.HeroHearts);
        Game.Play("wait 1");
        Assert.False(Game.BookHeld);
        string typed = Game.Exorcism.exoCompleteObject.text;
        // The next letter, typed while the book is away, isn't added.
        Game.Play("type " + Game.Exorcism.exoObject.text.Substring(typed.Length, 1));
        Assert.Equal(typed, Game.Exorcism.exoCompleteObject.text);

        // Walking onto the book picks it up, gives typing back and sets it at (11, 12) beside the
        // hero.
        Game.WalkTo(() => Game.Hero.book.transform.position, () => Game.BookHeld, 600);
        Assert.True(Game.Exorcism.canWrite);
        Assert.Equal(11f, Game.Hero.book.transform.localPosition.x);
        Assert.Equal(12f, Game.Hero.book.transform.localPosition.y);
        // Once 20 frames have passed, the same letter counts again.
        Game.Play("wait 20", "type " + Game.Exorcism.exoObject.text.Substring(typed.Length, 1));
        Assert.Equal(typed.Length + 1, Game.Exorcism.exoCompleteObject.text.Length);
    }

    [Fact]
    public void HitsWithoutTheBookCostHeartsUntilDeath()
    {
        Game.Load();
        Game.ToPlay();
        Game.Until(() => !Game.BookHeld, 300);
        // Every later hit while the book is away costs one heart.
        Game.Until(() => Game.HeroHearts == "##-", 600);
        Game.Until(() => Game.HeroHearts == "#--", 600);
        Game.Until(() => Game.HeroHearts == "---", 600);
        Game.Play("wait 1");
        Assert.False(Game.Hero.canMove);
        Assert.False(Game.Exorcism.canWrite);
        // The monster's attack halts for the whole death sequence.
        for (int i = 0; i < 5; i++) {
            Assert.Empty(Game.Bullets);
            Game.Play("wait 60");
        }
        // The hero stretches away once the flash has faded.
        Game.Until(() => Game.Player.transform.localScale.y > 1f, 120);
        Assert.True(GameManager.Instance.screenFlash.color.a <= 0f);

        // After the death sequence the game goes back to the splash with full hearts on both
        // sides.
        Game.Until(() => GameManager.Instance.splashScreen.gameObject.activeSelf, 600);
        Assert.Equal("###", Game.HeroHearts);
        Assert.Equal("###", Game.MonsterHearts);
    }

    [Fact]
    public void EachPatternFiresItsBulletsAndRemovesItself()
    {
        // Each row gives the bullets a pattern fires in all, the speed range each leaves with, and
        // how many degrees an aimed bullet may head off the line to the hero, 0 for patterns that
        // aren't aimed.
        Fires<GUN_Cross_Spin>(48, 1.3f, 1.3f, 0f);
        Fires<GUN_Radial>(24, 1.3f, 1.3f, 0f);
        Fires<GUN_Radial_Offset>(24, 1.3f, 1.3f, 0f);
        Fires<GUN_Random_Round>(64, 1f, 1.4f, 0f);
        Fires<GUN_Spiral>(18, 1.6f, 1.6f, 0f);
        Fires<GUN_Swirl>(24, 1.3f, 1.3f, 0f);
        Fires<GUN_Target_Acceleration>(10, 0f, 0.04f, 1f);
        Fires<GUN_Target_Blocks>(200, 1.2f, 1.3f, 15f);
        Fires<GUN_Target_Puke>(100, 0.7f, 0.7f + 19f / 15f, 15f);
        Fires<GUN_Target_Short>(10, 2f, 2f, 1f);
        Fires<GUN_Target_Sinusoid>(10, 1.5f, 1.5f, 1f);
        Fires<GUN_Target_Triple>(12, 1f, 1.3f, 20f);
        Fires<GUN_Target_Wave_Double>(60, 1.3f, 1.3f, 50f);
        Fires<GUN_Target_Wave_Mirror>(60, 1.3f, 1.3f, 50f);
        Fires<GUN_Target_Wave_Single>(30, 1.3f, 1.3f, 50f);

        // StopGun ends a pattern early: Cross Spin removes itself within 60 frames and leaves only
        // the 8 bullets from its first 30 frames, not its full 48.
        LoadWithFarBounds();
        Game.Play("wait 1");
        Game.Monster.AddComponent<GUN_Cross_Spin>();
        Game.Play("wait 30");
        Game.Monster.BroadcastMessage("StopGun", SendMessageOptions.RequireReceiver);
        Game.Play("wait 60");
        Assert.Null(Game.Monster.GetComponent<GUN_Cross_Spin>());
        Assert.Equal(8, Game.Bullets.Count);
    }

    // Far bounds keep every bullet in flight, so a count is all that a pattern has fired.
    private static void LoadWithFarBounds()
    {
        Game.Load();
        GameManager.Instance.maxLeft = GameManager.Instance.maxDown = -1000f;
        GameManager.Instance.maxRight = GameManager.Instance.maxUp = 1000f;
    }

    // Adds the pattern to the monster and checks each bullet when first seen: the speed it leaves
    // with and, for aimed ones (spread above 0), its heading off the line to the hero; then the count.
    private static void Fires<T>(int count, float minSpeed, float maxSpeed, float spread) where T : Component
    {
        // Reloading for every pattern keeps bullets and monster state from one pattern out of the
        // next.
        LoadWithFarBounds();
        // The monster holds still, so the line to the hero stays the one each pattern aimed at.
        Game.Monster.GetComponent<Monster>().speedMove = new Vector2(0f, 0f);
        Game.Play("wait 3");
        Game.Monster.AddComponent<T>();
        HashSet<Bullet> seen = new HashSet<Bullet>();
        // The loop ends when the pattern removes its own component, and fails after 400 frames.
        for (int frames = 0; Game.Monster.GetComponent<T>() != null; frames++) {
            Assert.True(frames < 400, typeof(T).Name + " never ends");
            // The aim is taken afresh each frame, from where the hero and monster stand.
            Vector3 aim = Game.Player.transform.position - Game.Monster.transform.position;
            foreach (Bullet bullet in Game.Bullets) {
                // Add is true only the first time, so each bullet is checked once, on the frame it
                // first shows up.
                if (seen.Add(bullet)) {
                    // The top of the range allows for acc added once to spd, so a bullet that has
                    // already sped up once still passes.
                    Assert.InRange(bullet.spd, minSpeed, maxSpeed + bullet.acc);
                    // Atan2 takes x first, giving a bearing clockwise from up, as the bullet's ang
                    // is measured: an aim of (1, 0) gives 90.
                    double off = Math.Atan2(aim.x, aim.y) * Mathf.Rad2Deg - bullet.ang;
                    // The remainder folds the gap into -180 to 180, so 350 degrees off counts as
                    // 10: (350 + 540) % 360 = 170, and 170 - 180 = -10.
                    Assert.True(spread == 0f || Math.Abs((off % 360 + 540) % 360 - 180) <= spread + 1f, typeof(T).Name + " fires away from the hero");
                }
            }
            Game.Play("wait 1");
        }
        // Counted once the pattern has ended; the far bounds mean no bullet stopped at an edge.
        Assert.Equal(count, Game.Bullets.Count);
    }
}
