using System;
using System.IO;
using Xunit;

public class BootTests : SceneTest
{
    [Fact]
    public void SceneManagerShowsTheTitleOnceFramesRunAndSendsTheBootEvent()
    {
        var console = new StringWriter();
        TextWriter original = Console.Out;
        Console.SetOut(console);
        try
        {
            Build<AssetBundleLoader>();
            Build<SceneManager>(manager => manager.m_FirstSceneName = "Screen_Title");
            RunFrames(10);
        }
        finally
        {
            Console.SetOut(original);
        }

        Assert.Equal("Screen_Title", SSSceneManager.Instance.GetCurrentSceneName());
        Assert.Contains("Screen_Map", SSSceneManager.Instance.PreloadedScenes);
        Assert.Contains("Analytics: AppBoot stage=stage_0", console.ToString());
    }

    [Fact]
    public void OfflineServicesFlagNoNewVersionAndShowNoPopup()
    {
        Build<SSSceneManager>();
        AppUpdateChecker checker = Build<AppUpdateChecker>();
        RemoteDataManager remoteDataManager = Build<RemoteDataManager>();
        RunFrames(3);

        remoteDataManager.Show();

        Assert.False(checker.ExistsNewVersion());
        Assert.Empty(SSSceneManager.Instance.PopUps);
    }
}
