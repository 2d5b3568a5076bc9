/*
 * Quit-confirmation popup. Once the Map asset bundle loads, it instantiates the QuitPanel prefab
 * under its canvas, wires the close and quit buttons, and runs base.Start. OnSet can arrive
 * earlier, so it waits for the loaded flag before setting the animator's Show flag. Closing clears
 * Show and closes the popup one second later.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using LitJson;

public class QuitPopup : SSController
{
    [SerializeField]
    private GameObject canvas;

    private Animator popupAnimationController;

    private bool isAssetBundleLoaded;

    private static QuitPopup instance;

    public static QuitPopup GetInstance()
    {
      return instance;
    }

    /// <summary>
    /// Turns caching off, and points the static instance at the most recently awakened popup.
    /// </summary>
    public override void Awake ()
    {
        base.Awake();
        IsCache = false;
        instance = this;
    }

    public override void Start()
    {
        StartCoroutine(AssetBundleLoader.GetInstance().LoadAsset(AssetBundleLoader.AssetType.Map));
        StartCoroutine(AssetBundleLoader.GetInstance().WhenLoaded(AssetBundleLoader.AssetType.Map, () =>
        {
            LoadQuitPanel();
            isAssetBundleLoaded = true;
            base.Start();
        }));
    }

    private void LoadQuitPanel()
    {
        var prefab = AssetBundleLoader.GetInstance().LoadObject("QuitPanel");
        GameObject quitPanel = Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        quitPanel.transform.SetParent(canvas.transform, false);
        // Takes the first Animator found on the canvas or its children; that Animator drives the
        // Show flag.
        popupAnimationController = canvas.GetComponentInChildren<Animator>();

        // Buttons are found by fixed child paths in the prefab. If a path is missing, Find returns
        // null and this line throws.
        var closeButton = quitPanel.transform.Find("BackgroundPanel/CloseButton").gameObject.GetComponent<Button>();
        closeButton.onClick.AddListener(OnCloseButtonPressed);

        var quitButton = quitPanel.transform.Find("BackgroundPanel/QuitButton").gameObject.GetComponent<Button>();
        quitButton.onClick.AddListener(OnGiveUpButtonPressed);
    }

    public override void OnStartWithoutSceneManager()
    {
    }

    public delegate void OnQuitButtonPressedDelegate();
    public OnQuitButtonPressedDelegate onQuitButtonPressed;

    public override void OnSet(object data)
    {
        StartCoroutine(OnSetWaitLoaded(data));
    }

    /// <summary>
    /// Checks once per frame until Start's callback sets the flag, so the animator exists before
    /// Show is set.
    /// </summary>
    private IEnumerator OnSetWaitLoaded(object data)
    {
        while(!isAssetBundleLoaded) {
          yield return null;
        }
        popupAnimationController.SetBool("Show", true);
    }

    public void OnCloseButtonPressed()
    {
        SoundManager.GetInstance().PlayButtonPressed();
        popupAnimationController.SetBool("Show", false);
        StartCoroutine(CloseDelay());
    }

    /// <summary>
    /// Closes the popup before calling the listener. With no listener attached, the button does
    /// nothing.
    /// </summary>
    public void OnGiveUpButtonPressed()
    {
        if (this.onQuitButtonPressed != null)
        {
            OnCloseButtonPressed();
            this.onQuitButtonPressed();
        }
    }

    private IEnumerator CloseDelay()
    {
        yield return new WaitForSeconds(1);
        SSSceneManager.Instance.Close();
    }

    /// <summary>
    /// Empty override, so the back key does not close this popup.
    /// </summary>
    public override void OnKeyBack() {
    }
}
