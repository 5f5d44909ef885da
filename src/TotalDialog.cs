/*
 * Runs the end-of-game dialog. Show fills in the score and best score, pops the content in and
 * posts the high score. The buttons restart the game, return to the menu, open the coin shop or
 * leaderboard, buy ad removal, or request a reward video. While the dialog is enabled, each
 * rewarded video adds ADManager's recoin amount to the coin total.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using SA.Common.Pattern;
using UnityEngine.Events;

public class TotalDialog : MonoBehaviour
{
	public Text bestText;
	public Text scoreText;
	public Button rewardButton;
	public Button restartButton;
	public Button menuButton;
	public Button rankButton;
	public Button coinShopButton;
	public Button noAdsButton;

	public Transform content;
	public float DurationScale = 1.5f;

	private void Start () {
		RegisterListener();
		rewardButton.GetComponentInChildren<Text>().text = "5";

	}

	/// <summary>
	/// The subscription exists only while the dialog is enabled, so rewards granted while it is
	/// hidden do not add coins here.
	/// </summary>
	private void OnEnable () {
		ADManager.Instance.OnVideoRewarded += OnVideoRewarded;
	}
	private void OnDisable () {
		ADManager.Instance.OnVideoRewarded -= OnVideoRewarded;
	}


	private void OnVideoRewarded () {
		GameInfo.MCoin.Value += ADManager.Instance.recoin;
	}

	void RegisterListener () {
		rewardButton.onClick.AddListener(OnX2ButtonClicked);
		restartButton.onClick.AddListener(OnResetButtonClicked);
		menuButton.onClick.AddListener(OnMenuButtonClicked);
		rankButton.onClick.AddListener(OnRankButtonClicked);
		coinShopButton.onClick.AddListener(OnCoinShopButtonClicked);
		noAdsButton.onClick.AddListener(OnNoAdsButtonClicked);
	}

	void OnNoAdsButtonClicked () {
		MGInApp.Instance.BuyRemoveAds();
	}
	void OnCoinShopButtonClicked () {
		MGSceneManager.LoadScene(MGSceneManager.COIN_SHOP);
	}

	void OnRankButtonClicked () {
		Singleton<GooglePlayManager>.Instance.ShowLeaderBoardById(MGGooglePlayservice.LEADERBOARD_ID);
	}

	void OnX2ButtonClicked () {
		ADManager.Instance.ShowVideoReward();
	}

	void OnResetButtonClicked () {
		gameObject.SetActive(false);
		MGSceneManager.LoadScene(MGSceneManager.GAME_PLAY_SCENE);
        // The interstitial is requested after the scene load has been started, and it is skipped
        // when no ADManager instance exists.
        if(ADManager.Instance != null ) ADManager.Instance.ShowInterstitialAd();
	}
	void OnMenuButtonClicked () {
		MGSceneManager.LoadScene(MGSceneManager.START_GAME_SCENE);
        if(ADManager.Instance != null)  ADManager.Instance.ShowInterstitialAd();
	}

	public void Show (int score, int earnGold) {
		// Restores normal time so the pop-in tween, which runs in scaled time by default, still
		// plays if gameplay had slowed or stopped time.
		Time.timeScale = 1;
		gameObject.SetActive(true);
		scoreText.text = score.ToString();
		bestText.text = "BEST:" + GameInfo.MHighScore.Value;
		content.localScale = Vector3.zero;
		// The content grows from zero to full size over DurationScale (1.5 s by default), with an
		// OutBack ease that briefly overshoots.
		content.DOScale(1, DurationScale).SetEase(Ease.OutBack);
		MGGooglePlayservice.Instance.PostScoreToLeaderBoard(GameInfo.MHighScore.Value);
	}
}
