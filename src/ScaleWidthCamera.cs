/*
 * Each frame, sets the orthographic size so the view spans targetWidth pixels across at any aspect
 * ratio.
 */
using UnityEngine;

public class ScaleWidthCamera : MonoBehaviour
{
    public int targetWidth = 640;
    public float pixelToUnit = 100;

    void Update()
    {
        int targetHeight = Mathf.RoundToInt(((float) targetWidth / Screen.width) * Screen.height);
        GetComponent<Camera>().orthographicSize = targetHeight / pixelToUnit / 2.0f;

    }
}
