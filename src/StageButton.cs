/*
 * Map button for one stage. SetStageState picks its sprite, number visibility and clickability. A
 * tap with no lives left shows a popup. Otherwise it shows a loading screen, loads the Play bundle
 * and opens the Play screen for this stage. The image stays invisible from Awake until
 * LoadStageButtonSprites loads the three shared sprites, so SetStageState should follow that call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Button))]
[RequireComponent(typeof(Image))]
public class StageButton : MonoBehaviour
{
    [SerializeField]
    private Text stageNumberText;
    public int stage = 1;
    /// <summary>
    /// Static, so all stage buttons share the three sprites, each loaded only once.
    /// </summary>
    private static Sprite unknownButtonSprite;
    private static Sprite unclearedButtonSprite;
    private static Sprite clearedButtonSprite;

    private Button button;
    private Image image;

    private RectTransform rectTransform;

    void Awake () {
        image = GetComponent<Image>();
        // Clear color hides the button until its sprites are loaded.
        image.color = Color.clear;

        button = GetComponent<Button>();
        button.onClick.AddListener(OnButtonPressed);
    }

    void Start() {
        // Concatenating with an empty string turns the int into text; stage 12 shows "12". The
        // label is set once in Start, so later changes to stage are not shown.
        stageNumberText.text = string.Empty+stage;
    }

    public void LoadStageButtonSprites() {

        // A Unity Object converts to false when it is null or destroyed, which triggers a reload.
        if (!unclearedButtonSprite) {
            unclearedButtonSprite = AssetBundleLoader.GetInstance().LoadSprite("StageButtonA");
        }

        if (!clearedButtonSprite) {
            clearedButtonSprite = AssetBundleLoader.GetInstance().LoadSprite("StageButtonB");
        }

        if (!unknownButtonSprite) {
            unknownButtonSprite = AssetBundleLoader.GetInstance().LoadSprite("StageButtonC");
        }


        // Every button shows the unknown sprite until SetStageState chooses another.
        image.sprite = unknownButtonSprite;
        image.color = Color.white;
    }

    public RectTransform GetRectTransform() {
        if (rectTransform == null) {
            rectTransform = GetComponent<RectTransform>();
        }
        return rectTransform;
    }

    public void SetStageState(StageState state) {
        switch (state) {
            case StageState.unknown:
                stageNumberText.enabled = false;
                // Disabling the Button component stops clicks; an unreached stage shows its number
                // but cannot be tapped.
                button.enabled = false;
                image.sprite = unknownButtonSprite;
            break;
            case StageState.unreached:
                stageNumberText.enabled = true;
                button.enabled = false;
                image.sprite = unclearedButtonSprite;
            break;
            case StageState.reached:
                stageNumberText.enabled = true;
                button.enabled = true;
                image.sprite = unclearedButtonSprite;
            break;
            case StageState.cleared:
                stageNumberText.enabled = true;
                button.enabled = true;
                image.sprite = clearedButtonSprite;
            break;
        }
    }

    public void OnButtonPressed() {
        SoundManager.GetInstance().PlayButtonPressed();

        bool isBattleAvailable = false;
        int lifeCnt = SavableSingleton<GameSaveData>.Instance.GetLifeCount();
            // Zero or negative lives block play and open the no-life popup.
            if (lifeCnt > 0) {
                isBattleAvailable = true;
            }
            else {
                SSSceneManager.Instance.PopUp("Popup_NoLife", null, null, null);
            }
         if (isBattleAvailable) {
            // The loading screen appears before the bundle load starts; the Play screen opens only
            // in the callback, after the Play bundle has loaded.
            SSSceneManager.Instance.ShowLoading(0.5f, 0, null, 0.5f);

            StartCoroutine(AssetBundleLoader.GetInstance().LoadAsset (AssetBundleLoader.AssetType.Play));
            StartCoroutine(AssetBundleLoader.GetInstance().WhenLoaded(AssetBundleLoader.AssetType.Play,
                () => {

                          // Passes this button's stage to the Play screen.
                          PlayScreenData playScreenData = new PlayScreenData(stage);
                          SSSceneManager.Instance.Screen("Screen_Play", playScreenData, null, null);
                          
                    }));
            }
    }
}
