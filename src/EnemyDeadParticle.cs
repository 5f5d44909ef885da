using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A kill's effect: plays its particle where the enemy died with the turn's kill count, then
/// returns to its pool when the particle is done.
/// </summary>
public class EnemyDeadParticle : MonoBehaviour
{
    public ParticleSystem particle;
    public Text killNumberText;

    public void PlayAt(Vector3 position, int killNumber)
    {
        transform.position = position;
        killNumberText.text = killNumber.ToString();
        particle.Play();
        StartCoroutine(ReturnRoutine());
    }

    IEnumerator ReturnRoutine()
    {
        yield return new WaitForSeconds(particle.main.duration);
        particle.Stop();
        gameObject.SetActive(false);
    }
}
