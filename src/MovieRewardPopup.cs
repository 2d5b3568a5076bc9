/*
 * Shows a reward-video popup that is built at runtime from an asset bundle, and closes it when the
 * user dismisses it or finishes a video. Start loads the bundle. Once the bundle arrives, it
 * instantiates the panel, wires its buttons, raises the loaded flag and runs the base start. OnSet
 * may arrive earlier, so it waits on that flag before playing the show animation. A watched video
 * hides the play button, fires onMovieRewardWatched and takes the same close path as the close
 * button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MovieRewardPopup : SSController
{
    public delegate void OnMovieRewardWatchedDelegate();
    /// <summary>
    /// Invoked after each completed video, before the popup starts closing; null means no listener
    /// is attached.
    /// </summary>
    public OnMovieRewardWatchedDelegate onMovieRewardWatched;

    [SerializeField]
    GameObject canvas = null;
    Button playButton;
    Animator popupAnimationController;
    bool isAssetBundleLoaded;

    static MovieRewardPopup instance;
    public static MovieRewardPopup GetInstance() { return instance; }

    public override void Awake()
    {
        base.Awake();
        IsCache = false;
        instance = this;
    }

    public override void Start ()
    {
        StartCoroutine(AssetBundleLoader.GetInstance().LoadAsset(AssetBundleLoader.AssetType.Play));
        StartCoroutine(AssetBundleLoader.GetInstance().WhenLoaded(AssetBundleLoader.AssetType.Play, () => {
            LoadMovieRewardPanel();

            isAssetBundleLoaded = true;
            // Base start is deferred into this callback, so it runs only after the panel and its
            // buttons exist.
            base.Start();
        }));
	}

    void LoadMovieRewardPanel()
    {
        GameObject panel = (GameObject)AssetBundleLoader.GetInstance().LoadObject("MovieRewardPanel");
        GameObject go = Instantiate(panel, new Vector3(0, 0, 0), Quaternion.identity);
        go.transform.SetParent(canvas.transform, false);
        // This runs after the panel is parented, so the search under the canvas can reach the
        // panel's Animator.
        popupAnimationController = canvas.GetComponentInChildren<Animator>();
        Button closeButton = go.transform.Find("BackgroundPanel/CloseButton").gameObject.GetComponent<Button>();
        closeButton.onClick.AddListener(OnCloseButtonPressed);

        playButton = go.transform.Find("BackgroundPanel/PlayButton").gameObject.GetComponent<Button>();
        playButton.onClick.AddListener(OnPlayButtonPressed);
    }

    public override void OnStartWithoutSceneManager()
    {
    }

    public override void OnSet(object data)
    {
        StartCoroutine(OnSetWaitLoaded(data));
    }

    IEnumerator OnSetWaitLoaded(object data)
    {
        while(!isAssetBundleLoaded)
        {
            yield return null;
        }

        popupAnimationController.SetBool("Show", true);
    }

    public void OnPlayButtonPressed()
    {
        SoundManager.GetInstance().PlayButtonPressed();

        // Music stays silent while the video plays; the callback restores it from the saved
        // preference rather than simply unmuting.
        Sound.GetInstance().MuteBgm(true);

        AdfurikunMovieRewardManager.GetInstance().Play((bool isPlayed) =>
        {
            Sound.GetInstance().MuteBgm(SavableSingleton<GameSaveData>.Instance.muteBgm);

            if (isPlayed)
            {
                playButton.gameObject.SetActive(false);

                if (onMovieRewardWatched != null)
                {
                    onMovieRewardWatched();
                }

                OnCloseButtonPressed();
            }
        });
    }

    public void OnCloseButtonPressed()
    {
        SoundManager.GetInstance().PlayButtonPressed();

        popupAnimationController.SetBool("Show", false);
        StartCoroutine(CloseDelay());
    }

    IEnumerator CloseDelay()
    {
        // Gives the hide animation a second to play before the scene manager removes the popup.
        yield return new WaitForSeconds(1f);

        SSSceneManager.Instance.Close(false, null);
    }

    public override void OnKeyBack()
    {
    }
}
