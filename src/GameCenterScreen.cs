/*
 * Connects this screen's buttons to the social platform API. Awake makes Google Play Games the
 * active platform, so the later Social calls go through it. The handlers then sign the user in or
 * out, open the achievements view, or reset achievements, and show the sign-in state in a text
 * field.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GameCenterクラス.
/// </summary>
public class GameCenterScreen : SSController
{
    [SerializeField] Button connectButton = null;
    [SerializeField] Text connectionStateText = null;
    [SerializeField] Button openAchievementButton = null;

    static Action<bool> callback = null;

    /// <summary>
    /// Awake.
    /// </summary>
    public override void Awake ()
    {
        Debug.Log ("GameCenterScreen#Awake");
        base.Awake ();

        // Logging is turned on before Activate, which installs Play Games as the Social.Active
        // implementation that the button handlers depend on.
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        GooglePlayGames.PlayGamesPlatform.Activate ();

        return;
    }

    /// <summary>
    /// Start.
    /// </summary>
    public override void Start ()
    {
        base.Start ();

        return;
    }

    /// <summary>
    /// OnStartWithoutSceneManager.
    /// </summary>
    public override void OnStartWithoutSceneManager ()
    {
        // Without a scene manager, no data is handed over, so OnSet receives null; it only logs.
        OnSet (null);

        return;
    }

    /// <summary>
    /// OnSet.
    /// </summary>
    /// <param name="data">Data.</param>
    public override void OnSet (object data)
    {
        Debug.Log ("GameCenterScreen#OnSet");

        return;
    }

    /// <summary>
    /// OnConnectButtonPressed.
    /// </summary>
    public void OnConnectButtonPressed ()
    {
        Debug.Log ("GameCenterScreen#OnConnectButtonPressed");

        Social.localUser.Authenticate ((bool success) => {
            // The callback may run after the method returns; concatenating with an empty string
            // turns the bool into "True" or "False".
            connectionStateText.text = string.Empty + success;
        });
        return;
    }

    /// <summary>
    /// OnDisconnectButtonPressed.
    /// </summary>
    public void OnDisconnectButtonPressed ()
    {
        Debug.Log ("GameCenterScreen#OnDisconnectButtonPressed");

        GooglePlayGames.PlayGamesPlatform.Instance.SignOut ();

        // The label changes as soon as SignOut is called, without any result being checked.
        connectionStateText.text = "sign out";

        return;
    }

	
    /// <summary>
	/// OnOpenAchievementButtonPressed.
	/// </summary>
    public void OnOpenAchievementButtonPressed ()
    {
        Debug.Log ("GameCenterScreen#OnOpenAchievementButtonPressed");

       Social.ShowAchievementsUI ();

        return; 
    }

    /// <summary>
	/// OnResetAchievementButtonPressed.
	/// </summary>
    public void OnResetAchievementButtonPressed ()
    {
        Debug.Log ("GameCenterScreen#OnResetAchievementButtonPressed");

        // This goes straight to the Game Center platform, bypassing Social.Active, and the outcome
        // is only logged.
        UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ResetAllAchievements ((bool success) => {
            Debug.Log ("ResetAllAchievements " + success);
        });

        return; 
    }

    /// <summary>
    /// OnConnected.
    /// </summary>
    public void OnConnected ()
    {
        
        return;
    }

    /// <summary>
    /// OnDisconnected.
    /// </summary>
    public void OnDisconnected ()
    {
       
        return;
    }


}
