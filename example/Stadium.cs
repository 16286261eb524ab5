// The Unity editor's part, on the stand-in engine in stubs/UnityEngine: builds the "Stadium" scene and the prefabs that
// Unity's scene files would hold, runs about 60 frames a second, feeds it the keys typed and draws each frame as text.
// Ctrl-C quits.
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Runs the game in a terminal. It registers and loads the Stadium scene, then loops forever: it
// feeds typed keys to Input, steps the engine by the real seconds elapsed, and redraws the frame
// over the last one from the top-left corner. Build lays out the prefabs, the rows of fans and
// benches, the key indicators, the labels and the sound objects. Draw reads the scene back each
// frame and turns positions and sprite names around the camera into text.
Stadium.Load();
Console.Clear();
var clock = Stopwatch.StartNew();
// Time is measured rather than taken from the 16 ms sleep, so a late frame still gets its true
// seconds. Keys are lower-cased first, so Shift or Caps Lock gives the same key.
for (var last = 0.0; ; Thread.Sleep(16))
{
    while (Console.KeyAvailable) Input.Press(char.ToLower(Console.ReadKey(true).KeyChar).ToString());
    var now = clock.Elapsed.TotalSeconds;
    Engine.Frame((float)(now - last));
    last = now;
    Console.SetCursorPosition(0, 0);
    Console.Write(Stadium.Draw());
}

public static class Stadium
{
    const int Width = 72, ColumnsPerUnit = 3;

    public static void Load()
    {
        // LoadScene only marks the scene as next. The builder runs at the end of the Frame(0)
        // call, and the new behaviours' Start waits for the following frame.
        SceneManager.builders["Stadium"] = Build;
        SceneManager.LoadScene("Stadium");
        Engine.Frame(0);
    }

    static void Build()
    {
        // Prefabs registered with Resources leave the scene, so only their Instantiate copies
        // update and draw. The copies take over the gravityScale of 0.06, which makes gravity 9.81
        // × 0.06 ≈ 0.59 units a second squared.
        var fan = Make("Fan", 0, 0, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(PlayerController));
        fan.GetComponent<Rigidbody2D>().gravityScale = 0.06f;
        Resources.Add("Fan", fan);
        Resources.Add("Bench", Make("Bench", 0, 0, typeof(SpriteRenderer), typeof(RespawnBench)));
        Resources.Add("PlayerParticles", Make("PlayerParticles", 0, 0, typeof(ParticleSystem)));
        for (var n = 1; n <= 16; n++)
        {
            Art("Fans/Character" + n + "_1");
            Art("Fans/Character" + n + "_2");
        }
        Art("Fans/Bancadas_1");
        Art("Fans/Bancadas_2");

        var bar = Make("RhythmBar", 0, 1, typeof(RhythmBar)).GetComponent<RhythmBar>();
        bar.Init = Make("Init", 0, 1).transform;
        bar.End = Make("End", 100000, 1).transform;
        Make("Main Camera", 8, 1, typeof(CameraMov)).GetComponent<CameraMov>().bar = bar.gameObject;

        // Integer division shares the fans evenly between rows and drops any remainder: 30 fans
        // over 4 keys would give 7 a row.
        var fansInRow = Startup.NUM_FANS / Startup.keys.Length;
        for (var i = 0; i < Startup.keys.Length; i++)
        {
            var y = Startup.y_axis[i];
            Make("Ground", 0, y).tag = "Ground";
            for (var j = 0; j < fansInRow; j++)
            {
                var player = ((GameObject)GameObject.Instantiate(Resources.Load("Fan"))).GetComponent<PlayerController>();
                // Fans spread from x 1 over 21.7 units: with 7 in a row they stand 3.1 apart, at
                // 1, 4.1, … 19.6.
                player.transform.position = new Vector3(1 + j * 21.7f / fansInRow, y, 0);
                player.keyToPress = Startup.keys[i];
                player.bar = bar;
            }
            // RespawnBench moves a bench 38 ahead, so two benches 19 apart keep the row full.
            for (var j = 0; j < 2; j++)
            {
                var bench = ((GameObject)GameObject.Instantiate(Resources.Load("Bench"))).GetComponent<RespawnBench>();
                bench.transform.position = new Vector3(j * 19f, y, 0);
                bench.keyToPress = Startup.keys[i];
                bench.bar = bar;
                // Rows alternate bench sprites: rows 0 and 2 get Bancadas_2, rows 1 and 3 get
                // Bancadas_1.
                bench.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(i % 2 == 0 ? "Fans/Bancadas_2" : "Fans/Bancadas_1");
            }
        }

        // Each indicator gets a lower-case sprite name for up and an upper-case one for down, and
        // Draw prints that name at the start of its row.
        var q = Make("q", 0, 0, typeof(SpriteRenderer), typeof(Qpress)).GetComponent<Qpress>();
        (q.qUp, q.qDown) = (new Sprite { name = "q" }, new Sprite { name = "Q" });
        var w = Make("w", 0, 0, typeof(SpriteRenderer), typeof(Wpress)).GetComponent<Wpress>();
        (w.wUp, w.wDown) = (new Sprite { name = "w" }, new Sprite { name = "W" });
        var o = Make("o", 0, 0, typeof(SpriteRenderer), typeof(Opress)).GetComponent<Opress>();
        (o.oUp, o.oDown) = (new Sprite { name = "o" }, new Sprite { name = "O" });
        var p = Make("p", 0, 0, typeof(SpriteRenderer), typeof(Ppress)).GetComponent<Ppress>();
        (p.pUp, p.pDown) = (new Sprite { name = "p" }, new Sprite { name = "P" });

        // GameOver and TryAgain start disabled, and Draw lists only enabled labels, so they appear
        // once something enables them.
        Label("Points", "000000PTS", true);
        Label("Lives", "", true).gameObject.AddComponent<LifeManager>();
        Label("GameOver", "GAME OVER", false).gameObject.AddComponent<GameManager>();
        Label("TryAgain", "Press R to try again", false);
        Make("AudioManager", 0, 0, typeof(AudioManager));
        Make("wavePeople", 0, 0, typeof(AudioSource));
        Make("oh", 0, 0, typeof(AudioSource));
    }

