using System.Linq;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on, in the scene as examples/Play builds it.
public class RuleTests
{
    [Fact]
    public void AngleBetweenIsACompassBearingClockwiseFromUp()
    {
        Game.Load();
        GameManager manager = GameManager.Instance;
        Vector3 from = new Vector3(10f, 10f, 0f);
        Assert.Equal(0f, manager.AngleBetween(new Vector3(10f, 30f, 0f), from) % 360f, 3);
        Assert.Equal(90f, manager.AngleBetween(new Vector3(30f, 10f, 0f), from), 3);
        Assert.Equal(180f, manager.AngleBetween(new Vector3(10f, -10f, 0f), from), 3);
        Assert.Equal(270f, manager.AngleBetween(new Vector3(-10f, 10f, 0f), from), 3);
        Assert.Equal(135f, manager.AngleBetween(new Vector3(30f, -10f, 0f), from), 3);
    }

    [Fact]
    public void PixelPerfectShiftsEvenSidesHalfAUnit()
    {
        Game.Load();
        Vector3 shifted = GameManager.Instance.PixelPerfect(new Vector3(4f, 7f, 90f), new Vector2(16f, 9f));
        Assert.Equal(new Vector3(4.5f, 7f, 90f), shifted);
        shifted = GameManager.Instance.PixelPerfect(new Vector3(4f, 7f, 90f), new Vector2(7f, 12f));
        Assert.Equal(new Vector3(4f, 7.5f, 90f), shifted);
    }

    [Fact]
    public void StoppedBulletsReturnToThePoolAndAreFiredAgain()
    {
        Game.Load();
        GameManager manager = GameManager.Instance;
        manager.FireBullet(new Vector3(0f, -90f, 0f), manager.bulletStar, false, 0.25f, 0f, 0f, 0f, 0f, 0f);
        Bullet bullet = Game.Bullets.Single();
        Game.Play("wait 60");
        Assert.Equal(new Vector3(0f, -75f, 90f), bullet.transform.position);

        // A bullet that stays in the play area stops itself after 5 s, into the pool.
        Game.Play("wait 241");
        Assert.False(bullet.gameObject.activeSelf);
        Assert.Same(bullet, Assert.Single(manager.bulletPool.Cast<Bullet>()));
        // Stopped again, as a hit stops every child of Bullets, it still stands in the pool once.
        bullet.Stop();
        Assert.Same(bullet, Assert.Single(manager.bulletPool.Cast<Bullet>()));

        manager.FireBullet(new Vector3(20f, 0f, 0f), manager.bulletRoundBig, false, 1f, 90f, 0f, 0f, 0f, 0f);
        Assert.Same(bullet, Game.Bullets.Single());
        Assert.Empty(manager.bulletPool);
        Assert.Single(manager.bulletParent.transform.Cast<Transform>());
        // Fired again, it flies from its new place on its new heading; its 12-unit sprite sits half a
        // unit over.
        Game.Play("wait 60");
        Assert.Equal(new Vector3(80.5f, 0.5f, 90f), bullet.transform.position);
        // One that flies past the play area's right edge, at 126, stops there.
        Game.Play("wait 50");
        Assert.False(bullet.gameObject.activeSelf);
        Assert.Same(bullet, Assert.Single(manager.bulletPool.Cast<Bullet>()));
    }

    [Fact]
    public void ThrownBookBouncesInsideThePlayAreaAndComesToRest()
    {
        for (int seed = 1; seed <= 8; seed++) {
            Game.Load(seed);
            Game.Play("wait 1");
            Book book = Game.Hero.book;
            Game.Player.transform.position = new Vector3(110f, -85f, 90f);
            book.Throw();
            Assert.Null(book.transform.parent);
            for (int frame = 0; frame < 150; frame++) {
                Game.Play("wait 1");
                Vector3 at = book.transform.position;
                Assert.InRange(at.x, -128.5f, 128.5f);
                Assert.InRange(at.y, -97.5f, 42.5f);
            }
            Vector3 rest = book.transform.position;
            Game.Play("wait 30");
            Assert.Equal(rest, book.transform.position);
            Assert.Same(book.bookFallen, book.transform.FindChild("Sprite").GetComponent<SpriteRenderer>().sprite);
        }
    }

    [Fact]
    public void ExorcismTakesDistinctWordsFromItsLengthBandWithACapital()
    {
        Game.Load();
        Game.Play("wait 1");
        Exorcism exorcism = Game.Exorcism;
        exorcism.GenerateExorcism(5, new Vector2(7f, 9f), 15);
        string text = exorcism.exoObject.text;
        Assert.EndsWith(" ", text);
        Assert.Equal(15, exorcism.exoObject.fontSize);
        string[] words = text.Trim().Split(' ');
        Assert.Equal(5, words.Distinct().Count());
        Assert.All(words, w => Assert.InRange(w.Length, 7, 9));
        Assert.True(char.IsUpper(text[0]));
        Assert.Equal(text.Substring(1).ToLower(), text.Substring(1));

        // The band's ends count: there are seven words of three letters.
        exorcism.GenerateExorcism(7, new Vector2(3f, 3f), 18);
        words = exorcism.exoObject.text.ToLower().Trim().Split(' ');
        Assert.Equal(7, words.Distinct().Count());
        Assert.All(words, w => Assert.Equal(3, w.Length));
    }
}
