/*
 * Shows a popup whose panel comes from the Map asset bundle. Start loads the bundle, builds and
 * wires the panel, then sets the loaded flag and runs the base Start. OnSet waits on that flag
 * before showing the popup through the animator. Close hides it and closes the scene a second
 * later; OK only invokes the delegate.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AppNewVersionPopup : SSController {
	
	public delegate void OnOkButtonPressedDelegate();
	public OnOkButtonPressedDelegate onOkButtonPressed;
	
	[SerializeField] GameObject canvas;
	Animator popupAnimationController;
	
	bool isAssetBundleLoaded = false;
	
	/// <summary>
	/// Set in Awake to the latest popup; GetInstance returns null until one has awoken.
	/// </summary>
	private static AppNewVersionPopup instance;
	public static AppNewVersionPopup GetInstance() {
		return instance;
	}
	
	public override void Awake() {
		base.Awake();
		IsCache = false; //rescue to reload when back
		instance = this;
	}

	public override void Start() {
		StartCoroutine(AssetBundleLoader.GetInstance().LoadAsset(AssetBundleLoader.AssetType.Map));
		StartCoroutine(AssetBundleLoader.GetInstance().WhenLoaded(AssetBundleLoader.AssetType.Map, () => {
			LoadAppNewVersionPanel();
			// Set after LoadAppNewVersionPanel so OnSetWaitLoaded cannot reach SetBool before the animator
			// is assigned.
			isAssetBundleLoaded = true;
			base.Start();
		}));
	}

	private void LoadAppNewVersionPanel() {
		GameObject panelPrefab = (GameObject) AssetBundleLoader.GetInstance().LoadObject("AppNewVersionPanel");
		GameObject panel = Instantiate(panelPrefab, new Vector3(0, 0, 0), Quaternion.identity);
		panel.transform.SetParent(canvas.transform, false);

		// Searches the whole canvas, so the first Animator found anywhere under it drives the Show
		// parameter.
		popupAnimationController = canvas.GetComponentInChildren<Animator>();

		var closeButton = panel.transform.Find("BackgroundPanel/CloseButton").gameObject.GetComponent<Button>();
		closeButton.onClick.AddListener(OnCloseButtonPressed);

		var okButton = panel.transform.Find("BackgroundPanel/OkButton").gameObject.GetComponent<Button>();
		okButton.onClick.AddListener(OnOkButtonPressed);
	}

	public override void OnStartWithoutSceneManager() {
		
	}

	public override void OnSet(object data) {
		StartCoroutine(OnSetWaitLoaded(data));
	}

	/// <summary>
	/// Polls once per frame, so OnSet can be called before the bundle finishes loading.
	/// </summary>
	private IEnumerator OnSetWaitLoaded(object data) {
		while(!isAssetBundleLoaded) yield return null;
		popupAnimationController.SetBool("Show", true);
	}

	public void OnCloseButtonPressed() {
		SoundManager.GetInstance().PlayButtonPressed();
		popupAnimationController.SetBool("Show", false);
		StartCoroutine(CloseDelay());
	}

	public void OnOkButtonPressed () {
		// With no subscriber, OK does nothing and the popup stays open.
		if (onOkButtonPressed != null) {
			onOkButtonPressed();
		}
	}

	private IEnumerator CloseDelay() {
		yield return new WaitForSeconds(1f);
		
		SSSceneManager.Instance.Close(false, null);
	}

	public override void OnKeyBack() {

	}
}
