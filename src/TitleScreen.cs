/*
 * Title screen controller. Awake initializes DOTween, starts loading the Title asset bundle and
 * queues LoadImages for when it is loaded. The play button logs analytics, loads the Map bundle
 * and opens the map at the saved stage. Other buttons change save data directly or open Game
 * Center and achievements, authenticating first when needed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Fabric.Answers;

public class TitleScreen : SSController {

	[SerializeField]
	private GameObject canvas;

	[SerializeField]
	private Button achievementButton;
	
	public override void Awake () {
		base.Awake ();
		DG.Tweening.DOTween.Init (false, true, DG.Tweening.LogBehaviour.ErrorsOnly);
		StartCoroutine (AssetBundleLoader.GetInstance ().LoadAsset (AssetBundleLoader.AssetType.Title));
		
		StartCoroutine (AssetBundleLoader.GetInstance ().WhenLoaded (AssetBundleLoader.AssetType.Title, () => {
			LoadImages();
		}));
	}
	
	private void LoadImages () {
	}
	
	/// <summary>
	/// Passing false to SetParent keeps the given values as local coordinates, so the position is
	/// relative to the canvas.
	/// </summary>
	private void ApplyTitleImage(GameObject prefab, Vector3 position) {
		GameObject image = Instantiate (prefab, position, Quaternion.identity);
		image.transform.SetParent (canvas.transform, false);
	}
	
	private void LoadPlayButton () {
		GameObject playButtonPrefab = (GameObject)AssetBundleLoader.GetInstance ().LoadObject ("PlayButton");
		// With the parenting below, the button ends up 260 units under the canvas origin.
		GameObject playButton = Instantiate (playButtonPrefab, new Vector3(0, -260, 0), Quaternion.identity);
		playButton.transform.SetParent (canvas.transform, false);
		
		Button button = playButton.GetComponentInChildren<Button> ();
		button.onClick.AddListener(OnPlayButtonPressed);
	}
	
	public override void Start () {
		base.Start ();
	}
	
	public override void OnShow () {
		
		base.OnShow ();
	}
	
	public override void OnStartWithoutSceneManager () {
		OnSet (null);
	}
	
	public override void OnSet (object data) {
		
		base.OnSet (data);
		SoundManager.GetInstance ().PlayTitle ();
	}
	
	public void OnGameCenterButtonPressed () {
		SSSceneManager.Instance.Screen ("Screen_GameCenter");
	}
	
	public void OnPlayButtonPressed () {
		SoundManager.GetInstance ().PlayButtonPressed ();

        // The stage is read from save data both for analytics and for the map screen.
        AnalyticsManager.GetInstance().StartedGame(SavableSingleton<GameSaveData>.Instance.GetStage());

        int stage = SavableSingleton<GameSaveData>.Instance.GetStage();
		MapScreenData mapScreenData = new MapScreenData(stage, false, false, false);

		SSSceneManager.Instance.ShowLoading (0.5f);
		StartCoroutine (AssetBundleLoader.GetInstance ().LoadAsset (AssetBundleLoader.AssetType.Map));
		// Screen_Map opens only after the Map bundle is loaded, while the loading overlay is still
		// showing.
		StartCoroutine (AssetBundleLoader.GetInstance ().WhenLoaded (AssetBundleLoader.AssetType.Map, () => {
			SSSceneManager.Instance.Screen ("Screen_Map", mapScreenData);
		}));
	}
	
	public void OnRecoverButtonPressed () {
		// Refills life, sets the hint count to 70 (replacing the old count) and saves.
		SavableSingleton<GameSaveData>.Instance.RecoverFull ();
		SavableSingleton<GameSaveData>.Instance.hintItemCount = 70;
		SavableSingleton<GameSaveData>.Instance.Save ();
	}
	
	public void OnClearButtonPressed () {
		// Jumps the saved stage to a fixed value and saves it.
		SavableSingleton<GameSaveData>.Instance.SetStage (124);
		SavableSingleton<GameSaveData>.Instance.Save ();
	}
	
	public void OnTrashCanButtonPressed () {
		// Clears and saves both the game save and the remote data.
		SavableSingleton<GameSaveData>.Instance.Clear ();
		SavableSingleton<GameSaveData>.Instance.Save ();
		
		SavableSingleton<RemoteData>.Instance.Clear ();
		SavableSingleton<RemoteData>.Instance.Save ();
	}
	
	public void OnAllMonstersButtonPressed () {
		
		
		BookSaveData bookSaveData = SavableSingleton<BookSaveData>.Instance;
		// Adds a record marked as born for every monster ID in the book, then saves once after the
		// loop.
		foreach (int monsterId in BookMonsterManager.GetInstance ().GetBookMonsters ().Keys) {
			
			BookMonsterSaveData bookMonsterSaveData = new BookMonsterSaveData (monsterId);
			bookMonsterSaveData.SetBorn (true);
			bookSaveData.AddBookMonster (bookMonsterSaveData);
		}
		
		bookSaveData.Save ();
	}
	
	public void OnAchievementButtonPressed () {
		
		// Shows achievements at once if already signed in. Otherwise it signs in first and shows
		// them only on success. A failed sign-in does nothing.
		if (Social.localUser.authenticated) {
			UnityEngine.Social.ShowAchievementsUI ();
		}
		else {
			Social.localUser.Authenticate ((bool success) => {
				if (success) {
					UnityEngine.Social.ShowAchievementsUI ();
				}
			});
		}
	}

	private void Play () {
	}
	
	/// <summary>
	/// Waits 0.2 seconds, then opens the tutorial screen.
	/// </summary>
	public void PlayTutorial () {
		StartCoroutine (IETempTutorial ());
	}
	
	
	private IEnumerator IETempPlay () {
		yield return new WaitForSeconds (0.2f);
		SSSceneManager.Instance.Screen ("Screen_Play");
	}
	
	private IEnumerator IETempTutorial () {
		yield return new WaitForSeconds (0.2f);
		SSSceneManager.Instance.Screen ("Screen_Tutorial");
	}
}
