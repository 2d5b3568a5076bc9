using Xunit;

public class BookTests : SceneTest
{
    [Fact]
    public void FreshSaveOwnsMonsterOneBornAndAFloorsEggHasThatFloorInItsRange()
    {
        BookSaveData bookData = SavableSingleton<BookSaveData>.Instance;
        Assert.Equal(new[] { 1 }, bookData.GetOwnedMonsterIds());
        Assert.True(bookData.GetBookMonster(1).IsBorn());

        UnityEngine.Random.InitState(3);
        foreach (int floor in new[] { 1, 7, 40, 150 })
        {
            for (int draw = 0; draw < 20; draw++)
            {
                BookMonster egg = MonsterEggManager.GetInstance().GetEgg(floor);
                if (egg != null)
                {
                    Assert.InRange(floor, egg.min, egg.max);
                }
            }
        }
    }
}
