using UnityEngine;

/// <summary>
/// Where collected coins fly to.
/// </summary>
public class GoldPos : MonoBehaviour
{
    public static GoldPos Instance;

    void Awake()
    {
        Instance = this;
    }
}
