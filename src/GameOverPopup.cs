using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;

#if UNITY_IOS
using UnityEngine.SocialPlatforms.GameCenter;
#endif

public class GameOverPopupData
{
    public int best;
    public int score;
    public GameOverPopupData(int best, int score)
    {
        this.best = best;
        this.score = score;
    }
}

public class GameOverPopup : SSController 
{
    #region inspector
    #pragma warning disable 414
    [SerializeField] private GameObject muteOnButton;
    [SerializeField] private GameObject muteOffButton;
	[SerializeField] private RectTransform bestPanel;
	[SerializeField] private RectTransform scorePanel;
	[SerializeField] private DigitsManager digitsManager;
	#pragma warning restore 414

	public delegate void OnShareButtonTapDelegate();
	public OnShareButtonTapDelegate onShareButtonTap;

	public delegate void OnRestartButtonTapDelegate();
	public OnRestartButtonTapDelegate onRestartButtonTap;
    #endregion

    #region 초기화
    public override void Awake () 
	{
		base.Awake ();
	}

    public override void OnSet(object data)
    {
		GameOverPopupData gameOverPopupData = (GameOverPopupData) data;

		digitsManager.clearDigits (bestPanel);
		digitsManager.clearDigits (scorePanel);

		digitsManager.setDigits (bestPanel, gameOverPopupData.best);
		digitsManager.setDigits (scorePanel, gameOverPopupData.score);
    }

    public override void OnStartWithoutSceneManager()
    {
		digitsManager.setDigits (bestPanel, 123);
		digitsManager.setDigits (scorePanel, 456);
    }
    #endregion

    #region 종료
    public override void OnDisable()
    {
        base.OnDisable();
    }
    #endregion

    #region 리더보드
	public void OnLeaderboardButtonPressed()
	{
	}
    #endregion

    #region 소리
    public void OnMuteButtonPressed()
    {
    }

    #endregion

    #region 레이팅용
    private IEnumerator IEShowRateUsPopup()
    {
        yield return new WaitForSeconds(1.5f);
        string sceneName = SSSceneManager.Instance.GetCurrentSceneName();

        // 현재 화면이 게임 오버이면
        if ( sceneName == "Popup_GameOver" )
        {
        }
    }
    #endregion

    #region 전면광고
    private IEnumerator IEShowInterstitial()
    {
        yield return new WaitForSeconds(1.5f);
    }
    #endregion

    public void OnRestartButtonTap()
	{
		if (onRestartButtonTap != null) {
			onRestartButtonTap ();
		}

		SSSceneManager.Instance.Close (false, null);
	}
}
