using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel shown when a stage is cleared; it shows the number of the stage.
/// </summary>
public class ClearPanel : MonoBehaviour
{
    [SerializeField]
    private Text stageNumberText;

    public void SetStageNumber(int stageNumber)
    {
        stageNumberText.text = string.Empty + stageNumber;
    }
}
