using UnityEngine;

/// <summary>
/// Make the gameobjects play different sounds when their checkbox components
/// are clicked and checked and unchecked.
/// </summary>
[AddComponentMenu("Frontend/Checkbox Toggle Sound")]
public class FrontendUICheckboxToggleSound : UIPlaySound
{
    public AudioClip toggleOnSound;
    public AudioClip toggleOffSound;

    /// <summary>
    /// The checkbox state is read when the click arrives. A missing UICheckbox only logs and plays
    /// nothing.
    /// </summary>
    void OnClick()
    {
        UICheckbox checkbox = gameObject.GetComponent<UICheckbox>();
        if (checkbox == null)
        {
            NTExtensions.LogTime("Checkbox toggle sound attached to a gameobject that's not a checkbox.");
            return;
        }

        if (checkbox.isChecked)
            NGUITools.PlaySound(toggleOnSound);
        else
            NGUITools.PlaySound(toggleOffSound);
    }
}
