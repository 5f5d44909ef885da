/*
 * Runs the load screen. Awake publishes the static Instance and wires the back button, ShowLoad
 * activates the screen, and ShowScreen hands a thumbnail image to the screenshot preview dialog.
 */
using UnityEngine;
using SA.Common.Pattern;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class LoadDialog : MonoBehaviour
{
    public static LoadDialog Instance;
    public bool IsResume;
    public Button backButton;
    public ScreenShotShowDialog screenShotDialog;


    private void Awake()
    {
        Instance = this;
        backButton.onClick.AddListener(OnBackButtonClicked);
    }


    // Use this for initialization
    void Start ()
    {
        MGGooglePlayservice.Instance.SendView("SaveGame");
    }
	
	public void ShowLoad ()
    {
        gameObject.SetActive(true);
    }

    private void OnBackButtonClicked()
    {
        // When IsResume is false, the back button leaves for the start scene; when it is true, the
        // dialog is only hidden.
        if (!IsResume)
        {
            MGSceneManager.LoadScene(MGSceneManager.START_GAME_SCENE);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void ShowScreen(Image image)
    {
        screenShotDialog.Show(image);
    }

}
