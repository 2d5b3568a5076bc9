using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board of the play screen. Each cell has a ground, unless it is no cell at all, and at most
/// one item: a monster, an obstacle or a stage item. Cells are counted from the bottom-left, as
/// GridPos counts them, and laid out in the grid panel GRID_ITEM_SIZE apart, centred on it.
/// </summary>
public class GridSystem : MonoBehaviour
{
    private const float GRID_ITEM_SIZE = 150f;
    private const int CROSSHAIR_BLINK_COUNT = 3;
    private const float CROSSHAIR_BLINK_INTERVAL = 0.2f;

    public delegate void GridItemPlacedDelegate(GridPos pos);
    public delegate void StageItemPickedDelegate(GridItemType type);

    /// <summary>
    /// Runs when a monster is about to be placed, before it is created.
    /// </summary>
    public GridItemPlacedDelegate onGridItemPlacedStart;
    /// <summary>
    /// Runs once the placement and every sandwich it caused are over.
    /// </summary>
    public GridItemPlacedDelegate onGridItemPlacedEnd;
    public StageItemPickedDelegate onStageItemPicked;

    public GameObject gridPanel;
    /// <summary>
    /// The play screen's background, given by the screen when its section changes.
    /// </summary>
    public RectTransform backgroundImage;

    [SerializeField]
    private GameObject crosshairPrefab;
    [SerializeField]
    private GameObject placeMark;
    [SerializeField]
    private GameObject hintMark;

    public int rowCount;
    public int columnCount;

    private GridItem[,] groundItems = new GridItem[0, 0];
    private GridItem[,] gridItems = new GridItem[0, 0];
    private List<Crosshair> crosshairs = new List<Crosshair>();
    private bool isBusy;

    private GridItemManager gridItemManager = GridItemManager.GetInstance();

    private static GridSystem instance;

    public static GridSystem GetInstance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Builds the board of the stage. The master data lists the top row first, so its types are
    /// flipped to the grid's bottom-first order.
    /// </summary>
    public void Load(Stage stage, bool isMasterData = false)
    {
        foreach (GridItem gridItem in groundItems)
        {
            DestroyGridItem(gridItem);
        }
        foreach (GridItem gridItem in gridItems)
        {
            DestroyGridItem(gridItem);
        }
        rowCount = stage.row;
        columnCount = stage.column;
        groundItems = new GridItem[columnCount, rowCount];
        gridItems = new GridItem[columnCount, rowCount];

        int[] types = isMasterData ? StageManager.NormalizeTypesArrayOrder(rowCount, columnCount, stage.types) : stage.types;
        int noCellId = gridItemManager.GetGridItemId(GridItemType.Empty);
        for (int row = 0; row < rowCount; row++)
        {
            for (int column = 0; column < columnCount; column++)
            {
                if (types[row * columnCount + column] != noCellId)
                {
                    groundItems[column, row] = CreateGridItem(GridItemType.Ground, new GridPos(column, row));
                }
            }
        }
        CreateItems(types, category => category != GridItemTypeCategory.Ground);
        LoadCrosshairs(stage.targets);

        placeMark.SetActive(false);
        hintMark.SetActive(false);
    }

    /// <summary>
    /// Puts the monsters and the crosshairs back as the snapshot has them; grounds, obstacles and
    /// stage items stay as they are.
    /// </summary>
    public void LoadHistory(Stage stage)
    {
        foreach (GridItem gridItem in gridItems)
        {
            if (gridItem != null && gridItem.GetGridItemTypeCategory() == GridItemTypeCategory.Monster)
            {
                DestroyGridItem(gridItem);
            }
        }
        CreateItems(stage.types, category => category == GridItemTypeCategory.Monster);
        LoadCrosshairs(stage.targets);
    }

    /// <summary>
    /// Top rows first, so that an item of a lower row is drawn over the row above it.
    /// </summary>
    private void CreateItems(int[] types, Predicate<GridItemTypeCategory> isCreated)
    {
        for (int row = rowCount - 1; row >= 0; row--)
        {
            for (int column = 0; column < columnCount; column++)
            {
                int id = types[row * columnCount + column];
                if (isCreated(gridItemManager.GetGridItemTypeCategory(id)))
                {
                    gridItems[column, row] = CreateGridItem(gridItemManager.GetGridItemTypeByGridItemId(id), new GridPos(column, row));
                }
            }
        }
    }

