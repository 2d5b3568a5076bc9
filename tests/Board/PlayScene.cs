using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A play screen that plays the stage a test gives, the way the endless screen plays its own.
/// </summary>
public class TestPlayScreen : PlayScreen
{
    public Stage testStage;

    public override Stage LoadStage(object data)
    {
        return testStage;
    }

    public GameObject ClearPanelObject
    {
        get { return clearPanel; }
    }

    public GameObject FailPanelObject
    {
        get { return failPanel; }
    }
}

/// <summary>
/// The objects of the play scene and the Play bundle's prefabs.
/// </summary>
public abstract class PlayScene : SceneTest
{
    protected GridSystem gridSystem;
    protected PieceSystem pieceSystem;
    protected StageProgressSystem progress;

    /// <summary>
    /// Serves a prefab for every grid item, piece and result panel of the Play bundle, and the
    /// backgrounds.
    /// </summary>
    protected static void ServePlayAssets()
    {
        foreach (GridItemType type in Enum.GetValues(typeof(GridItemType)))
        {
            GameObject prefab = Prefab<GridItem>(type.ToString());
            prefab.GetComponent<GridItem>().type = type;
            GridItemTypeCategory category = GridItemManager.GetInstance().GetGridItemTypeCategory(type);
            if (category == GridItemTypeCategory.Monster)
            {
                prefab.AddComponent<Monster>();
                prefab.AddComponent<Animator>();
                GameObject piece = Prefab<PieceItem>(type + "PieceItem");
                piece.GetComponent<PieceItem>().type = type;
                GetField<GameObject>(piece.GetComponent<Monster>(), "animatorObject").AddComponent<Animator>();
                piece.AddComponent<SpriteRenderer>();
            }
            else if (category == GridItemTypeCategory.StageItem)
            {
                prefab.AddComponent<StageItem>();
            }
            else
            {
                prefab.AddComponent<Image>();
            }
        }
        Prefab<ClearPanel>("ClearPanel").AddComponent<StageClearAnimation>();
        Prefab<Button>("FailPanel").AddComponent<StageFailAnimation>();
        Prefab<ClearPanel>("InfiniteStageClearPanel").AddComponent<StageClearAnimation>();
        Prefab<InfiniteStageFailPanelArrangement>("InifiniteStageFailPanel").AddComponent<StageFailAnimation>();
        for (int i = 1; i <= 13; i++)
        {
            ServeTexture(string.Format("Stage_Bg_{0:D2}", i));
            ServeTexture(string.Format("Infinite_Stage_Bg_{0:D2}", i));
        }
    }

    /// <summary>
    /// Builds the play scene with the stage and runs frames until the stage is on the board.
    /// </summary>
    protected T StartPlay<T>(Action<T> beforeAwake) where T : PlayScreen
    {
        ServePlayAssets();
        Build<AssetBundleLoader>();
        Build<EffectManager>();
        T screen = Build<T>(s =>
        {
            s.gameObject.AddComponent<StageProgressSystem>();
            SetField(s.GetComponent<GridSystem>(), "crosshairPrefab", Prefab<Crosshair>("Crosshair", "none"));
            beforeAwake(s);
        });
        gridSystem = screen.GetComponent<GridSystem>();
        pieceSystem = screen.GetComponent<PieceSystem>();
        progress = screen.GetComponent<StageProgressSystem>();
        RunFrames(120);
        return screen;
    }

    /// <summary>
    /// Drags the hand's piece of that type onto the cell and lets go, then lets the board settle.
    /// </summary>
    protected void Place(GridItemType type, int column, int row)
    {
        PieceItem piece = Array.Find(pieceSystem.piecePanel.GetComponentsInChildren<PieceItem>(), p => p.type == type);
        var data = new PointerEventData(null);
        piece.OnPointerDown(data);
        piece.OnBeginDrag(data);
        piece.transform.position = gridSystem.GetGroundGridItemAt(new GridPos(column, row)).transform.position;
        piece.OnEndDrag(data);
        RunSeconds(2.5f);
    }
}
