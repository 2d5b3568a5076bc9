// Stand-ins for outside services the game calls: local notifications (UTNotifications), the
// purchase log (Fabric.Answers), the platforms' sign-in and game services (GooglePlayGames),
// push notifications (Pushwoosh), the rating prompt (UniRate) and sharing (SocialConnector).
// The notifications are kept pending, the other calls only taken; none reaches a server, and the
// sign-in is never signed in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
    public class ScheduledNotification
    {
        public int id;
    }

    public class Manager
    {
        public static Manager Instance { get; } = new Manager();

        readonly List<ScheduledNotification> pending = new List<ScheduledNotification>();

        public IList<ScheduledNotification> PendingNotifications
        {
            get { return pending.AsReadOnly(); }
        }

        public bool Initialize(bool willHandleReceivedNotifications)
        {
            return true;
        }

        /// <summary>
        /// A notification replaces any pending one with the same id.
        /// </summary>
        public void ScheduleNotification(int triggerInSeconds, string title, string text, int id)
        {
            pending.RemoveAll(n => n.id == id);
            pending.Add(new ScheduledNotification { id = id });
        }

        public void CancelAllNotifications()
        {
            pending.Clear();
        }
    }
}

namespace Fabric.Answers
{
    public static class Answers
    {
        public static void LogPurchase(decimal? itemPrice, string currency, bool success, string itemName, string itemType, string itemId, Dictionary<string, object> customAttributes = null)
        {
            Debug.Log("Answers.LogPurchase " + itemId + " success=" + success);
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance { get; private set; }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null)
            {
                Instance = new PlayGamesPlatform();
            }
            return Instance;
        }

        /// <summary>
        /// Nobody is signed in here.
        /// </summary>
        public void SignOut()
        {
            if (DebugLogEnabled)
            {
                Debug.Log("PlayGamesPlatform.SignOut: not signed in");
            }
        }
    }
}

public class Pushwoosh
{
    public static string ApplicationCode { get; set; }
    public static string GcmProjectNumber { get; set; }
    public static Pushwoosh Instance { get; } = new Pushwoosh();

    public event Action<string> OnRegisteredForPushNotifications;
    public event Action<string> OnFailedToRegisteredForPushNotifications;
    public event Action<string> OnPushNotificationsReceived;

    public void RegisterForPushNotifications()
    {
    }

    public void SetBadgeNumber(int number)
    {
    }
}

public class UniRate
{
    public static UniRate Instance { get; } = new UniRate();

    public void LogEvent(bool isSignificantEvent)
    {
    }
}

public static class SocialConnector
{
    public static void Share(string text, string url, string textureUrl)
    {
        Debug.Log("SocialConnector.Share " + text + " " + url + " " + textureUrl);
    }
}

// Namespaces the scripts import and use nothing from.
namespace SDK
{
    internal static class Placeholder
    {
    }
}

namespace NCMB
{
    internal static class Placeholder
    {
    }
}

namespace UniRx
{
    internal static class Placeholder
    {
    }
}

namespace Facebook.Unity
{
    internal static class Placeholder
    {
    }
}
