/*
 * Sets up Pushwoosh push notifications once per app. The first instance to wake becomes the shared
 * instance: it sets the Pushwoosh codes, subscribes its handlers, registers for notifications and
 * clears the badge count. Any later instance destroys its GameObject.
 */
using UnityEngine;

public class PushNotificator : MonoBehaviour {

	private static PushNotificator instance;

	public static PushNotificator GetInstance()
	{
		// Null until some instance has run Awake.
		return instance;
	}

	void Awake()
	{
		if (instance != null)
		{ 
			// 2つ目以降は削除
			Destroy (gameObject); 
		}
		else 
		{            
			instance = this;

			this.Init();
		}
	}

	private void Init()
	{
		Pushwoosh.ApplicationCode = "YOUR_PUSHWOOSH_APP_CODE";
		Pushwoosh.GcmProjectNumber = "YOUR_GCM_PROJECT_NUMBER";

		Pushwoosh.Instance.OnRegisteredForPushNotifications += this.OnRegisteredForPushNotifications;
		Pushwoosh.Instance.OnFailedToRegisteredForPushNotifications += this.OnFailedToRegisteredForPushNotifications;
		Pushwoosh.Instance.OnPushNotificationsReceived += this.OnPushNotificationsReceived;

		Pushwoosh.Instance.RegisterForPushNotifications();

		Pushwoosh.Instance.SetBadgeNumber(0);
	}

	private void OnRegisteredForPushNotifications(string token)
	{
	}

	private void OnFailedToRegisteredForPushNotifications(string error)
	{
	}

	private void OnPushNotificationsReceived(string payload)
	{
	}
}
