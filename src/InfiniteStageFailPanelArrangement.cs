/*
 * Chooses which option panels appear after an infinite-stage failure. With a life left, it shows
 * continue-with-life and the give-up panel at the lower position, plus change-stage-by-video if an
 * ad is ready. Without a life, continue-by-video appears 30% of the time when an ad is ready, and
 * give-up sits higher. The button getters let the calling screen attach its own handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfiniteStageFailPanelArrangement : MonoBehaviour
{
    /// <summary>
    /// The chance in percent, compared against a roll of 0–99.
    /// </summary>
    private const int MOVIE_REWARD_TO_CONTINUE_RATIO = 30;

    [SerializeField]
    private GameObject continueWithLifePanel;
    [SerializeField]
    private Button contineWithLifeButton;

    [SerializeField]
    private GameObject changeStageWithVideoPanel;
    [SerializeField]
    private Button changeStageWithVideoButton;

    [SerializeField]
    private GameObject continueWithVideoPanel;
    [SerializeField]
    private Button continueWithVideoButton;

    [SerializeField]
    private GameObject giveUpPanel;
    [SerializeField]
    private Button giveUpButton;

    /// <summary>
    /// With the life panels shown, give-up is placed 100 units lower (-405 instead of -305).
    /// </summary>
    private readonly Vector3 giveUpWithLifeVec = new Vector3(0, -405, 0);
    private readonly Vector3 giveUpWithoutLifeVec = new Vector3(0, -305, 0);

    public Button GetContinueWithLifeButton() {
        return contineWithLifeButton;
    }

    public Button GetChangeStageWithVideoButton() {
        return changeStageWithVideoButton;
    }

    public Button GetContinueWithVideoButton() {
        return continueWithVideoButton;
    }

    public Button GetGiveUpButton() {
        return giveUpButton;
    }

    public void ArrangeToFailWithLife() {
        continueWithLifePanel.SetActive(true);
        // Ad readiness is checked once, when the panels are arranged.
        if (IsVideoPrepared()) {
            changeStageWithVideoPanel.SetActive(true);
        } else {
            changeStageWithVideoPanel.SetActive(false);
        }

        giveUpPanel.SetActive(true);
        giveUpPanel.transform.localPosition = giveUpWithLifeVec;

        continueWithVideoPanel.SetActive(false);
    }

    public void ArrangeToFailWithoutLife() {
        // Unity's integer Random.Range gives 0–99, so rnd < 30 is true for 30 of the 100 values.
        int rnd = Random.Range(0, 100);
        bool showRandomContinuePanel = rnd < MOVIE_REWARD_TO_CONTINUE_RATIO;
        if (showRandomContinuePanel && IsVideoPrepared()) {
            continueWithVideoPanel.SetActive(true);
        } else {
            continueWithVideoPanel.SetActive(false);
        }

        giveUpPanel.SetActive(true);
        giveUpPanel.transform.localPosition = giveUpWithoutLifeVec;

        continueWithLifePanel.SetActive(false);
        changeStageWithVideoPanel.SetActive(false);
    }

    public void DeactivateChangeStageWithVideoPanel() {
        changeStageWithVideoPanel.SetActive(false);
    }

    public void DeactivateContinueWithVideoPanel() {
        continueWithVideoPanel.SetActive(false);
    }

    private bool IsVideoPrepared() {
        // A missing ad manager counts as no video prepared.
        if (AdfurikunMovieRewardManager.GetInstance() != null 
            && AdfurikunMovieRewardManager.GetInstance().IsMoviePrepared()) {
            return true;
        }
        return false;
    }
}
