using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs a level: coins, the play button, the target reminders and the shot's result.
/// </summary>
public class GameController : MonoBehaviour {
    public static GameController gameController;
    // canRestart is true from level start until a shot is reported.
    public static bool canRestart, environment;
    public static string hitResult, hitTarget;
    // Which reminder shows: legs 0, head 1, body 2.
    public static int index;

    public List<GameObject> AllCoins = new List<GameObject>();
    public List<bool> CoinStatus = new List<bool>();
    public GameObject wheelPanel, winPanel, losePanel;
    public GameObject[] reminders;
    public Waves[] waves;
    public float reminderTime = 1f;

    /// <summary>
    /// Coins collected or won on the wheel add to the saved total.
    /// </summary>
    public int Coins
    {
        get
        {
            return GameData._totalCoins;
        }

        set
        {
            GameData._totalCoins = value;
        }
    }

    void Awake()
    {
        gameController = this;
    }

    void Start()
    {
        // A result of an earlier shot never counts in this level.
        canRestart = true;
        hitResult = null;
        hitTarget = null;
        GameData.gameData.Load();
        // A saved list of another length is not this level's, so every coin starts uncollected.
        if (CoinStatus.Count != AllCoins.Count)
        {
            CoinStatus = new List<bool>(new bool[AllCoins.Count]);
        }
        for (int i = 0; i < AllCoins.Count; i++)
        {
            if (CoinStatus[i])
            {
                AllCoins[i].SetActive(false);
            }
        }
        environment = true;
        foreach (Waves w in waves)
        {
            w.StartWaves();
        }
    }

    public void Play()
    {
        wheelPanel.SetActive(false);
        reminders[index].SetActive(true);
        SelectDir.selectDirection = true;
    }

    IEnumerator HideReminder()
    {
        yield return new WaitForSeconds(reminderTime);
        reminders[index].SetActive(false);
    }

    /// <summary>
    /// The shot is won when the part hit is the target. A first win of a level unlocks the next one
    /// and adds to progress; either way the data is saved and a panel shows.
    /// </summary>
    public static void Result()
    {
        bool won = hitResult == hitTarget;
        print((won ? "won: " : "lost: ") + "hit " + (hitResult ?? "nothing") + ", target " + hitTarget);
        GameData data = GameData.gameData;
        if (won)
        {
            int level = SceneManager.GetActiveScene().buildIndex - data.levelShift;
            if (level >= GameData._lastUnlocked)
            {
                GameData._lastUnlocked = level + 1;
                GameData._progress++;
            }
            data.NaturalBornGolfist();
        }
        data.Save();
        if (won)
        {
            gameController.winPanel.SetActive(true);
        }
        else
        {
            gameController.losePanel.SetActive(true);
        }
    }
}
