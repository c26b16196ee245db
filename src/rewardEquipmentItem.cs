/*
 * Fills one reward slot with an equipment icon. RefurshStatus sets the icon and its "_bg"
 * background, localizes the label by key, rescales the sprites by icon family, and shows or hides
 * the label. setactive and getgameobject expose the slot's GameObject through rewardItem.
 */
using UnityEngine;

public class rewardEquipmentItem : MonoBehaviour, rewardItem
{
    public UILabel descriptionString;
    public UISprite spriteName;
    public UISprite spriteBg;
    /// <summary>
    /// The third parameter is never read, and description is used as a UILocalize key rather than
    /// as display text.
    /// </summary>
    public void RefurshStatus(string iconname,string description,string labelDescriptionKeyIfHave)
    {
        spriteName.spriteName = iconname;
        spriteBg.spriteName = iconname + "_bg";
        descriptionString.gameObject.GetComponent<UILocalize>().key = description;
        descriptionString.gameObject.GetComponent<UILocalize>().Localize();
     
        // Only the first matching family is rescaled, and icons that match none keep whatever
        // scale their sprites already had.
        if (iconname.Contains("GUN")&&(!iconname.Contains("GUN_P")))
        {
            spriteName.transform.localScale = new Vector3(1.9f, 0.45f, 1f);
            spriteBg.transform.localScale = new Vector3(2.242f, 0.61f, 1f);
            if (iconname.Contains("MO01"))
            {
                spriteBg.transform.localScale = new Vector3(2.1f, 0.44f, 1f);
            }
        }
        else if (iconname.Contains("vest"))
        {

            spriteName.transform.localScale = new Vector3(0.9f, 0.7f, 1f);
            spriteBg.transform.localScale = new Vector3(1.3f, 0.91f, 1f);
        }
        else if(iconname.Contains("tattoo"))
        {
            spriteName.transform.localScale = new Vector3(1.35f, 0.45f, 1f);
            // A zero scale hides the background for tattoos, and the slot's own root transform is
            // rescaled as well.
            spriteBg.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
            transform.localScale = new Vector3(137f, 98f, 1.5f);
        }

        if (iconname.Contains("10"))//如果是耐力的话
        {
            descriptionString.gameObject.SetActive(false);
        }
        else
            descriptionString.gameObject.SetActive(true);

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
