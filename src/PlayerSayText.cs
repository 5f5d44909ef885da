/*
 * Shows a line of text for showTime seconds, then clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerSayText : MonoBehaviour
{
    [SerializeField] private Text mText;

    [SerializeField] private float showTime = 1.5f;

    private void OnEnable()
    {
        mText.text = string.Empty;
    }

    public void Show(string text)
    {
        // Stops any pending clear, so a new line gets its full showTime instead of being wiped
        // early.
        StopAllCoroutines();
        StartCoroutine(ShowRoutine(text));
    }

    IEnumerator ShowRoutine(string text)
    {
        mText.text = text;
        yield return new WaitForSeconds(showTime);
        mText.text = string.Empty;
    }
}
