using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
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

        Assert.True(bookData.AddBookMonster(new BookMonsterSaveData(5)));
        bookData.Clear();
        Assert.Equal(new[] { 1 }, bookData.GetOwnedMonsterIds());
        Assert.True(bookData.AddBookMonster(new BookMonsterSaveData(5)));
        Assert.Equal(2, bookData.bookMonsters.Length);
    }

    [Fact]
    public void AMonsterWhoseRangeEndsBelowTheFloorDoesNotHideTheLaterOnesThatCoverIt()
    {
        Dictionary<int, BookMonster> monsters = BookMonsterManager.GetInstance().GetBookMonsters();
        // Sorted by min it falls between monster 1 (floors 1-10) and monster 2 (6-15).
        monsters.Add(99, new BookMonster { id = 99, min = 3, max = 4, ratio = 100 });
        try
        {
            var eggManager = (MonsterEggManager)Activator.CreateInstance(typeof(MonsterEggManager), true);
            UnityEngine.Random.InitState(11);
            var drawn = new HashSet<int>();
            for (int draw = 0; draw < 60; draw++)
            {
                BookMonster egg = eggManager.GetEgg(8);
                drawn.Add(egg == null ? 0 : egg.id);
            }
            Assert.Contains(2, drawn);
            Assert.DoesNotContain(99, drawn);
        }
        finally
        {
            monsters.Remove(99);
        }
    }

    [Fact]
    public void AHatchedEggTurnsItsOwnCellEvenWhenAnotherCellIsPickedBeforeItOpens()
    {
        BookSaveData bookData = SavableSingleton<BookSaveData>.Instance;
        bookData.AddBookMonster(new BookMonsterSaveData(2));
        bookData.AddBookMonster(new BookMonsterSaveData(3));
        Prefab<EggTapAnimation>("EggTapEffect", "book").AddComponent<Button>();
        Prefab<EggOpenAnimation>("EggOpenEffect", "book");
        Prefab<EggExploadAnimation>("EggExplodeEffect", "book");
        Prefab<EggTwinkleAnimation>("EggTwinkleEffect", "book");
        GameObject cellPrefab = Prefab<BookGrid>("BookMonster", "none");
        foreach (string image in BookMonsterManager.GetInstance().GetAssetBundleResourceNamesByMonsterIds(new[] { 1, 2, 3 }))
        {
            ServeTexture(image, "book");
        }
        ServeTexture("BookBackground", "book");
        ServeTexture("EggSmall", "book");
        Build<AssetBundleLoader>();
        BookScreen screen = Build<BookScreen>(s => SetField(s, "bookMonsterPrefab", cellPrefab));
        RunFrames(20);
        Transform grid = GetField<GameObject>(screen, "grid").transform;
        BookGrid cell2 = grid.GetChild(1).GetComponent<BookGrid>();
        BookGrid cell3 = grid.GetChild(2).GetComponent<BookGrid>();

        cell2.OnButtonPressed();
        screen.OnEggTapPressed();
        RunSeconds(0.5f);
        cell3.OnButtonPressed();
        RunSeconds(2f);

        Assert.Equal(2, cell2.GetBookMonsterSaveData().id);
        Assert.Equal(3, cell3.GetBookMonsterSaveData().id);
        Assert.True(SavableSingleton<BookSaveData>.Instance.GetBookMonster(2).IsBorn());
        Assert.False(cell3.GetBookMonsterSaveData().IsBorn());
        Assert.False(GetField<Image>(screen, "monsterImage").enabled);
    }
}
