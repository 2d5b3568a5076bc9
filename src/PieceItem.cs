/*
 * Lets the player drag a monster piece from the piece panel onto the grid. Pointer down lifts the
 * piece through Monster.StartFloat and records its resting local position. Drag moves it under the
 * pointer and shows the grid's place mark. End of drag either creates a grid item of this type,
 * whose callback removes one piece from PieceSystem, or refuses it, and either way slides the
 * piece back. IsDraggable gates pointer down, drag start, drag and the raycast filter, so input is
 * refused while the count is below 1, the grid is busy or the stage is over.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Monster))]
public class PieceItem : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, ICanvasRaycastFilter, IPointerDownHandler, IPointerUpHandler
{

    public GridItemType type;
	private PieceSystem pieceSystem;
	private GridSystem gridSystem;
	private StageProgressSystem stageProgressSystem;
	private Monster monster;

	private bool isDragging;
    private GameObject gridItemForDrag;
    private Vector3 initPosition;
	private Vector3 touchPosition;
	private Vector3 startPosition;
	private Vector3 targetPosition;
    /// <summary>
    /// World-space offset added after converting the pointer, so the piece sits 15 units above the
    /// touch point.
    /// </summary>
    private Vector3 deltaPosition = new Vector3(0f ,15f, 0f);

	private void Start(){
		monster = GetComponent<Monster> ();
		pieceSystem = PieceSystem.GetInstance();
		gridSystem = GridSystem.GetInstance();
		stageProgressSystem = StageProgressSystem.GetInstance ();
	}

    public void OnPointerDown(PointerEventData eventData) {
        if (!IsDraggable()) {
            return;
        }

        initPosition = transform.localPosition;
		startPosition = transform.localPosition;
		targetPosition = startPosition + new Vector3(0f, 190f, 0f);
		if (monster != null) {
			SoundManager.GetInstance ().PlayDrag ();
			monster.StartFloat ();
        }
	}

	public void OnPointerUp(PointerEventData eventData){
		// A tap without a drag drops the float and returns the piece to where pointer down found
		// it; after a drag, OnEndDrag does the return instead.
		if(!isDragging){
			if (monster != null) {
				monster.EndFloat ();
			}
			StartCoroutine (MoveObject (transform, initPosition, 0.1f));
		}
	}

	public void OnBeginDrag( PointerEventData data ) {
        if (!IsDraggable()) {
            return;
        }

        isDragging = true;
    }

    public void OnDrag( PointerEventData data ) {
        if (!IsDraggable()) {
            return;
        }

		touchPosition.x = data.position.x;
        touchPosition.y = data.position.y;
        // ScreenToWorldPoint reads z as the distance from the camera, so the piece is placed 100
        // units in front of the main camera.
        touchPosition.z = 100f;
		transform.position = Camera.main.ScreenToWorldPoint(touchPosition);
       	transform.position = transform.position + deltaPosition;

		gridSystem.ShowPlaceMark (transform.position);
    }

    public void OnEndDrag( PointerEventData data ) {
        // Only a drag that OnBeginDrag accepted reaches the landing logic.
        if (!isDragging) {
            return;
        }



        if (monster != null) {
			monster.EndFloat ();
        }

		gridSystem.hidePlaceMark ();
		// A board that turned busy or a stage that ended during the drag sends the piece back.
		bool isGridItemPlaceable = IsDraggable() && gridSystem.isGridItemPlaceable (this.transform.position);        
        if (isGridItemPlaceable) {
			SoundManager.GetInstance().PlayPut();
			// The piece count is lowered in the callback handed to CreateGridItemAt, not here.
			gridSystem.CreateGridItemAt(type, this.transform.position, () => {
				pieceSystem.RemovePiece(type);
            });
            // isDragging stays true until the slide back ends, and IsRaycastLocationValid returns
            // false meanwhile, so the piece takes no new pointer events while it travels.
            StartCoroutine (MoveObject (transform, initPosition, 0.1f, () => {
				isDragging = false;
			}));
        } else {
            // A refused drop slides back over 0.2 s, twice as long as an accepted one.
            this.StartCoroutine (MoveObject (this.transform, initPosition, 0.2f, () => {
					isDragging = false;
				}));
        }
    }

    private bool IsDraggable() {
        if (pieceSystem.GetCount (type) < 1 || gridSystem.IsBusy() || stageProgressSystem.IsOver()) {
            return false;
        }
        return true;
    }

	/// <summary>
	/// Each frame lerps from the current local position toward target by the elapsed fraction of
	/// overTime, so the motion eases out. With overTime 0.1, a frame 0.05 s in covers half of what
	/// remains. The final assignment snaps exactly to target before action runs.
	/// </summary>
	private IEnumerator MoveObject(Transform source, Vector3 target, float overTime, System.Action action = null) {
		float startTime = Time.time;
		while(Time.time <= startTime + overTime)
		{
			source.localPosition = Vector3.Lerp(source.localPosition, target, (Time.time - startTime)/overTime);
			yield return null;
		}
		source.localPosition = target;
		if(action != null){
			action();
		}
	}

    /// <summary>
    /// Unity asks this filter whether the piece can be hit; returning false lets the pointer pass
    /// through it.
    /// </summary>
    public bool IsRaycastLocationValid( Vector2 sp, Camera eventCamera ) {
        if (!IsDraggable()) {
            return false;
        }
        return !isDragging;
    }

    public GridItemType GetGridItemType() {
        return type;
    }
}
