using System;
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
