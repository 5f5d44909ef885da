/*
 * Pause dialog that stops game time while shown. Each of its three buttons resets Time.timeScale
 * to 1 before resuming, restarting GamePlay or going to the start scene. timeScale is global and
 * survives scene loads, so leaving it at 0 would freeze the next scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseDialog : MonoBehaviour
{
    public Button menuButton;
    public Button restartButton;
    public Button resumeButton;

    void Start()
    {
        menuButton.onClick.AddListener(OnMenuButtonClicked);
        restartButton.onClick.AddListener(OnRestartButtonClicked);
        resumeButton.onClick.AddListener(OnResumeButtonClicked);
    }

    void OnMenuButtonClicked()
    {
        Time.timeScale = 1f;
        MGSceneManager.LoadScene(MGSceneManager.START_GAME_SCENE);
    }

    void OnRestartButtonClicked()
    {
        Time.timeScale = 1f;
        GameInfo.MContinueSaveGame.Value = false;
        if (SaveGameController.Instance != null)
        {
            SaveGameController.Instance.IsStartSaveScene = false;
        }
        MGSceneManager.LoadScene(MGSceneManager.GAME_PLAY_SCENE);
    }

    public void OnResumeButtonClicked()
    {
        Time.timeScale = 1f;
        gameObject.SetActive(false);
    }

    public void Show()
    {
        Debug.Log("Show pause dialog");
        gameObject.SetActive(true);
        // At 0, WaitForSeconds-based routines such as Grid's stop advancing until resumed.
        Time.timeScale = 0f;
    }
}
