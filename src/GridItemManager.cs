using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GridItem 관리자
/// </summary>
public class GridItemManager
{
    private Dictionary<int, GridItemType> gridItemTypes;
    private Dictionary<GridItemType, int> gridItemIds;
    private Dictionary<int, GridItemTypeCategory> gridItemTypeCategories;

    private static GridItemManager instance;

    /// <summary>
    /// 생성자
    /// </summary>
    private GridItemManager()
    {
        PopulateGridItemDictionaries();
    }

    /// <summary>
    /// 상하좌우 검색 경로
    /// </summary>
    private static int[,] SEARCH_GRID_PATH_HORIZONTAL_VERTICAL = new int[,]
    {
        {-1, 0}, {0, 1}, {1, 0}, {0, -1}
    };

    /// <summary>
    /// 대각선 검색 경로
    /// </summary>
    private static int[,] SEARCH_GRID_PATH_DIAGONAL = new int[,]
    {
        {-1, -1}, {1, 1}, {1, -1}, {-1, 1}
    };

    /// <summary>
    /// 상하좌우대각선 검색 경로
    /// </summary>
    private static int[,] SEARCH_GRID_PATH_HORIZONTAL_VERTICAL_DIAGONAL = new int[,]
    {
        {-1, 0}, {0, 1}, {1, 0}, {0, -1},
        {-1, -1}, {1, 1}, {1, -1}, {-1, 1}
    };

    /// <summary>
    /// Singleton Instance 반환
    /// </summary>
    /// <returns>GridItemManager instance</returns>
    public static GridItemManager GetInstance()
    {
        if (instance == null) instance = new GridItemManager();
        return instance;
    }

    /// <summary>
    /// Grid Item Dictionary 생성
    /// </summary>
    private void PopulateGridItemDictionaries()
    {
        // Three maps are kept in step: id to type, type to id, and id to category. Each id and
        // each type may be registered only once, or Dictionary.Add throws.
        gridItemTypes = new Dictionary<int, GridItemType>();
        gridItemIds = new Dictionary<GridItemType, int>();
        gridItemTypeCategories = new Dictionary<int, GridItemTypeCategory>();

        PopulateGridItemPair(0, GridItemType.Ground, GridItemTypeCategory.Ground);

        // Ids 1-4 are the A monsters and 5-8 the B monsters. IsEnemy relies on this split at 4/5.
        PopulateGridItemPair(1, GridItemType.MonsterA1, GridItemTypeCategory.Monster);
        PopulateGridItemPair(2, GridItemType.MonsterA2, GridItemTypeCategory.Monster);
        PopulateGridItemPair(3, GridItemType.MonsterA3, GridItemTypeCategory.Monster);
        PopulateGridItemPair(4, GridItemType.MonsterA4, GridItemTypeCategory.Monster);
        PopulateGridItemPair(5, GridItemType.MonsterB1, GridItemTypeCategory.Monster);
        PopulateGridItemPair(6, GridItemType.MonsterB2, GridItemTypeCategory.Monster);
        PopulateGridItemPair(7, GridItemType.MonsterB3, GridItemTypeCategory.Monster);
        PopulateGridItemPair(8, GridItemType.MonsterB4, GridItemTypeCategory.Monster);

        // Id 9 is skipped. Empty is grouped with obstacles, so it is neither draggable nor an
        // enemy.
        PopulateGridItemPair(10, GridItemType.Empty, GridItemTypeCategory.Obstacle);
        PopulateGridItemPair(11, GridItemType.Obstacle01, GridItemTypeCategory.Obstacle);
        PopulateGridItemPair(12, GridItemType.Obstacle02, GridItemTypeCategory.Obstacle);
        PopulateGridItemPair(13, GridItemType.Obstacle03, GridItemTypeCategory.Obstacle);
        PopulateGridItemPair(14, GridItemType.Obstacle04, GridItemTypeCategory.Obstacle);
        PopulateGridItemPair(15, GridItemType.Obstacle05, GridItemTypeCategory.Obstacle);
        PopulateGridItemPair(16, GridItemType.Obstacle06, GridItemTypeCategory.Obstacle);
        PopulateGridItemPair(17, GridItemType.Obstacle07, GridItemTypeCategory.Obstacle);
        PopulateGridItemPair(18, GridItemType.Obstacle08, GridItemTypeCategory.Obstacle);
        PopulateGridItemPair(19, GridItemType.Obstacle09, GridItemTypeCategory.Obstacle);
        PopulateGridItemPair(20, GridItemType.Obstacle10, GridItemTypeCategory.Obstacle);
        PopulateGridItemPair(21, GridItemType.Obstacle11, GridItemTypeCategory.Obstacle);
        PopulateGridItemPair(22, GridItemType.Obstacle12, GridItemTypeCategory.Obstacle);

        // Stage items start at 50, outside the monster range that IsEnemy tests.
        PopulateGridItemPair(50, GridItemType.ItemEgg, GridItemTypeCategory.StageItem);
        PopulateGridItemPair(51, GridItemType.ItemHeart, GridItemTypeCategory.StageItem);
        PopulateGridItemPair(52, GridItemType.ItemHint, GridItemTypeCategory.StageItem);
        PopulateGridItemPair(53, GridItemType.ItemKey, GridItemTypeCategory.StageItem);
        PopulateGridItemPair(54, GridItemType.ItemRewind, GridItemTypeCategory.StageItem);
    }

