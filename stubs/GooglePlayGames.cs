// Stand-in for Google Play Games (GooglePlayGames): no sign-in service here. The local player signs in
// at once, and each achievement logs one line the first time it unlocks.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        readonly HashSet<string> unlocked = new HashSet<string>();

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }

        /// <summary>Makes a new platform the active one.</summary>
        public static PlayGamesPlatform Activate()
        {
            var platform = new PlayGamesPlatform();
            Social.Active = platform;
            return platform;
        }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (progress >= 100 && unlocked.Add(achievementID)) Debug.Log("achievement unlocked: " + achievementID);
            callback(true);
        }
    }
}
