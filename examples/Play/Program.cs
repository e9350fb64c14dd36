// The host's part, what Unity would do: loads the scene, plays each command read from standard input as
// frames of keyboard input, then prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Printed once at start-up and again after each line that Play rejects; Main prints the screen
    /// after every line, rejected or not.
    /// </summary>
    public const string Help = "commands: wait N | enter | up, down, left or right (one or two) N | type TEXT";

    /// <summary>
    /// Play counts how many leading words are keys of this map, and one or two of them are held
    /// together, so "up left" holds both UpArrow and LeftArrow.
    /// </summary>
    private static readonly Dictionary<string, KeyCode> Arrows = new Dictionary<string, KeyCode> {
        { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow }
    };

    public static void Main()
    {
        // Load builds the scene and runs its Awake calls before the first screen is printed; the
        // loop ends when standard input closes, because ReadLine then gives null.
        Scene.Load();
        Console.WriteLine(Help);
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null) {
            if (!Play(line)) {
                Console.WriteLine(Help);
            }
            Console.WriteLine(Screen());
        }
    }

    // Plays one command; false when it is not one.
    public static bool Play(string command)
    {
        string[] words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int count = 1;
        if (words.Length == 0) {
            return false;
        } else if (words[0] == "type" && words.Length > 1) {
            // Substring(5) drops "type" and the one character after it from the trimmed line, so
            // inner spaces are kept: "type a b" plays 'a', ' ' and 'b', each as inputString for a
            // single frame.
            foreach (char letter in command.Trim().Substring(5)) {
                Frames(1, letter.ToString());
            }
        } else if (words[0] == "enter" && words.Length == 1) {
            Frames(1, string.Empty, KeyCode.Return);
        } else if (words[0] == "wait" && words.Length == 2 && int.TryParse(words[1], out count) && count > 0) {
            Frames(count, string.Empty);
        } else {
            int keys = words.TakeWhile(Arrows.ContainsKey).Count();
            // Either every word is an arrow and count stays 1, or exactly one positive number
            // follows them; "up left 30" gives keys 2 and count 30, while "up up up" gives keys 3
            // and is rejected, as is "up 0".
            bool counted = words.Length == keys || (words.Length == keys + 1 && int.TryParse(words[keys], out count) && count > 0);
            if (keys == 0 || keys > 2 || !counted) {
                return false;
            }
            Frames(count, string.Empty, words.Take(keys).Select(w => Arrows[w]).ToArray());
        }
        // With zero frames this only resets Input, so nothing is typed or held once the command
        // has been played.
        Frames(0, string.Empty);
        return true;
    }

    /// <summary>
    /// The typed text and keys are set once and seen by each of the count frames, which is why the
    /// type branch sends its text one letter per call.
    /// </summary>
    private static void Frames(int count, string typed, params KeyCode[] keys)
    {
        Input.SetFrame(typed, keys);
        for (int i = 0; i < count; i++) {
            PlayerLoop.Frame();
        }
    }

    // What a player sees, read from the scene.
    public static string Screen()
    {
        GameManager manager = GameManager.Instance;
        List<string> lines = new List<string>();
        // While the splash group is active it is still fading as long as the dark overlay has
        // alpha above 0; otherwise the tutorial shows if its image's object is active, and play if
        // not.
        string shown = manager.splashScreen.gameObject.activeSelf ? (manager.screenDark.color.a > 0f ? "splash screen, fading in" : "splash screen (enter to start)")
            : manager.screenTutorial.gameObject.activeSelf ? "tutorial (enter to play)" : "play";
        lines.Add(string.Format("time {0:0.00}s  {1}  black {2:0.00}  flash {3:0.00}", PlayerLoop.time, shown, Mathf.Clamp01(manager.screenDark.color.a), Mathf.Clamp01(manager.screenFlash.color.a)));

        GameObject player = GameObject.Find("Player");
        Hero hero = player.GetComponent<Hero>();
        // The book counts as held only while its transform's parent is the player's; once it is
        // reparented, its world position is shown instead.
        string book = hero.book.transform.parent == player.transform ? "book held" : "book lies at " + hero.book.transform.position;
        lines.Add(string.Format("hero {0}  hearts {1}  {2}", player.transform.position, Hearts(hero.heartOn, hero.heart_1, hero.heart_2, hero.heart_3), book));

        GameObject monsterObject = GameObject.Find("Monster");
        // GameObject.Find gives null for a destroyed object or one inactive in the hierarchy, so
        // "monster gone" covers both cases.
        Monster monster = monsterObject == null ? null : monsterObject.GetComponent<Monster>();
        lines.Add(monster == null ? "monster gone"
            : string.Format("monster {0}  hearts {1}", monsterObject.transform.position, Hearts(monster.heartOn, monster.heart_1, monster.heart_2, monster.heart_3)));

        Exorcism exorcism = player.GetComponent<Exorcism>();
        // The exorcism lines appear only while this group's alpha is above 0.
        if (exorcism.textCanvas.alpha > 0f) {
            lines.Add(string.Format("exorcism \"{0}\"  typed \"{1}\"", exorcism.exoObject.text, exorcism.exoCompleteObject.text));
            lines.Add(string.Format("word over the hero \"{0}\"  typed \"{1}\"", exorcism.wordObject.text, exorcism.wordCompleteObject.text));
        }

        lines.Add("bullets " + Bullets().Count);

        // FindChild searches direct children only, so "Sprite" must sit straight under "Girl".
        float girl = GameObject.Find("Girl").transform.FindChild("Sprite").GetComponent<SpriteRenderer>().color.a;
        if (girl > 0f) {
            lines.Add(string.Format("the girl appears, alpha {0:0.00}", girl));
        }
        return string.Join(Environment.NewLine, lines);
    }

    // The bullets in flight: the active ones under "Bullets".
    public static List<Bullet> Bullets()
    {
        List<Bullet> active = new List<Bullet>();
        // Enumerating a Transform yields its direct children, so only bullets parented straight
        // under "Bullets" are counted.
        foreach (Transform bullet in GameObject.Find("Bullets").transform) {
            if (bullet.gameObject.activeSelf) {
                active.Add(bullet.GetComponent<Bullet>());
            }
        }
        return active;
    }

    public static string Hearts(Sprite on, params Image[] hearts)
    {
        // Gives one character per heart image, in order: '#' where the image shows the on sprite
        // and '-' otherwise, so with heart_1 and heart_2 on and heart_3 off the result is "##-".
        return new string(hearts.Select(h => h.sprite == on ? '#' : '-').ToArray());
    }
}
