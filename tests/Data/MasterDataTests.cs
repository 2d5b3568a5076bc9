using System;
using UnityEngine.UI;
using Xunit;

public class MasterDataTests : PlayScene
{
    [Fact]
    public void EveryMapStageLoadsWithItsSectionAndItsBoardPutsEachTargetOnAMonster()
    {
        ServePlayAssets();
        AssetBundleLoader loader = Build<AssetBundleLoader>();
        GridSystem grid = Build<GridSystem>(g => SetField(g, "crosshairPrefab", Prefab<Crosshair>("Crosshair", "none")));
        loader.StartCoroutine(loader.LoadAsset(AssetBundleLoader.AssetType.Play));
        RunFrames(100);

        for (int id = 1; id <= 124; id++)
        {
            Stage stage = StageManager.GetInstance().LoadStage(id);
            Assert.Equal(id, stage.id);
            Assert.Equal(stage.sectionId, stage.section.id);
            Assert.Matches("^Stage_Bg_0[1-8]$", stage.section.bg);

            grid.Load(stage, true);
            int[] types = grid.GetTypesInGrid(true);
            Assert.NotEmpty(stage.targets);
            Assert.All(stage.targets, target => Assert.InRange(types[target.rowIdx * stage.column + target.columnIdx], 1, 8));
        }
        Assert.True(StageManager.GetInstance().LoadStage(1).tutorial);

        grid.Load(StageManager.GetInstance().LoadStage(13), true);
        int[] stage13 = grid.GetTypesInGrid(true);
        Assert.Equal(new[] { 0, 0, 0 }, new[] { stage13[1 * 6 + 5], stage13[2 * 6 + 5], stage13[4 * 6 + 5] });
    }

    [Fact]
    public void Stage13TintsTheThreeCellsThatItsSolutionFills()
    {
        PlayScreen screen = StartPlay<PlayScreen>(s => SetField(s, "startStage", 13));
        RunSeconds(41f);

        Assert.Equal(ColorUtil.GetColor("E68196AC"), gridSystem.GetGroundGridItemAt(new GridPos(5, 1)).GetComponent<Image>().color);
        Assert.Equal(ColorUtil.GetColor("E68196AC"), gridSystem.GetGroundGridItemAt(new GridPos(5, 2)).GetComponent<Image>().color);
        Assert.Equal(ColorUtil.GetColor("25A6B2B3"), gridSystem.GetGroundGridItemAt(new GridPos(5, 4)).GetComponent<Image>().color);

        Place(GridItemType.MonsterA3, 5, 1);
        Place(GridItemType.MonsterA3, 5, 2);
        Assert.False(progress.IsOver());
        Place(GridItemType.MonsterB1, 5, 4);

        Assert.Empty(progress.GetCloneTargets());
        Assert.True(progress.IsOver());
        Assert.Equal(13, SavableSingleton<GameSaveData>.Instance.GetStage());
    }

    [Fact]
    public void SectionsBookMonstersAndEveryTextLoadInBothLanguages()
    {
        for (int id = 1; id <= 13; id++)
        {
            Assert.Equal(string.Format("Infinite_Stage_Bg_{0:D2}", id), StageManager.GetInstance().GetInfiniteSection(id).bg);
        }
        Assert.Equal(30, BookMonsterManager.GetInstance().GetBookMonsters().Count);

        foreach (string lang in new[] { "en", "ja" })
        {
            LocalizedTextManager.LocalizedData texts = LocalizedTextManager.GetInstance().GetLocalizedData(lang);
            foreach (LocalizedTextManager.TextKey key in Enum.GetValues(typeof(LocalizedTextManager.TextKey)))
            {
                Assert.False(string.IsNullOrEmpty(texts.GetTextData(key).text));
            }
            for (int id = 1; id <= 30; id++)
            {
                Assert.False(string.IsNullOrEmpty(BookMonsterLocalizedTextManager.GetInstance().GetLocalizedData(lang).GetTextData(id.ToString()).text));
            }
            foreach (ShopItem item in ShopItemManager.GetInstance().GetItems())
            {
                Assert.False(string.IsNullOrEmpty(ShopItemLocalizedTextManager.GetInstance().GetLocalizedData(lang).GetTextData(item.productId).text));
            }
        }
    }
}
