/*
 * Shows an out-of-lives popup with a countdown to the next life and an option to watch a reward
 * video for a full refill. Start loads the map asset bundle, builds the panel, caches its texts
 * and buttons, and creates the countdown coroutine. It then raises the ready flag and runs the
 * base start. OnSet waits for that flag, fetches localized text and restarts the countdown, which
 * refreshes from the save data once per second. A watched video runs a chain that refills lives,
 * saves, hides the button, cancels every scheduled notification, logs analytics and closes the
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class NoLifePopup : SSController
{
    [SerializeField]
    GameObject canvas = null;

    Text text1;
    Text text2;
    Text text4;
    Button recoverButton;
    Animator popupAnimationController;
    /// <summary>
    /// Created once in Start. Stopping and restarting it by reference keeps at most one countdown
    /// loop running, however often OnSet is called.
    /// </summary>
    IEnumerator showLifeCoroutine;
    bool isNoLifePanelLoaded;

    LocalizedTextManager.LocalizedData localizedData;

    static NoLifePopup instance;
    public static NoLifePopup GetInstance() { return instance; }

    public override void Awake()
    {
        base.Awake();
        IsCache = false;
        instance = this;
    }

    public override void Start()
    {
        StartCoroutine(AssetBundleLoader.GetInstance().LoadAsset(AssetBundleLoader.AssetType.Map));
        StartCoroutine(AssetBundleLoader.GetInstance().WhenLoaded(AssetBundleLoader.AssetType.Map, () => {
            LoadNoLifePanel();
            showLifeCoroutine = ShowLife();

            isNoLifePanelLoaded = true;
            base.Start();
        }));
    }

    void LoadNoLifePanel()
    {
        GameObject panel = (GameObject)AssetBundleLoader.GetInstance().LoadObject("NoLifePanel");
        GameObject go = Instantiate(panel, new Vector3(0, 0, 0), Quaternion.identity);
        go.transform.SetParent(canvas.transform, false);
        popupAnimationController = canvas.GetComponentInChildren<Animator>();
        Button closeButton = go.transform.Find("BackgroundPanel/CloseButton").gameObject.GetComponent<Button>();
        closeButton.onClick.AddListener(OnCloseButtonPressed);

        Button recoverButton = go.transform.Find("BackgroundPanel/RecoverButton").gameObject.GetComponent<Button>();
        recoverButton.onClick.AddListener(OnRecoverButtonPressed);
        // Kept in the field so that ShowLife and RecoverButton can toggle it later.
        this.recoverButton = recoverButton;

        this.text1 = go.transform.Find("BackgroundPanel/Text1").gameObject.GetComponent<Text>();
        this.text2 = go.transform.Find("BackgroundPanel/Text2").gameObject.GetComponent<Text>();
        this.text4 = go.transform.Find("BackgroundPanel/Text4").gameObject.GetComponent<Text>();
    }

    public override void OnStartWithoutSceneManager()
    {
        // Without the scene manager nothing else calls OnSet, so the popup shows itself here.
        OnSet(null);
    }

    public override void OnSet(object data)
    {
        StartCoroutine(OnSetWaitLoaded(data));
    }

    IEnumerator OnSetWaitLoaded(object data)
    {
        while(!isNoLifePanelLoaded)
        {
            yield return null;
        }
        
        // Fetched before the countdown starts, because ShowLife reads it on every tick.
        localizedData = LocalizedTextManager.GetInstance().GetLocalizedData();

        popupAnimationController.SetBool("Show", true);

        StopCoroutine(showLifeCoroutine);
        StartCoroutine(showLifeCoroutine);

    }

    IEnumerator ShowLife()
    {
        GameSaveData saveData = SavableSingleton<GameSaveData>.Instance;
        LocalizedTextManager.TextData td = null;
        while (true)
        {
            long nextRecoveryInSec = saveData.GetNextRecoveryInSec();
            // When zero seconds remain until the next recovery, the popup switches to the Text4
            // message and hides the countdown texts and the recover button.
            if (nextRecoveryInSec == 0)
            {
                this.text4.enabled = true;
                this.text1.enabled = false;
                this.text2.enabled = false;
                this.recoverButton.gameObject.SetActive(false);
            }
            else
            {
                this.text4.enabled = false;
                this.text1.enabled = true;
                this.text2.enabled = true;

                TimeSpan time = TimeSpan.FromSeconds(nextRecoveryInSec);
                td = localizedData.GetTextData(LocalizedTextManager.TextKey.NoLifePopup_Text2);
                text2.font = localizedData.font;
                // The localized format receives the minutes and seconds components of the
                // remaining time; for 125 seconds the TimeSpan yields 2 and 5.
                text2.text = string.Format(td.text, time.Minutes, time.Seconds);
                text2.fontSize = td.size;
                this.text2.enabled = true;

                // The button appears only while a video is prepared. The check repeats every
                // second, so the button can appear once loading finishes.
                if(AdfurikunMovieRewardManager.GetInstance() != null && AdfurikunMovieRewardManager.GetInstance().IsMoviePrepared())
                {
                    recoverButton.gameObject.SetActive(true);
                }
                else
                {
                    recoverButton.gameObject.SetActive(false);
                }
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    public void OnRecoverButtonPressed()
    {
        SoundManager.GetInstance().PlayButtonPressed();

        Sound.GetInstance().MuteBgm(true);

        AdfurikunMovieRewardManager.GetInstance().Play((bool isPlayed) =>
        {
            Sound.GetInstance().MuteBgm(SavableSingleton<GameSaveData>.Instance.muteBgm);

            if (isPlayed)
            {
                // Recover starts a chain in which each method calls the next: refill, save, hide
                // the button, cancel notifications, log analytics, then close.
                Recover();
            }
        });
    }

    public void Recover()
    {
        GameSaveData saveData = SavableSingleton<GameSaveData>.Instance;
        saveData.RecoverFull();
        // Saved right after the refill, before any later step in the chain runs.
        saveData.Save();
        RecoverButton();
    }

    public void RecoverButton()
    {
        recoverButton.gameObject.SetActive(false);
        Notification();
    }

    public void Notification()
    {
        UTNotifications.Manager notificationManager = UTNotifications.Manager.Instance;

        notificationManager.CancelAllNotifications();
        Analytics();
    }

    public void Analytics()
    {
        AnalyticsManager analyticsManager = AnalyticsManager.GetInstance();
        GameSaveData saveData = SavableSingleton<GameSaveData>.Instance;

        // Sends the stage currently held in the save data with the reward event.
        analyticsManager.WatchedMovieRewardLife(saveData.GetStage());
        OnCloseButtonPressed();
    }
    

    public void OnCloseButtonPressed()
    {
        SoundManager.GetInstance().PlayButtonPressed();

        popupAnimationController.SetBool("Show", false);
        StartCoroutine(CloseDelay());
    }

    IEnumerator CloseDelay()
    {
        // The one-second wait lets the hide animation run before the scene manager closes the
        // popup.
        yield return new WaitForSeconds(1f);

        SSSceneManager.Instance.Close(false, null);
    }

    public override void OnKeyBack()
    {
    }
}
