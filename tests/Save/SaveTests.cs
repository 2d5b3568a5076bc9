using System;
using Xunit;

public class SaveTests : SceneTest
{
    [Fact]
    public void SavedValuesSurviveAResetWithoutDeletingAndResetTrueStartsFresh()
    {
        GameSaveData saveData = SavableSingleton<GameSaveData>.Instance;
        saveData.SetStage(12);
        saveData.hintItemCount = 9;
        saveData.muteBgm = true;
        saveData.Save();

        saveData.Reset(false);
        GameSaveData reloaded = SavableSingleton<GameSaveData>.Instance;
        Assert.NotSame(saveData, reloaded);
        Assert.Equal(12, reloaded.GetStage());
        Assert.Equal(9, reloaded.hintItemCount);
        Assert.True(reloaded.muteBgm);

        reloaded.Reset(true);
        GameSaveData fresh = SavableSingleton<GameSaveData>.Instance;
        Assert.Equal(0, fresh.GetStage());
        Assert.Equal(3, fresh.hintItemCount);

        fresh.SetStage(30);
        fresh.SetFloor(9);
        fresh.Clear();
        Assert.Equal(0, fresh.GetStage());
        Assert.Equal(0, fresh.GetFloor());
    }

    [Fact]
    public void ConsumingALifeCountsDownToTheNextOne()
    {
        GameSaveData saveData = SavableSingleton<GameSaveData>.Instance;

        Assert.True(saveData.ConsumeLife(2));

        Assert.Equal(3, saveData.GetLifeCount());
        Assert.InRange(saveData.GetNextRecoveryInSec(), 598, 600);
        Assert.InRange(saveData.GetFullRecoveryInSec(), 1198, 1200);
        Assert.False(saveData.ConsumeLife(4));
        Assert.Equal(3, saveData.GetLifeCount());
    }

    [Fact]
    public void FirstPlayOfADayAddsAHintAndCountsTheStreak()
    {
        GameSaveData saveData = SavableSingleton<GameSaveData>.Instance;
        saveData.playedAt = Unixtime.FromDateTime(NtpDateManager.GetInstance().Date.AddDays(-1));
        saveData.playedDaysInRow = 4;

        Assert.True(saveData.Play());
        Assert.Equal(4, saveData.hintItemCount);
        Assert.Equal(5, saveData.playedDaysInRow);

        Assert.False(saveData.Play());
        Assert.Equal(4, saveData.hintItemCount);

        saveData.playedAt = Unixtime.FromDateTime(NtpDateManager.GetInstance().Date.AddDays(-3));
        Assert.True(saveData.Play());
        Assert.Equal(1, saveData.playedDaysInRow);
    }
}
