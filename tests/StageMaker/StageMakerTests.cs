using System.Linq;
using MonsterSandwichStageMaker.System;
using Xunit;

public class StageMakerTests
{
    [Fact]
    public void FloorUnder10GivesASixBySixStageOfTheFirstTwoTypesWithTargetsOnMonsters()
    {
        var stageMaker = new StageMaker(12345);
        stageMaker.Run(5);
        Stage stage = stageMaker.GetStage();

        Assert.Equal(6, stage.row);
        Assert.Equal(6, stage.column);
        Assert.Equal(36, stage.types.Length);
        Assert.All(stage.types.Where(id => id >= 1 && id <= 8), id => Assert.Contains(id, new[] { 1, 2, 5, 6 }));
        Assert.NotEmpty(stage.targets);
        Assert.All(stage.targets, target => Assert.InRange(stage.types[target.rowIdx * stage.column + target.columnIdx], 1, 8));

        var again = new StageMaker(12345);
        again.Run(5);
        Assert.Equal(stageMaker.ToJson(), again.ToJson());
    }
}