    private void LoadCrosshairs(GridPos[] targets)
    {
        foreach (Crosshair crosshair in crosshairs)
        {
            Destroy(crosshair.gameObject);
        }
        crosshairs.Clear();
        foreach (GridPos target in targets)
        {
            GameObject obj = Instantiate(crosshairPrefab);
            obj.transform.SetParent(gridPanel.transform, false);
            obj.transform.localPosition = GetLocalPosition(target);
            Crosshair crosshair = obj.GetComponent<Crosshair>();
            crosshair.gridPos = target.Clone();
            crosshairs.Add(crosshair);
        }
    }

    /// <summary>
    /// Takes away the crosshair of a target that has been cleared.
    /// </summary>
    public void RemoveCrosshair(GridPos pos)
    {
        Crosshair crosshair = crosshairs.Find(c => c.gridPos.Equals(pos));
        if (crosshair != null)
        {
            crosshairs.Remove(crosshair);
            Destroy(crosshair.gameObject);
        }
    }

    private GridItem CreateGridItem(GridItemType type, GridPos pos)
    {
        GameObject obj = Instantiate(gridItemManager.GetPrefabByGridItemType(type));
        obj.transform.SetParent(gridPanel.transform, false);
        obj.transform.localPosition = GetLocalPosition(pos);
        GridItem gridItem = obj.GetComponent<GridItem>();
        gridItem.type = type;
        gridItem.SetGridPos(pos);
        return gridItem;
    }

    private void DestroyGridItem(GridItem gridItem)
    {
        if (gridItem != null)
        {
            ClearCell(gridItem);
            Destroy(gridItem.gameObject);
        }
    }

    private void ClearCell(GridItem gridItem)
    {
        GridPos pos = gridItem.GetGridPos();
        if (gridItems[pos.columnIdx, pos.rowIdx] == gridItem)
        {
            gridItems[pos.columnIdx, pos.rowIdx] = null;
        }
    }

    private Vector3 GetLocalPosition(GridPos pos)
    {
        return new Vector3((pos.columnIdx - (columnCount - 1) / 2f) * GRID_ITEM_SIZE, (pos.rowIdx - (rowCount - 1) / 2f) * GRID_ITEM_SIZE, 0f);
    }

    private GridPos GetGridPos(Vector3 worldPos)
    {
        Vector3 local = gridPanel.transform.InverseTransformPoint(worldPos);
        return new GridPos((int)Math.Floor(local.x / GRID_ITEM_SIZE + columnCount / 2f), (int)Math.Floor(local.y / GRID_ITEM_SIZE + rowCount / 2f));
    }

    private bool IsInGrid(int column, int row)
    {
        return 0 <= column && column < columnCount && 0 <= row && row < rowCount;
    }

    /// <summary>
    /// A monster can be put on a cell that has a ground and nothing on it.
    /// </summary>
    public bool isGridItemPlaceable(Vector3 worldPos)
    {
        GridPos pos = GetGridPos(worldPos);
        return IsInGrid(pos.columnIdx, pos.rowIdx) && groundItems[pos.columnIdx, pos.rowIdx] != null && gridItems[pos.columnIdx, pos.rowIdx] == null;
    }

    /// <summary>
    /// Creates a monster of the given type on the cell at worldPos, then sandwiches.
    /// </summary>
    public void CreateGridItemAt(GridItemType type, Vector3 worldPos, Action onCreated)
    {
        GridPos pos = GetGridPos(worldPos);
        if (onGridItemPlacedStart != null)
        {
            onGridItemPlacedStart(pos);
        }
        Place(CreateGridItem(type, pos), pos, onCreated);
    }

    /// <summary>
    /// Moves a monster of the board to the cell at worldPos, then sandwiches; false, and nothing
    /// moves, when that cell takes no monster.
    /// </summary>
    public bool PlaceGridItemAt(GridItem gridItem, Vector3 worldPos, Action onPlaced)
    {
        if (!isGridItemPlaceable(worldPos))
        {
            return false;
        }
        GridPos pos = GetGridPos(worldPos);
        if (onGridItemPlacedStart != null)
        {
            onGridItemPlacedStart(pos);
        }
        ClearCell(gridItem);
        gridItem.SetGridPos(pos);
        gridItem.transform.localPosition = GetLocalPosition(pos);
        Place(gridItem, pos, onPlaced);
        return true;
    }

    private void Place(GridItem gridItem, GridPos pos, Action onPlaced)
    {
        gridItems[pos.columnIdx, pos.rowIdx] = gridItem;
        if (onPlaced != null)
        {
            onPlaced();
        }
        StartCoroutine(Sandwich(gridItem));
    }

