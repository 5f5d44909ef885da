/*
 * Shows a tapped screenshot enlarged. Show copies the thumbnail's sprite and animates the dialog
 * out of the thumbnail's position and relative size; the close button hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScreenShotShowDialog : MonoBehaviour
{
    public Image screenImage;
    public Button closeButton;
    private Vector3 originScale;

    private void Awake()
    {
        originScale = transform.localScale;
        closeButton.onClick.AddListener(OnCloseButtonClicked);
    }

    void OnEnable()
    {
     
    }

    public void Show(Image image)
    {
        screenImage.sprite = image.sprite;
        gameObject.SetActive(true);
        // Completes running tweens so a quick second tap does not stack animations and starts from
        // the resting scale and position.
        transform.DOKill(true);
        float durationTime = 0.5f;

        var rect = image.GetComponent<RectTransform>();
        // Example: a 200-wide thumbnail and an 800-wide dialog give 0.25, so the dialog starts at
        // a quarter of its size and grows to its current scale.
        float scale = rect.rect.width / GetComponent<RectTransform>().rect.width;
        transform.DOMove(image.transform.position, durationTime).From().Play();
        Debug.Log("scale: " + scale);
        transform.DOScale(scale, durationTime).From().Play();
    }

    void OnCloseButtonClicked()
    {
        gameObject.SetActive(false);
    }
}
