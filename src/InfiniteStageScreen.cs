/*
 * Runs the endless floor mode. Each floor's stage is generated by StageMaker from a seed, with
 * randomly rolled drop items and possibly a monster egg. The stage is handed to the grid, piece
 * and progress systems once the play assets are loaded. OnSet is the entry point for every floor
 * change. Clearing a floor moves to floor+1 through HideClearPanel. The fail panel can replay the
 * floor with the stored seed, rebuild it with seed 0 after a reward video, or return to the map.
 * Picked items update saved counts and the monster book, and OnCleared saves the best floor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using MonsterSandwichStageMaker;
using MonsterSandwichStageMaker.System;
using MonsterSandwichStageMaker.Utils;
using NCMB;

public class InfiniteStageScreen : PlayScreen {
	public const int INITIAL_LIFE = 3;

	[SerializeField]
	private Text lifeText;

	private RectTransform lifeTextTransform;

	/// <summary>
	/// Seed that StageMaker reports after the last generation; the retry paths pass it back so the
	/// same floor can be rebuilt.
	/// </summary>
	private int seed;

	/// <summary>
	/// Egg placed in the current stage, or null when there is none; OnStageItemPicked reads it to
	/// record the catch.
	/// </summary>
	private BookMonster egg;

	private InfiniteStageFailPanelArrangement failPanelArrangement;

	private Button continueButton;

	/// <summary>
	/// The second value is a percent chance checked in CreateRandomStageItems: hint and rewind pass
	/// about 5 rolls in 100, and key passes about 10.
	/// </summary>
	private readonly DropItem[] DROP_ITEMS = {
		new DropItem(GridItemType.ItemHint, 5),
		new DropItem(GridItemType.ItemRewind, 5),
		new DropItem(GridItemType.ItemKey, 10)
	};

	public InfiniteStageScreen() {
	}

	public override void Start() {
		base.Start();
		lifeTextTransform = lifeText.GetComponent<RectTransform>();
	}

	protected override void LoadResultPanels() {
		clearPanel = ApplyResultPanel((GameObject)AssetBundleLoader.GetInstance().LoadObject("InfiniteStageClearPanel"), new Vector3(-2000, 1000, 0));
		clearPanelScript = clearPanel.GetComponent<ClearPanel>();
		Button[] buttons = clearPanel.GetComponentsInChildren<Button>();
		SetClearButtons(buttons);
		// The fail panel's buttons come from its arrangement component, which ShowFailPanel also
		// uses to pick a layout by remaining lives.
		failPanel = ApplyResultPanel((GameObject)AssetBundleLoader.GetInstance().LoadObject("InifiniteStageFailPanel"), new Vector3(-2000, 1200, 0));
		failPanelArrangement = failPanel.GetComponent<InfiniteStageFailPanelArrangement>();
		SetFailButtons(failPanelArrangement);
		clearPanel.SetActive(false);
		failPanel.SetActive(false);
	}

	public override void OnStartWithoutSceneManager() {
		StageManager.GetInstance().Init(false, this, () => {
			// Floor 0 is passed here, and OnSet turns it into floor 1; the seed is 0 and the
			// section is -1.
			InfiniteStageScreenData data = new InfiniteStageScreenData(0, -1, true, 0);
			OnSet(data);
		});
	}

	/// <summary>
	/// Builds the stage for the floor in the data. It resolves the egg, rolls the items, generates
	/// the stage, then stamps the floor as the stage id. The clear and retry paths later read that
	/// id back as the current floor.
	/// </summary>
	public override Stage LoadStage(object data) {
		MonsterSandwichStageMaker.Utils.Logger.GetInstance().Clear();
		InfiniteStageScreenData infiniteStageData = (InfiniteStageScreenData)data;
		StageMaker stageMaker = new StageMaker(infiniteStageData.seed);
		egg = GetEgg(infiniteStageData.floor);
		if(egg != null) {
			// Eggs with ids 11, 14 and 27 are dropped here, so their monsters are never placed in
			// a generated stage.
			if(egg.id == 11 || egg.id == 14 || egg.id == 27) {
				egg = null;
			}
		}
		bool hasEgg = egg != null;
		List<GridItemType> items = CreateRandomStageItems();
		if(hasEgg) {
			items.Add(GridItemType.ItemEgg);
		}
		// The seed is read back after generation so that a retry can pass the same value in again.
		stageMaker.Run(60, items.ToArray());
		this.seed = stageMaker.GetSeed();
		Stage stage = stageMaker.GetStage();
		stage.id = infiniteStageData.floor;
		Section section = GetSection(infiniteStageData.floor);
		stage.sectionId = section.id;
		stage.section = section;
		return stage;
	}

	private List<GridItemType> CreateRandomStageItems() {
		List<GridItemType> items = new List<GridItemType>();
		foreach(DropItem dropItem in DROP_ITEMS) {
			// The int overload of Range(0, 100) yields 0 to 99. A ratio of 5 therefore passes for
			// 0 to 4, which is 5 rolls in 100. Each item is rolled on its own, so a stage may get
			// none or all three.
			int value = UnityEngine.Random.Range(0, 100);
			if(value < dropItem.ratio) {
				items.Add(dropItem.gridItemType);
			}
		}
		return items;
	}

	/// <summary>
	/// Returns null when the floor has no egg or the book already holds that monster, so an owned
	/// monster's egg is not placed again.
	/// </summary>
	private BookMonster GetEgg(int floor) {
		BookMonster egg = MonsterEggManager.GetInstance().GetEgg(floor);
		if(egg == null) {
			return null;
		}
		bool hasMonster = SavableSingleton<BookSaveData>.Instance.HasBookMonster(egg.id);
		if(hasMonster) {
			return null;
		}
		return egg;
	}

	public override void OnSet(object data) {
		// Lookups and event subscriptions run only on the first call, while gridSystem is null.
		// This keeps repeated floor changes from attaching the same handlers twice.
		// OnGridItemPlaced is subscribed before the progress system's start handler, so it runs
		// first.
		if(gridSystem == null) {
			gridSystem = GetComponent<GridSystem>();
			pieceSystem = GetComponent<PieceSystem>();
			stageProgressSystem = GetComponent<StageProgressSystem>();
			gridSystem.onGridItemPlacedStart += OnGridItemPlaced;
			gridSystem.onGridItemPlacedStart += stageProgressSystem.OnGridItemPlacedStart;
			gridSystem.onStageItemPicked += OnStageItemPicked;
			gridSystem.onGridItemPlacedEnd += stageProgressSystem.OnGridItemPlacedEnd;
			stageProgressSystem.onStageOver += OnStageOver;
			stageProgressSystem.onPlacedCountChanged += OnPlacedCountChanged;
		}
		SoundManager.GetInstance().PlayStage();
		// History from the previous floor is dropped before the new floor is built.
		GridHistory.GetInstance().Clear();
		var infiniteStageData = (InfiniteStageScreenData)data;
		if(infiniteStageData.floor == 0) {
			// 0 floor is not exist.
			infiniteStageData.floor = 1;
		}
		var newStage = LoadStage(data);
		AnalyticsManager.GetInstance().StartedInfiniteStage(newStage.id);
		SyncRewindItemCount();
		SyncHintItemCount();
		// The stage field keeps pointing at the previous floor until the play assets are loaded
		// and this callback replaces it.
		StartCoroutine(AssetBundleLoader.GetInstance().WhenLoaded(AssetBundleLoader.AssetType.Play, () => {
			gridSystem.Load(newStage);
			pieceSystem.Load(newStage);
			stageProgressSystem.SetGridSystem(gridSystem);
			stageProgressSystem.SetPieceSystem(pieceSystem);
			stageProgressSystem.Load(newStage, false);
			LoadBackground(newStage);
			stage = newStage;
			if(SSSceneManager.Instance) {
				SSSceneManager.Instance.HideLoading();
			}
		}));
	}

	private void OnStageItemPicked(GridItemType type) {
		SoundManager.GetInstance().PlayGetItem();
		// Egg catches are saved at once. The egg != null check skips floors where the egg was
		// filtered out.
		if(type == GridItemType.ItemEgg &&
			egg != null) {
			BookSaveData bookData = SavableSingleton<BookSaveData>.Instance;
			BookMonsterSaveData monsterData = new BookMonsterSaveData(egg.id);
			bookData.AddBookMonster(monsterData);
			bookData.Save();
			AnalyticsManager.GetInstance().CaughtMonster(egg.id);
		}
		else if(type == GridItemType.ItemHint) {
			AddHint();
		}
		else if(type == GridItemType.ItemRewind) {
			AddRewind();
		}
		else if(type == GridItemType.ItemKey) {
			// A key ends the floor as cleared after the delay in Clear.
			StartCoroutine(Clear());
		}
	}

	public void ClearStageDebug() {
		StartCoroutine(Clear());
	}

	/// <summary>
	/// Waits 0.7 seconds, then reports the stage as over with a success flag through the same
	/// OnStageOver handler the progress system calls.
	/// </summary>
	private IEnumerator Clear() {
		yield return new WaitForSeconds(0.7f);
		OnStageOver(true);
	}

	protected override void OnCleared() {
		clearPanelScript.SetStageNumber(stage.id);
		PlayWinAnimation();
		// The record is saved and reported only for a floor above the saved best. Example: with 7
		// saved, clearing 8 stores 8, while clearing 5 stores nothing.
		bool isMaxCleared = stage.id > SavableSingleton<GameSaveData>.Instance.GetFloor();
		if(isMaxCleared) {
			SavableSingleton<GameSaveData>.Instance.SetFloor(stage.id);
			SavableSingleton<GameSaveData>.Instance.Save();
			AnalyticsManager.GetInstance().ClearedInfiniteStage(stage.id);
		}
		StartCoroutine(ShowClearPanel());
	}

	protected override void OnFailed() {
		// The life is taken before the panel is arranged, so the check in ShowFailPanel sees what
		// remains. Example: with 1 life, the count drops to 0 and the without-life layout is
		// shown.
		ConsumeLife();
		StartCoroutine(ShowFailPanel());
	}

	protected override IEnumerator ShowFailPanel() {
		yield return new WaitForSeconds(1.0f);
		if(SavableSingleton<GameSaveData>.Instance.GetLifeCount() > 0) {
			failPanelArrangement.ArrangeToFailWithLife();
		}
		else {
			failPanelArrangement.ArrangeToFailWithoutLife();
		}
		// Turning the panel off and then on makes its enable handling run again, even if it was
		// still active.
		failPanel.SetActive(false);
		failPanel.SetActive(true);
	}

	protected override IEnumerator HideClearPanel() {
		yield return new WaitForSeconds(1.0f);
		clearPanel.SetActive(false);
		EffectManager.GetInstance().Reset();
		// The next floor is the current id plus 1. It starts with section -1, changeSection true
		// and seed 0, the same values a fresh start uses.
		int nextFloor = this.stage.id + 1;
		InfiniteStageScreenData screenData = new InfiniteStageScreenData(nextFloor, -1, true, 0);
		OnSet(screenData);
	}

	private Section GetSection(int floor) {
		// There are five floors per section, capped at 13. Floors 1-5 give section 1, floor 6
		// gives 2, and floors 61-65 give 13. Floor 66 computes 14, and every later floor stays at
		// 13.
		int sectionId = (floor - 1) / 5 + 1;
		sectionId = Mathf.Min(sectionId, 13);
		return StageManager.GetInstance().GetInfiniteSection(sectionId);
	}

	private Section GetRandomSection(int sectionId, bool changeSection) {
		// Section 0 picks any random infinite section, changeSection picks one other than
		// sectionId, and otherwise the given section is returned.
		if(sectionId == 0) {
			return StageManager.GetInstance().GetRandomInfiniteSection();
		}
		if(changeSection) {
			return StageManager.GetInstance().GetRandomInfiniteSectionExcept(sectionId);
		}
		return StageManager.GetInstance().GetInfiniteSection(sectionId);
	}

	private void SetFailButtons(InfiniteStageFailPanelArrangement arrangement) {
		Button continueWithLifeButton = arrangement.GetContinueWithLifeButton();
		continueWithLifeButton.onClick.AddListener(() => {
			OnContinueWithLifeButtonPressed();
		});
		Button changeStageWithVideoButton = arrangement.GetChangeStageWithVideoButton();
		changeStageWithVideoButton.onClick.AddListener(() => {
			OnChangeStageWithVideoButtonPressed();
		});
		Button continueWithVideoButton = arrangement.GetContinueWithVideoButton();
		continueWithVideoButton.onClick.AddListener(() => {
			OnContinueWithVideoButtonPressed();
		});
		Button giveUpButton = arrangement.GetGiveUpButton();
		giveUpButton.onClick.AddListener(() => {
			OnGiveUpButtonPressed();
		});
	}

	/// <summary>
	/// Replays the same floor with the stored seed. No life is taken here because OnFailed already
	/// took one.
	/// </summary>
	private void OnContinueWithLifeButtonPressed() {
		SoundManager.GetInstance().PlayButtonPressed();
		StageFailAnimation anim = failPanel.GetComponent<StageFailAnimation>();
		anim.Hide();
		failPanel.SetActive(false);
		EffectManager.GetInstance().Reset();
		int floor = this.stage.id;
		bool changeSection = false;
		InfiniteStageScreenData screenData = new InfiniteStageScreenData(floor, stage.section.id, changeSection, seed);
		OnSet(screenData);
	}

	private void OnChangeStageWithVideoButtonPressed() {
		SoundManager.GetInstance().PlayButtonPressed();
		Sound.GetInstance().MuteBgm(true);
		// Background music is muted during the video and then restored to the saved mute setting.
		// If the video is not played, only that option's panel is deactivated.
		AdfurikunMovieRewardManager.GetInstance().Play((isPlayed) => {
			Sound.GetInstance().MuteBgm(SavableSingleton<GameSaveData>.Instance.muteBgm);
			if(isPlayed) {
				ChangeStage();
			}
			else {
				failPanelArrangement.DeactivateChangeStageWithVideoPanel();
			}
		});
	}

	private void ChangeStage() {
		StageFailAnimation anim = failPanel.GetComponent<StageFailAnimation>();
		anim.Hide();
		failPanel.SetActive(false);
		EffectManager.GetInstance().Reset();
		int floor = this.stage.id;
		bool changeSection = true;
		// Seed 0 is passed instead of the stored seed, so the failed stage's seed is not reused
		// for this floor.
		int seed = 0;
		InfiniteStageScreenData screenData = new InfiniteStageScreenData(floor, stage.section.id, changeSection, seed);
		OnSet(screenData);
	}

	private void OnContinueWithVideoButtonPressed() {
		SoundManager.GetInstance().PlayButtonPressed();
		Sound.GetInstance().MuteBgm(true);
		AdfurikunMovieRewardManager.GetInstance().Play((isPlayed) => {
			Sound.GetInstance().MuteBgm(SavableSingleton<GameSaveData>.Instance.muteBgm);
			if(isPlayed) {
				ResurrectAndContinue();
			}
			else {
				failPanelArrangement.DeactivateContinueWithVideoPanel();
			}
		});
	}

	/// <summary>
	/// Like the life continue, this replays with the stored seed, but the panel is turned off
	/// without running the fail animation's Hide.
	/// </summary>
	private void ResurrectAndContinue() {
		failPanel.SetActive(false);
		EffectManager.GetInstance().Reset();
		int floor = this.stage.id;
		bool changeSection = false;
		InfiniteStageScreenData screenData = new InfiniteStageScreenData(floor, stage.section.id, changeSection, seed);
		OnSet(screenData);
	}

	private void OnGiveUpButtonPressed() {
		SoundManager.GetInstance().PlayButtonPressed();
		StartCoroutine(HideFailPanel());
	}

	/// <summary>
	/// Plays the hide animation and waits one second, then switches to the map using the
	/// infinite-mode map data.
	/// </summary>
	protected override IEnumerator HideFailPanel() {
		var anim = failPanel.GetComponent<StageFailAnimation>();
		anim.Hide();
		yield return new WaitForSeconds(1.0f);
		failPanel.SetActive(false);
		EffectManager.GetInstance().Reset();
		MapScreenData mapScreenData = MapScreenData.CreateForInfiniteStage();
		SSSceneManager.Instance.Screen("Screen_Map", mapScreenData);
	}

	protected override void OnGridItemPlaced(GridPos pos) {
		SaveHistory();
	}

	private void AddHint() {
		GameSaveData saveData = SavableSingleton<GameSaveData>.Instance;
		// The count is saved immediately, then the on-screen text is synced and pulsed.
		saveData.hintItemCount += 1;
		saveData.Save();
		SyncHintItemCount();
		AnimateScaleTransform(hintItemCountText.GetComponent<RectTransform>());
	}

	private void AddRewind() {
		GameSaveData saveData = SavableSingleton<GameSaveData>.Instance;
		saveData.rewindItemCount += 1;
		saveData.Save();
		SyncRewindItemCount();
		AnimateScaleTransform(rewindItemCountText.GetComponent<RectTransform>());
	}

	/// <summary>
	/// Scales to twice the final scale over 0.2 seconds, then settles at the final scale over 0.1
	/// seconds. With the default of 1, this goes to 2 and back to 1.
	/// </summary>
	protected void AnimateScaleTransform(RectTransform target, float finalScale = 1.0f) {
		if(target == null) {
			return;
		}
		var seq = DOTween.Sequence();
		seq.Append(target.DOScale(new Vector3(finalScale * 2f, finalScale * 2f), 0.2f));
		seq.Append(target.DOScale(new Vector3(finalScale, finalScale), 0.1f));
	}

	public void GenMonster() {
		BookSaveData bookData = SavableSingleton<BookSaveData>.Instance;
		// The int overload of Range(1, 30) gives ids 1 to 29. The loop retries until
		// AddBookMonster reports success, then saves once.
		int id = UnityEngine.Random.Range(1, 30);
		BookMonsterSaveData monsterData = new BookMonsterSaveData(id);
		while(!bookData.AddBookMonster(monsterData)) {
			id = UnityEngine.Random.Range(1, 30);
			monsterData = new BookMonsterSaveData(id);
		}
		bookData.Save();
	}

	public void StartFloor(int floor) {
		EffectManager.GetInstance().Reset();
		InfiniteStageScreenData screenData = new InfiniteStageScreenData(floor, -1, true, 0);
		OnSet(screenData);
	}

	public void SkipFloor(int floorOffset) {
		EffectManager.GetInstance().Reset();
		// The target floor is offset from the current stage id. For example, floor 4 with an
		// offset of 3 starts floor 7.
		InfiniteStageScreenData screenData = new InfiniteStageScreenData(this.stage.id + floorOffset, -1, true, 0);
		OnSet(screenData);
	}
}
