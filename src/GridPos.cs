using System;

/// <summary>
/// Grid 좌표 위치 정보
/// </summary>
public class GridPos : ICloneable, IEquatable<GridPos>
{
    /// <summary>
    /// 방향
    /// </summary>
    public enum Direction
    {
        VerticalTop,
        VerticalDown,
        HorizontalLeft,
        HorizontalRight,
        DiagonalLeftUp,
        DiagonalLeftDown,
        DiagonalRightUp,
        DiagonalRightDown
    };

    /// <summary>
    /// 컬럼 위치
    /// </summary>
    public int columnIdx;

    /// <summary>
    /// 로우 위치
    /// </summary>
    public int rowIdx;

    /// <summary>
    /// 생성자
    /// </summary>
    public GridPos() : this(0, 0)
    {

    }

    /// <summary>
    /// 생성자
    /// </summary>
    /// <param name="column"></param>
    /// <param name="rowIdx"></param>
    public GridPos(int column, int rowIdx)
    {
        this.columnIdx = column;
        this.rowIdx = rowIdx;
    }

    /// <summary>
    /// 생성자
    /// </summary>
    /// <param name="columnIdx"></param>
    /// <param name="rowIdx"></param>
    public GridPos(float columnIdx, float rowIdx)
    {
        // The cast truncates toward zero: 2.9 becomes 2 and -0.5 becomes 0.
        this.columnIdx = (int)columnIdx;
        this.rowIdx = (int)rowIdx;
    }

    /// <summary>
    /// 복제
    /// </summary>
    /// <returns></returns>
    object ICloneable.Clone()
    {
        return this.Clone();
    }

    /// <summary>
    /// Row 값 갱신
    /// </summary>
    /// <param name="rowIdx"></param>
    public void SetRow(float rowIdx)
    {
        this.rowIdx = (int)rowIdx;
    }

    /// <summary>
    /// Column 값 갱신
    /// </summary>
    /// <param name="columnIdx"></param>
    public void SetColumn(float columnIdx)
    {
        this.columnIdx = (int)columnIdx;
    }

    /// <summary>
    /// Row 값 갱신
    /// </summary>
    /// <param name="rowIdx"></param>
    public void SetRow(int rowIdx)
    {
        this.rowIdx = rowIdx;
    }

    /// <summary>
    /// Column 값 갱신
    /// </summary>
    /// <param name="columnIdx"></param>
    public void SetColumn(int columnIdx)
    {
        this.columnIdx = columnIdx;
    }

    /// <summary>
    /// 문자열로 변환
    /// </summary>
    /// <returns>변환된 문자열</returns>
    public override string ToString()
    {
        return "(" + this.columnIdx + ", " + this.rowIdx + ")";
    }

    /// <summary>
    /// Grid Item의 좌표가 대상 좌표의 방향
    /// T T T
    /// L S R
    /// D D D
    /// </summary>
    /// <param name="target">대상 좌표</param>
    /// <returns>방향</returns>
    public Direction GetDirection(GridPos target)
    {
        // Rows grow upward. A smaller target row is "Down". An identical position reports
        // VerticalTop.
        int diff_column = target.columnIdx - this.columnIdx;
        int diff_row = target.rowIdx - this.rowIdx;

        if (diff_column < 0)
        {
            if (diff_row == 0)
            {
                return Direction.HorizontalLeft;
            }
            else
            {
                if (diff_row < 0)
                {
                    return Direction.DiagonalLeftDown;
                }
                return Direction.DiagonalLeftUp;
            }
        }
        else if (diff_column == 0)
        {
            if (diff_row < 0)
            {
                return Direction.VerticalDown;
            }
            return Direction.VerticalTop;
        }
        else
        {
            if (diff_row == 0)
            {
                return Direction.HorizontalRight;
            }
            else
            {
                if (diff_row < 0)
                {
                    return Direction.DiagonalRightDown;
                }
                return Direction.DiagonalRightUp;
            }
        }
    }

    /// <summary>
    /// 방향 반대 값 반환
    /// </summary>
    /// <param name="dir"></param>
    /// <returns></returns>
    public static Direction GetOppositeDirection(Direction dir)
    {
        switch (dir)
        {
            case Direction.HorizontalLeft:
                return Direction.HorizontalRight;
            case Direction.HorizontalRight:
                return Direction.HorizontalLeft;
            case Direction.VerticalDown:
                return Direction.VerticalTop;
            case Direction.VerticalTop:
                return Direction.VerticalDown;
            case Direction.DiagonalLeftDown:
                return Direction.DiagonalRightUp;
            case Direction.DiagonalRightUp:
                return Direction.DiagonalLeftDown;
            case Direction.DiagonalLeftUp:
                return Direction.DiagonalRightDown;
        }
        // DiagonalRightDown has no case, so it and any unknown value fall through to
        // DiagonalLeftUp, which is its opposite.
        return Direction.DiagonalLeftUp;
    }

    /// <summary>
    /// 복제본 반환
    /// </summary>
    /// <returns>이 GridPos의 복제본</returns>
    public GridPos Clone()
    {
        // A shallow copy is a full independent copy here, because there are only two int fields.
        return (GridPos)this.MemberwiseClone();
    }

    /// <summary>
    /// Method Equals override
    /// </summary>
    /// <param name="other">비교할 GridPos</param>
    /// <returns>비교결과</returns>
    public bool Equals(GridPos other)
    {
        if (other == null)
        {
            return false;
        }
        else
        {
            return this.columnIdx == other.columnIdx && this.rowIdx == other.rowIdx;
        }
    }

    /// <summary>
    /// Method Equals override
    /// </summary>
    /// <param name="other">비교할 Object</param>
    /// <returns>비교결과</returns>
    public override bool Equals(object other)
    {
        if (other == null)
        {
            return false;
        }
        else if (other is GridPos)
        {
            return this.Equals(other as GridPos);
        }
        return false;
    }

    /// <summary>
    /// 해시코드 반환
    /// </summary>
    /// <returns>해시코드</returns>
    public override int GetHashCode()
    {
        // Hash is built from the same two fields Equals compares, so equal positions hash equally
        // in dictionaries and sets.
        return (string.Empty + this.columnIdx + "_" + this.rowIdx).GetHashCode();
    }
}
