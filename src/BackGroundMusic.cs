/*
 * Keeps one background-music player alive across scene loads and mirrors the music setting in
 * GameInfo.MSound onto its AudioSource mute flag. The flag is set once at start and again whenever
 * that setting changes.
 */
using UnityEngine;

public class BackGroundMusic : MonoBehaviour
{
    public static BackGroundMusic Instance;
    private AudioSource sourcePlayer;
    // Use this for initialization
    public void Start()
    {
        // our singleton pattern
        if (Instance == null)
        {
            Instance = this;


        }
        else
        {
            // A second copy destroys itself and returns before subscribing, so only the surviving
            // instance listens to the setting.
            if (Instance.GetInstanceID() != GetInstanceID())
            {
                Destroy(gameObject);
                return;
            }


        }

        DontDestroyOnLoad(gameObject);

        GameInfo.MSound.OnValueChanged += MSound_OnValueChanged;
        sourcePlayer = GetComponent<AudioSource>();
        sourcePlayer.mute = !GameInfo.MSound.Value;
    }

    private void MSound_OnValueChanged(bool soundOn)
    {
        sourcePlayer.mute = !soundOn;

    }
}
