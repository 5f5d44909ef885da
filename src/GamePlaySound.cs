using UnityEngine;

/// <summary>
/// Scene singleton for the game's sound effects, played on its AudioSource; silent while the sound
/// setting is off.
/// </summary>
public class GamePlaySound : MonoBehaviour
{
    public static GamePlaySound Instance;
    public AudioClip clickHitClip, skillSpecialClip, shieldClip, shootClip, coinHitClip, ammonHitClip, explodeClip, zombieDeadClip;
    public AudioClip hitClip, laserClip;
    private AudioSource source;

    void Awake()
    {
        Instance = this;
        source = GetComponent<AudioSource>();
    }

    public void PlayOneShot(AudioClip clip)
    {
        if (GameInfo.MSound.Value)
        {
            source.PlayOneShot(clip);
        }
    }

    public void PlayHitSound()
    {
        PlayOneShot(hitClip);
    }

    public void PlayLaserSound()
    {
        PlayOneShot(laserClip);
    }
}