    /// <summary>
    /// Grid Item에 대응한 Key, Value 값을 Dictionary에 추가
    /// </summary>
    /// <param name="gridItemId">Grid Item Id 값</param>
    /// <param name="gridItemType">Grid Item Type 값</param>
    /// <param name="category"></param>
    private void PopulateGridItemPair(int gridItemId, GridItemType gridItemType, GridItemTypeCategory category)
    {
        gridItemTypes.Add(gridItemId, gridItemType);
        gridItemIds.Add(gridItemType, gridItemId);
        gridItemTypeCategories.Add(gridItemId, category);
    }

    /// <summary>
    /// Grid Item Type에 맞는 Grid Item Id 반환
    /// </summary>
    /// <param name="gridItemType">Grid Item Type</param>
    /// <returns>Grid Item Id</returns>
    public int GetGridItemId(GridItemType gridItemType)
    {
        // Throws KeyNotFoundException for a type that was never registered.
        return gridItemIds[gridItemType];
    }

    /// <summary>
    /// Grid Item Type 반환
    /// </summary>
    /// <param name="gridItemId">Grid Item Id</param>
    /// <returns></returns>
    public GridItemType GetGridItemTypeByGridItemId(int gridItemId)
    {
        return gridItemTypes[gridItemId];
    }

    /// <summary>
    /// Grid Item prefab 로드
    /// </summary>
    /// <param name="gridItemId">Grid Item Id</param>
    /// <returns>Grid Item 프리팹</returns>
    public GameObject GetPrefabByGridItemId(int gridItemId)
    {
        GridItemType gridItemType = gridItemTypes[gridItemId];
        return GetPrefabByGridItemType(gridItemType);
    }

    /// <summary>
    /// Grid Item prefab 로드
    /// </summary>
    /// <param name="gridItemType">Grid Item Type</param>
    /// <returns>Grid Item 프리팹</returns>
    public GameObject GetPrefabByGridItemType(GridItemType gridItemType)
    {
        var assetBundleLoader = AssetBundleLoader.GetInstance();
        return (GameObject)assetBundleLoader.LoadObject(gridItemType.ToString());
    }

    /// <summary>
    /// Grid Item Id가 드래그 가능 여부 반환
    /// </summary>
    /// <param name="gridItemType">Grid Item Type</param>
    /// <returns>Grid Item Id가 드래그 가능 여부</returns>
    public bool IsDraggable(GridItemType gridItemType)
    {
        var category = GetGridItemTypeCategory(gridItemType);

        if (category == GridItemTypeCategory.Monster)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 두 Grid Item이 적대적 관계인지 여부 반환
    /// </summary>
    /// <param name="gridItemType1"></param>
    /// <param name="gridItemType2"></param>
    /// <returns></returns>
    public bool IsEnemy(GridItemType gridItemType1, GridItemType gridItemType2)
    {
        var category1 = GetGridItemTypeCategory(gridItemType1);
        var category2 = GetGridItemTypeCategory(gridItemType2);
        if (category1 != GridItemTypeCategory.Monster || category2 != GridItemTypeCategory.Monster)
        {
            return false;
        }

        var gridItemId1 = gridItemIds[gridItemType1];
        var gridItemId2 = gridItemIds[gridItemType2];
        // Monsters are enemies only across sides: an A id (at most 4) against a B id (5 or more).
        // Two monsters on the same side are never enemies.
        if (gridItemId1 <= 4 && gridItemId2 >= 5)
        {
            return true;
        }
        else if (gridItemId1 >= 5 && gridItemId2 <= 4)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Grid Item Type Category 반환
    /// </summary>
    /// <param name="gridItemType">Grid Item Type</param>
    /// <returns>Grid Item Type Category</returns>
    public GridItemTypeCategory GetGridItemTypeCategory(GridItemType gridItemType)
    {
        // Unlike the id overload, this throws for an unregistered type, because the type-to-id
        // lookup comes first.
        return GetGridItemTypeCategory(gridItemIds[gridItemType]);
    }

    /// <summary>
    /// Grid Item Type Category 반환
    /// </summary>
    /// <param name="gridItemId">Grid Item Id</param>
    /// <returns>Grid Item Type Category</returns>
    public GridItemTypeCategory GetGridItemTypeCategory(int gridItemId)
    {
        // Unknown ids fall back to Obstacle, so unregistered pieces behave as blockers instead of
        // throwing.
        if(gridItemTypeCategories.ContainsKey(gridItemId))
        {
            return gridItemTypeCategories[gridItemId];
        }
        return GridItemTypeCategory.Obstacle;
    }

    /// <summary>
    /// Grid Item Path 반환
    /// </summary>
    /// <param name="gridItemType">Grid Item Type</param>
    /// <returns>Grid Item Path</returns>
    /// <exception cref="Exception"></exception>
    public int[,] GetSearchGridPath(GridItemType gridItemType)
    {
        int[,] searchGridPath = null;

        // The number suffix picks the reach: 1-2 move orthogonally, 3 diagonally and 4 in all
        // eight directions, the same for both sides.
        switch (gridItemType)
        {
            case GridItemType.MonsterA1:
            case GridItemType.MonsterA2:
            case GridItemType.MonsterB1:
            case GridItemType.MonsterB2:
                searchGridPath = SEARCH_GRID_PATH_HORIZONTAL_VERTICAL;
                break;
            case GridItemType.MonsterA3:
            case GridItemType.MonsterB3:
                searchGridPath = SEARCH_GRID_PATH_DIAGONAL;
                break;
            case GridItemType.MonsterA4:
            case GridItemType.MonsterB4:
                searchGridPath = SEARCH_GRID_PATH_HORIZONTAL_VERTICAL_DIAGONAL;
                break;
            default:
                // Only monsters have search paths; asking for one for any other type throws.
                throw new Exception("Path is not found for GridItemType = " + gridItemType.ToString());
        }

        return searchGridPath;
    }
}
