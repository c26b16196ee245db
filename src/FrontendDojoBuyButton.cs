/*
 * On start, registers this button and its skill type with a FrontendDojoBuyButtonEnabler on the
 * parent, adding that component first if the parent has none, so sibling buy buttons share one
 * enabler.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Dojo Buy Button")]
public class FrontendDojoBuyButton : MonoBehaviour
{
    public CustomisationMgr.DojoSkillData.SkillType skillType;

    void Start()
    {
        FrontendDojoBuyButtonEnabler daEnabler = transform.parent.GetComponent<FrontendDojoBuyButtonEnabler>();
        if(daEnabler == null)
        {
            daEnabler = NTExtensions.AddComponent<FrontendDojoBuyButtonEnabler>(transform.parent);
        }
        daEnabler.SetEnabler(gameObject,skillType);
    }
}
