using System.Collections.Generic;

/// <summary>
/// Grid 히스토리
/// </summary>
public class GridHistory
{
    /// <summary>
    /// Grid 히스토리 저장 스택
    /// </summary>
    private Stack<Stage> stages;

    /// <summary>
    /// Singleton 생성자
    /// </summary>
    private GridHistory()
    {
        // A LIFO stack, so PopHistory returns the most recent saved Stage, which is the step an
        // undo goes back to.
        stages = new Stack<Stage>();
    }

    private static GridHistory instance = new GridHistory();

    /// <summary>
    /// Singleton Instance 반환
    /// </summary>
    /// <returns></returns>
    public static GridHistory GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Stack에 Stage 삽입
    /// </summary>
    /// <param name="stage"></param>
    public void PushHistory(Stage stage)
    {
        stages.Push(stage);
    }

    /// <summary>
    /// 저장된 Stage 수 반환
    /// </summary>
    /// <returns></returns>
    public int CountHistory()
    {
        return stages.Count;
    }

    /// <summary>
    /// 마지막으로 저장된 Stage 꺼내기
    /// </summary>
    public Stage PopHistory()
    {
        if (stages.Count > 0)
        {
            return stages.Pop();
        }
        // An empty history returns null instead of throwing; callers must check for it.
        return null;
    }

    /// <summary>
    /// 모든 Stage를 꺼내고 가장 처음 저장된 Stage 반환
    /// </summary>
    public Stage PopAllHistories()
    {
        // Drains the whole stack and keeps the last popped Stage, which is the oldest one. An
        // empty history returns null and the history is left empty.
        Stage stage = null;
        while (stages.Count > 0)
        {
            stage = stages.Pop();
        }
        return stage;
    }

    /// <summary>
    /// Stage 초기화
    /// </summary>
    public void Clear()
    {
        stages.Clear();
    }
}
