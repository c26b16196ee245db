/*
 * Each frame sets the child sprite's fill to Number divided by MaxNumber, clamped to 0..1; for
 * example, 30 over 120 fills a quarter.
 */
using UnityEngine;

[AddComponentMenu("HUD/Numbers/Filled Sprite")]
public class HUDNumberFilledSprite : MonoBehaviour
{
    public HUDNumber Number;
    public HUDNumber MaxNumber;

    UISprite FilledSprite;

    void Awake()
    {
        FilledSprite = GetComponentInChildren<UISprite>();
    }

    void Update()
    {
        FilledSprite.fillAmount = Mathf.Clamp01(Number.FloatValue / MaxNumber.FloatValue);
    }
}