    static GameObject Make(string name, float x, float y, params Type[] components)
    {
        var made = new GameObject(name);
        made.transform.position = new Vector3(x, y, 0);
        foreach (var type in components) made.AddComponent(type);
        return made;
    }

    static void Art(string path) => Resources.Add(path, new Sprite { name = path });

    static Text Label(string name, string text, bool enabled)
    {
        var label = Make(name, 0, 0, typeof(Text)).GetComponent<Text>();
        (label.text, label.enabled) = (text, enabled);
        return label;
    }

    // A line for each row around the camera: its key (upper-case while pressed), o a fan sitting, ^ jumping,
    // @ the player's fan, | the bar; then each Text shown and the sounds playing.
    public static string Draw()
    {
        // This is the left edge of the view in world units. Half of 72 columns at 3 columns a unit
        // is 12, so with the camera at x 8 the view starts at -4, and a fan at x 1 lands in column
        // floor(5 × 3) = 15.
        var left = GameObject.Find("Main Camera").transform.position.x - Width / 2f / ColumnsPerUnit;
        int Column(GameObject shown) => (int)MathF.Floor((shown.transform.position.x - left) * ColumnsPerUnit);
        var bar = Column(GameObject.Find("RhythmBar"));
        var fans = Engine.scene.Select(s => s.GetComponent<PlayerController>()).Where(f => f != null).ToList();
        var lines = new List<string>();
        foreach (var key in Startup.keys)
        {
            var row = new string(' ', Width).ToCharArray();
            // The bar goes in first, so a fan in the same column hides it. Anything outside the 72
            // columns is left off.
            if (bar >= 0 && bar < Width) row[bar] = '|';
            foreach (var fan in fans.Where(f => f.keyToPress == key))
            {
                var look = fan.GetComponent<SpriteRenderer>().sprite?.name ?? "";
                var column = Column(fan.gameObject);
                // The _2 test comes first, so the player's fan shows ^ too while jumping. A fan
                // with no sprite counts as sitting.
                if (column >= 0 && column < Width) row[column] = look.EndsWith("_2") ? '^' : look.Contains("Character16") ? '@' : 'o';
            }
            lines.Add((GameObject.Find(key).GetComponent<SpriteRenderer>().sprite?.name ?? key) + " " + new string(row));
        }
        lines.AddRange(Engine.scene.Select(s => s.GetComponent<Text>()).Where(t => t != null && t.enabled).Select(t => t.gameObject.name + " " + t.text));
        lines.Add("sounds: " + string.Join(" ", Engine.scene.Where(s => s.GetComponent<AudioSource>()?.isPlaying == true).Select(s => s.name)));
        while (lines.Count < 10) lines.Add("");
        return string.Join("\n", lines.Select(line => line.PadRight(Width + 2)));
    }
}
