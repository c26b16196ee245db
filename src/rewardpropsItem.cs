/*
 * Fills one reward slot with a prop icon and a label text that depends on the slot's object name
 * and on description.
 */
using UnityEngine;

public class rewardpropsItem : MonoBehaviour,rewardItem
{
    public UILabel descriptionString;
    public UISprite spriteName;
    public void RefurshStatus(string iconname, string description,string labelDescriptionKey)
    {
        if (this.transform.name.Contains("item_zhuanpan_props"))
        {
            descriptionString.text = description;
        }
        else
        if (description == "-1")
        {
            descriptionString.text = Localization.instance.Get(labelDescriptionKey);
        }
        else
            descriptionString.text = Localization.instance.Get(labelDescriptionKey) + "X" + description;
        spriteName.spriteName = iconname;
    }
    public void setactive(bool value)
    {
        this.gameObject.SetActive(value);
    }
    public GameObject getgameobject()
    {
        return this.gameObject;
    }
}
