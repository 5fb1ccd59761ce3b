/*
 * Builds the game's three scenes in code and drives them from text commands. The static
 * constructor registers the scene builders with Engine, and their order in its build list gives
 * their indices; Start builds the first one, the menu. Run turns one input line into a call on
 * whichever scene object handles it, then advances one frame. Level1 creates every object of the
 * playable level and links the components' fields to each other. Engine holds back Awake and
 * OnEnable until a builder returns, so those links are already set when they run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part: the build list with its scenes built in code, and the player's commands.
/// </summary>
public static class Game
{
    /// <summary>
    /// Registration order fixes the build indices: Menu 0, Levels 1, Level1 2. Start(0) therefore
    /// builds the menu.
    /// </summary>
    static Game()
    {
        Engine.Register("Menu", Menu);
        Engine.Register("Levels", Levels);
        Engine.Register("Level1", Level1);
    }

    public static void Start() => Engine.Start(0);

    /// <summary>Carries out one command, then runs a frame.</summary>
    public static void Run(string line)
    {
        // The split keeps at most two parts, so "load Level1" gives command "load" and arg
        // "Level1", and any further words stay in arg. A blank line gives no words, so command is
        // "" and reaches default.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "", arg = words.Length > 1 ? words[1] : null;
        var wheel = Object.FindObjectOfType<MagicWheel>();
        var clicker = Object.FindObjectOfType<CanvasClicker>();
        // done turns false only for spin, play or tap when their object is not available. An
        // unknown command prints only its own line, not a second "not shown now" line.
        bool done = true;
        switch (command)
        {
            case "load" when arg != null:
                Object.FindObjectOfType<MainMenu>().LoadLevel(arg);
                break;
            case "spin":
                // FindObjectOfType sees only active objects, so wheel is null whenever the wheel
                // panel is hidden. Spin also needs the spin button itself to be active in the
                // hierarchy.
                if (done = wheel != null && wheel.spinButton.activeInHierarchy) wheel.StartWheel();
                break;
            case "play":
                if (done = wheel != null && wheel.playButton.activeInHierarchy) GameController.gameController.Play();
                break;
            case "tap":
                // A tap is refused while the wheel panel is active, so taps reach the direction
                // and power bars only after Play has hidden it.
                if (done = clicker != null && !GameController.gameController.wheelPanel.activeInHierarchy) clicker.OnPointerDown(new PointerEventData());
                break;
            // An argument that is missing or not a number fails TryParse and falls through to
            // default as unknown. The invariant culture reads "1.5" as one and a half in any
            // locale.
            case "wait" when float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                // Engine.Run runs the whole number of frames nearest to seconds divided by
                // Time.deltaTime, and the Frame call after the switch adds one more.
                Engine.Run(seconds);
                break;
            case "key" when arg != null:
                Engine.PressKey(arg);
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        if (!done) Console.WriteLine("not shown now: " + command);
        // Every command, unknown or refused ones included, advances the game by exactly one frame
        // after its own work.
        Engine.Frame();
    }

    /// <summary>
    /// SetParent without keeping the world position, followed by localPosition, makes x and y
    /// relative to the parent, or world coordinates when there is no parent.
    /// </summary>
    static GameObject Make(string name, float x, float y, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Collider<T>(GameObject go, bool trigger) where T : Collider2D, new()
    {
        var c = go.AddComponent<T>();
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>
    /// The object is deactivated right after creation. Behaviours added to it later in a builder
    /// therefore get no Awake or OnEnable when the scene finishes building; they wake only when
    /// this object, or a copy made from it, is activated.
    /// </summary>
    static GameObject Hidden(string name, Transform parent = null)
    {
        var go = Make(name, 0, 0, parent);
        go.SetActive(false);
        return go;
    }

    public static void Menu()
    {
        // GameData sits on its own root object in scene 0, and StarsResult starts with a single
        // entry of 0.
        var data = Make("GameData", 0, 0).AddComponent<GameData>();
        data.ostSource = data.gameObject.AddComponent<AudioSource>();
        data.StarsResult = new List<int> { 0 };
        Make("Menu", 0, 0).AddComponent<MainMenu>();
    }

    public static void Levels() => Make("Levels", 0, 0).AddComponent<MainMenu>();

    /// <summary>The golfer and the ball at x 0 and 0.5, the dummy at 2.4, the ground's top at y 0.</summary>
    public static void Level1()
    {
        // A centre at y -0.5 and a height of 1 put the ground's top at y 0; a width of 40 around x
        // 5 covers x -15 to 25.
        Collider<BoxCollider2D>(Make("Ground", 5, -0.5f, null, "Ground"), false).size = new Vector2(40, 1);
        var bound = Make("Bound", 0.55f, 2);
        bound.AddComponent<Bound>();
        // The trigger, 6.1 by 6 around (0.55, 2), covers x -2.5 to 3.6 and y -1 to 5, so the ball,
        // the dummy and the box all start inside it.
        Collider<BoxCollider2D>(bound, true).size = new Vector2(6.1f, 6);

        // With radius 0.1 at y 0.11, the ball is 0.61 from the ground's centre against
        // half-heights of 0.1 + 0.5 = 0.6. It therefore starts 0.01 above the ground and not
        // touching it.
        var ballObject = Make("Ball", 0.5f, 0.11f, null, "Ball");
        ballObject.AddComponent<Rigidbody2D>();
        Collider<CircleCollider2D>(ballObject, false).radius = 0.1f;
        var ball = ballObject.AddComponent<BallMover>();
        ball.wing = Make("Wing", 0, 3).transform;
        var golfer = Make("Golfer", 0, 0.5f);
        ball.anim = golfer.AddComponent<Animator>();
        // A "Strike" trigger on the golfer's animator sends the message "ex" to the golfer
        // object's behaviours, BallStarter included, 0.3 seconds later.
        ball.anim.events["Strike"] = (0.3f, "ex");
        var starter = golfer.AddComponent<BallStarter>();
        starter.ballMover = ball;
        starter.source = golfer.AddComponent<AudioSource>();

        Make("Windmill", -1.5f, 1.5f).AddComponent<Wheel>();
        var clouds = Make("Clouds", 0, 0).AddComponent<CloudsSet>();
        clouds.left = Make("CloudsLeft", -3, 0).transform;
        clouds.right = Make("CloudsRight", 6, 0).transform;
        clouds.lowerPoint = 2.5f;
        clouds.upperPoint = 4.5f;
        clouds.objects = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            clouds.objects[i] = Make("Cloud" + i, 0, 0, clouds.transform);
            clouds.objects[i].AddComponent<CloudMover>();
        }

        var camera = Make("Camera", 0.5f, 1).AddComponent<ProjectileFollow>();
        camera.ball = ballObject.transform;
        camera.farLeft = Make("FarLeft", 0.5f, 0).transform;
        camera.farRight = Make("FarRight", 3, 0).transform;
        var dummy = Make("Dummy", 2.4f, 0.45f);
        Collider<BoxCollider2D>(dummy, true).size = new Vector2(0.5f, 0.9f);
        dummy.AddComponent<AudioSource>();
        dummy.AddComponent<ReactToBall>().follow = camera;
        camera.target = dummy.transform;
        // The parts fill the dummy's trigger from y 0 to 0.9 without gaps. Legs at world y 0.45 -
        // 0.3 = 0.15 with height 0.3 span 0 to 0.3; body at 0.475 with height 0.35 spans 0.3 to
        // 0.65; head at 0.775 with height 0.25 spans 0.65 to 0.9. Each part's tag is its name.
        foreach (var (tag, y, height) in new[] { ("legs", -0.3f, 0.3f), ("body", 0.025f, 0.35f), ("head", 0.325f, 0.25f) })
        {
            var part = Make(tag, 0, y, dummy.transform, tag);
            part.AddComponent<Rigidbody2D>().isKinematic = true;
            Collider<BoxCollider2D>(part, false).size = new Vector2(0.3f, height);
            part.AddComponent<BodySound>();
        }
        // With a height of 0.3 at y 0.16, the box's bottom sits 0.01 above the ground's top.
        var box = Make("Box", 3.3f, 0.16f, null, "Box");
        box.AddComponent<Rigidbody2D>();
        Collider<BoxCollider2D>(box, false).size = new Vector2(0.3f, 0.3f);
        box.AddComponent<AudioSource>();
        box.AddComponent<Box>();
        var parallax = Make("Background", 0, 0).AddComponent<BackgroundParallax>();
        parallax.ball = ballObject.transform;
        parallax.target = dummy.transform;
        parallax.layers = new[] { Make("Hills", 0, 1, parallax.transform).transform, Make("Mountains", 0, 2, parallax.transform).transform };

        var controller = Make("GameController", 0, 0).AddComponent<GameController>();
        for (int i = 0; i < 2; i++)
        {
            // Coin0 is at (1.2, 0.7) and Coin1 at (1.8, 0.9). Their order in AllCoins is the order
            // of the saved CoinStatus entries.
            var coin = Make("Coin" + i, 1.2f + 0.6f * i, 0.7f + 0.2f * i);
            Collider<CircleCollider2D>(coin, true).radius = 0.2f;
            coin.AddComponent<SpriteRenderer>();
            coin.AddComponent<Coin>().aud = coin.AddComponent<AudioSource>();
            controller.AllCoins.Add(coin);
        }
        controller.waves = new[] { Pool("ForegroundWaves", true, 4), Pool("BackgroundWaves", false, -4) };
        // The order must stay legs, head, body, because GameController picks a reminder by its
        // index into this array.
        controller.reminders = new[] { Hidden("LegsReminder"), Hidden("HeadReminder"), Hidden("BodyReminder") };
        controller.winPanel = Hidden("WinPanel");
        controller.losePanel = Hidden("LosePanel");

        // The same object is the controller's wheelPanel and carries the MagicWheel, so hiding it
        // through Play also makes spin and play unavailable and tap available.
        var panel = controller.wheelPanel = Make("WheelPanel", 0, 0);
        var wheel = panel.AddComponent<MagicWheel>();
        // The RectTransform goes onto a fresh object before SetParent. Adding it replaces the
        // object's Transform, so a parent set earlier would stay on the discarded one.
        wheel.rt = new GameObject("Wheel").AddComponent<RectTransform>();
        wheel.rt.SetParent(panel.transform, false);
        // The spin button starts visible and the play button hidden, so at first Run accepts
        // "spin" but refuses "play".
        wheel.spinButton = Make("SpinButton", 0, -2, panel.transform);
        wheel.playButton = Hidden("PlayButton", panel.transform);
        wheel.aSource = panel.AddComponent<AudioSource>();
        wheel.spinSound = new AudioClip { name = "spin" };
        wheel.coinSound = new AudioClip { name = "coin" };
        wheel.speed = 720;
        wheel.minSpeed = 10;
        wheel.minDecrease = 20;
        wheel.maxDecrease = 60;

        var bars = Make("Bars", -1, 2);
        bars.AddComponent<SpriteRenderer>();
        var direction = Make("Direction", 0, 0, bars.transform).AddComponent<SelectDir>();
        direction.ball = ball;
        direction.arrow = Make("Arrow", 0, 0, direction.transform).transform;
        var power = Make("Power", 1, 0, bars.transform).AddComponent<SelectPow>();
        power.ball = ball;
        power.powerBall = Make("Marker", 0, 0, power.transform).transform;
        power.powerBall.gameObject.AddComponent<SpriteRenderer>();
        power.powerBack = Make("PowerBack", 0, 0, power.transform);
        power.powerBack.AddComponent<SpriteRenderer>();
        var clicker = Make("Clicker", 0, 0, bars.transform).AddComponent<CanvasClicker>();
        clicker._selectDir = direction;
        clicker._selectPow = power;

        // A MainMenu in the level as well lets the "load" command find one here, as it does in the
        // other scenes.
        Make("Menu", 0, 0).AddComponent<MainMenu>();
        Make("ScreenShots", 0, 0).AddComponent<ScreenShotMaker>();
        var sparks = Make("Sparks", 0, 0);
        sparks.AddComponent<ParticleSystem>();
        sparks.AddComponent<Renderer>();
        var sorting = sparks.AddComponent<HT_SetParticleSortingLayer>();
        sorting.sortingLayerName = "Front";
        sorting.sortingOrder = 5;
    }

    /// <summary>A wave pool with its inactive template; background waves move right.</summary>
    static Waves Pool(string name, bool foreground, float speed)
    {
        // The pool is its own holder and sits at y -1, with a start marker child at its origin.
        // The wave template is a hidden root object, not a child of the pool.
        var pool = Make(name, 0, -1).AddComponent<Waves>();
        pool.foregroundWave = foreground;
        pool.WavesHolder = pool.transform;
        pool.LastWave = Make(name + "Start", 0, 0, pool.transform).transform;
        pool.cloud = Hidden("Wave");
        var mover = pool.cloud.AddComponent<WaveMover>();
        mover.foregroundWave = foreground;
        mover.speed = speed;
        mover.leftBorder = -6;
        mover.rightBorder = 6;
        return pool;
    }
}
