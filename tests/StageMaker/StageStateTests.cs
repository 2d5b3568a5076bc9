using System.Linq;
using MonsterSandwichStageMaker.Monsters;
using MonsterSandwichStageMaker.States;
using MonsterSandwichStageMaker.System;
using MonsterSandwichStageMaker.System.Strategy.Branches;
using MonsterSandwichStageMaker.System.Strategy.OuterMonsters;
using Xunit;

public class StageStateTests
{
    private static Config AllBranchesConfig(MonsterType type)
    {
        var config = new Config();
        config.branchChooser = new AllBranchChooser();
        config.outerMonsterTypeChooser = new SpecificOuterMonsterTypeChooser(type);
        return config;
    }

    [Fact]
    public void BranchesFollowTheTypesPathAndStopBeforeItemsAndCrosshairs()
    {
        new StageMaker(7);
        var board = new BoardManager(6, 6);
        board.PutStageItem(GridItemType.ItemKey, new BoardPos(0, 3));
        board.SetCrosshair(new BoardPos(2, 0));
        var context = new Context { outerMonsterType = MonsterType.B1, startOuterMonsterPos = new BoardPos(0, 0) };

        new FixBranchState().Execute(AllBranchesConfig(MonsterType.B1), context, board);

        Assert.Equal(new BoardPos(0, 0), context.startOuterMonsterPos);
        Branch branch = Assert.Single(context.branches);
        Assert.Equal(new[] { new BoardPos(0, 1), new BoardPos(0, 2) }, branch.nodes.Select(n => n.pos));

        var diagonal = new Context { outerMonsterType = MonsterType.R3, startOuterMonsterPos = new BoardPos(0, 0) };
        new FixBranchState().Execute(AllBranchesConfig(MonsterType.R3), diagonal, new BoardManager(6, 6));
        Assert.Equal(Enumerable.Range(1, 5).Select(i => new BoardPos(i, i)), Assert.Single(diagonal.branches).nodes.Select(n => n.pos));
    }

    [Fact]
    public void AStartWithoutBranchesMovesToAnotherEmptyCell()
    {
        new StageMaker(7);
        var board = new BoardManager(6, 6);
        board.PutStageItem(GridItemType.ItemKey, new BoardPos(0, 1));
        board.PutStageItem(GridItemType.ItemKey, new BoardPos(1, 0));
        var context = new Context { outerMonsterType = MonsterType.B2, startOuterMonsterPos = new BoardPos(0, 0) };

        new FixBranchState().Execute(AllBranchesConfig(MonsterType.B2), context, board);

        Assert.NotEqual(new BoardPos(0, 0), context.startOuterMonsterPos);
        Assert.True(board.IsEmpty(context.startOuterMonsterPos));
        Assert.NotEmpty(context.branches);
    }

    [Fact]
    public void PatternPutsCrosshairsOnInnerMonstersAndSendsTheStartToTheHand()
    {
        new StageMaker(11);
        var board = new BoardManager(6, 6);
        Config config = AllBranchesConfig(MonsterType.B1);
        var context = new Context();

        new FixOuterMonsterTypeState().Execute(config, context, board);
        new FixStartOuterMonsterPosState().Execute(config, context, board);
        new FixBranchState().Execute(config, context, board);
        new PlaceMonsterState().Execute(config, context, board);
        new PlaceCrosshairState().Execute(config, context, board);
        new MoveToHandState().Execute(config, context, board);

        Assert.Equal(NodeType.StartOuterMonsterInHand, board.GetNodeAt(context.startOuterMonsterPos).type);
        Assert.True(board.hands[MonsterType.B1] >= 1);
        foreach (Branch branch in context.branches)
        {
            Assert.Contains(branch.GetInnerNodes(), node => board.HasCrosshair(node.pos));
            Assert.All(branch.GetInnerNodes().Where(node => board.HasCrosshair(node.pos)), node => Assert.Equal(NodeType.InnerMonster, board.GetNodeAt(node.pos).type));
        }
        Assert.Equal(board.hands.Where(hand => MonsterInfo.GetColor(hand.Key) == MonsterColor.Blue).Sum(hand => hand.Value), context.outerMonsterTypeToHandCount);
        Assert.NotNull(context.hintNode);
    }

    [Fact]
    public void EveryTierRunsForManySeedsWithItsItemsAndTargetsOnMonsters()
    {
        GridItemType[] items = { GridItemType.ItemHint, GridItemType.ItemKey, GridItemType.ItemEgg };
        foreach (int floor in new[] { 1, 15, 25, 35, 45, 55, 65 })
        {
            for (int seed = 1; seed <= 150; seed++)
            {
                var stageMaker = new StageMaker(seed);
                stageMaker.Run(floor, items);
                Stage stage = stageMaker.GetStage();
                Assert.All(stage.targets, target => Assert.InRange(stage.types[target.rowIdx * 6 + target.columnIdx], 1, 8));
                Assert.Equal(new[] { 50, 52, 53 }, stage.types.Where(id => id >= 50).OrderBy(id => id));
                Assert.True(stage.max > 0);
            }
        }
    }
}
