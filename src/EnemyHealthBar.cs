/*
 * Shows an enemy's health as a number and as a foreground bar whose horizontal scale follows the
 * remaining fraction of maximum health.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHealthBar : MonoBehaviour
{
    [SerializeField]
    private Text healthText;

    /// <summary>
    /// Represents the red bar that will only be proportional to the current health
    /// </summary>
    public RectTransform foreGroundHealthBar;

    void OnEnable()
    {
        // Restored to full width on each enable, before any health value is displayed.
        foreGroundHealthBar.localScale = new Vector3(1, 1, 1);
    }

    public void DisplayEnemyHealthBar(int Health, int HealthMax)
    {
        healthText.text = Health.ToString();
        // The cast avoids integer division. For example, 3 of 12 gives an x-scale of 0.25, where
        // integer division would give 0.
        float healthPercent = (float)Health / HealthMax;
        foreGroundHealthBar.localScale = new Vector3(healthPercent, 1, 1);
    }

    public void SetColorBar(Color color)
    {
        foreGroundHealthBar.GetComponent<Image>().color = color;
    }

    public Color getColorBar()
    {
        return foreGroundHealthBar.GetComponent<Image>().color;
    }
}
