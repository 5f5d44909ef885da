/*
 * A clickable speed control. A mouse press on its collider raises OnSpeedButtonClicked, and
 * DisplaySpeed shows the given value with an x in front, so 2 shows as "x2".
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SpeedButtonBox : MonoBehaviour
{
    public event Action OnSpeedButtonClicked;

    [SerializeField]
    Text speedNumberText;


    public void OnMouseDown()
    {
        Debug.Log("Onmouse down button box!!");
        OnSpeedButtonClicked?.Invoke();
    }
    public void DisplaySpeed(int speed)
    {
        Debug.Log("Display Speed: " + speed);
        speedNumberText.text = "x" + speed.ToString();
    }
}
