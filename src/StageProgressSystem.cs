using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the score of a stage: the targets still to clear and the placements made. The stage is
/// cleared when no target is left, and failed when targets are left but no placement is allowed,
/// or no piece is left in the hand.
/// </summary>
public class StageProgressSystem : MonoBehaviour
{
    public delegate void StageOverDelegate(bool cleared);
    public delegate void PlacedCountChangedDelegate(int restPlacedCount);

    public StageOverDelegate onStageOver;
    public PlacedCountChangedDelegate onPlacedCountChanged;

    private GridSystem gridSystem;
    private PieceSystem pieceSystem;

    private List<GridPos> targets = new List<GridPos>();
    private int placedCount;
    private int maxPlaceCount;
    private bool limitPlacements;
    private bool isOver;

    private static StageProgressSystem instance;

    public static StageProgressSystem GetInstance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
    }

    public void SetGridSystem(GridSystem gridSystem)
    {
        this.gridSystem = gridSystem;
    }

    public void SetPieceSystem(PieceSystem pieceSystem)
    {
        this.pieceSystem = pieceSystem;
    }

    /// <summary>
    /// Starts the stage over. Without limitPlacements, running out of placements fails nothing and
    /// the placements left stop at 0.
    /// </summary>
    public void Load(Stage stage, bool limitPlacements = true)
    {
        this.limitPlacements = limitPlacements;
        maxPlaceCount = stage.max;
        placedCount = 0;
        isOver = false;
        LoadTargets(stage.targets);
        NotifyPlacedCount();
    }

    /// <summary>
    /// Goes back to a snapshot taken before a placement: one placement back, or to none on reset.
    /// </summary>
    public void LoadHistory(Stage stage, bool isReset = false)
    {
        placedCount = isReset ? 0 : placedCount - 1;
        LoadTargets(stage.targets);
        NotifyPlacedCount();
    }

    private void LoadTargets(GridPos[] stageTargets)
    {
        targets.Clear();
        foreach (GridPos target in stageTargets)
        {
            targets.Add(target.Clone());
        }
    }

    public void OnGridItemPlacedStart(GridPos pos)
    {
        placedCount++;
        NotifyPlacedCount();
    }

    private void NotifyPlacedCount()
    {
        if (onPlacedCountChanged != null)
        {
            int rest = maxPlaceCount - placedCount;
            onPlacedCountChanged(limitPlacements ? rest : System.Math.Max(0, rest));
        }
    }

    /// <summary>
    /// Clears the target at pos, if there is one.
    /// </summary>
    public void Remove(GridPos pos)
    {
        if (targets.Remove(pos))
        {
            gridSystem.RemoveCrosshair(pos);
        }
    }

    public void OnGridItemPlacedEnd(GridPos pos)
    {
        if (isOver)
        {
            return;
        }
        if (targets.Count == 0)
        {
            isOver = true;
            onStageOver(true);
        }
        else if ((limitPlacements && placedCount >= maxPlaceCount) || pieceSystem.GetTotalCount() == 0)
        {
            isOver = true;
            onStageOver(false);
        }
    }

    public bool IsOver()
    {
        return isOver;
    }

    public int GetPlacedCount()
    {
        return placedCount;
    }

    public int GetMaxPlaceCount()
    {
        return maxPlaceCount;
    }

    public List<GridPos> GetCloneTargets()
    {
        var clones = new List<GridPos>();
        foreach (GridPos target in targets)
        {
            clones.Add(target.Clone());
        }
        return clones;
    }
}
