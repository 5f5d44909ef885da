/*
 * Defines the serializable snapshot of a run (background, player, score, wave, gold, bullets,
 * boxes and skill coins) and a singleton that holds it across scene loads. The Instance getter
 * creates a host object on first use when none exists.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameSave
{
    public bool isSaved;
    public bool firstContinue;

    public int BackgroundIndex;
    public Vector3 PlayerPosition;
    public PlayerType playerType;
    public int Score;
    public int CurrentWave;
    public int CurrentGold;
    public int CurrentBullet;
    public List<SaveBox> boxList;

    public int IceTurn;
    public int skillOneCoin;
    public int skillTwoCoin;
}

[System.Serializable]
public class SaveBox
{
    public BoxType Type;
    public int AppearWave;
    public int CurrentHealth;
    public Color CurrentHealthBarColor;
    public int HealthMax;
    public bool lazeHorizontal;
}

public class SaveGameController : MonoBehaviour
{
    private static SaveGameController instance;
    public static SaveGameController Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("SaveGameController");
                instance = go.AddComponent<SaveGameController>();
            }
            return instance;
        }
    }

    public GameSave gameSave;

    public bool IsStartSaveScene;

    /// <summary>
    /// The first instance survives scene loads; any later copy destroys itself, so only one
    /// gameSave remains.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance.GetInstanceID() != GetInstanceID())
        {
            Destroy(gameObject);
        }
    }
}
