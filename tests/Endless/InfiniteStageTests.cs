using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InfiniteStageTests : PlayScene
{
    [Fact]
    public void FloorIsTheStageIdFiveFloorsASectionAndTheSameSeedTheSameBoard()
    {
        Build<AssetBundleLoader>();
        InfiniteStageScreen screen = Build<InfiniteStageScreen>();

        foreach (var (floor, sectionId) in new[] { (1, 1), (5, 1), (6, 2), (12, 3), (65, 13), (80, 13) })
        {
            Stage stage = screen.LoadStage(new InfiniteStageScreenData(floor, -1, true, 31));
            Assert.Equal(floor, stage.id);
            Assert.Equal(sectionId, stage.sectionId);
            Assert.Equal(sectionId, stage.section.id);
        }

        UnityEngine.Random.InitState(8);
        Stage first = screen.LoadStage(new InfiniteStageScreenData(3, -1, true, 4242));
        UnityEngine.Random.InitState(8);
        Stage second = screen.LoadStage(new InfiniteStageScreenData(3, -1, true, 4242));
        Assert.Equal(first.types, second.types);
        Assert.Equal(first.targets, second.targets);
        Assert.Equal(first.pieces, second.pieces);
    }

    [Fact]
    public void AFailedFloorCostsALifeAndOnlyAWatchedVideoStartsItAgainWithTheSameMonsters()
    {
        Build<AdfurikunMovieRewardManager>();
        InfiniteStageScreen screen = StartPlay<InfiniteStageScreen>(s => { });
        UnityEngine.Random.InitState(5);
        screen.OnSet(new InfiniteStageScreenData(4, -1, true, 4242));
        RunFrames(10);
        int[] monsters = gridSystem.GetTypesInGrid(false);
        GameSaveData saveData = SavableSingleton<GameSaveData>.Instance;
        int lives = saveData.GetLifeCount();

        // Each piece of the hand goes on the first free cell until the hand is empty.
        var monsterTypes = Array.FindAll((GridItemType[])Enum.GetValues(typeof(GridItemType)), t => GridItemManager.GetInstance().GetGridItemTypeCategory(t) == GridItemTypeCategory.Monster);
        while (pieceSystem.GetTotalCount() > 0 && !progress.IsOver())
        {
            int[] types = gridSystem.GetTypesInGrid(true);
            int cell = 0;
            while (types[cell] != 0 || gridSystem.GetGroundGridItemAt(new GridPos(cell % gridSystem.columnCount, cell / gridSystem.columnCount)) == null)
            {
                cell++;
            }
            Place(Array.Find(monsterTypes, t => pieceSystem.GetCount(t) > 0), cell % gridSystem.columnCount, cell / gridSystem.columnCount);
        }
        RunSeconds(2f);

        GameObject failPanel = GetField<GameObject>(screen, "failPanel");
        Assert.True(failPanel.activeSelf);
        Assert.Equal(lives - 1, saveData.GetLifeCount());
        var arrangement = failPanel.GetComponent<InfiniteStageFailPanelArrangement>();
        Assert.True(GetField<GameObject>(arrangement, "continueWithLifePanel").activeSelf);

        Button continueWithVideo = arrangement.GetContinueWithVideoButton();
        continueWithVideo.onClick.Invoke();
        RunFrames(10);
        Assert.True(failPanel.activeSelf);

        AdfurikunMovieRewardManager.GetInstance().PrepareMovie();
        continueWithVideo.onClick.Invoke();
        RunFrames(10);

        Assert.False(failPanel.activeSelf);
        Assert.Equal(4, GetField<Stage>(screen, "stage").id);
        Assert.Equal(monsters, gridSystem.GetTypesInGrid(false));
        Assert.Equal(0, progress.GetPlacedCount());
    }
}
