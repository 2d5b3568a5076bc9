/*
 * Runs one puzzle stage screen. It waits for the Play asset bundle, builds the clear and fail
 * result panels, and on each OnSet loads a stage into GridSystem, PieceSystem and
 * StageProgressSystem, which it links through their placement and stage-over events. Every
 * placement start pushes a snapshot onto GridHistory, and the rewind and reset buttons pop
 * snapshots back into all three systems. Rewind and hint items are read from and saved to
 * GameSaveData, and their buttons are re-synced whenever the placed count changes. When the stage
 * ends it records progress and analytics, shows a result panel, and then returns to the map or
 * shares a screenshot.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using LitJson;

/// <summary>
/// Unity adds GridSystem, PieceSystem and DigitsManager along with this component.
/// StageProgressSystem is not listed but is fetched in OnSet, and its events are subscribed there,
/// so it has to be on the same GameObject or that subscription throws.
/// </summary>
[RequireComponent(typeof(GridSystem))]
[RequireComponent(typeof(PieceSystem))]
[RequireComponent (typeof (DigitsManager))]
public class PlayScreen : SSController
{
    [SerializeField]
    protected Text restPlaceCountText;

    [SerializeField]
    private Button rewindItemButton;
    [SerializeField]
    protected Text rewindItemCountText;
    [SerializeField]
    private Image rewindItemPresentBoxImage;

    [SerializeField]
    private Button hintItemButton;
    [SerializeField]
    protected Text hintItemCountText;

    /// <summary>
    /// Instantiated in LoadResultPanels, so it stays null until the Play bundle has loaded and
    /// Start's callback has run.
    /// </summary>
    protected GameObject clearPanel;
    protected ClearPanel clearPanelScript;
    
    protected GameObject failPanel;

    [SerializeField]
    protected GameObject hintMark;

    [SerializeField]
    protected GameObject resultPanels;

    [SerializeField]
    private BinaryImageLoader backgroundImageLoader;

    [SerializeField]
    private Image backgroundImage;

    /// <summary>
    /// Stage id played only when the screen runs without the scene manager, through
    /// OnStartWithoutSceneManager.
    /// </summary>
    [SerializeField]
    private int startStage = 1;

    /// <summary>
    /// Still holds the previous stage while LoadBackground runs in OnSet's load callback; it is
    /// assigned only after that call.
    /// </summary>
    protected Stage stage;
    protected GridSystem gridSystem;
    protected PieceSystem pieceSystem;
    protected StageProgressSystem stageProgressSystem;

    /// <summary>
    /// Set once a stage has finished loading; OnCleared subtracts it from the clear time to get the
    /// play minutes.
    /// </summary>
    private DateTime startTime = DateTime.MinValue;

    /// <summary>
    /// True when the last clear raised the saved highest stage; HideClearPanel passes it on to the
    /// map screen.
    /// </summary>
    private bool isMaxClearedStage = false;

    public override void Awake()
    {
        base.Awake();
        // Sets up DOTween with recycling off, safe mode on and only errors logged, before any
        // tween on this screen is created.
        DOTween.Init (false, true, LogBehaviour.ErrorsOnly);
    }
    
    [SerializeField]
    private Image tutorialImage;

    [SerializeField]
    private TutorialImageAnimation tutorialImageAnimation;

    [SerializeField]
    private TutorialFingerAnimation tutorialFingerAnimation;

    private bool playFingerAnimation = true;

	public override void Start()
    {
        // Panel creation, bundle unloading and base.Start all wait for the Play bundle, so
        // base.Start runs only after the result panels exist.
        StartCoroutine(AssetBundleLoader.GetInstance().LoadAsset(AssetBundleLoader.AssetType.Play));
        StartCoroutine(AssetBundleLoader.GetInstance().WhenLoaded(AssetBundleLoader.AssetType.Play, () =>
        {
            LoadResultPanels();

            AssetBundles.AssetBundleManager.UnloadAssetBundle("sandwich");
            AssetBundles.AssetBundleManager.UnloadAssetBundle("monster");
            AssetBundles.AssetBundleManager.UnloadAssetBundle("tutorial");

            base.Start();
        }));
	}

    protected virtual void LoadResultPanels()
    {
        // Both panels are created at (-2000, 1000, 0) and then reparented with worldPositionStays
        // false, so that value becomes their local position inside resultPanels. Both start hidden
        // until a stage ends.
        clearPanel = ApplyResultPanel((GameObject)AssetBundleLoader.GetInstance().LoadObject("ClearPanel"), new Vector3(-2000, 1000, 0));
        clearPanelScript = clearPanel.GetComponent<ClearPanel>();
        var clearPanelButtons = clearPanel.GetComponentsInChildren<Button>();
        SetClearButtons(clearPanelButtons);

        failPanel = ApplyResultPanel((GameObject)AssetBundleLoader.GetInstance().LoadObject("FailPanel"), new Vector3(-2000, 1000, 0));
        Button failButton = failPanel.GetComponentInChildren<Button>();
        SetFailButton(failButton);

        clearPanel.SetActive(false);
        failPanel.SetActive(false);
    }

    /// <summary>
    /// A button named "ShareButton" shares a screenshot. Every other button on the clear panel,
    /// whatever its name, goes on to the map.
    /// </summary>
    protected virtual void SetClearButtons(Button[] buttons)
    {
        foreach (var button in buttons)
        {
            if (button.name == "ShareButton")
            {
                button.onClick.AddListener(OnShareButtonPressed);
            }
            else
            {
                button.onClick.AddListener(OnNextButtonPressed);
            }
        }
    }

    protected virtual void SetFailButton(Button button)
    {
        button.onClick.AddListener(OnFailButtonPressed);
    }

    /// <summary>
    /// Keeps the instance's local transform values when it is parented under resultPanels, rather
    /// than its world position.
    /// </summary>
    protected GameObject ApplyResultPanel(GameObject prefab, Vector3 position)
    {
        GameObject instance = Instantiate(prefab, position, Quaternion.identity);
        instance.transform.SetParent(resultPanels.transform, false);

        return instance;
    }

    public override void OnStartWithoutSceneManager()
    {
        // Used when the screen runs on its own. OnSet with startStage is called only from
        // StageManager's completion callback, so it runs after initialisation has finished.
        StageManager.GetInstance().Init(false, this, () =>
        {
            var data = new PlayScreenData(startStage);
            OnSet(data);
        });
    }

    public virtual Stage LoadStage(object data)
    {
        // Expects data to be a PlayScreenData; any other object makes the cast throw
        // InvalidCastException.
        return StageManager.GetInstance().LoadStage(((PlayScreenData)data).stageId);
    }

    public override void OnSet(object data)
    {
        // Components and handlers are wired only on the first OnSet. Later stages reuse them, so
        // the handlers are not subscribed twice.
        if (gridSystem == null)
        {
            gridSystem = GetComponent<GridSystem>();
            pieceSystem = GetComponent<PieceSystem>();
            stageProgressSystem = GetComponent<StageProgressSystem>();

            // OnGridItemPlaced is added before the progress system's handler, so the history
            // snapshot is pushed before stageProgressSystem.OnGridItemPlacedStart runs for the
            // same placement.
            gridSystem.onGridItemPlacedStart += OnGridItemPlaced;
            gridSystem.onGridItemPlacedStart += stageProgressSystem.OnGridItemPlacedStart;
            gridSystem.onGridItemPlacedEnd += stageProgressSystem.OnGridItemPlacedEnd;
            stageProgressSystem.onStageOver += OnStageOver;
            stageProgressSystem.onPlacedCountChanged += OnPlacedCountChanged;
        }

        SoundManager.GetInstance().PlayStage();

        isMaxClearedStage = false;
        // History from the previous stage is dropped before the new stage loads, so rewind cannot
        // step back into another stage.
        GridHistory.GetInstance().Clear();

        var newStage = LoadStage(data);
        AnalyticsManager.GetInstance().StartedStage(newStage.id);

        // These sync calls run before progress loads the new stage, so button states may reflect
        // the old placed count until OnPlacedCountChanged fires.
        SyncRewindItemCount();
        SyncHintItemCount();

        // Loading into the systems waits for the Play bundle, because OnSet can arrive before the
        // bundle download has finished.
        StartCoroutine(AssetBundleLoader.GetInstance().WhenLoaded(AssetBundleLoader.AssetType.Play, () =>
        {
            gridSystem.Load(newStage, true);
            pieceSystem.Load(newStage);
            stageProgressSystem.SetGridSystem(gridSystem);
            stageProgressSystem.SetPieceSystem(pieceSystem);
            stageProgressSystem.Load(newStage);

            // Must run before stage is reassigned, because it compares the previous stage's
            // section with the new one.
            LoadBackground(newStage);

            stage = newStage;

            // Only non-tutorial stages cost a life and reschedule the recovery notifications.
            // Tutorial stages hide the loading screen inside StartTutorial instead.
            if (!stage.tutorial)
            {
                ConsumeLife();
                SetLifeRecoveredNotification();
            }

            if (stage.tutorial)
            {
                StartCoroutine(StartTutorial());
            }
            else
            {
                if (SSSceneManager.Instance)
                {
                    SSSceneManager.Instance.HideLoading(false);
                }
            }
            StartStageHint(stage.id);
            // Play time for analytics is measured from here, after everything has loaded.
            startTime = DateTime.Now;
        }));
    }

    protected void ConsumeLife()
    {
        GameSaveData gameSaveData = GameSaveData.Instance;
        gameSaveData.ConsumeLife(1);
        gameSaveData.Save();
    }

    /// <summary>
    /// Cancels all scheduled notifications, then schedules up to three reminders with the same
    /// title and message and ids 1 to 3. The offsets add up: with 3600 seconds left to full
    /// recovery they fire at 3600, 3600 + 1209600 = 1213200 and 1213200 + 2592000 = 3805200
    /// seconds. When the value is 0 or less, nothing is scheduled after the cancel.
    /// </summary>
    protected void SetLifeRecoveredNotification()
    {
        long fullTimeInSec = SavableSingleton<GameSaveData>.Instance.GetFullRecoveryInSec();

        UTNotifications.Manager.Instance.CancelAllNotifications();
        if (fullTimeInSec > 0)
        {
            var title = LocalizedTextManager.GetInstance().GetTextData(LocalizedTextManager.TextKey.Title).text;
            var message = LocalizedTextManager.GetInstance().GetTextData(LocalizedTextManager.TextKey.Notification).text;
            var id = 1;

            UTNotifications.Manager.Instance.ScheduleNotification((int)fullTimeInSec, title, message, id);
            id++;

            // 2 weeks
            fullTimeInSec += 2 * 7 * 24 * 60 * 60;
            UTNotifications.Manager.Instance.ScheduleNotification((int)fullTimeInSec, title, message, id);
            id++;

            // 1 month
            fullTimeInSec += 30 * 24 * 60 * 60;
            UTNotifications.Manager.Instance.ScheduleNotification((int)fullTimeInSec, title, message, id);
        }
    }

    /// <summary>
    /// Reloads the sprite only for the first stage or when the section changes, and only then hands
    /// the background's RectTransform to the grid.
    /// </summary>
    protected void LoadBackground(Stage newStage)
    {
        if (stage == null || stage.sectionId != newStage.sectionId)
        {
            backgroundImage.sprite = AssetBundleLoader.GetInstance().LoadSprite(newStage.section.bg);
            gridSystem.backgroundImage = backgroundImage.gameObject.GetComponent<RectTransform>();
        }
    }

    /// <summary>
    /// Called by the progress system with the remaining placement count. Besides animating the
    /// counter, it re-syncs both item buttons, because their enabled state depends on how many
    /// pieces are placed.
    /// </summary>
    protected void OnPlacedCountChanged(int restPlacedCount)
    {
        restPlaceCountText.rectTransform.localScale = new Vector3(0.8f , 0.8f , 1f);
        restPlaceCountText.color = new Color(1f , 1f , 1f , 0f);
        restPlaceCountText.text = restPlacedCount.ToString();
        // テキストのスケールと透明度を活性にしていく
        // スケールバウンド
        DOTween.Sequence ().Append (restPlaceCountText.rectTransform.DOScale (1 , 0.8f))
        // フェードイン
        .Join (restPlaceCountText.DOColor (new Color (1f , 1f , 1f , 1f) , 0.8f));

        SyncRewindItemCount();
        SyncHintItemCount();
    }

    /// <summary>
    /// Runs on every placement start. On stage id 3 it may blink the crosshairs, and on every stage
    /// it pushes a history snapshot.
    /// </summary>
    protected virtual void OnGridItemPlaced(GridPos pos)
    {
        if (stage != null && stage.id == 3 && pos != null)
        {
            // pos が 2,1 以外だったらブロックを点滅
            if (pos.rowIdx != 2 || pos.columnIdx != 1)
            {
                if (gridSystem != null)
                {
                    gridSystem.StartBlinkCrosshairs();
                }
            }
        }

        SaveHistory();
    }

    /// <summary>
    /// Copies the stage's column, row, max and section unchanged. It takes the changing parts from
    /// the live systems: piece counts, grid types without distractors, and the targets from
    /// GetCloneTargets.
    /// </summary>
    protected void SaveHistory()
    {
        Stage curr = new Stage();

        curr.column = stage.column;
        curr.row = stage.row;
        curr.max = stage.max;
        curr.section = stage.section;
        curr.pieces = pieceSystem.GetCounts();

        bool includeDistractor = false;
        curr.types = gridSystem.GetTypesInGrid(includeDistractor);

        curr.targets = stageProgressSystem.GetCloneTargets().ToArray();;

        GridHistory.GetInstance().PushHistory(curr);
    }

    /// <summary>
    /// Ignored while the grid is busy or the stage is over. Pops the whole history at once and,
    /// when a stage comes back, loads it into all three systems. No rewind item is spent.
    /// </summary>
    public void OnResetPressed()
    {
        if ( gridSystem.IsBusy() || stageProgressSystem.IsOver() )
        {
            return;
        }

        Stage prev = GridHistory.GetInstance().PopAllHistories();

        if (prev != null) {
            gridSystem.LoadHistory(prev);
            pieceSystem.LoadHistory(prev);
            stageProgressSystem.LoadHistory(prev , true);
        }
    }

    /// <summary>
    /// The give-up handler is attached when the popup opens and removed when it closes, so
    /// reopening the menu does not stack handlers.
    /// </summary>
    public void OnMenuPressed()
    {
        if (gridSystem.IsBusy() || stageProgressSystem.IsOver())
        {
            return;
        }

        SSSceneManager.Instance.PopUp
        (
          "Popup_Menu"
          , null
          , ( SSController ctrl ) =>
          {
              MenuPopup menuPopup = ( MenuPopup )ctrl;
              menuPopup.onGiveUpButtonPressed += OnGiveUp;
          }
          , ( SSController ctrl ) =>
          {
              MenuPopup menuPopup = ( MenuPopup )ctrl;
              menuPopup.onGiveUpButtonPressed -= OnGiveUp;
          }
        );
    }

    /// <summary>
    /// Undoes one placement. It needs at least one history entry, spends one rewind item, and
    /// restores the latest snapshot into all three systems. With no items it opens the reward-movie
    /// popup instead; watching grants items but does not undo, so the player presses again.
    /// </summary>
    public void OnBackwardPressed()
    {
        if (gridSystem.IsBusy() || stageProgressSystem.IsOver())
        {
            return;
        }

        if (GridHistory.GetInstance().CountHistory() > 0) {
            GameSaveData gameSaveData = GameSaveData.Instance;
            if (gameSaveData.ConsumeRewindItem())
            {
                gameSaveData.Save();
                SyncRewindItemCount();

                Stage prev = GridHistory.GetInstance().PopHistory();
                gridSystem.LoadHistory(prev);
                pieceSystem.LoadHistory(prev);
                stageProgressSystem.LoadHistory(prev);

                AnalyticsManager.GetInstance().UsedOneStepBackItem(this.stage.id);
            }
            else
            {
                SSSceneManager.Instance.PopUp
                (
                  "Popup_MovieReward"
                  , null
                  , ( SSController ctrl ) =>
                  {
                      MovieRewardPopup movieRewardPopup = ( MovieRewardPopup )ctrl;
                      movieRewardPopup.onMovieRewardWatched += OnMovieRewardWatched;
                  }
                  , ( SSController ctrl ) =>
                  {
                      MovieRewardPopup movieRewardPopup = ( MovieRewardPopup )ctrl;
                      movieRewardPopup.onMovieRewardWatched -= OnMovieRewardWatched;
                  }
                );
            }
        }
    }

    /// <summary>
    /// Each watched movie adds 3 rewind items, saves them, and refreshes the counter and button
    /// state.
    /// </summary>
    private void OnMovieRewardWatched()
    {
        GameSaveData gameSaveData = GameSaveData.Instance;
        gameSaveData.rewindItemCount += 3;
        gameSaveData.Save();
        AnalyticsManager.GetInstance().WatchedMovieRewardRewindItem(this.stage.id);
        SyncRewindItemCount();
    }

    public void OnShowHintPressed()
    {
        // かまぼこを 1 つ以上置いていたらヒント表示出来ない
        if(stageProgressSystem.GetPlacedCount() > 0)
        {
            return;
        }

        if (gridSystem.IsBusy() || stageProgressSystem.IsOver())
        {
            return;
        }

        // The spent item is saved before the hint mark is shown.
        GameSaveData gameSaveData = GameSaveData.Instance;
        if (gameSaveData.ConsumeHintItem())
        {
            gameSaveData.Save();
            SyncHintItemCount();
            gridSystem.ShowHintMark(stage.hint);
            AnalyticsManager.GetInstance().UsedHintItem(stage.id);
        }
    }

    /// <summary>
    /// Returns early while the grid is busy or when it holds no types. Otherwise it puts the types
    /// in normalised order and joins them with commas, trimming the last comma.
    /// </summary>
    public void OnShowGridPressed() {
        if (gridSystem.IsBusy())
        {
            return;
        }

        int[] types = gridSystem.GetTypesInGrid(true);

        if (types.Length == 0)
        {
            return;
        }

        types = StageManager.NormalizeTypesArrayOrder(gridSystem.rowCount, gridSystem.columnCount, types);

        string strTypes = String.Empty;
        foreach (var t in types)
        {
            strTypes += String.Empty + t + ",";
        }

        strTypes = strTypes.Remove(strTypes.Length - 1);
    }

    /// <summary>
    /// Reverses the row order of a row-major array and keeps the columns. For 2 rows and 3 columns,
    /// i = 0 gives reversePos 5, row 1, column 0 and reads types[3], while i = 3 gives reversePos
    /// 2, row 0 and reads types[0]. The result is {t3, t4, t5, t0, t1, t2}. The division is integer
    /// before the float multiply, so Math.Floor gets a whole number.
    /// </summary>
    public int[] normalizeTypesArrayOrder(int[] types)
    {
        int typesLength = gridSystem.rowCount * gridSystem.columnCount;
        int[] newTypes = new int[typesLength];
        for (int i = 0; i < typesLength; i++)
        {
            int reversePos = typesLength - i - 1;
            int row = (int)Math.Floor(reversePos / gridSystem.columnCount * 1.0f);
            int column = i % gridSystem.columnCount;
            int typePos = row * gridSystem.columnCount + column;
            newTypes[i] = types[typePos];
        }
        return newTypes;
    }

    /// <summary>
    /// Reached from the progress system's end event and from the menu's give-up. Tutorial overlays
    /// are hidden and moved off-screen first. The finger handler is removed under the same
    /// condition that StartTutorial used to add it.
    /// </summary>
    protected void OnStageOver(bool cleared) {
        if (stage.tutorial)
        {
            tutorialImage.gameObject.SetActive(false);
            tutorialImage.gameObject.transform.localPosition = new Vector3(-2000, tutorialImage.gameObject.transform.localPosition.y, 0);
            if (stage.tutorialAnimationStateName != null) {
                PlayFingerAnimation(null);
                gridSystem.onGridItemPlacedStart -= OnGridItemPlacedStartForTutorial;
            }
        }

        if (cleared)
        {
            OnCleared();
        }
        else
        {
            OnFailed();
        }
    }

    /// <summary>
    /// Saves progress and sends analytics only when this stage id is above the saved highest stage.
    /// Analytics get the remaining placements and the play time rounded up to whole minutes: 90
    /// seconds is 1.5 minutes, reported as 2.
    /// </summary>
    protected virtual void OnCleared()
    {

        TimeSpan diff = DateTime.Now.Subtract(startTime);
        this.clearPanelScript.SetStageNumber(this.stage.id);
        PlayWinAnimation();

        isMaxClearedStage = this.stage.id > SavableSingleton<GameSaveData>.Instance.GetStage();
        if (isMaxClearedStage)
        {
            SavableSingleton<GameSaveData>.Instance.SetStage(this.stage.id);
            SavableSingleton<GameSaveData>.Instance.Save();

            int minutes = Mathf.CeilToInt((float)diff.TotalMinutes);
            AnalyticsManager.GetInstance().ClearedStage(this.stage.id,
            this.stageProgressSystem.GetMaxPlaceCount() - this.stageProgressSystem.GetPlacedCount(), minutes);
        }

        this.StartCoroutine(ShowClearPanel());
    }

    /// <summary>
    /// Every failure, give-up included, is reported with the remaining placement count before the
    /// fail panel appears.
    /// </summary>
    protected virtual void OnFailed()
    {
        AnalyticsManager.GetInstance().FailedStage(this.stage.id, this.stageProgressSystem.GetMaxPlaceCount() - this.stageProgressSystem.GetPlacedCount());
        this.StartCoroutine(ShowFailPanel());
    }

    protected void PlayWinAnimation()
    {
        Monster[] monsters = gridSystem.gridPanel.GetComponentsInChildren<Monster>();
        foreach (Monster monster in monsters)
        {
            monster.Win();
        }
    }

    /// <summary>
    /// The clear panel appears at once. On non-tutorial stages an interstitial follows one second
    /// later, if the ad manager exists.
    /// </summary>
    protected IEnumerator ShowClearPanel()
    {
        clearPanel.SetActive(true);
        SoundManager.GetInstance().PlayWin();
        if (!stage.tutorial)
        {
            yield return new WaitForSeconds(1);
            AdfurikunBannerInterstitialManager adfurikunBannerInterstitialManager = AdfurikunBannerInterstitialManager.GetInstance();
            if (adfurikunBannerInterstitialManager != null)
            {
                adfurikunBannerInterstitialManager.ShowInterstitial();
            }
        }
    }

    /// <summary>
    /// After one second the panel is deactivated and reactivated, so its components get OnDisable
    /// and OnEnable again even if it was already active. The interstitial comes two seconds later,
    /// on tutorial stages too.
    /// </summary>
    protected virtual IEnumerator ShowFailPanel()
    {
        yield return new WaitForSeconds(1);
        failPanel.SetActive(false);
        failPanel.SetActive(true);
        yield return new WaitForSeconds(2);

        AdfurikunBannerInterstitialManager adfurikunBannerInterstitialManager = AdfurikunBannerInterstitialManager.GetInstance();
        if (adfurikunBannerInterstitialManager != null)
        {
            adfurikunBannerInterstitialManager.ShowInterstitial();
        }
    }

    // test ゲームオーバー
    public void restartGame()
    {
        SSSceneManager.Instance.Reset();
    }

    private void OnGiveUp()
    {
        OnStageOver(false);
    }

    /// <summary>
    /// Starts the clear panel's hide animation; HideClearPanel leaves the screen one second later.
    /// </summary>
    public void OnNextButtonPressed()
    {
        SoundManager.GetInstance().PlayButtonPressed();
        StageClearAnimation animation = clearPanel.GetComponent<StageClearAnimation>();
        animation.Hide();
        StartCoroutine(HideClearPanel());
    }

    /// <summary>
    /// Goes back to the map with this stage id and the max-cleared flag from OnCleared, and resets
    /// the effect manager before switching screens.
    /// </summary>
    protected virtual IEnumerator HideClearPanel()
    {
        yield return new WaitForSeconds(1);
        clearPanel.SetActive(false);
        MapScreenData mapScreenData = new MapScreenData(stage.id, true, isMaxClearedStage, stage.id == 124);
        EffectManager.GetInstance().Reset();
        SSSceneManager.Instance.Screen("Screen_Map", mapScreenData);
    }

    public void OnFailButtonPressed()
    {
        SoundManager.GetInstance().PlayButtonPressed();
        StartCoroutine(HideFailPanel());
    }

    /// <summary>
    /// Unlike the clear path, the hide animation starts inside the coroutine here, and the map data
    /// leaves out the max-cleared flag.
    /// </summary>
    protected virtual IEnumerator HideFailPanel()
    {
        StageFailAnimation animation = failPanel.GetComponent<StageFailAnimation>();
        animation.Hide();
        yield return new WaitForSeconds(1);

        failPanel.SetActive(false);
        MapScreenData mapScreenData = new MapScreenData(stage.id, true);
        EffectManager.GetInstance().Reset();
        SSSceneManager.Instance.Screen("Screen_Map", mapScreenData);
    }

    public void OnShareButtonPressed()
    {
        StartCoroutine(Share());
    }

    /// <summary>
    /// Deletes the previous capture so the wait loop cannot find an old file. It then checks every
    /// 0.5 seconds for the screenshot and gives up after 10 checks (about 5 seconds). The path is
    /// shared either way.
    /// </summary>
    private IEnumerator Share()
    {
        string fileName = "image.png";
        string filePath = Application.persistentDataPath + "/" + fileName;
        
        File.Delete(filePath);

        Application.CaptureScreenshot(fileName);

        var waitCount = 0;
        do {
            yield return new WaitForSeconds(0.5f);
            if (++waitCount >= 10) {
                break;
            }
        }
        while (!File.Exists(filePath));

        yield return new WaitForEndOfFrame();

        var message = String.Format("Cleared stage {0} !! #monster_sandwich ", stage.id);
        var url = "http://monster-sandwich.example/";

        SocialConnector.Share(message, url, filePath);
    }

    /// <summary>
    /// Shows the item count. The button is enabled only after at least one placement, and then only
    /// when items are left or a reward movie is prepared. The present-box image is shown only in
    /// the movie case.
    /// </summary>
    protected void SyncRewindItemCount() {
        GameSaveData gameSaveData = GameSaveData.Instance;
        rewindItemCountText.text = String.Empty + gameSaveData.rewindItemCount;

        rewindItemPresentBoxImage.gameObject.SetActive(false);
        if (stageProgressSystem.GetPlacedCount() > 0)
        {
            if (gameSaveData.rewindItemCount > 0)
            {
                rewindItemButton.interactable = true;
            }
            else if (AdfurikunMovieRewardManager.GetInstance() && AdfurikunMovieRewardManager.GetInstance().IsMoviePrepared())
            {
                rewindItemButton.interactable = true;
                rewindItemPresentBoxImage.gameObject.SetActive(true);
            }
            else {
                rewindItemButton.interactable = false;
            }
        }
        else {
            rewindItemButton.interactable = false;
        }
    }

    /// <summary>
    /// Enabled only before any placement and while at least one hint item remains, matching the
    /// checks in OnShowHintPressed.
    /// </summary>
    protected void SyncHintItemCount() {
        GameSaveData gameSaveData = GameSaveData.Instance;
        hintItemCountText.text = String.Empty + gameSaveData.hintItemCount;

        if (stageProgressSystem.GetPlacedCount() < 1)
        {
            if (gameSaveData.hintItemCount > 0)
            {
                hintItemButton.interactable = true;
            }
            else {
                hintItemButton.interactable = false;
            }
        }
        else {
            hintItemButton.interactable = false;
        }
    }

    /// <summary>
    /// On Android and in the Windows editor, Escape closes an open menu popup first, otherwise an
    /// open reward-movie popup, and opens the menu only when neither is showing.
    /// </summary>
    void Update () {
        if(Application.isPlaying) {
            if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor) {
                if (this.isActiveAndEnabled && Input.GetKeyDown (KeyCode.Escape)) {
                    MenuPopup menu = MenuPopup.GetInstance();
                    MovieRewardPopup movieReward = MovieRewardPopup.GetInstance();
                    if (menu != null && menu.isActiveAndEnabled)
                    {
                        menu.OnCloseButtonPressed();
                    }
                    else if (movieReward != null && movieReward.isActiveAndEnabled)
                    {
                        movieReward.OnCloseButtonPressed();
                    } 
                    else
                    {
                        this.OnMenuPressed();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Subscribes the finger-hiding handler only when the stage names a finger animation. It then
    /// shows the tutorial image, hides the loading screen, and starts the finger animation three
    /// seconds later.
    /// </summary>
    private IEnumerator StartTutorial()
    {
        if (stage.tutorialAnimationStateName != null) {
            playFingerAnimation = true;
        }
        else {
            playFingerAnimation = false;
        }

        if (stage.tutorialAnimationStateName != null)
        {
            gridSystem.onGridItemPlacedStart += OnGridItemPlacedStartForTutorial;
        }

        tutorialImage.gameObject.SetActive(true);
        tutorialImage.sprite = AssetBundleLoader.GetInstance().LoadSprite(stage.tutorialImageName);
        if (SSSceneManager.Instance)
        {
            SSSceneManager.Instance.HideLoading(false);
        }
        tutorialImageAnimation.Open();
        yield return new WaitForSeconds(3);
        if (stage.tutorialAnimationStateName != null)
        {
            PlayFingerAnimation(stage.tutorialAnimationStateName);
        }
    }

    /// <summary>
    /// The first placement start in a tutorial hides the finger. The handler stays subscribed until
    /// OnStageOver removes it.
    /// </summary>
    private void OnGridItemPlacedStartForTutorial(GridPos pos)
    {
        this.playFingerAnimation = false;
        PlayFingerAnimation(null);
    }

    /// <summary>
    /// A null or empty name hides the finger object. Any other name shows it and plays that
    /// animator state.
    /// </summary>
    private void PlayFingerAnimation(string animationStateName)
    {
        if (string.IsNullOrEmpty(animationStateName))
        {
            tutorialFingerAnimation.gameObject.SetActive(false);
        }
        else
        {
            tutorialFingerAnimation.gameObject.SetActive(true);
            tutorialFingerAnimation.Play(animationStateName);
        }
    }

    /// <summary>
    /// Only stage id 13 has a timed hint.
    /// </summary>
    private void StartStageHint(int stageId)
    {
        if (stageId == 13)
        {
            StartCoroutine(StartStage13());
        }
    }

    /// <summary>
    /// Thirty seconds after the stage starts, three ground cells in row 5 (columns 1, 2 and 4)
    /// tween their image colour over ten seconds toward the colours given by ColorUtil.
    /// </summary>
    private IEnumerator StartStage13()
    {
        yield return new WaitForSeconds(30f);

        GridItem gridItem0 = gridSystem.GetGroundGridItemAt(new GridPos(5, 1));
        Image image0 = gridItem0.gameObject.GetComponent<Image>();
        
        GridItem gridItem1 = gridSystem.GetGroundGridItemAt(new GridPos(5, 2));
        Image image1 = gridItem1.gameObject.GetComponent<Image>();

        GridItem gridItem2 = gridSystem.GetGroundGridItemAt(new GridPos(5, 4));
        Image image2 = gridItem2.gameObject.GetComponent<Image>();
        
        image0.DOColor(ColorUtil.GetColor("E68196AC"), 10f);
        image1.DOColor(ColorUtil.GetColor("E68196AC"), 10f);
        image2.DOColor(ColorUtil.GetColor("25A6B2B3"), 10f);
    }

    // test ステージクリア
    public void OnDebugClearButtonPressed()
    {
        StartCoroutine(Clear());
    }

    /// <summary>
    /// Ends the stage as cleared after 0.7 seconds, calling OnStageOver directly rather than going
    /// through the progress system.
    /// </summary>
    private IEnumerator Clear()
    {
        yield return new WaitForSeconds(0.7f);
        OnStageOver(true);
    }
}