    /// <summary>
    /// Along each direction of the placed monster's search path, the run of enemies that ends at
    /// a monster of its own type is sandwiched: both ends attack it and every monster of the run
    /// is removed. The board is busy until the removals are over.
    /// </summary>
    private IEnumerator Sandwich(GridItem placed)
    {
        isBusy = true;
        GridPos pos = placed.GetGridPos();
        int[,] searchGridPath = placed.GetSearchGridPath();
        int removing = 0;
        for (int i = 0; i < searchGridPath.GetLength(0); i++)
        {
            int column = pos.columnIdx + searchGridPath[i, 0];
            int row = pos.rowIdx + searchGridPath[i, 1];
            var run = new List<GridItem>();
            while (IsInGrid(column, row) && gridItems[column, row] != null && gridItemManager.IsEnemy(placed.type, gridItems[column, row].type))
            {
                run.Add(gridItems[column, row]);
                column += searchGridPath[i, 0];
                row += searchGridPath[i, 1];
            }
            GridItem twin = IsInGrid(column, row) ? gridItems[column, row] : null;
            if (run.Count == 0 || twin == null || twin.type != placed.type)
            {
                continue;
            }

            placed.GetMonster().Attack(pos.GetDirection(run[0].GetGridPos()));
            twin.GetMonster().Attack(twin.GetGridPos().GetDirection(run[run.Count - 1].GetGridPos()));
            foreach (GridItem gridItem in run)
            {
                removing++;
                GridItem sandwiched = gridItem;
                StartCoroutine(sandwiched.Remove(() =>
                {
                    ClearCell(sandwiched);
                    removing--;
                }));
            }
        }
        yield return new WaitWhile(() => removing > 0);

        isBusy = false;
        if (onGridItemPlacedEnd != null)
        {
            onGridItemPlacedEnd(pos);
        }
    }

    public bool IsBusy()
    {
        return isBusy;
    }

    /// <summary>
    /// Tells who listens which item was picked, then takes the item off the board.
    /// </summary>
    public void PickStageItem(GridItem gridItem)
    {
        if (onStageItemPicked != null)
        {
            onStageItemPicked(gridItem.GetGridItemType());
        }
        StartCoroutine(gridItem.Remove(() => ClearCell(gridItem)));
    }

    /// <summary>
    /// The types of the cells, row by row from the bottom; without distractors, a cell holding a
    /// stage item counts as bare ground.
    /// </summary>
    public int[] GetTypesInGrid(bool includeDistractor)
    {
        int[] types = new int[rowCount * columnCount];
        for (int row = 0; row < rowCount; row++)
        {
            for (int column = 0; column < columnCount; column++)
            {
                GridItem gridItem = gridItems[column, row];
                if (gridItem != null && (includeDistractor || gridItem.GetGridItemTypeCategory() != GridItemTypeCategory.StageItem))
                {
                    types[row * columnCount + column] = gridItem.GetGridItemId();
                }
                else
                {
                    types[row * columnCount + column] = gridItemManager.GetGridItemId(GridItemType.Ground);
                }
            }
        }
        return types;
    }

    public GridItem GetGroundGridItemAt(GridPos pos)
    {
        return groundItems[pos.columnIdx, pos.rowIdx];
    }

    public void ShowPlaceMark(Vector3 worldPos)
    {
        bool isPlaceable = isGridItemPlaceable(worldPos);
        placeMark.SetActive(isPlaceable);
        if (isPlaceable)
        {
            MoveToCell(placeMark, GetGridPos(worldPos));
        }
    }

    public void hidePlaceMark()
    {
        placeMark.SetActive(false);
    }

    public void ShowHintMark(GridPos pos)
    {
        hintMark.SetActive(true);
        MoveToCell(hintMark, pos);
    }

    private void MoveToCell(GameObject mark, GridPos pos)
    {
        mark.transform.SetParent(gridPanel.transform, false);
        mark.transform.localPosition = GetLocalPosition(pos);
        mark.transform.SetAsLastSibling();
    }

    /// <summary>
    /// Brings an obstacle to the front, so that it is drawn over what moves behind it.
    /// </summary>
    public void SetAsLastSiblingIfObstacle(int column, int row)
    {
        if (IsInGrid(column, row) && gridItems[column, row] != null && gridItems[column, row].GetGridItemTypeCategory() == GridItemTypeCategory.Obstacle)
        {
            gridItems[column, row].transform.SetAsLastSibling();
        }
    }

    public void StartBlinkCrosshairs()
    {
        StartCoroutine(BlinkCrosshairs());
    }

    private IEnumerator BlinkCrosshairs()
    {
        for (int i = 0; i < CROSSHAIR_BLINK_COUNT * 2; i++)
        {
            foreach (Crosshair crosshair in crosshairs)
            {
                crosshair.gameObject.SetActive(i % 2 == 1);
            }
            yield return new WaitForSeconds(CROSSHAIR_BLINK_INTERVAL);
        }
    }
}
