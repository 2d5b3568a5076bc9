using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Grid Item
/// </summary>
public class GridItem : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, ICanvasRaycastFilter, IPointerDownHandler
{
    /// <summary>
    /// Grid Item Type 인스턴스
    /// </summary>
    public GridItemType type = GridItemType.Empty;

    /// <summary>
    /// Monster 인스턴스
    /// </summary>
    private Monster monster;

    /// <summary>
    /// Item 인스턴스
    /// </summary>
    private StageItem stageItem;

    /// <summary>
    /// Item 선택 여부
    /// </summary>
    private bool isStageItemPicked = false;

    /// <summary>
    /// Grid Item 관리자
    /// </summary>
    private GridItemManager gridItemManager = GridItemManager.GetInstance();

    /// <summary>
    /// 드래그 위치 오프셋
    /// </summary>
    public static Vector3 DRAG_TARGET_POSITION_DELTA = new Vector3(0f, 1f, 0f);

    /// <summary>
    /// 마우스 드래그 좌표
    /// </summary>
    private static Vector3 dragVector3 = Vector3.zero;

    /// <summary>
    /// Grid 시스템 인스턴스
    /// </summary>
    private GridSystem gridSystem;

    /// <summary>
    /// 스테이지 진행 관리 인스턴스
    /// </summary>
    private StageProgressSystem stageProgressSystem;

    /// <summary>
    /// 드래그 중인지 여부
    /// </summary>
    private bool isDragging = false;

    /// <summary>
    /// Grid Item 좌표
    /// </summary>
    private GridPos gridPos;

    /// <summary>
    /// 드래그 전 Grid Item 포지션
    /// </summary>
    private Vector3 positionBeforeDrag;

    private void Awake()
    {
        // Monster and StageItem are optional components; at most the ones present are used, and
        // either may be null.
        monster = this.GetComponent<Monster>();
        stageItem = this.GetComponent<StageItem>();
    }

    // Start is called before the first frame update
    private void Start()
    {
        gridSystem = GridSystem.GetInstance();
        stageProgressSystem = StageProgressSystem.GetInstance();
        if (monster != null)
        {
            monster.StartIdle();
        }
    }

    /// <summary>
    /// Grid Item을 드래그 가능한지 여부
    /// </summary>
    /// <returns>드래그 가능여부</returns>
    private bool IsDraggable()
    {
        return false; // Feature change Monster is not draggable
    }

    /// <summary>
    /// 드래그 시작 감지
    /// </summary>
    /// <param name="data">PointerEventData</param>
    public void OnBeginDrag(PointerEventData data)
    {
        if (!IsDraggable())
        {
            return;
        }

        isDragging = true;

        positionBeforeDrag = this.transform.position;
    }

    /// <summary>
    /// 드래그 중 이벤트 감지
    /// </summary>
    /// <param name="data">PointerEventData</param>
    public void OnDrag(PointerEventData data)
    {
        if (!IsDraggable())
        {
            return;
        }

        // z = 100 is the depth ScreenToWorldPoint projects at; with z = 0 every screen point would
        // map to the camera position.
        dragVector3.x = data.position.x;
        dragVector3.y = data.position.y;
        dragVector3.z = 100;

        this.transform.position = Camera.main.ScreenToWorldPoint(dragVector3) + DRAG_TARGET_POSITION_DELTA;

        GridSystem.GetInstance().ShowPlaceMark(this.transform.position);

        // Moving to last sibling draws the dragged piece above its neighbours in UI order.
        this.transform.SetAsLastSibling();
    }

    /// <summary>
    /// 드래그가 끝난 후 이벤트 감지
    /// </summary>
    /// <param name="data"></param>
    public void OnEndDrag(PointerEventData data)
    {
        if (!IsDraggable())
        {
            return;
        }

        isDragging = false;

        bool isPlaced = GridSystem.GetInstance().PlaceGridItemAt(this, this.transform.position, null);
        if(isPlaced == false)
        {
            // The obstacle one row below is brought to the front before the piece slides back.
            GridSystem.GetInstance().SetAsLastSiblingIfObstacle(gridPos.columnIdx, gridPos.rowIdx - 1);
            StartCoroutine(MoveObject(this.transform.position, positionBeforeDrag, 0.2f));
        }
    }

