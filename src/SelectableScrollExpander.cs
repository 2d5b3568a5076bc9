/*
 * Tracks which content child lies nearest the current horizontal scroll position, treating the
 * children as evenly spaced across the normalized range. Whenever that index changes during
 * scrolling, it fires onValueChanged with the new index. It also runs a per-frame coroutine that
 * grows the new child from scale 1 to scaleUpRatio while shrinking the previous child back.
 * lastSelectedChildIndex holds the prior pick, with -1 meaning none yet.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;



/// <summary>
/// USAGE OF THIS SCRIPT
/// 
/// ATTACH THIS SCRIPT TO A SCROLLVIEW/SCROLLRECT WITH HORIZONTAL SCROLLING ENABLED
/// 
/// IT WILL FIND THE ITEM WHOS CENTER IS CLOSEST TO THE VIEWPORT CENTER,
/// RAISE onValueChanged WITH ITS INDEX AND SCALE IT UP WHILE THE
/// PREVIOUS ITEM IS SCALED BACK DOWN
/// </summary>


[RequireComponent(typeof(ScrollRect))]
public class SelectableScrollExpander : MonoBehaviour
{
	private ScrollRect scrollRect;

	[SerializeField]
	ItemOnCenterChangedEvent m_OnValueChanged = new ItemOnCenterChangedEvent();
	public ItemOnCenterChangedEvent onValueChanged
	{
		get { return m_OnValueChanged; }
		set { m_OnValueChanged = value; }
	}

	[SerializeField]
	private float scaleUpRatio = 2.0f;

	int lastSelectedChildIndex = -1;
	Vector3 CACHED_VECTOR_1 = new Vector3(1.0f, 1.0f, 1.0f);


	void Start()
	{
		scrollRect = GetComponent<ScrollRect>();
		scrollRect.onValueChanged.AddListener(onScroll);

		StartCoroutine("selectInitialItem");
	}


	IEnumerator selectInitialItem()
	{
		// Waits one frame before moving the scroll to its left end.
		yield return null;

		scrollRect.horizontalNormalizedPosition = 0;
	}


	public void OnDestroy()
	{
		scrollRect.onValueChanged.RemoveAllListeners();
	}


	void onCenterChildChanged(int newIndex,int lastIndex)
	{
		m_OnValueChanged.Invoke(newIndex);
		StartCoroutine(HandleScale(newIndex,lastIndex));
	}


	IEnumerator HandleScale(int newIndex,int lastIndex)
	{
		float currentPercent = 0;
		Transform newChild = scrollRect.content.GetChild(newIndex);
		Transform lastChild = null;

		if(lastIndex != -1)
			lastChild = scrollRect.content.GetChild(lastIndex);

		// This takes roughly 34 frames: the percent advances by 0.03 each frame until it passes 1,
		// and then the scales are snapped to their exact final values.
		while(currentPercent<=1)
		{
			float value = Mathf.SmoothStep(1,scaleUpRatio,currentPercent);
			newChild.localScale = CACHED_VECTOR_1*value;
			if(lastChild != null)
				lastChild.localScale = ( CACHED_VECTOR_1*scaleUpRatio )/value;

			currentPercent += .03f;
			yield return null;
		}

		newChild.localScale = CACHED_VECTOR_1*scaleUpRatio;
		if(lastChild != null)
			lastChild.localScale = CACHED_VECTOR_1;
	}


	public void onScroll(Vector2 vec)
	{
		float stepSize = 1.0f/(scrollRect.content.childCount - 1);

		// Example: with 5 children stepSize is 0.25, and position 0.6 gives (0.6 + 0.125) / 0.25 =
		// 2.9, which truncates to index 2.
		int currentChildIndex = (int)( ( scrollRect.horizontalNormalizedPosition + (stepSize/2) ) / stepSize );

		currentChildIndex = Mathf.Clamp(currentChildIndex,0,scrollRect.content.childCount-1);

		if(lastSelectedChildIndex != currentChildIndex)
		{
			onCenterChildChanged(currentChildIndex,lastSelectedChildIndex);
			lastSelectedChildIndex = currentChildIndex;
		}
	}

	[System.Serializable]
	public class ItemOnCenterChangedEvent : UnityEvent<int>{}


}
