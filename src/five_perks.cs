/*
 * Shows how many of one perk item the player owns and switches its shop button between a price and
 * "Equip". Start and OnEnable both refresh the display, and counts are capped at 99 (for example
 * "x99"). The infinite-stamina item shows no count; once it is owned, its sibling icon and
 * "ifown_label" are changed instead.
 */
using UnityEngine;

public class five_perks : MonoBehaviour
{
    public ugcfiveperks UGCperkItem = ugcfiveperks.defaults;   
    private UILabel ZALDENEX_Perk_label;
    public GameObject MoneyLable;
    private CustomisationPlayer PlayerInstance;

    void Start()
    {
        ZALDENEX_Perk_label = gameObject.GetComponent<UILabel>();
        PlayerInstance = CustomisationPlayer.GetPersistentInstance();

        if (UGCperkItem != ugcfiveperks.StaminaInfinity)
        {
            ZALDENEX_Perk_label.text = "x" + Mathf.Min(99, PlayerInstance.GetFivePerks(UGCperkItem));
        }
        MoneylabelshowOrNOT();
        OnChangeNumber();
    }
    public void MoneylabelshowOrNOT()
    {

        // Items without a price label skip the price and Equip switching.
        if (MoneyLable == null)
            return;
        if(PlayerInstance==null)
        {
            PlayerInstance=CustomisationPlayer.GetPersistentInstance();

        }
        // When any are owned, the price is hidden and the sibling Label_EQUIP is moved, scaled and
        // given the "Equip" key; Localize() must run after the key change to apply the new text.
        if (PlayerInstance.GetFivePerks(UGCperkItem) > 0)
        {
            MoneyLable.SetActive(false);
            MoneyLable.transform.parent.FindChild("Label_EQUIP").transform.localPosition = new Vector3(-1.808386e-07f, -0.9472816f,-1);
            MoneyLable.transform.parent.FindChild("Label_EQUIP").transform.localScale = new Vector3(100, 100, 1);
            MoneyLable.transform.parent.FindChild("Label_EQUIP").GetComponent<UILocalize>().key = "Equip";
            MoneyLable.transform.parent.FindChild("Label_EQUIP").GetComponent<UILocalize>().Localize();
        }
        else
        {
            // With none owned the price shows again, but Label_EQUIP keeps any changes made
            // earlier.
            MoneyLable.SetActive(true);
        }

    }


    void OnEnable()
    {
        // Running Start again on enable refreshes the counts every time the item appears.
        Start();
        MoneylabelshowOrNOT();
    }
    public void OnChangeNumber()
    {

        if (UGCperkItem !=ugcfiveperks.StaminaInfinity)
        {
	
            ZALDENEX_Perk_label.text = "x" + Mathf.Min(99, PlayerInstance.GetFivePerks(UGCperkItem)); ;

        }
        else 
        {
           // For the stamina item, nothing changes until GetStaminInfinity returns true.
           if( PlayerInstance.GetStaminInfinity()==true)          
            { transform.parent.FindChild("Sprite_icon").GetComponent<UISprite>().spriteName = "1";
            transform.parent.FindChild("ifown_label").GetComponent<UILocalize>().key = "Owned";
            transform.parent.FindChild("ifown_label").gameObject.SetActive(true);
            }
        }
    }


}
