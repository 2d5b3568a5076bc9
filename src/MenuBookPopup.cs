/*
 * Settings popup with music and sound-effect toggles and an exit button, built at runtime from the
 * MenuBookPanel prefab in the Book asset bundle. Start loads the bundle, instantiates the panel
 * under the canvas, wires the controls by child path and only then runs base.Start. OnSet polls
 * each frame until that has happened, syncs the toggles to the saved mute flags and raises the
 * Animator's Show flag. Closing lowers Show and asks the scene manager to close the popup one
 * second later.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class MenuBookPopup : SSController
{
    public delegate void OnExitButtonPressedDelegate();
    /// <summary>
    /// OnExitButtonPressed does nothing unless a listener is attached here.
    /// </summary>
    public OnExitButtonPressedDelegate onExitButtonPressed;

    [SerializeField] private GameObject canvas;

    private Animator popupAnimationController;

    private Toggle musicToggle;
    private Toggle soundFxToggle;

    private bool isAssetBundleLoaded = false;

    /// <summary>
    /// Set in Awake, so GetInstance returns the most recently awakened popup.
    /// </summary>
    private static MenuBookPopup instance;

    public static MenuBookPopup GetInstance()
    {
        return instance;
    }

    public override void Awake()
    {
        base.Awake ();

        IsCache = false;
        instance = this;
    }


    public override void Start()
    {
        StartCoroutine (AssetBundleLoader.GetInstance().LoadAsset(AssetBundleLoader.AssetType.Book));
        StartCoroutine (AssetBundleLoader.GetInstance().WhenLoaded (AssetBundleLoader.AssetType.Book, () => {
            LoadMenuPanel ();
            isAssetBundleLoaded = true;

            // base.Start is held back until the panel exists.
            base.Start ();
        }));
    }

    private void LoadMenuPanel()
    {
        Object prefab = AssetBundleLoader.GetInstance().LoadObject("MenuBookPanel");
        GameObject panelObj = (GameObject)Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity);
        panelObj.transform.SetParent(canvas.transform, false);

        popupAnimationController = canvas.GetComponentInChildren<Animator>();

        // These Find paths must match the prefab's hierarchy; a missing child makes the
        // .gameObject access throw.
        Button closeButton = panelObj.transform.Find("BackgroundPanel/CloseButton").gameObject.
        GetComponent<Button>();
        closeButton.onClick.AddListener(OnCloseButtonPressed);

        Button exitButton = panelObj.transform.Find("BackgroundPanel/ExitButton").gameObject.
        GetComponent<Button>();
        exitButton.onClick.AddListener(OnExitButtonPressed);

        musicToggle = panelObj.transform.Find("BackgroundPanel/Music/MusicToggleButton").gameObject.
        GetComponent<Toggle>();
        musicToggle.onValueChanged.AddListener(OnMusicToggleButtonPressed);

        soundFxToggle = panelObj.transform.Find("BackgroundPanel/SoundFx/SoundFxToggleButton").gameObject.
        GetComponent<Toggle>();
        soundFxToggle.onValueChanged.AddListener(OnSoundFxToggleButton);
    }

    public override void OnStartWithoutSceneManager()
    {

    }
        
    public override void OnSet(object data)
    {
        StartCoroutine (OnSetWaitLoaded (data));
    }

    private IEnumerator OnSetWaitLoaded(object data)
    {
        // Polled every frame because OnSet can arrive before the bundle finishes loading.
        while(!isAssetBundleLoaded)
        {
            yield return null;
        }

        // A toggle shows on when sound is unmuted. Assigning isOn fires onValueChanged when the
        // value changes, which saves the same flags again.
        musicToggle.isOn = !SavableSingleton<GameSaveData>.Instance.muteBgm;
        soundFxToggle.isOn = !SavableSingleton<GameSaveData>.Instance.muteSe;

        popupAnimationController.SetBool("Show", true);
    }

    public void OnCloseButtonPressed()
    {
        SoundManager.GetInstance().PlayButtonPressed();

        popupAnimationController.SetBool("Show", false);

        StartCoroutine(CloseDelay());


    }

    public void OnExitButtonPressed()
    {
        if (onExitButtonPressed != null)
        {
            // Closes first, then notifies the listener.
            OnCloseButtonPressed();
            onExitButtonPressed();
        }
    }

    private IEnumerator CloseDelay()
    {
        // The delay gives the hide animation one second before the scene manager closes the popup.
        yield return new WaitForSeconds(1f);
        SSSceneManager.Instance.Close();
    }

    public void OnMusicToggleButtonPressed(bool value)
    {
        // Toggle on means sound enabled, so the mute flag is the inverse. It is saved at once and
        // applied to Sound.
        SavableSingleton<GameSaveData>.Instance.muteBgm = !value;
        SavableSingleton<GameSaveData>.Instance.Save();
        Sound.GetInstance().MuteBgm(!value);
    }
      
    public void OnSoundFxToggleButton(bool value)
    {
        SavableSingleton<GameSaveData>.Instance.muteSe = !value;
        SavableSingleton<GameSaveData>.Instance.Save();

        Sound.GetInstance().MuteSe(!value);
    }

    public override void OnKeyBack () {
        
    }
}
