using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes with its own commands, in a fresh data folder. With seed 7 the wheel
/// picks body; after "wait 0.3" the second tap gives nearly full power, and the first tap's wait picks
/// the shot: 0.15 the box, 0.25 over the dummy and out, 0.35 head, 0.45 body, 0.55 legs, 0.85 short.
/// </summary>
public class GameTests : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    public GameTests()
    {
        Application.persistentDataPath = folder;
        GameData._progress = GameData._totalCoins = GameData._lastUnlocked = 0;
        SelectDir.selectDirection = SelectPow.selectPower = false;
        Console.SetOut(log);
        Game.Start();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(folder, true);
    }

    string SaveFile => Path.Combine(folder, "IdioticGolfData.dat");

    int Count(string text) => log.ToString().Split('\n').Count(l => l.StartsWith(text));

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    static void Run(params string[] commands)
    {
        foreach (var c in commands) Game.Run(c);
    }

    /// <summary>Starts afresh, so that the taps come at the same game time.</summary>
    static void Spin(int seed = 7)
    {
        Game.Start();
        UnityEngine.Random.InitState(seed);
        Run("load Level1", "spin", "wait 3");
    }

    static void Aim(string dirWait)
    {
        Spin();
        Run("play", "wait " + dirWait, "tap", "wait 0.3", "tap");
    }

    static void Shoot(string dirWait)
    {
        Aim(dirWait);
        Run("wait 3");
    }

    [Fact]
    public void WheelPicksBodyPartAndSwapsSpinForPlayIgnoringPressWhileSpinning()
    {
        UnityEngine.Random.InitState(7);
        Run("load Level1", "spin", "spin");
        var wheel = Find<MagicWheel>();
        Run("wait 3");
        Assert.Equal(1, Count("sound: WheelPanel spin"));
        Assert.Equal("body", GameController.hitTarget);
        Assert.Equal(2, GameController.index);
        Assert.False(wheel.spinButton.activeSelf);
        Assert.True(wheel.playButton.activeSelf);
    }

    [Fact]
    public void WheelCoinAddsCoinReportsLotteryAndSpinsAgain()
    {
        Spin(1);
        Assert.Equal(1, GameData._totalCoins);
        Assert.Equal(1, Count("achievement unlocked: YOUR_ACHIEVEMENT_ID_LOTTERY_WINNER"));
        Assert.Null(GameController.hitTarget);
        Run("spin");
        Assert.Equal(2, Count("sound: WheelPanel spin"));
    }

    [Theory]
    [InlineData(20f, "legs"), InlineData(60f, null), InlineData(100f, "head"), InlineData(150f, "body")]
    [InlineData(200f, "legs"), InlineData(240f, null), InlineData(290f, "head"), InlineData(330f, "body")]
    public void WheelSectorsFoldPast180(float angle, string target)
    {
        Run("load Level1");
        var wheel = Find<MagicWheel>();
        wheel.rt.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
        wheel.minSpeed = 1000;
        Run("spin");
        Assert.Equal(target, GameController.hitTarget);
        Assert.Equal(target == null ? 1 : 0, GameData._totalCoins);
    }

    [Fact]
    public void PlayHidesWheelShowsReminderAndSwingsArrow()
    {
        Spin();
        Run("tap", "play");
        var arrow = Find<SelectDir>().arrow;
        float before = arrow.rotation.eulerAngles.z;
        Run("wait 0.2");
        Assert.False(GameController.gameController.wheelPanel.activeSelf);
        Assert.True(GameController.gameController.reminders[2].activeSelf);
        Assert.NotEqual(before, arrow.rotation.eulerAngles.z);
    }

    [Theory]
    [InlineData("0.45")]
    [InlineData("0")]
    public void DirectionTapFreezesArrowCapsDirectionStartsPowerAndHidesReminder(string dirWait)
    {
        Spin();
        Run("play", "wait " + dirWait, "tap");
        var dir = Find<SelectDir>();
        float at = dir.arrow.rotation.eulerAngles.z / dir.maxAngle;
        Run("wait 1");
        Assert.Equal(at, dir.arrow.rotation.eulerAngles.z / dir.maxAngle);
        Assert.True(SelectPow.selectPower);
        Assert.Equal(Math.Min(at, 0.8f), dir.normalizedY, 4);
        Assert.Equal(Math.Max(1 - at, 0.2f), dir.normalizedX, 4);
        Assert.False(GameController.gameController.reminders[2].activeSelf);
    }

    [Fact]
    public void PowerTapStopsMarkerFadesBarsStrikesAndSwitchesClickerOff()
    {
        Aim("0.45");
        var pow = Find<SelectPow>();
        float marker = pow.powerBall.localPosition.y;
        Run("wait 1");
        Assert.False(SelectPow.selectPower);
        Assert.Equal(marker, pow.powerBall.localPosition.y);
        Assert.True(pow.powerBack.GetComponent<SpriteRenderer>().color.a <= 0);
        Assert.True(pow.gameObject.GetComponentInParent<SpriteRenderer>().color.a <= 0);
        Assert.Equal(1, Count("sound: Golfer"));
        Assert.Null(Find<CanvasClicker>());
    }

    [Fact]
    public void StrikeLaunchesBallThatWindPushesWithWindmillCloudsAndWing()
    {
        Aim("0.25");
        var ball = Find<BallMover>();
        var cloud = Find<CloudMover>().transform;
        float cloudX = cloud.position.x;
        Run("wait 0.4");
        float vx = ball.GetComponent<Rigidbody2D>().velocity.x;
        Run("wait 0.1");
        Assert.True(ball.GetComponent<Rigidbody2D>().velocity.x > vx);
        Assert.True(ball.transform.position.y > 0.5f);
        Assert.True(Wheel.rotateValue >= 1 && CloudMover.speed == Wheel.rotateValue / 6);
        Assert.NotEqual(0f, Find<Wheel>().transform.rotation.eulerAngles.z);
        Assert.True(cloud.position.x > cloudX);
        Assert.Equal(1f, ball.wing.localScale.x);
    }

    [Fact]
    public void HittingTargetWinsUnlocksNextLevelOnceAndSaves()
    {
        Shoot("0.45");
        Assert.Equal(1, Count("won: hit body, target body"));
        Assert.Equal(0, Count("achievement unlocked: YOUR_ACHIEVEMENT_ID_SNIPER"));
        Assert.True(GameController.gameController.winPanel.activeSelf);
        Assert.Equal((1, 1), (GameData._lastUnlocked, GameData._progress));
        Assert.Contains("\"lastUnlocked\":1", File.ReadAllText(SaveFile));
        Shoot("0.45");
        Assert.Equal((1, 1), (GameData._lastUnlocked, GameData._progress));
    }

    [Fact]
    public void HittingAnotherPartLosesReportsSniperAndKeepsProgress()
    {
        Shoot("0.35");
        Assert.Equal(1, Count("lost: hit head, target body"));
        Assert.Equal(1, Count("achievement unlocked: YOUR_ACHIEVEMENT_ID_SNIPER"));
        Assert.True(GameController.gameController.losePanel.activeSelf);
        Assert.False(GameController.gameController.winPanel.activeSelf);
        Assert.Equal((0, 0), (GameData._lastUnlocked, GameData._progress));
        Assert.True(File.Exists(SaveFile));
    }

    [Fact]
    public void WinningAnOldLevelChangesNoProgress()
    {
        GameData._lastUnlocked = 3;
        Shoot("0.45");
        Assert.Equal(1, Count("won:"));
        Assert.Equal((3, 0), (GameData._lastUnlocked, GameData._progress));
    }

    [Fact]
    public void ShortShotStopsAndLosesAndOldHitNeverCountsAfterReload()
    {
        Shoot("0.45");
        Shoot("0.85");
        Assert.Equal(1, Count("lost: hit nothing, target body"));
        Assert.True(Find<BallMover>().transform.position.x < 1);
        // A steep, weak shot stops only once it lands, and a part it touches after that reports nothing.
        Spin();
        Run("play", "tap", "wait 3", "tap", "wait 0.4");
        Assert.Equal(1, Count("lost:"));
        Run("wait 3");
        Assert.Equal(2, Count("lost: hit nothing"));
        Find<BallMover>().transform.position = new Vector3(2.4f, 1.2f, 0);
        Run("wait 1");
        Assert.Equal(2, Count("lost:"));
    }

    [Fact]
    public void BallLeavingBoundsReportsOnceWhileFlyingAndCameraStopsParallax()
    {
        Aim("0.25");
        var ball = Find<BallMover>().transform;
        var camera = Find<ProjectileFollow>().transform;
        var hills = BackgroundParallax.bgParallax.layers[0];
        Run("wait 0.5");
        Assert.Equal(ball.position.x, camera.position.x);
        Assert.NotEqual(0f, hills.position.x);
        for (int i = 0; i < 200 && Count("lost:") == 0; i++) Engine.Frame();
        Assert.True(ball.position.x > 3.6f && ball.GetComponent<Rigidbody2D>().velocity.x > 1);
        float hillsX = hills.position.x;
        Run("wait 3");
        Assert.Equal(1, Count("lost: hit nothing"));
        Assert.Equal(3f, camera.position.x);
        Assert.False(BackgroundParallax.bgParallax.enabled);
        Assert.Equal(hillsX, hills.position.x);
    }

    [Fact]
    public void BallEnteringDummyTurnsCameraAndParallaxToItAndFreesItsBodies()
    {
        Shoot("0.45");
        var dummy = Find<ReactToBall>();
        Assert.Same(dummy.transform, Find<ProjectileFollow>().ball);
        Assert.Same(dummy.transform, BackgroundParallax.bgParallax.ball);
        Assert.All(dummy.gameObject.GetComponentsInChildren<Rigidbody2D>(), rb => Assert.False(rb.isKinematic));
        Assert.True(Find<ProjectileFollow>().transform.position.x == dummy.transform.position.x);
    }

    [Fact]
    public void ReactOnStartFreesBodiesAtOnce()
    {
        Engine.Register("ReactOnStart", () =>
        {
            Game.Level1();
            Find<ReactToBall>().reactOnStart = true;
        });
        Run("load ReactOnStart");
        Assert.All(Find<ReactToBall>().gameObject.GetComponentsInChildren<Rigidbody2D>(), rb => Assert.False(rb.isKinematic));
    }

    [Fact]
    public void CoinsCountOnceFloatAwayAndStayCollectedAfterReload()
    {
        Aim("0.45");
        var coins = GameController.gameController.AllCoins;
        for (int i = 0; i < 100 && Count("sound: Coin1") == 0; i++) Engine.Frame();
        float y = coins[1].transform.position.y;
        Run("wait 0.2");
        Assert.True(coins[1].transform.position.y > y);
        Assert.False(coins[1].GetComponent<CircleCollider2D>().enabled);
        Run("wait 3");
        Assert.Equal(2, GameData._totalCoins);
        Assert.Equal((1, 1), (Count("sound: Coin0"), Count("sound: Coin1")));
        Assert.False(coins[0].activeSelf || coins[1].activeSelf);
        Assert.Equal(new[] { true, true }, GameController.gameController.CoinStatus);
        Run("load Level1");
        Assert.DoesNotContain(GameController.gameController.AllCoins, c => c.activeSelf);
        Assert.Equal(2, GameData._totalCoins);
    }

    [Fact]
    public void SavedCoinListOfAnotherLengthIsNotThisLevels()
    {
        File.WriteAllText(SaveFile, "{\"coinStatus\":[true],\"totalCoins\":5,\"starsResult\":[]}");
        Run("load Level1");
        Assert.Equal(new[] { false, false }, GameController.gameController.CoinStatus);
        Assert.True(GameController.gameController.AllCoins.All(c => c.activeSelf));
        Assert.Equal(5, GameData._totalCoins);
    }

    [Fact]
    public void SaveLoadAndClear()
    {
        GameData._totalCoins = 42;
        GameData.gameData.Save();
        GameData._totalCoins = 0;
        GameData.gameData.Load();
        Assert.Equal(42, GameData._totalCoins);
        GameData.gameData.Clear();
        Assert.False(File.Exists(SaveFile));
    }

    [Fact]
    public void LoadPadsShorterStarsAndIgnoresEmptyOrMalformedFile()
    {
        var data = GameData.gameData;
        data.StarsResult = new List<int> { 0, 0, 0 };
        File.WriteAllText(SaveFile, "{\"progress\":4,\"starsResult\":[2]}");
        data.Load();
        Assert.Equal(new[] { 2, 0, 0 }, data.StarsResult);
        Assert.Equal(4, GameData._progress);
        foreach (var text in new[] { "", "{\"progress\":" })
        {
            File.WriteAllText(SaveFile, text);
            data.Load();
            Assert.Equal(4, GameData._progress);
        }
    }

    [Fact]
    public void AchievementsAfterSignIn()
    {
        Run("wait 0.1");
        Assert.True(Social.localUser.authenticated);
        GameData._totalCoins = 500;
        GameData._progress = 15;
        Shoot("0.45");
        GameData.gameData.LikeAPro();
        foreach (var id in new[] { "FIRST_UNLOCK", "COINS_100", "COINS_500", "NATURAL_BORN", "LIKE_A_PRO" })
            Assert.Equal(1, Count("achievement unlocked: YOUR_ACHIEVEMENT_ID_" + id));
    }

    [Fact]
    public void SoundtrackStartsAfterDelayAndGameDataLivesOnAlone()
    {
        var data = GameData.gameData;
        Run("wait 9.9");
        Assert.Equal(0, Count("sound: GameData"));
        Run("load Level1", "key escape", "wait 0.2");
        Assert.Equal(1, Count("sound: GameData"));
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Same(data, GameData.gameData);
        Run("wait 10.2");
        Assert.Equal(1, Count("sound: GameData"));
    }

    [Fact]
    public void CloudsScatterAndWavePoolsRecycle()
    {
        Run("load Level1");
        var clouds = Find<CloudsSet>();
        Assert.All(clouds.objects, c => Assert.InRange(c.transform.position.y, clouds.lowerPoint, clouds.upperPoint));
        Assert.NotEqual(clouds.objects[0].transform.position.x, clouds.objects[1].transform.position.x);
        foreach (var pool in GameController.gameController.waves)
        {
            var wave = pool.WavesHolder.gameObject.GetComponentsInChildren<WaveMover>()[0].gameObject;
            Assert.False(wave.activeSelf);
        }
        Run("wait 1.1");
        foreach (var pool in GameController.gameController.waves)
        {
            var wave = pool.WavesHolder.gameObject.GetComponentsInChildren<WaveMover>()[0].gameObject;
            Assert.True(wave.activeSelf);
            for (int i = 0; i < 300 && wave.activeSelf; i++) Run("wait 0.02");
            Assert.False(wave.activeSelf);
            Run("wait 1");
            Assert.True(wave.activeSelf);
        }
    }

    [Fact]
    public void BodyAndBoxImpactsSound()
    {
        Shoot("0.45");
        Assert.True(Count("sound: Dummy") >= 1);
        Shoot("0.15");
        Assert.True(Count("sound: Box") >= 1);
    }

    [Fact]
    public void MenuButtonsLoadScenesAndEscapeGoesBack()
    {
        Run("load Levels");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Run("key escape", "wait 0.1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void KeySSavesNumberedScreenshots()
    {
        Run("load Level1", "key s", "key s");
        Assert.True(File.Exists(Path.Combine(folder, "Screenshot1.png")));
        Assert.True(File.Exists(Path.Combine(folder, "Screenshot2.png")));
    }

    [Fact]
    public void ParticleRendererGetsSortingLayerAndOrder()
    {
        Run("load Level1");
        var sorting = Find<HT_SetParticleSortingLayer>();
        var renderer = sorting.GetComponent<Renderer>();
        Assert.Equal((sorting.sortingLayerName, sorting.sortingOrder), (renderer.sortingLayerName, renderer.sortingOrder));
    }
}
