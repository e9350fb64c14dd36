using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The scene is shared engine state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the scene as examples/Play loads it, through its own commands, and reads what the screen shows.
static class Game
{
    public static void Load(int seed = 1)
    {
        UnityEngine.Random.InitState(seed);
        Scene.Load();
    }

    public static void Play(params string[] commands)
    {
        foreach (string command in commands) {
            Assert.True(Program.Play(command), command);
        }
    }

    // Through the splash and the tutorial to the moment play begins.
    public static void ToPlay()
    {
        Play("wait 60", "enter", "wait 70", "enter");
        Until(() => Exorcism.canWrite, 200);
        Play("wait 1");
    }

    // Plays frames until the condition holds; fails after max frames.
    public static void Until(Func<bool> condition, int max)
    {
        for (int i = 0; !condition(); i++) {
            Assert.True(i < max, "the awaited moment never came");
            Play("wait 1");
        }
    }

    public static GameObject Player { get { return GameObject.Find("Player"); } }
    public static Hero Hero { get { return Player.GetComponent<Hero>(); } }
    public static Exorcism Exorcism { get { return Player.GetComponent<Exorcism>(); } }
    public static GameObject Monster { get { return GameObject.Find("Monster"); } }
    public static bool BookHeld { get { return Hero.book.transform.parent == Player.transform; } }

    public static string HeroHearts { get { return Program.Hearts(Hero.heartOn, Hero.heart_1, Hero.heart_2, Hero.heart_3); } }

    public static string MonsterHearts
    {
        get
        {
            Monster monster = Monster.GetComponent<Monster>();
            return Program.Hearts(monster.heartOn, monster.heart_1, monster.heart_2, monster.heart_3);
        }
    }

    public static List<Bullet> Bullets { get { return Program.Bullets(); } }

    // Types the rest of the exorcism shown, a frame a letter, spaces included, and gives the game the
    // frames that it takes to skip the last space and hurt the monster.
    public static void TypeExorcism()
    {
        Play("type " + Exorcism.exoObject.text.Substring(Exorcism.exoCompleteObject.text.Length), "wait 2");
    }

    // Walks the hero toward a point, a frame at a time, until done.
    public static void WalkTo(Func<Vector3> target, Func<bool> done, int max)
    {
        for (int i = 0; !done(); i++) {
            Assert.True(i < max, "never got there");
            Vector3 offset = target() - Player.transform.position;
            string keys = (offset.x > 1 ? "right " : offset.x < -1 ? "left " : "") + (offset.y > 1 ? "up " : offset.y < -1 ? "down " : "");
            Play(keys == "" ? "wait 1" : keys + "1");
        }
    }
}
