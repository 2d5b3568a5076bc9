/*
 * Canvas raycast filter that rejects every hit, so its graphic never receives pointer events.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ValidRaycast : MonoBehaviour, ICanvasRaycastFilter {
	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) {
		return false;
	}
}
