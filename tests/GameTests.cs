using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    RhythmBar bar;

    // Builds the scene as the example does and runs its first frame.
    void Play()
    {
        // Time.timeScale and the score are static and outlive a test, so each is reset here.
        // Seeding Random makes its draws repeat from run to run.
        Time.timeScale = 1f;
        Startup.SCORE_POINTS = 0;
        UnityEngine.Random.InitState(1);
        Stadium.Load();
        // Load's own Frame(0) only builds the scene; this second frame runs every behaviour's
        // Start and first Update.
        Engine.Frame(0);
        bar = GameObject.FindObjectOfType<RhythmBar>();
    }

    static void Frames(int count, float seconds = 1 / 60f)
    {
        for (var i = 0; i < count; i++) Engine.Frame(seconds);
    }

    void PutBar(float x) => bar.transform.position = new Vector3(x, 1, 0);

    static List<T> All<T>() => Engine.scene.Select(o => o.GetComponent<T>()).Where(c => c != null).ToList();

    static List<PlayerController> PlayersFans() => All<PlayerController>().Where(f => f.isPlayer).OrderBy(f => f.transform.position.x).ToList();

    static Text Shown(string name) => GameObject.Find(name).GetComponent<Text>();

    static string Look(Component fan) => fan.GetComponent<SpriteRenderer>().sprite.name;

    [Fact]
    public void TheBarRunsFasterAndTheCameraFollowsIt()
    {
        Play();
        var camera = GameObject.FindObjectOfType<CameraMov>();
        // Thirteen quarter-second frames are 3.25 s, and 6.5 = 2 × 3.25 is the distance from x 0
        // at 2 units a second.
        Frames(13, 0.25f);
        Assert.Equal(2f, bar.getSpeed());
        Assert.Equal(6.5f, bar.transform.position.x, 3);
        Assert.Equal(camera.offset.x, camera.transform.position.x - bar.transform.position.x, 3);
        Frames(1, 0.25f);
        Assert.Equal(2.08f, bar.getSpeed(), 3);
        Frames(2, 0.25f);
        Assert.Equal(2.16f, bar.getSpeed(), 3);
    }

    [Fact]
    public void AKeyIndicatorIsDownInTheFrameItsKeyIsPressed()
    {
        Play();
        // The press counts as down only in the next frame and as up in the frame after, so the
        // indicator shows its upper-case sprite and then returns to lower case.
        Input.Press("w");
        Frames(1);
        Assert.Equal("W", Look(GameObject.Find("w").transform));
        Frames(1);
        Assert.Equal("w", Look(GameObject.Find("w").transform));
    }

    [Fact]
    public void EachFanTakesALookAndThePlayersFansAreCharacter16WithParticles()
    {
        Play();
        Assert.NotEmpty(PlayersFans());
        Assert.All(All<PlayerController>(), f => Assert.Matches(f.isPlayer ? "^Fans/Character16_1$" : "^Fans/Character([1-9]|1[0-5])_1$", Look(f)));
        Assert.All(PlayersFans(), f => Assert.True(f.ps.isPlaying));
    }

    [Fact]
    public void AKeyPressedInTimeMakesThePlayersFanJumpAndScores()
    {
        Play();
        var fan = PlayersFans()[0];
        var x = fan.transform.position.x;
        PutBar(x);
        Engine.Frame(0);
        Assert.Equal("Fans/Character16_1", Look(fan));
        // With the bar 1.3 units left of the fan, the press scores nothing; at 0.51 left, it
        // scores 60 points and the fan turns to its jumping sprite.
        PutBar(x - 1.3f);
        Input.Press(fan.keyToPress);
        Engine.Frame(0);
        Assert.Equal("000000PTS", Shown("Points").text);
        PutBar(x - 0.51f);
        Input.Press(fan.keyToPress);
        Engine.Frame(0);
        Assert.Equal("000060PTS", Shown("Points").text);
        Assert.Equal("Fans/Character16_2", Look(fan));
    }

    [Fact]
    public void TheCrowdJumpsAsTheBarReachesItAndSitsOnTheGround()
    {
        Play();
        var fan = All<PlayerController>().First(f => !f.isPlayer);
        var ground = fan.transform.position.y;
        PutBar(fan.transform.position.x - 0.05f);
        Frames(10);
        Assert.EndsWith("_2", Look(fan));
        Assert.True(fan.transform.position.y > ground);
        Frames(60);
        Assert.EndsWith("_1", Look(fan));
        Assert.Equal(ground, fan.transform.position.y);
    }

    [Fact]
    public void ThePlayersFanMissedCostsALifeButNotOnceItJumped()
    {
        Play();
        var (jumped, missed) = (PlayersFans()[0], PlayersFans()[1]);
        PutBar(jumped.transform.position.x - 0.5f);
        Input.Press(jumped.keyToPress);
        Engine.Frame(0);
        // The bar passing 1.3 beyond a fan that already jumped costs no life and plays no sound.
        // Passing the fan that was never pressed takes one life, turns the Lives label orange (1,
        // 0.5, 0) and starts both sounds.
        PutBar(jumped.transform.position.x + 1.3f);
        Engine.Frame(0);
        Assert.Equal("5", Shown("Lives").text);
        Assert.False(GameObject.Find("oh").GetComponent<AudioSource>().isPlaying);
        PutBar(missed.transform.position.x + 1.3f);
        Engine.Frame(0);
        Assert.Equal("4", Shown("Lives").text);
        Assert.Equal(new Color(1f, 0.5f, 0f), Shown("Lives").color);
        Assert.True(GameObject.Find("oh").GetComponent<AudioSource>().isPlaying);
        Assert.True(GameObject.Find("wavePeople").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void TheFifthMissEndsTheGameAndRStartsAFreshOne()
    {
        Play();
        Startup.SCORE_POINTS = 87;
        var lives = GameObject.FindObjectOfType<LifeManager>();
        // Starting from 5 lives, three misses leave 2 and turn the label red. A fourth leaves 1
        // with time still running, and the fifth stops time within 30 frames.
        for (var miss = 1; miss <= 3; miss++) lives.TakeLife();
        Assert.Equal(new Color(1f, 0f, 0f), Shown("Lives").color);
        lives.TakeLife();
        Assert.Equal(1f, Time.timeScale);
        lives.TakeLife();
        Frames(30);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("GameOver").enabled);
        Assert.True(Shown("TryAgain").enabled);
        Input.Press("r");
        // Frame one sees R down. A scene it loads is rebuilt at that frame's end, and the new
        // behaviours start in frame two, which must reset lives, points and the static score.
        Frames(2);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("5", Shown("Lives").text);
        Assert.Equal("000000PTS", Shown("Points").text);
        Assert.Equal(0, Startup.SCORE_POINTS);
        Assert.False(Shown("GameOver").enabled);
    }

    [Fact]
    public void FansAndBenchesLeftBehindComeBackAhead()
    {
        Play();
        var heights = new Dictionary<string, float> { ["q"] = 3.5f, ["w"] = 1.99f, ["o"] = 0.45f, ["p"] = -1.15f };
        // Only each row's first fan, at x 1, is below 2 while rows hold at most 21 fans, since the
        // next stands at 1 + 21.7 / fansInRow.
        var behind = All<PlayerController>().Where(f => f.transform.position.x < 2).ToList();
        Assert.Equal(4, behind.Count);
        PutBar(7);
        Engine.Frame(0);
        foreach (var fan in behind)
        {
            // Each fan left behind is gone from the scene and replaced by one with the same key,
            // bar and row height, 21.7 further on, the full width the row was laid over.
            Assert.DoesNotContain(fan, All<PlayerController>());
            Assert.Single(All<PlayerController>(), f => f.keyToPress == fan.keyToPress && f.bar == bar && f.transform.position.y == heights[fan.keyToPress]
                && Math.Abs(f.transform.position.x - fan.transform.position.x - 21.7f) < 0.01f);
        }
        PutBar(17.5f);
        Engine.Frame(0);
        // The bench count stays at 8, two a row. Each row now has a bench at 38 whose sprite still
        // alternates by row as Build set it.
        Assert.Equal(8, All<RespawnBench>().Count);
        Assert.Equal(["Fans/Bancadas_2", "Fans/Bancadas_1", "Fans/Bancadas_2", "Fans/Bancadas_1"],
            Startup.keys.Select(key => Look(All<RespawnBench>().Single(b => b.keyToPress == key && b.bar == bar && b.transform.position.x == 38))));
    }
}
