// Stand-in for the game engine's services (UnityEngine.Networking, UnityEngine.Analytics, Social):
// web requests go over HttpClient (offline they end in an error), analytics events are written
// to the console, and the sign-in service of the platform is not signed in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ShowAchievementsUI()
        {
            Debug.Log("Social.ShowAchievementsUI: not signed in");
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated
            {
                get { return false; }
            }

            public void Authenticate(Action<bool> callback)
            {
                callback(false);
            }
        }
    }

    /// <summary>
    /// Downloads url in the background; keeps a coroutine waiting until it is done.
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        readonly Task<byte[]> download;

        public WWW(string url)
        {
            download = Networking.UnityWebRequest.client.GetByteArrayAsync(url);
        }

        public bool isDone
        {
            get { return download.IsCompleted; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public string error
        {
            get { return download.IsFaulted ? download.Exception.InnerException.Message : null; }
        }

        public byte[] bytes
        {
            get { return download.IsCompletedSuccessfully ? download.Result : new byte[0]; }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>
    /// The platform's sign-in service is not here: every call fails.
    /// </summary>
    public class GameCenterPlatform
    {
        public static void ResetAllAchievements(Action<bool> callback)
        {
            callback(false);
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        internal static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        readonly string url;

        UnityWebRequest(string url)
        {
            this.url = url;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public long responseCode { get; private set; }
        public bool isError { get; private set; }

        /// <summary>
        /// Sends the request; the operation is done when the answer, or the failure, is in.
        /// </summary>
        public AsyncOperation Send()
        {
            var operation = new AsyncOperation();
            client.GetAsync(url).ContinueWith(task =>
            {
                if (task.IsCompletedSuccessfully)
                {
                    responseCode = (long)task.Result.StatusCode;
                    downloadHandler.text = task.Result.Content.ReadAsStringAsync().Result;
                }
                else
                {
                    isError = true;
                }
                operation.isDone = true;
            });
            return operation;
        }

        public void Dispose()
        {
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return CustomEvent(customEventName, new Dictionary<string, object>());
        }

        /// <summary>
        /// Writes the event as one line on the console: "Analytics: name key=value ...".
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Console.WriteLine(string.Join(" ", new[] { "Analytics:", customEventName }.Concat(eventData.Select(pair => pair.Key + "=" + pair.Value))));
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// The scripts import this namespace and use nothing from it; scenes are engine content.
    /// </summary>
    internal static class Placeholder
    {
    }
}
