using System;
using System.Collections.Generic;

/// <summary>
/// What GameData saves to and loads from the data file.
/// </summary>
[Serializable]
public class PlayerData {
    public int progress;
    public List<bool> coinStatus = new List<bool>();
    public int totalCoins;
    public List<int> starsResult = new List<int>();
    public int lastUnlocked;
}
