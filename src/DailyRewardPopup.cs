/*
 * Popup that loads the Map asset bundle, instantiates the daily reward panel under the canvas and
 * wires its close button. Start does the loading and then sets isAssetBundleLoaded. OnSet can
 * arrive before that, so it waits on the flag before playing the "Show" animation. Closing plays
 * the hide animation and closes the popup one second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class DailyRewardPopup : SSController 
{
    [SerializeField]
    private GameObject canvas;

    private Text nextLifeRecoveryTimeText;
    private Button recoverButton;
    private Animator popupAnimationController;
    
    private bool isAssetBundleLoaded = false;

    /// <summary>
    /// Set in Awake; each new popup replaces it, so it refers to the most recently created one.
    /// </summary>
    private static DailyRewardPopup instance;
    public static DailyRewardPopup GetInstance()
    {
        return instance;
    }

    #region 초기화
    public override void Awake()
    {
        base.Awake();
        IsCache = false;
        instance = this;
    }

    public override void Start () 
    {
        // 에셋 번들을 로드한다.
        AssetBundleLoader.AssetType[] loadAssetTypes = new AssetBundleLoader.AssetType[]
        {
            AssetBundleLoader.AssetType.Map,
        };
        StartCoroutine(AssetBundleLoader.GetInstance().LoadAsset(loadAssetTypes));
        StartCoroutine(AssetBundleLoader.GetInstance().WhenLoaded(loadAssetTypes, () => 
        {
            LoadDailyRewardPanel();

            isAssetBundleLoaded = true;
            base.Start();
        }));
    }

    private void LoadDailyRewardPanel()
    {
        GameObject dailyRewardPanelObject = (GameObject)AssetBundleLoader.GetInstance().LoadObject("DailyRewardPanel");
        var obj = Instantiate(dailyRewardPanelObject, new Vector3(0f, 0f, 0f), Quaternion.identity);
        obj.transform.SetParent(canvas.transform, false);

        // Takes the first Animator found under canvas, and its "Show" bool drives both opening and
        // closing.
        popupAnimationController = canvas.GetComponentInChildren<Animator>();

        GameObject closeButton = obj.transform.Find("BackgroundPanel/CloseButton").gameObject;
        Button closeButtonComponent = closeButton.GetComponent<Button>();
        closeButtonComponent.onClick.AddListener(OnCloseButtonPressed);
    }

    public override void OnStartWithoutSceneManager()
    {
    }

    public override void OnSet(object data)
    {
        StartCoroutine(OnSetWaitLoaded(data));
    }

    private IEnumerator OnSetWaitLoaded(object data)
    {
        // Polls once per frame; without it, an OnSet that arrives before loading finishes would
        // reach a null animator.
        while (!isAssetBundleLoaded)
        {
            yield return null;
        }

        popupAnimationController.SetBool("Show", true);
    }

    #endregion


    #region public 함수
    public void OnCloseButtonPressed()
    {
        SoundManager.GetInstance().PlayButtonPressed();
        popupAnimationController.SetBool("Show", false);
        StartCoroutine(CloseDelay());
    }

    private IEnumerator CloseDelay()
    {
        // The one-second delay gives the hide animation time to play before the popup is removed.
        yield return new WaitForSeconds(1.0f);
        SSSceneManager.Instance.Close(false, null);
    }
    #endregion

    /// <summary>
    /// Empty override, so a back key routed here leaves the popup open.
    /// </summary>
    public override void OnKeyBack ()
    {
    }

}
