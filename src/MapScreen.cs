/*
 * Drives the stage-select map. It builds a stage-number lookup of the StageButton children, then
 * waits for the Map asset bundle before giving the buttons their sprites and stacking the
 * background sections. Each OnSet marks stages cleared, reached or unreached from the save data
 * and scrolls to the last cleared stage. A once-per-second coroutine keeps the life counter and
 * recovery countdown current. After loading, popups run as a chain: the infinite-stage explanation
 * if it has not been read, then the new-version popup if one is flagged, then the daily reward
 * check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;


public class MapScreen : SSController
{
    [SerializeField] private Text restLifeCounText;
    [SerializeField] private GameObject heartFullImage;
    [SerializeField] private Text nextLifeRecoveryTimeText;

    [SerializeField] private RectTransform mapRectTransform;


    [SerializeField] private ScrollRect mapScrollRect;
    private RectTransform mapScrollRectTransform;
    [SerializeField] private Canvas mapScrollRectCanvas;
    [SerializeField] private GameObject stages;
    [SerializeField] private GameObject[] stageClearImages;
    [SerializeField] private GameObject backgrounds;
    [SerializeField] private RectTransform cloudsRectTransform;
    [SerializeField] private Text infiniteStageBestText;
    [SerializeField] private Image clearedImage;
    [SerializeField] private ClearedImageAnimation clearedImageAnimation;
    [SerializeField] private Image infiniteStageExplanationImage;
    [SerializeField] private InfiniteStageExplanationImageAnimation infiniteStageExplanationImageAnimation;
    /// <summary>
    /// Maps each StageButton's stage number to the button. It is filled once in Awake and then used
    /// for sprite loading, unlocking and focusing.
    /// </summary>
    private Dictionary<int, StageButton> stageButtonDictionary;

    private MapScreenData mapScreenData;

    private float lastMapPosY;

    public override void Awake()
    {
        base.Awake ();

        // Cached because SetPosition reads the view height from it every time the map is scrolled
        // to a stage.
        mapScrollRectTransform = mapScrollRect.GetComponent<RectTransform> ();

        createStageButtonDictionary ();

        mapScrollRect.scrollSensitivity = 1.0f;
        // Starts loading the Map bundle. The WhenLoaded callback below runs the sprite, image and
        // background setup only once the bundle is available, because all of them pull assets from
        // it.
        StartCoroutine (AssetBundleLoader.GetInstance().LoadAsset(AssetBundleLoader.AssetType.Map));
        StartCoroutine (AssetBundleLoader.GetInstance().WhenLoaded (AssetBundleLoader.AssetType.Map, () => {
            InitStageButtons();

            InitClearImage();
            InitInfiniteStageExplanationImage();

            LoadBackgrounds();
        }));
    }

    private void InitClearImage()
    {
        clearedImage.sprite = AssetBundleLoader.GetInstance().LoadSprite("ClearImage");
    }

    private void InitInfiniteStageExplanationImage()
    {
        infiniteStageExplanationImage.sprite = AssetBundleLoader.GetInstance().LoadSprite("InfiniteStageExplanation");

        Button infiniteExplanationButton = infiniteStageExplanationImage.GetComponentInChildren<Button>();
        infiniteExplanationButton.onClick.AddListener(OnReadInfiniteStageExplanationPressed);
    }

    private void LoadBackgrounds()
    {
        // Each section is instantiated at its own y offset, 1800 apart, then reparented under
        // backgrounds with worldPositionStays false so the offset is kept as a local position.
        // From Section8 onward the offsets carry an extra 377; for example, Section9 sits at 1800
        // * 7 + 377 = 12977.
        ApplyBackground(AssetBundleLoader.GetInstance().LoadObject("Map_Background_Section1"), new Vector3(0, 0, 0));
        ApplyBackground(AssetBundleLoader.GetInstance().LoadObject("Map_Background_Section2"), new Vector3(0, 1800, 0));
        ApplyBackground(AssetBundleLoader.GetInstance().LoadObject("Map_Background_Section3"), new Vector3(0, 1800 * 2, 0));
        ApplyBackground(AssetBundleLoader.GetInstance().LoadObject("Map_Background_Section4"), new Vector3(0, 1800 * 3, 0));
        ApplyBackground(AssetBundleLoader.GetInstance().LoadObject("Map_Background_Section5"), new Vector3(0, 1800 * 4, 0));
        ApplyBackground(AssetBundleLoader.GetInstance().LoadObject("Map_Background_Section6"), new Vector3(0, 1800 * 5, 0));
        ApplyBackground(AssetBundleLoader.GetInstance().LoadObject("Map_Background_Section7"), new Vector3(0, 1800 * 6, 0));
        ApplyBackground(AssetBundleLoader.GetInstance().LoadObject("Map_Background_Section8"), new Vector3(0, 1800 * 6 + 377, 0));
        ApplyBackground(AssetBundleLoader.GetInstance().LoadObject("Map_Background_Section9"), new Vector3(0, 1800 * 7 + 377, 0));
        ApplyBackground(AssetBundleLoader.GetInstance().LoadObject("Map_Background_Section10"), new Vector3(0, 1800 * 8 + 377, 0));
        ApplyBackground(AssetBundleLoader.GetInstance().LoadObject("Map_Background_Section11"), new Vector3(0, 1800 * 9 + 377, 0));
        ApplyBackground(AssetBundleLoader.GetInstance().LoadObject("Map_Background_Section12"), new Vector3(0, 1800 * 10 + 377, 0));
        ApplyBackground(AssetBundleLoader.GetInstance().LoadObject("Map_Background_Section13"), new Vector3(0, 1800 * 11 + 377, 0));
    }

    private void InitStageButtons()
    {
        foreach (var stageButton in stageButtonDictionary.Values)
        {
            stageButton.LoadStageButtonSprites();
        }
    }

    private void ApplyBackground(UnityEngine.Object prefab, Vector3 position)
    {
        GameObject backgroundObj = (GameObject)Instantiate(prefab, position, Quaternion.identity);
        backgroundObj.transform.SetParent(backgrounds.transform, false);
    }

    private void createStageButtonDictionary()
    {
        // GetComponentsInChildren also finds buttons on nested children. Dictionary.Add throws if
        // two buttons report the same stage number, so each stage value must be unique.
        StageButton[] stageButtons = stages.GetComponentsInChildren<StageButton> ();
        stageButtonDictionary = new Dictionary<int, StageButton>();

        for(int i = 0; i < stageButtons.Length; ++i)
        {
            StageButton stageButton = stageButtons [i];
            stageButtonDictionary.Add (stageButton.stage, stageButton);
        }
    }

    public override void OnStartWithoutSceneManager()
    {
        // Used when the screen runs without the scene manager: once StageManager initialises,
        // OnSet is fed fixed sample data instead of data passed in from another screen.
        StageManager.GetInstance ().Init (
            false, this, () => {
                MapScreenData data = new MapScreenData(53, true, false, true);
                OnSet(data);
            }
        );
    }

    public override void OnSet(object data)
    {
        SoundManager.GetInstance().PlayMap();

        // ShowLife loops without end, refreshing the life text every second for as long as this
        // object stays active.
        StartCoroutine (ShowLife ());

        mapScreenData = (MapScreenData)data;

        // Scrolling starts here, before the bundle finishes loading, because it only needs button
        // positions from the scene and no bundle sprites.
        if (mapScreenData.focusOnLastClearedStage)
        {
            if (mapScreenData.lastClearedStage >= 20) {
                UniRate.Instance.LogEvent (true);
            }
            FocusOn(mapScreenData.lastClearedStage);
        }

        // Everything that touches bundle-loaded buttons and images waits on the same Map bundle
        // that Awake requested.
        StartCoroutine (AssetBundleLoader.GetInstance().WhenLoaded (AssetBundleLoader.AssetType.Map, () => {
            UnlockStages ();
            UpdateInfiniteStageBestText();

            if (SSSceneManager.Instance) {
                SSSceneManager.Instance.HideLoading();
            }

            // On an unread first visit, the infinite-stage explanation is shown. Reading it calls
            // OnReadInfiniteStageExplanationPressed, which continues into CheckAppNewVersion, so
            // the version and daily-reward popups follow either way.
            if(!SavableSingleton<GameSaveData>.Instance.readInfinite)
            {
                OnInfiniteStageExplanationBoardTapped();
            }
            else {
              

                CheckAppNewVersion();
            }

            if (mapScreenData.showClearedImage)
            {
                StartCoroutine(ShowClearedImage());
            }
        }));
    }

    private void UpdateInfiniteStageBestText()
    {
        infiniteStageBestText.text = SavableSingleton<GameSaveData>.Instance.floor.ToString();
    }

    private void CheckAppNewVersion()
    {
        // The null check covers scenes where the update checker singleton does not exist. The flag
        // is cleared after showing so the popup appears once until the flag is set again, and the
        // daily reward check is put off until that popup closes.
        if (AppUpdateChecker.GetInstance () != null && AppUpdateChecker.GetInstance ().ExistsNewVersion ()) {
            ShowAppNewVersion ();
            AppUpdateChecker.GetInstance ().SetExistsNewVersion (false);
        } else {
            CheckDailyReward ();
        }
    }

    private void ShowAppNewVersion() {
        if(SSSceneManager.Instance != null) {
            // The open callback subscribes OnOpenStore to the OK button and the close callback
            // unsubscribes it, so repeated popups do not stack handlers. The close callback then
            // continues the chain to the daily reward.
            SSSceneManager.Instance.PopUp("Popup_AppNewVersion",null,(ctrl)=>{
                AppNewVersionPopup popup = (AppNewVersionPopup)ctrl;
                popup.onOkButtonPressed += OnOpenStore;
            },(ctrl)=>{
                AppNewVersionPopup popup = (AppNewVersionPopup)ctrl;
                popup.onOkButtonPressed -= OnOpenStore;

                CheckDailyReward();
            });
        }
    }

    private void CheckDailyReward()
    {
        GameSaveData saveData = SavableSingleton<GameSaveData>.Instance;
        // The bool returned by Play() on the save data alone decides whether the reward popup
        // opens.
        bool showReward = saveData.Play();
        if (showReward)
        {
            ShowDailyReward();
        }
    }

    private void ShowDailyReward()
    {
        if(SSSceneManager.Instance != null)
        {
            SSSceneManager.Instance.PopUp("Popup_DailyReward",null,null,null);
        }
    }

    public override void OnShow()
    {
        base.OnShow ();

        // The banner is shown while the map is visible; OnHide hides it again.
        AdfurikunBannerInterstitialManager.GetInstance ().ShowBanner (true);
    }

    public override void OnHide()
    {
        base.OnHide ();

        AdfurikunBannerInterstitialManager.GetInstance ().ShowBanner (false);
    }

    private IEnumerator ShowLife()
    {
        bool firstLoop = true;
        GameSaveData saveData = SavableSingleton<GameSaveData>.Instance;
        while(true)
        {
            // A zero wait means lives are full: the maximum count is shown, the countdown is
            // cleared and the full-heart image is shown.
            long nextRecoveryInSec = saveData.GetNextRecoveryInSec();
            if(nextRecoveryInSec == 0)
            {
                restLifeCounText.text = string.Empty + saveData.maxLifeCount;
                nextLifeRecoveryTimeText.text = string.Empty;
                heartFullImage.SetActive(true);
            }
            else
            {
                restLifeCounText.text = saveData.GetLifeCount().ToString();

                // The pulse runs on the first pass only. It tweens the counter to 0.8 scale over
                // 0.2 s, then to 0.5 over 0.5 s, so the counter ends at half scale.
                if(firstLoop)
                {
                    Sequence seq = DOTween.Sequence();
                    RectTransform rt = restLifeCounText.GetComponent<RectTransform>();

                    seq.Append(rt.DOScale(new Vector3(0.8f, 0.8f), 0.2f));
                    seq.Append(rt.DOScale(new Vector3(0.5f, 0.5f), 0.5f));
                }

                // Only minutes and seconds are shown, so 125 seconds becomes 2:05. The hours part
                // is dropped, which means 3725 seconds also shows 2:05.
                TimeSpan time = TimeSpan.FromSeconds((float)nextRecoveryInSec);
                nextLifeRecoveryTimeText.text = String.Format("{0:D1}:{1:D2}", time.Minutes, time.Seconds);
                heartFullImage.SetActive(false);
            }
                    
            yield return new WaitForSeconds(1f);

            firstLoop = false;
        }
    }

    private Vector2 GetStageButtonPosition(int stage)
    {

        // Stages past 124 target the top edge of the map (x 0, full map height). Stage numbers
        // with no button fall back to the origin.
        if(stage > 124)
        {
            return new Vector2(0, mapRectTransform.sizeDelta.y);
        }

        if(stageButtonDictionary.ContainsKey(stage))
        {
            StageButton stageButton = stageButtonDictionary[stage];
            RectTransform stageButtonRectTransform = stageButton.GetRectTransform();
            return stageButtonRectTransform.anchoredPosition;
        }

        return Vector2.zero;
    }

    public void OnMapScrolled(Vector2 pos)
    {
        // The clouds move by a fixed multiple of pos.y. For example, pos.y 0.5 gives y = -0.5 *
        // 5400 / 0.3 = -9000.
        cloudsRectTransform.anchoredPosition = new Vector2(0, -pos.y * 5400) / 0.3f;
    }


    private void FocusOn(int stage)
    {
        Vector2 pos = GetStageButtonPosition (stage);
        StartCoroutine(SetPosition(pos));
    }

    private IEnumerator SetPosition(Vector2 pos)
    {
        //It's depend on screen resolution
        yield return null;

        //Normalize pos
        float xPos = pos.x / mapRectTransform.sizeDelta.x;
        // The horizontal target is the button's x as a fraction of the map width; for example, x
        // 270 on a 1080-wide map gives 0.25.
        float yPos = pos.y / mapRectTransform.sizeDelta.y;

        //set x position
        mapScrollRect.horizontalNormalizedPosition = xPos;

        Rect contentRect = mapScrollRect.content.rect;
        float contentSizeY = contentRect.height;
        float viewSizeY = mapScrollRectTransform.rect.height;
        // hiddenSizeY is the distance the content can actually scroll, and
        // verticalNormalizedPosition is a fraction of that range.
        float hiddenSizeY = contentSizeY - viewSizeY;

        // Worked example: with content 10000, view 1000 and pos.y 5000, hidden is 9000 and this
        // gives 4000 / 9000 ≈ 0.444. The gap is |(500 - 1000) / 10000| = 0.05, so the target is ≈
        // 0.494.
        float normalizedPositionY = (pos.y - viewSizeY) / hiddenSizeY;
        float viewCenterGapY = (viewSizeY / 2f) - viewSizeY;
        float normalizedViewCenterGapY = Math.Abs(viewCenterGapY / contentSizeY);

        // Clamp01 keeps the target inside the scroll range, for example for stages above 124,
        // which sit at the map top.
        mapScrollRect.verticalNormalizedPosition = Mathf.Clamp01(normalizedPositionY + normalizedViewCenterGapY);
    }

    private void UnlockStages()
    {
        StageButton stageButton = null;
        GameObject stageClearImage = null;

        // GetStage() + 1 is the first uncleared stage, kept within 1..125. For example, a save at
        // 10 gives 11, so stages 1 to 10 are marked cleared and stage 11 is marked reached.
        int stage = Mathf.Clamp(SavableSingleton<GameSaveData>.Instance.GetStage() + 1, 1, 125);

        for (int i = 1; i < stage; ++i)
        {
            // Every stage below the target must exist in the dictionary, and stageClearImages must
            // hold at least stage - 1 entries; otherwise these lookups throw.
            stageButton = stageButtonDictionary[i];
            stageButton.SetStageState(StageState.cleared);

            stageClearImage = stageClearImages [i - 1];

            // Every clear-image coroutine is started in the same frame, so all the images appear
            // together after their 0.4 s delay.
            StartCoroutine(ShowStageClearImageAnimation(i, stageClearImage));
        }

        // At 125 there may be no button, so the reached state is set only when a button is found.
        if (stageButtonDictionary.ContainsKey(stage))
        {
            stageButton = stageButtonDictionary[stage];
            stageButton.SetStageState (StageState.reached);
        }

        // Beyond 124 there is no next stage to load, so the section pass below is skipped.
        if (stage > 124)
        {
            return;
        }

        Stage stageLoaded = StageManager.GetInstance().LoadStage(stage);

        int sectionId = stageLoaded.sectionId;

        // Later stages in the same section as the reached stage are set to unreached. The walk
        // stops at the first stage from another section or at a stage number equal to the button
        // count; stages after that keep whatever state their buttons already hold.
        for (int i = stage + 1; i <= stageButtonDictionary.Count; ++i)
        {
            Stage nextStageLoaded = StageManager.GetInstance().LoadStage(i);
            if (sectionId == nextStageLoaded.sectionId)
            {
                stageButton = stageButtonDictionary[i];
                stageButton.SetStageState(StageState.unreached);
            }
            else
            {
                break;
            }
        }
    }

    private IEnumerator ShowStageClearImageAnimation(int stageId, GameObject stageClearImage)
    {
        yield return new WaitForSeconds(0.4f);

        stageClearImage.SetActive(true);
   
        // The animated stamp plays only for the last cleared stage, and only when the data marks
        // it as the highest cleared stage; the other images just appear.
        if(stageId == mapScreenData.lastClearedStage && mapScreenData.isMaxClearedStage)
        {
            StageClearImageAnimation stageClearImageAnimation = stageClearImage.GetComponent<StageClearImageAnimation>();
            stageClearImageAnimation.ShowAnim();
        }
    }

    private IEnumerator ShowClearedImage()
    {
        yield return new WaitForSeconds(1f);
        clearedImage.gameObject.SetActive(true);
        clearedImageAnimation.Open();
    }

    public void OnClearedImagePressed()
    {
        clearedImageAnimation.Close();
    }


    public void OnInfiniteStageButtonPressed()
    {
        SoundManager.GetInstance().PlayButtonPressed();

        // Below stage 14 the infinite mode is not entered, and the explanation board is shown
        // instead.
        if (SavableSingleton<GameSaveData>.Instance.stage < 14)
        {
            OnInfiniteStageExplanationBoardTapped ();
            return;
        }

        if (SavableSingleton<GameSaveData>.Instance.GetLifeCount() <= 0)
        {
            SSSceneManager.Instance.PopUp("Popup_NoLife", null, null, null);
        }
        else
        {
            // With lives left, the Play bundle is loaded behind a loading screen. The infinite
            // stage screen opens once the bundle is ready, with InfiniteStageScreenData built from
            // fixed arguments.
            SSSceneManager.Instance.ShowLoading (0.5f, 0f, null, 0.5f);
            StartCoroutine (AssetBundleLoader.GetInstance().LoadAsset(AssetBundleLoader.AssetType.Play));
            StartCoroutine (AssetBundleLoader.GetInstance().WhenLoaded (AssetBundleLoader.AssetType.Play, () => {
                InfiniteStageScreenData data = new InfiniteStageScreenData(0, -1, true);
                SSSceneManager.Instance.Screen("Screen_InfiniteStage", data);
            }));
        }
    }

    public void OnBookButtonPressed()
    {
        SSSceneManager.Instance.ShowLoading (0.5f, 0f, null, 0.5f);
        SSSceneManager.Instance.Screen ("Screen_Book", null);
    }

    private void OnQuit()
    {
        UnityEngine.Application.Quit ();
    }

    private void OnOpenStore() {
        string storeUrl = "market://details?id=YOUR_ANDROID_PACKAGE_NAME";
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            storeUrl = "https://itunes.apple.com/us/app/monster-sandwich-puzzle-game/idYOUR_APPLE_APP_ID?ls=1&mt=8";
        }
        UnityEngine.Application.OpenURL (storeUrl);


        // After the store opens, the new-version popup is closed through its static instance.
        AppNewVersionPopup popup = AppNewVersionPopup.GetInstance ();
        popup.OnCloseButtonPressed ();
    }

    public void OnInfiniteStageExplanationBoardTapped()
    {
        StartCoroutine (ShowInfiniteStageExplanationImage ());
    }

    private IEnumerator ShowInfiniteStageExplanationImage()
    {
        // Scrolls to stage 1 first, and the wait below gives that scroll time before the board
        // opens.
        FocusOn (1);
        //wait until scrolling done
        yield return new WaitForSeconds(0.2f);
        infiniteStageExplanationImageAnimation.gameObject.SetActive (true);
        infiniteStageExplanationImageAnimation.Open ();
    }

    private void OnReadInfiniteStageExplanationPressed()
    {
        // Saving the read flag stops OnSet from showing the board again on later visits. The call
        // below then continues the popup chain.
        SavableSingleton<GameSaveData>.Instance.readInfinite = true;
        SavableSingleton<GameSaveData>.Instance.Save();

        infiniteStageExplanationImageAnimation.Close ();

        CheckAppNewVersion();
    }

    public void  OnShopButtonPressed()
    {
        SSSceneManager.Instance.PopUp("Popup_Shop", null, (ctrl) => {
        }, (ctrl) =>{
        });
    }

    public void OnBackPressed()
    {
        // The quit handler is attached in the open callback and detached in the close callback;
        // OnQuit ends the application.
        SSSceneManager.Instance.PopUp("Popup_Quit", null, (ctrl) => {
            QuitPopup popup = (QuitPopup)ctrl;
            popup.onQuitButtonPressed += OnQuit;
        }, (ctrl) =>{
            QuitPopup popup = (QuitPopup)ctrl;
            popup.onQuitButtonPressed -= OnQuit;
        });
    }

    private void Update()
    {
        if (!Application.isPlaying) {
            return;
        }

        // Back-key handling is limited to the Windows editor and Android.
        if (!(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.Android)) {
            return;
        }

        if (!isActiveAndEnabled) {
            return;
        }

        if (!Input.GetKeyDown(KeyCode.Escape)) {
            return;
        }
            
        DailyRewardPopup dailyRewardPopup = DailyRewardPopup.GetInstance();
        NoLifePopup noLifePopup = NoLifePopup.GetInstance();
        QuitPopup quitPopup = QuitPopup.GetInstance();
        AppNewVersionPopup appNewVersionPopup = AppNewVersionPopup.GetInstance ();
        ShopPopup shopPopup = ShopPopup.GetInstance ();

        // Each Escape press closes one popup, checked in this fixed order. When none of them is
        // open, the quit popup opens instead.
        if(dailyRewardPopup != null && dailyRewardPopup.isActiveAndEnabled)
        {
            dailyRewardPopup.OnCloseButtonPressed();
        }
        else if(noLifePopup != null && noLifePopup.isActiveAndEnabled)
        {
            noLifePopup.OnCloseButtonPressed();
        }
        else if(quitPopup != null && quitPopup.isActiveAndEnabled)
        {
            quitPopup.OnCloseButtonPressed();
        }
        else if (appNewVersionPopup != null && appNewVersionPopup.isActiveAndEnabled) 
        {
            appNewVersionPopup.OnCloseButtonPressed();
        }
        else if (shopPopup != null && shopPopup.isActiveAndEnabled) 
        {
            shopPopup.OnCloseButtonPressed();
        }
        else
        {
            OnBackPressed();
        }
    }
}
