/*
 * A single persistent object holds player progress in static fields and survives scene loads. Save
 * and Load move that progress and the stars list to and from a JSON file under persistentDataPath.
 * Per-level coin status is included only when the active scene's build index is not 0 or 1. Start
 * activates Google Play Games and signs the player in. After that, Update and the named methods
 * report achievements through Social once authenticated.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using System;
using GooglePlayGames;

public class GameData : MonoBehaviour {

    public AudioSource ostSource;
    public float ostDelay = 10;
    string path;
    public string androidDataPath;
    public static GameData gameData;
    public static int _progress, _totalCoins, _lastUnlocked;
    public List<int> _starsResult = new List<int>();
    public static bool soundOn = true, helpIsShown;
    public int[] rewards;

    public static int adCounter;
    public readonly int levelShift = 2;
    public bool chitMode;
    public int openedLevels;

    public List<int> StarsResult
    {
        get
        {
            return _starsResult;
        }

        set
        {
            _starsResult = value;
        }
    }

    void Awake()
    {
        // The first instance becomes the shared one, and any later copy destroys its own object.
        if (gameData == null)
        {
            gameData = this;

        }
        else if (gameData != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
        // Save, Load and Clear use this path, so they depend on Awake having run.
        path = Application.persistentDataPath;
    }

    private void Start()
    {
        PlayGamesPlatform.Activate();
        // The sign-in result is ignored here. Achievement methods check
        // Social.localUser.authenticated instead.
        Social.localUser.Authenticate(success => { });


         ostSource.PlayDelayed(ostDelay);
    }

    public void Save()
    {
        PlayerData data = new PlayerData();
        data.progress = _progress;
        // In build indices 0 and 1, GameController.gameController is not read, and coinStatus
        // keeps its default.
        if(SceneManager.GetActiveScene().buildIndex != 0 && SceneManager.GetActiveScene().buildIndex != 1)
            data.coinStatus = GameController.gameController.CoinStatus;
        data.totalCoins = _totalCoins;
        data.starsResult = _starsResult;
        data.lastUnlocked = _lastUnlocked;
        // Each save rewrites the whole file.
        File.WriteAllText(path + "/IdioticGolfData.dat", JsonUtility.ToJson(data));
    }

    public void Load()
    {
        if (File.Exists(path + "/IdioticGolfData.dat"))
        {
            PlayerData data;
            try
            {
                // JsonUtility throws ArgumentException on malformed JSON. In that case, and when
                // the result is null, all in-memory values stay as they were.
                data = JsonUtility.FromJson<PlayerData>(File.ReadAllText(path + "/IdioticGolfData.dat"));
            }
            catch (ArgumentException)
            {
                return;
            }
            if (data == null)
                return;
            if(SceneManager.GetActiveScene().buildIndex != 0 && SceneManager.GetActiveScene().buildIndex != 1)
                GameController.gameController.CoinStatus = data.coinStatus;
            _totalCoins = data.totalCoins;

            // An empty saved list keeps the current stars list. A shorter one is padded with zeros
            // up to the current length, e.g. 10 saved entries against 20 current gain 10 zeros. A
            // longer one is taken as is.
            if (data.starsResult.Count > 0)
            {
                if (data.starsResult.Count < _starsResult.Count)
                {
                    print("less");
                    int missing = _starsResult.Count - data.starsResult.Count;
                    for (int i = 0; i < missing; i++)
                    {
                        data.starsResult.Add(0);
                    }
                }

                _starsResult = data.starsResult;
            }

            _progress = data.progress;

            _lastUnlocked = data.lastUnlocked;
        }
    }

    public void Clear()
    {
        File.Delete(path + "/IdioticGolfData.dat");
    }

    /// <summary>
    /// Runs every frame, so each qualifying achievement is reported again on every frame while the
    /// player is signed in. Reaching 100 or more coins qualifies for the first coin achievement,
    /// and 500 or more for the second.
    /// </summary>
    void Update()
    {
        if (Social.localUser.authenticated)
        {
            if (_lastUnlocked > 0)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_FIRST_UNLOCK", 100, success =>{ });
            }

            if (_totalCoins > 99)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_COINS_100", 100, success => { });
            }

            if (_totalCoins > 499)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_COINS_500", 100, success => { });
            }
        }
    }

    public void LotteryWinner()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LOTTERY_WINNER", 100, success => { });
        }
    }

    public void Sniper()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_SNIPER", 100, success => { });
        }
    }

    public void LikeAPro()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LIKE_A_PRO", 100, success => { });
        }
    }

    public void NaturalBornGolfist()
    {
        // Qualifies at progress 16 or more.
        if (_progress > 15)
        {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_NATURAL_BORN", 100, success => { });
        }
        
    }
}
