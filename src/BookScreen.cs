/*
 * Drives the monster book screen: it loads the "book" asset bundle, fills a grid of 30 cells from
 * saved book data, and shows the selected monster's large image, name image and localized
 * description in one shared panel. Start and OnSet both request the bundle and do their work in
 * WhenLoaded callbacks. Start builds the egg effect objects, and OnSet fills the grid and selects
 * the first cell. Selecting an unhatched egg plays the tap animation, and tapping that egg marks
 * the monster born, saves, and runs a timed group of effect coroutines whose 1.2 s callback
 * reveals the monster. selectedBookGrid is the selection state these paths share.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using AssetBundles;

public class BookScreen : SSController {

	public const string BACKGROUND_SPRITE_NAME = "BookBackground";
	/// <summary>
	/// Loops pair save id i with grid child i - 1, so ids run 1 to 30 and id 1 sits in child 0.
	/// </summary>
	private const int BOOK_MONSTER_COUNT = 30;

	[SerializeField]
	private Image backgroundImage;
	[SerializeField]
	private Image monsterImage;
	[SerializeField]
	private Image nameImage;
	[SerializeField]
	private Text descText;
	[SerializeField]
	private GameObject grid;
    [SerializeField]
    private GridLayoutGroup gridLayoutGroup;
    [SerializeField]
    private GameObject bookMonsterPrefab;
    [SerializeField]
    private GameObject effectPanel;

    private Button eggTapButton;
    private EggTapAnimation eggTapAnimation;
    private EggOpenAnimation eggOpenAnimation;
    private EggExploadAnimation eggExplodeAnimation;
    private EggTwinkleAnimation eggTwinkleAnimation1;
    private EggTwinkleAnimation eggTwinkleAnimation2;
    private EggTwinkleAnimation eggTwinkleAnimation3;

    /// <summary>
    /// The cell currently highlighted, null until the first selection; OnBookMonsterPressed
    /// unselects the previous one before replacing it.
    /// </summary>
    private BookGrid selectedBookGrid;

	public override void Awake () {
		base.Awake ();
		// IsCache is cleared here, and OnDisable unloads the book bundle and the loader's Book
		// assets, so a later visit loads them again through Start and OnSet.
		IsCache = false;
	}

	public override void OnDisable () {
		AssetBundleManager.ForceUnloadAssetBundle ("book");
		AssetBundleLoader.GetInstance().UnloadAsset(AssetBundleLoader.AssetType.Book);
	}

	public override void Start () {
		StartCoroutine(AssetBundleLoader.GetInstance().LoadAsset(AssetBundleLoader.AssetType.Book));
		// base.Start runs only inside this callback, after all six effect objects exist, so
		// whatever it triggers can already use them.
		StartCoroutine(AssetBundleLoader.GetInstance().WhenLoaded(AssetBundleLoader.AssetType.Book, () =>
        {
            CreateEggTapEffect();
            CreateEggOpenEffect();
            CreateEggExplodeEffect();
            CreateEggTwinkleEffect1();
            CreateEggTwinkleEffect2();
            CreateEggTwinkleEffect3();

            base.Start();
        }));
    }

    private void CreateEggTapEffect()
    {
        GameObject eggTapEffectObject = (GameObject)AssetBundleLoader.GetInstance().LoadObject("EggTapEffect");
        // Instantiate places the object at this position with no parent, and SetParent with false
        // keeps local values, so these coordinates become an offset inside effectPanel; every
        // Create*Effect method works this way.
        var obj = Instantiate(eggTapEffectObject, new Vector3(30, 609, 0), Quaternion.identity);
        obj.transform.SetParent(effectPanel.transform, false);
        eggTapAnimation = obj.GetComponent<EggTapAnimation>();
        eggTapButton = obj.GetComponent<Button>();
        // The tap effect object also serves as the button that hatches the selected egg.
        eggTapButton.onClick.AddListener(OnEggTapPressed);
    }

    private void CreateEggOpenEffect()
    {
        GameObject eggOpenEffectObject = (GameObject)AssetBundleLoader.GetInstance().LoadObject("EggOpenEffect");
        var obj = Instantiate(eggOpenEffectObject, new Vector3(30, 600, 0), Quaternion.identity);
        obj.transform.SetParent(effectPanel.transform, false);
        eggOpenAnimation = obj.GetComponent<EggOpenAnimation>();
    }

    private void CreateEggExplodeEffect()
    {
        GameObject eggExplodeEffectObject = (GameObject)AssetBundleLoader.GetInstance().LoadObject("EggExplodeEffect");
        var obj = Instantiate(eggExplodeEffectObject, new Vector3(0, 600, 0), Quaternion.identity);
        obj.transform.SetParent(effectPanel.transform, false);
        eggExplodeAnimation = obj.GetComponent<EggExploadAnimation>();
    }

    private void CreateEggTwinkleEffect1()
    {
        // All three twinkle effects instantiate the same prefab; only the position and the field
        // they fill differ.
        GameObject eggTwinkleEffect = (GameObject)AssetBundleLoader.GetInstance().LoadObject("EggTwinkleEffect");
        var obj = Instantiate(eggTwinkleEffect, new Vector3(-113, 528, 0), Quaternion.identity);
        obj.transform.SetParent(effectPanel.transform, false);
        eggTwinkleAnimation1 = obj.GetComponent<EggTwinkleAnimation>();
    }

    private void CreateEggTwinkleEffect2()
    {
        GameObject eggTwinkleEffect = (GameObject)AssetBundleLoader.GetInstance().LoadObject("EggTwinkleEffect");
        var obj = Instantiate(eggTwinkleEffect, new Vector3(-105, 758, 0), Quaternion.identity);
        obj.transform.SetParent(effectPanel.transform, false);
        eggTwinkleAnimation2 = obj.GetComponent<EggTwinkleAnimation>();
    }

    private void CreateEggTwinkleEffect3()
    {
        GameObject eggTwinkleEffect = (GameObject)AssetBundleLoader.GetInstance().LoadObject("EggTwinkleEffect");
        var obj = Instantiate(eggTwinkleEffect, new Vector3(121, 706, 0), Quaternion.identity);
        obj.transform.SetParent(effectPanel.transform, false);
        eggTwinkleAnimation3 = obj.GetComponent<EggTwinkleAnimation>();
    }

    public override void OnStartWithoutSceneManager()
	{
        // Standalone runs behave as if the screen were set with null data; OnSet does not read its
        // argument.
        OnSet(null);
	}

    public override void OnSet(object data)
	{
		// The bundle is requested again here, and the grid is filled only in the WhenLoaded
		// callback, once sprites can be loaded.
		StartCoroutine(AssetBundleLoader.GetInstance().LoadAsset(AssetBundleLoader.AssetType.Book));
		StartCoroutine(AssetBundleLoader.GetInstance().WhenLoaded(AssetBundleLoader.AssetType.Book, () =>
        {
            LoadBackground();
            LoadBookMonsters();
            // Must follow LoadBookMonsters, because selection reads the save data that call
            // assigns to child 0.
            SelectFirstMonster();

            if (SSSceneManager.Instance)
            {
                // The loading overlay is hidden only when a scene manager exists, so standalone
                // runs skip it.
                SSSceneManager.Instance.HideLoading(false);
            }
        }));
	}

    protected void SelectFirstMonster()
    {
        // On an empty grid nothing is selected, and the panel keeps whatever it showed before.
        if(grid.transform.childCount > 0)
        {
            Transform childTransform = grid.transform.GetChild(0);
            BookGrid bookGrid = childTransform.GetComponent<BookGrid>();
            BookMonsterSaveData bookMonsterSaveData = bookGrid.GetBookMonsterSaveData();
            // Routed through the press handler so the first cell gets the same highlight and panel
            // update as a tap; if child 0 has no save data, the handler does nothing.
            OnBookMonsterPressed(bookGrid, bookMonsterSaveData);
        }
    }

	protected void LoadBackground()
	{
		backgroundImage.sprite = AssetBundleLoader.GetInstance().LoadSprite(BACKGROUND_SPRITE_NAME);  
	}

	protected void LoadBookMonsters()
	{
        // Two paths: existing cells are reused and refreshed, or else 30 cells are created from
        // bookMonsterPrefab. Either way only cells with saved monster data receive data and a
        // press handler, so other cells do not react to taps.
        if(grid.transform.childCount > 0)
        {
            BookSaveData bookSaveData = SavableSingleton<BookSaveData>.Instance;

            BookGrid bookGrid = null;
            for (int i = 1; i <= BOOK_MONSTER_COUNT; i++)
            {
                // The reuse path expects at least BOOK_MONSTER_COUNT children, because GetChild is
                // called for indices 0 to 29.
                Transform childTransform = grid.transform.GetChild(i - 1);
                bookGrid = childTransform.GetComponent<BookGrid>();
                
                if (bookSaveData.HasBookMonster(i))
                {
                    BookMonsterSaveData bookMonsterSaveData = bookSaveData.GetBookMonster(i);
                    bookGrid.SetBookMonsterSaveData(bookMonsterSaveData);
                    bookGrid.Unselected();

                    bookGrid.bookMonsterPressed += OnBookMonsterPressed;
                }
            }
        }
        else
        {
            BookSaveData bookSaveData = SavableSingleton<BookSaveData>.Instance;

            BookGrid bookGrid = null;
            for (int i = 1; i <= BOOK_MONSTER_COUNT; i++)
            {
                GameObject gridObject = Instantiate(bookMonsterPrefab);
                gridObject.transform.SetParent(grid.transform, false);
                bookGrid = gridObject.GetComponent<BookGrid>();
                // New cells start unselected whether or not they hold a monster.
                bookGrid.Unselected();

                if (bookSaveData.HasBookMonster(i))
                {
                    BookMonsterSaveData bookMonsterSaveData = bookSaveData.GetBookMonster(i);
                    bookGrid.SetBookMonsterSaveData(bookMonsterSaveData);

                    bookGrid.bookMonsterPressed += OnBookMonsterPressed;
                }
            }
        }
	}

	protected void OnBookMonsterPressed(BookGrid bookGrid, BookMonsterSaveData bookMonsterSaveData)
	{
        // Cells without save data are ignored, which leaves both the selection and the panel
        // unchanged.
        if(bookMonsterSaveData != null)
        {
			if (selectedBookGrid != null)
			{
				selectedBookGrid.Unselected();
			}

			selectedBookGrid = bookGrid;
			selectedBookGrid.Selected();
            
            // A born monster fills the panel. For an egg the panel is cleared and the tap
            // animation plays on the egg button that OnEggTapPressed answers.
            if(bookMonsterSaveData.IsBorn())
            {
				BookMonster bookMonster = BookMonsterManager.GetInstance().GetBookMonster(bookMonsterSaveData.id);
				monsterImage.sprite = AssetBundleLoader.GetInstance().LoadSprite(bookMonster.imageLarge);
                monsterImage.enabled = true;

				nameImage.sprite = AssetBundleLoader.GetInstance().LoadSprite(bookMonster.nameImage);
                nameImage.enabled = true;

                BookMonsterLocalizedTextManager.BookMonsterLocalizedData data = BookMonsterLocalizedTextManager.GetInstance().GetLocalizedData();
                // Localized text is keyed by the monster id as a string, so id 7 looks up "7"; the
                // font comes from the same localized data.
                BookMonsterLocalizedTextManager.TextData textData = data.GetTextData(bookMonster.id.ToString());
                descText.font = data.font;

                descText.text = textData.text;
                descText.fontSize = textData.size;
            }
            else
            {
                eggTapAnimation.Play();
                monsterImage.enabled = false;
                nameImage.enabled = false;
                descText.text = null;
            }
        }
	}

    public void OnEggTapPressed()
    {
        // Acts only when a selected cell holds an unhatched monster; with nothing selected, or
        // after hatching, a tap does nothing.
        if (selectedBookGrid != null)
        {
            BookMonsterSaveData bookMonsterSaveData = selectedBookGrid.GetBookMonsterSaveData();

            if ( bookMonsterSaveData != null && !bookMonsterSaveData.IsBorn() )
            {
                eggTapAnimation.Idle();
                monsterImage.sprite = null;
                monsterImage.enabled = false;

                BookMonster bookMonster = BookMonsterManager.GetInstance().GetBookMonster(bookMonsterSaveData.id);
                // Born state is set and saved before the effect starts, so the hatch is stored
                // even if the screen closes during the 1.2 s animation.
                bookMonsterSaveData.SetBorn(true);

				BookSaveData bookSaveData = SavableSingleton<BookSaveData>.Instance;
				bookSaveData.UpdateBookMonsters();
				bookSaveData.Save();

                Sprite monsterSprite = AssetBundleLoader.GetInstance().LoadSprite(bookMonster.imageLarge);
                // Captured because selectedBookGrid can change during the delay, and the tapped
                // cell is the one that must be refreshed.
                BookGrid hatchedBookGrid = selectedBookGrid;
                StartBornEffect(()=>
                {
                    SoundManager.GetInstance ().PlayWin();
                    // The hatched cell is refreshed even when the panel below is left alone.
                    hatchedBookGrid.SetBookMonsterSaveData(bookMonsterSaveData);
                    // Another cell selected meanwhile keeps the panel.
                    if (selectedBookGrid != hatchedBookGrid)
                    {
                        return;
                    }
                    monsterImage.sprite = monsterSprite;
                    monsterImage.enabled = true;

                    nameImage.sprite = AssetBundleLoader.GetInstance().LoadSprite(bookMonster.nameImage);
                    nameImage.enabled = true;

                    BookMonsterLocalizedTextManager.BookMonsterLocalizedData data = BookMonsterLocalizedTextManager.GetInstance().GetLocalizedData();
                    BookMonsterLocalizedTextManager.TextData textData = data.GetTextData(bookMonster.id.ToString());

                    descText.font = data.font;
                    descText.text = textData.text;
                    descText.fontSize = textData.size;
                });
            }
        }
    }

	void Update () 
	{
		if (Application.isPlaying) {
			// Escape matches the Android back button. It is handled only on Android and in the
			// Windows editor, and only while this screen is active: an open book menu popup is
			// closed, otherwise the menu opens.
			if (Application.platform == RuntimePlatform.Android ||
				Application.platform == RuntimePlatform.WindowsEditor) {
				if (isActiveAndEnabled && Input.GetKeyDown (KeyCode.Escape)) {
					MenuBookPopup menuBookPopup = MenuBookPopup.GetInstance ();
					if (menuBookPopup != null && menuBookPopup.isActiveAndEnabled) {
						menuBookPopup.OnCloseButtonPressed ();
					} else {
						OnMenuPressed ();
					}

				}
			}
		}
	}

    public void OnMenuPressed()
    {
		// The first callback hooks OnExit onto the popup's exit event and the second removes it,
		// so each subscription is matched by a removal.
		SSSceneManager.Instance.PopUp("Popup_MenuBook", null, delegate(SSController ctrl)
		{
			MenuBookPopup menuBookPopup = (MenuBookPopup) ctrl;
			menuBookPopup.onExitButtonPressed += this.OnExit;
		},
		delegate(SSController ctrl)
		{
			MenuBookPopup menuBookPopup = (MenuBookPopup) ctrl;
			menuBookPopup.onExitButtonPressed -= this.OnExit;
		});
    }

    public void OnExit()
    {
		// The menu's exit and the back button both lead to the map screen set up for the infinite
		// stage.
		MapScreenData data = MapScreenData.CreateForInfiniteStage();
		SSSceneManager.Instance.Screen( "Screen_Map", data );
    }

	public void OnBackButtonPressed()
	{
		MapScreenData data = MapScreenData.CreateForInfiniteStage();
		SSSceneManager.Instance.Screen( "Screen_Map", data );
	}

    public void OnEffectButtonPressed()
    {
        // Plays the hatch effect alone, with no callback, so save data and the panel stay
        // untouched.
        StartBornEffect(null);
    }

    /// <summary>
    /// All six coroutines start together and time themselves from this call. Open plays from 0 to
    /// 1.2 s, twinkle 1 from 0.9 to 1.4 s, explode and twinkle 2 from 1.0 to 1.5 s, and twinkle 3
    /// from 1.25 to 1.75 s. The callback fires at 1.2 s, as the open animation returns to idle.
    /// </summary>
    private void StartBornEffect(Action actionOnBorn)
    {
        StartCoroutine(ActionOnBorn(actionOnBorn));
        StartCoroutine(StartOpen());
        StartCoroutine(StartExplode());
        StartCoroutine(StartTwinkle1());
        StartCoroutine(StartTwinkle2());
        StartCoroutine(StartTwinkle3());
    }
    
    private IEnumerator ActionOnBorn(Action actionOnBorn)
    {
        yield return new WaitForSeconds(1.2f);
        if (actionOnBorn != null)
        {
            actionOnBorn();
        }
    }

    private IEnumerator StartOpen()
    {
        eggOpenAnimation.Play();
        yield return new WaitForSeconds(1.2f);
        eggOpenAnimation.Idle();
    }

    private IEnumerator StartExplode()
    {
        yield return new WaitForSeconds(1.0f);
        eggExplodeAnimation.Play();
        yield return new WaitForSeconds(0.5f);
        eggExplodeAnimation.Idle();
    }

    private IEnumerator StartTwinkle1()
    {
        yield return new WaitForSeconds(0.9f);
        eggTwinkleAnimation1.Play();
        yield return new WaitForSeconds(0.5f);
        eggTwinkleAnimation1.Idle();
    }

    private IEnumerator StartTwinkle2()
    {
        yield return new WaitForSeconds(1.0f);
        eggTwinkleAnimation2.Play();
        yield return new WaitForSeconds(0.5f);
        eggTwinkleAnimation2.Idle();
    }

    private IEnumerator StartTwinkle3()
    {
        yield return new WaitForSeconds(1.25f);
        eggTwinkleAnimation3.Play();
        yield return new WaitForSeconds(0.5f);
        eggTwinkleAnimation3.Idle();
    }
}
