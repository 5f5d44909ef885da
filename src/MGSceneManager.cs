/*
 * Records the current and previous scene names for loads made through LoadScene; loads made
 * directly through SceneManager leave both unchanged. Both start as the start scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MGSceneManager
{
    public const string START_GAME_SCENE = "StartGame";
    public const string GAME_PLAY_SCENE = "GamePlay";
    public const string CHARACTER_SELECT = "CharacterSelect";
    public const string SAVE_GAME = "SaveGame";
    public const string COIN_SHOP = "CoinShop";

    public static string LastScene = START_GAME_SCENE;
    public static string CurrentScene = START_GAME_SCENE;

    public static void LoadScene(string scene)
    {
        LastScene = CurrentScene;
        CurrentScene = scene;
        SceneManager.LoadScene(scene);
    }
}
