/*
 * Offers to continue the game after a loss in return for a rewarded video. The continue button
 * only requests the video; the dialog is hidden and GameController.Continue is called only from
 * the reward callback. The no button closes the dialog and opens the total dialog with the score
 * and gold. The reward handler is attached only while the dialog is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ContinueDialog : MonoBehaviour
{
    public Button continueButton, noButton;
    public Transform content;
    public float DurationScale = 0.5f;
    public GameObject failLoadText;
    private int clickCountineCount = 0;

    private void Start()
    {
        continueButton.onClick.AddListener(OnContinueButtonClicked);
        noButton.onClick.AddListener(OnNoButtonClicked);
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps rewards granted while the dialog
        // is hidden from triggering a continue.
        ADManager.Instance.OnVideoRewarded += Instance_OnVideoRewarded;
        failLoadText.gameObject.SetActive(false);
        // Reset on each showing, so the failure text appears again only after a repeated press.
        clickCountineCount = 0;
    }

    void OnDisable()
    {
        ADManager.Instance.OnVideoRewarded -= Instance_OnVideoRewarded;
    }

    void Instance_OnVideoRewarded()
    {
        Hide();
        GameController.Instance.Continue();
    }

    void OnContinueButtonClicked()
    {
        clickCountineCount++;
        ADManager.Instance.ShowVideoReward();
        // The first press only requests the video; from the second press on in one showing,
        // failLoadText becomes visible.
        if (clickCountineCount > 1)
        {
            failLoadText.SetActive(true);
        }
    }

    void OnNoButtonClicked()
    {
        Hide();
        GameController.Instance.totalDialog.Show(GameController.Instance.Score, GameController.Instance.earnedGold);
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
        // Starting from zero scale lets the OutBack ease pop the content in with a slight
        // overshoot.
        content.localScale = Vector3.zero;
        content.DOScale(1f, DurationScale).SetEase(Ease.OutBack);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