    private IEnumerator MoveObject(Vector3 source, Vector3 target, float overTime)
    {
        float startTime = Time.time;
        // Time-based lerp, so the return takes about overTime seconds whatever the frame rate. The
        // final assignment snaps exactly to the target.
        while (Time.time < startTime + overTime)
        {
            this.transform.position = Vector3.Lerp(source, target, (Time.time - startTime) / overTime);
            yield return null;
        }
        this.transform.position = target;
    }

    /// <summary>
    /// Grid Item 객체 터치 가능한지 여부
    /// </summary>
    /// <param name="sp"></param>
    /// <param name="eventCamera"></param>
    /// <returns></returns>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // Stage items always take touches so they can be picked. Other pieces are touchable only
        // while draggable and not already being dragged.
        var category = GridItemManager.GetInstance().GetGridItemTypeCategory(type);
        if (category == GridItemTypeCategory.StageItem)
        {
            return true;
        }

        if (!IsDraggable())
        {
            return false;
        }

        return !isDragging;
    }

    /// <summary>
    /// Remove
    /// </summary>
    /// <param name="callbackOnGridItemDestroy"></param>
    /// <returns></returns>
    public IEnumerator Remove(System.Action callbackOnGridItemDestroy)
    {
        if (monster != null)
        {
            SoundManager.GetInstance().PlayDead();
            monster.Dead();
            // Waits for the death animation before the smoke effect is placed at this cell.
            yield return new WaitForSeconds(1);

            EffectPlayer effectPlayer = EffectManager.GetInstance().GetEffectPlayer();
            try
            {
                if (effectPlayer != null && effectPlayer.transform != null && transform != null)
                {
                    effectPlayer.transform.localPosition = this.transform.localPosition;
                    effectPlayer.PlaySmoke();
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
            }
        }

        if(stageItem != null)
        {
            stageItem.Pick();
            EffectPlayer effectPlayer = EffectManager.GetInstance().GetEffectPlayer();
            try
            {
                if (effectPlayer != null && effectPlayer.transform != null && transform != null)
                {
                    effectPlayer.transform.localPosition = this.transform.localPosition;
                    effectPlayer.PlayTwinkleFast();
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
            }
        }

        // The piece is recorded for every removed item, monster or stage item.
        PieceSystem.GetInstance().AddPiece(this.type);

        yield return new WaitForSeconds(0.7f);
        // The board slot is freed before the callback runs, so the callback sees the updated
        // progress.
        StageProgressSystem.GetInstance().Remove(GetGridPos());
        if (callbackOnGridItemDestroy != null)
        {
            callbackOnGridItemDestroy.Invoke();
        }

        try
        {
            Destroy(this.gameObject);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Grid Item 위치 설정
    /// </summary>
    /// <param name="gridPos"></param>
    public void SetGridPos(GridPos gridPos)
    {
        this.gridPos = gridPos;
    }

    /// <summary>
    /// Grid Item 위치 반환
    /// </summary>
    /// <returns></returns>
    public GridPos GetGridPos()
    {
        return this.gridPos;
    }

    /// <summary>
    /// Grid Item Type 반환
    /// </summary>
    /// <returns></returns>
    public GridItemType GetGridItemType()
    {
        return this.type;
    }

    /// <summary>
    /// Grid Item Type Category 반환
    /// </summary>
    /// <returns></returns>
    public GridItemTypeCategory GetGridItemTypeCategory()
    {
        return this.gridItemManager.GetGridItemTypeCategory(this.type);
    }

    /// <summary>
    /// Grid Item ID 반환
    /// </summary>
    /// <returns></returns>
    public int GetGridItemId()
    {
        return this.gridItemManager.GetGridItemId(this.type);
    }

    /// <summary>
    /// Grid Item 검색 경로 반환
    /// </summary>
    /// <returns></returns>
    public int[,] GetSearchGridPath()
    {
        return this.gridItemManager.GetSearchGridPath(this.type);
    }

    /// <summary>
    /// monster 인스턴스 반환
    /// </summary>
    /// <returns></returns>
    public Monster GetMonster()
    {
        return this.monster;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        var category = GetGridItemTypeCategory();
        if(category == GridItemTypeCategory.StageItem) {
            // The flag makes picking one-shot, so repeated taps during removal do not pick the
            // item again.
            if (!isStageItemPicked) {
                isStageItemPicked = true;
                gridSystem.PickStageItem(this);
            }
        }
    }
}
