// Stand-in for the Unity engine's scene manager (UnityEngine.SceneManagement), pointer events
// (UnityEngine.EventSystems) and social platform (UnityEngine.SocialPlatforms, UnityEngine.Social).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    /// <summary>A scene loads at the end of the frame, by name or by build index.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => LoadScene(Engine.IndexOf(sceneName));
        public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.active };
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
    }
}

namespace UnityEngine
{
    /// <summary>By default a platform whose user never signs in.</summary>
    public static class Social
    {
        class Offline : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser => this;
            public bool authenticated => false;
            public void Authenticate(Action<bool> callback) => callback(false);
            public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback(false);
        }

        public static ISocialPlatform Active { get; set; } = new Offline();
        public static ILocalUser localUser => Active.localUser;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) =>
            Active.ReportProgress(achievementID, progress, callback);
    }
}
