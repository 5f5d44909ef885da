using System.Collections;
using UnityEngine;

/// <summary>
/// Shows one praise for a kill combo and hides it again after showTime.
/// </summary>
public class GreatText : MonoBehaviour
{
    public static GreatText Instance;
    public GameObject good, cool, awesome, divine;
    public float showTime = 1f;

    void Awake()
    {
        Instance = this;
    }

    public void Play(GameObject praise)
    {
        StopAllCoroutines();
        StartCoroutine(ShowRoutine(praise));
    }

    IEnumerator ShowRoutine(GameObject praise)
    {
        foreach (var item in new[] { good, cool, awesome, divine })
        {
            item.SetActive(item == praise);
        }
        yield return new WaitForSeconds(showTime);
        praise.SetActive(false);
    }
}
