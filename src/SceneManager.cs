/*
 * Boot scene manager: Awake turns on logging, reports the app boot with the saved stage, forces
 * portrait, fullscreen and no sleep, caps the frame rate at 30, then starts Manager and DOTween,
 * clears the cached asset bundle and applies the saved mute settings. On the first scene load it
 * shows the loading overlay and waits a frame. It then loads the Title asset bundle, marks the
 * bundle as downloaded, preloads the main scenes and initializes StageManager. Only after that
 * does it show the first scene and hide the overlay.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using SDK;
using UTNotifications;

public class SceneManager : SSSceneManager {

	private const bool MASTERDATA_LOAD_FROM_REMOTE = false;

	private GUIStyle m_guiStyle;

	protected override void Awake() {

		base.Awake();

		Debug.logger.logEnabled = true;

		AnalyticsManager.GetInstance ().BootedApp (SavableSingleton<GameSaveData>.Instance.GetStage());

		UnityEngine.Screen.orientation = ScreenOrientation.LandscapeLeft;
		UnityEngine.Screen.orientation = ScreenOrientation.Portrait;
		UnityEngine.Screen.fullScreen = true;
        UnityEngine.Screen.sleepTimeout = SleepTimeout.NeverSleep;

		Application.targetFrameRate = 30;

        Manager.Instance.Initialize(false);

        DG.Tweening.DOTween.Init (false, true, DG.Tweening.LogBehaviour.ErrorsOnly);

        SavableSingleton<GameSaveData>.Instance.ClearCachedAssetBundle();

		InitSound ();
	}

	private void InitSound(){
		Sound.GetInstance ().MuteBgm (SavableSingleton<GameSaveData>.Instance.muteBgm);
		Sound.GetInstance ().MuteSe (SavableSingleton<GameSaveData>.Instance.muteSe);
	}

	protected override void OnFirstSceneLoad () {
		SSSceneManager.Instance.ShowLoading (0.5f);
		StartCoroutine (OnFirstSceneLoadDelay ());
	}

	private IEnumerator OnFirstSceneLoadDelay() {

		// Waits one frame before starting the bundle load.
		yield return null;

		AssetBundleLoader.AssetType[] assetTypes = {
			AssetBundleLoader.AssetType.Title,
		};

		StartCoroutine (AssetBundleLoader.GetInstance ().LoadAsset (assetTypes));
		StartCoroutine (AssetBundleLoader.GetInstance ().WhenLoaded (assetTypes, () => {

            SavableSingleton<GameSaveData>.Instance.DownloadedAssetBundle();

            PreLoadScenes();
			// The first scene is shown only from StageManager's completion callback, so stage data
			// is ready before any screen appears.
			StageManager.GetInstance().Init(false, this, () => {
				ShowFirstScene(false);
			});
		}));
	}

	private void SyncNtpDate() {
		NtpDateManager.GetInstance ().SyncDate (() => {

			PreLoadScenes();

		}, (result) => {
			StageManager.GetInstance().Init(false, this, () => {});
		});
	}

	private void PreLoadScenes() {
		SSSceneManager.Instance.PreLoadScene ("Screen_Map");
		SSSceneManager.Instance.PreLoadScene ("Popup_Shop");
        SSSceneManager.Instance.PreLoadScene("Screen_Play");
        SSSceneManager.Instance.PreLoadScene("Screen_InfiniteStage");
    }

	private void ShowFirstScene(bool gameServiceConnected) {

		// The loading overlay opened in OnFirstSceneLoad is hidden here, once the first screen's
		// callback fires.
		SSSceneManager.Instance.Screen (m_FirstSceneName, null, ctrl => {
            SSSceneManager.Instance.HideLoading ();
		}, null);
	}
}
