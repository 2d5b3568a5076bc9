/*
 * Fills a scroll view on Start with one instance of each configured prefab placed under its
 * content. OnSelected writes the chosen index into the item name text.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UniRx;
using NCMB;

public class InventoryScreen : SSController {

	[SerializeField]
	private ScrollRect scrollRect;

	[SerializeField]
	private GameObject[] ScrollItemPrefabs;

	[SerializeField]
	private Text selectedItemName;

	public InventoryScreen() {
	}

	public override void Awake() {
		base.Awake();
	}

	public override void Start() {
		base.Start();

		Transform content = scrollRect.content.GetComponent<Transform>();
		Vector3 scale = new Vector3(1, 1, 1);

		foreach(GameObject itemPrefab in ScrollItemPrefabs) {
			GameObject scrollItem = UnityEngine.Object.Instantiate(itemPrefab, Vector3.zero, Quaternion.identity);

			// Assigning parent keeps the world transform, so local z and scale are reset
			// afterwards to sit flat in the content.
			scrollItem.transform.parent = content;
			scrollItem.GetComponent<RectTransform>().SetLocalPositionZ(0);
			scrollItem.GetComponent<RectTransform>().localScale = scale;
		}
	}


	public override void OnStartWithoutSceneManager() {
		OnSet(null);
	}

	public override void OnSet(object data) {
		base.OnSet(data);
	}

	public override void OnShow() {
		base.OnShow();
	}


	public void OnSelected(int index) {
		selectedItemName.text = string.Empty + index;
	}
}
