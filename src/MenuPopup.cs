/*
 * In-play settings popup with music and sound-effect toggles and a give-up button, built at
 * runtime from the MenuPanel prefab in the Play asset bundle. Start loads that bundle,
 * instantiates the panel under the canvas, wires the controls by child path and only then runs
 * base.Start. OnSet waits frame by frame for that setup before syncing the toggles to the saved
 * mute flags and setting the Animator's Show flag. Closing clears Show and has the scene manager
 * close the popup after one second.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Facebook.Unity;

public class MenuPopup : SSController
{
    public delegate void OnGiveUpButtonPressedDelegate();
    /// <summary>
    /// OnGiveUpButtonPressed does nothing unless a listener is attached here.
    /// </summary>
    public OnGiveUpButtonPressedDelegate onGiveUpButtonPressed;

    [SerializeField] private GameObject canvas;

    private Animator popupAnimationController;

    private Toggle musicToggle;
    private Toggle soundFxToggle;

    private bool isAssetBundleLoaded = false;

    /// <summary>
    /// Overwritten in each Awake, so GetInstance returns the most recently awakened popup.
    /// </summary>
    private static MenuPopup instance;

    public static MenuPopup GetInstance()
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
        StartCoroutine (AssetBundleLoader.GetInstance().LoadAsset(AssetBundleLoader.AssetType.Play));
        StartCoroutine (AssetBundleLoader.GetInstance().WhenLoaded (AssetBundleLoader.AssetType.Play, () => {
            LoadMenuPanel ();
            isAssetBundleLoaded = true;

            // base.Start runs only after the panel has been built.
            base.Start ();
        }));
    }

    private void LoadMenuPanel()
    {
        Object prefab = AssetBundleLoader.GetInstance().LoadObject("MenuPanel");
        GameObject panelObj = (GameObject)Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity);
        panelObj.transform.SetParent(canvas.transform, false);

        popupAnimationController = canvas.GetComponentInChildren<Animator>();

        // These child paths must match the MenuPanel prefab; if one is missing, the .gameObject
        // access throws.
        Button closeButton = panelObj.transform.Find("BackgroundPanel/CloseButton").gameObject.
        GetComponent<Button>();
        closeButton.onClick.AddListener(OnCloseButtonPressed);

        Button giveUpButton = panelObj.transform.Find("BackgroundPanel/GiveUpButton").gameObject.
        GetComponent<Button>();
        giveUpButton.onClick.AddListener(OnGiveUpButtonPressed);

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
        // OnSet may arrive before the bundle callback has run, so this waits one frame at a time.
        while(!isAssetBundleLoaded)
        {
            yield return null;
        }

        // Assigning isOn fires onValueChanged when the value changes, so the handlers below save
        // the same mute flags again.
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

    public void OnGiveUpButtonPressed()
    {
        if (onGiveUpButtonPressed != null)
        {
            // The popup starts closing before the listener runs.
            OnCloseButtonPressed();
            onGiveUpButtonPressed();
        }
    }

    private IEnumerator CloseDelay()
    {
        // Leaves one second for the hide animation before the scene manager closes the popup.
        yield return new WaitForSeconds(1f);
        SSSceneManager.Instance.Close();
    }

    public void OnMusicToggleButtonPressed(bool value)
    {
        // The toggle is on when sound plays, so muting is its inverse. The flag is saved
        // immediately and passed to Sound.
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
