using UnityEngine.UI;
using Xunit;

public class ScreenTests : SceneTest
{
    [Fact]
    public void PlayButtonOpensTheMapOnTheSavedStage()
    {
        SavableSingleton<GameSaveData>.Instance.SetStage(7);
        Build<AssetBundleLoader>();
        Build<SSSceneManager>();
        TitleScreen title = Build<TitleScreen>();
        RunFrames(3);

        title.OnPlayButtonPressed();
        RunFrames(40);

        Assert.Equal("Screen_Map", SSSceneManager.Instance.GetCurrentSceneName());
        Assert.Equal(7, ((MapScreenData)SSSceneManager.Instance.CurrentScreen.data).lastClearedStage);
    }

    [Fact]
    public void StageButtonWithoutLifeOpensNoLifeAndWithLivesOpensItsStage()
    {
        Build<AssetBundleLoader>();
        Build<SSSceneManager>();
        StageButton stageButton = Build<StageButton>(button => button.stage = 5);
        RunFrames(1);
        GameSaveData saveData = SavableSingleton<GameSaveData>.Instance;
        saveData.ConsumeLife(saveData.maxLifeCount);

        stageButton.GetComponent<Button>().onClick.Invoke();
        Assert.Equal("Popup_NoLife", SSSceneManager.Instance.GetCurrentSceneName());

        saveData.RecoverFull();
        stageButton.GetComponent<Button>().onClick.Invoke();
        RunFrames(100);

        Assert.Equal("Screen_Play", SSSceneManager.Instance.GetCurrentSceneName());
        Assert.Equal(5, ((PlayScreenData)SSSceneManager.Instance.CurrentScreen.data).stageId);
    }
}
