/// <summary>
/// One stage as the master data and the stage maker give it. Positions are grid positions, and
/// types hold one grid item id per cell, row by row.
/// </summary>
public class Stage
{
    public int id;
    public int sectionId;
    /// <summary>
    /// Looked up from sectionId when the stage is loaded; not part of the master data.
    /// </summary>
    public Section section;
    public int column;
    public int row;
    public int[] types;
    /// <summary>
    /// Count of each piece in the hand, A1..A4 then B1..B4.
    /// </summary>
    public int[] pieces;
    public bool[] enablePieces;
    /// <summary>
    /// Most placements allowed.
    /// </summary>
    public int max;
    public GridPos[] targets;
    public GridPos[] fallFaces;
    public GridPos hint;
    public bool tutorial;
    public string tutorialImageName;
    public string tutorialAnimationStateName;
}
