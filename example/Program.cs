using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. It creates the objects of the first scene, runs frames until
/// the scene manager shows its first screen, then prints where the game stands.
/// </summary>
public static class Program
{
    private const int MAX_FRAMES = 300;
    private const float FRAME_SECONDS = 1f / 30f;

    public static int Main()
    {
        // The scene manager is set up inactive, as the scene would hold it, then woken.
        var sceneManagerObject = new GameObject("SceneManager");
        sceneManagerObject.SetActive(false);
        SceneManager sceneManager = sceneManagerObject.AddComponent<SceneManager>();
        sceneManager.m_FirstSceneName = "Screen_Title";

        new GameObject("AssetBundleLoader").AddComponent<AssetBundleLoader>();
        new GameObject("AppUpdateChecker").AddComponent<AppUpdateChecker>();
        new GameObject("RemoteDataManager").AddComponent<RemoteDataManager>();
        new GameObject("PushNotificator").AddComponent<PushNotificator>();
        new GameObject("AdfurikunMovieRewardManager").AddComponent<AdfurikunMovieRewardManager>();
        new GameObject("AdfurikunBannerInterstitialManager").AddComponent<AdfurikunBannerInterstitialManager>();
        sceneManagerObject.SetActive(true);

        for (int frame = 0; frame < MAX_FRAMES && sceneManager.CurrentScreen == null; frame++)
        {
            Engine.RunFrame(FRAME_SECONDS);
        }

        string screen = sceneManager.GetCurrentSceneName();
        GameSaveData saveData = SavableSingleton<GameSaveData>.Instance;
        Console.WriteLine("Screen asked for: " + (screen ?? "none"));
        Console.WriteLine("Loading overlay: " + (sceneManager.IsLoadingShown ? "up" : "down"));
        Console.WriteLine("Stage: " + saveData.GetStage() + ", floor: " + saveData.GetFloor() + ", lives: " + saveData.GetLifeCount() + "/" + saveData.maxLifeCount);
        return screen == "Screen_Title" ? 0 : 1;
    }
}
