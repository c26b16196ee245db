/*
 * Each frame writes the number's rounded integer value to the child label; reading it also polls
 * the number's provider.
 */
using UnityEngine;

public class HUDNumberLabel : MonoBehaviour
{
    public HUDNumber Number;
    UILabel label;

    void Awake()
    {
        label = GetComponentInChildren<UILabel>();
    }

    void Update()
    {
        label.text = Number.IntValue.ToString();
    }
}
