/*
 * Writes the level's total enemy count from LevelManager into a child UILabel once, at start.
 */
using UnityEngine;

[AddComponentMenu("HUD/Total Enemies Label")]
public class HUDTotalEnemyCounter : MonoBehaviour
{
    private UILabel m_Label;

    void Awake()
    {
        m_Label = GetComponentInChildren<UILabel>();
    }

    void Start()
    {
        m_Label.text = LevelManager.Instance.CalculateTotalEnemiesInLevel().ToString();
    }
}
