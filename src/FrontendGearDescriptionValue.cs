/*
 * Copies the mediator's current gear description into this object's UILabel, checking each frame
 * and writing only when the text has changed.
 */
using System;
using UnityEngine;

[AddComponentMenu("Frontend/Gear Description Value")]
public class FrontendGearDescriptionValue : MonoBehaviour
{
    public FrontendGearMediator mediator;
    private string description = String.Empty;

    // Update is called once per frame
    private void Update()
    {
        string desc = mediator.GetCurrentDescription();
        if (description != desc)
        {
            description = desc;
            UILabel label = GetComponent<UILabel>();
            label.text = description;
            label.MarkAsChanged();
        }
    }
}
