using Xunit;

public class InfiniteStageTests : SceneTest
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
}
