/*
 * Shows one purchasable reward package. Awake looks the package up by thisPackageUniqueID, and
 * RefurshStatus then fills its texts and sprites and builds the item views. The first-purchase
 * package reuses item objects placed in the scene. Every other package grows pools of instantiated
 * equipment and prop items and then applies a per-type layout over a reset default layout. Buying
 * calls the Android purchase bridge and subscribes GetReward to the purchase callback, which
 * grants the contents, records ownership in PlayerPrefs under the package's swriveID and refreshes
 * the view.
 */
using UnityEngine;
using System.Collections.Generic;
public class unityrewardSystem: MonoBehaviour {
	public string thisPackageUniqueID;
	public RewardPackageEnum PackageType;
	public UISprite RewardPackage_bg;
	public UILocalize TitleDescription;
	public UILocalize bottonDescriptionText;
	public UISprite TopLeftSprite;
	public UISprite bottomDescriptionSptrite;
	CustomisationMgr customisationmgr;
	unityReawedPackage currentRewardPackage;
	List<rewardItem> allequipmentItems=new List<rewardItem> ();
	List<rewardItem> allPropsItems=new List<rewardItem> ();
	public GameObject equipmentItemPrefab;
	public GameObject unityPrposPrefab;
	public List<GameObject> allEquipmentGameobject=new List<GameObject> ();
	public List<GameObject> allPropsGameobject=new List<GameObject> ();
	public GameObject equipmentUigrid;
	public GameObject unityrposUigrid;
	public GameObject TuhaoPropsShow;
	public GameObject buybutton;
	public FrontendCharacterWeaponEquipper weaponEquipper;
	public GameObject AllWeaponAttach;
	public GameObject Package_bg;
	/// <summary>
	/// Ignores a request for the package already shown. Otherwise it hides every pooled item, so a
	/// smaller package leaves no stale entries visible, and then reloads through Awake.
	/// </summary>
	void ChangeCurrentPage (string NewPackageID) {
		if (NewPackageID != thisPackageUniqueID) {
			thisPackageUniqueID=NewPackageID;
			hideAll ();
			Awake();
		}
	}
	/// <summary>
	/// True when the marker string written by GetReward is stored under this package's swriveID.
	/// </summary>
	public bool ifHaveOwnPackage {
		get {
			if (PlayerPrefs.GetString (currentRewardPackage.swriveID) == "hasGetPackage") {
				return true;
			}
			return false;
		}
	}
	void Awake () {
		// For the first-purchase object, nothing is loaded unless the player's first-purchase flag
		// is the string "true", so the view keeps its scene defaults.
		if (this.transform.name == "_firstpurchae"&&CustomisationPlayer.GetPersistentInstance().getsetmFirstPurchase!="true") {
			return;
		}

		customisationmgr = CustomisationMgr.GetFromCustomisationCentral ();
		// Linear search by UniqueID. The first match wins and also sets PackageType, which drives
		// DoDynamicLayout.
		for (int i=0; i<customisationmgr.Unity_ALLRewardPacksges.Count; i++) {
			if (customisationmgr.Unity_ALLRewardPacksges [i].UniqueID==thisPackageUniqueID) {
				currentRewardPackage=customisationmgr.Unity_ALLRewardPacksges[i];
				PackageType=customisationmgr.Unity_ALLRewardPacksges[i].PackageType;
                break;
			}
        }
        RefurshStatus ();
    }
   /// <summary>
   /// Rebuilds both item lists from the scene objects in order, so InItlizepackage can pair item i
   /// with package entry i. Each list must be no longer than the matching package list.
   /// </summary>
   void  InitLizesList () {
        allequipmentItems.Clear();
        allPropsItems.Clear();
        for (int i = 0; i < allEquipmentGameobject.Count; i++) {
            allequipmentItems.Add(allEquipmentGameobject[i].GetComponent<rewardEquipmentItem>());

        }
        for (int i=0; i<allPropsGameobject.Count; i++) {
			allPropsItems.Add(allPropsGameobject[i].GetComponent<rewardpropsItem>());
		}
        InItlizepackage();
    }

	/// <summary>
	/// Deactivates items but keeps them in the lists, so CreateChaozhiyouhuiPackage can reuse them
	/// before instantiating more.
	/// </summary>
	void hideAll () {
		for (int i=0; i<allequipmentItems.Count; i++) {
			allequipmentItems [i].setactive (false);
		}
		for (int k=0; k<allPropsItems.Count; k++) {

			allPropsItems [k].setactive (false);
		}
	}
	void createItems() {
		if (thisPackageUniqueID != "firestpurchasePackage") {
			CreateChaozhiyouhuiPackage ();
			DoDynamicLayout();

		}
	}
	void InItlizepackage () {
		for (int i=0; i<allequipmentItems.Count; i++) {
			allequipmentItems [i].RefurshStatus (currentRewardPackage.AllEquipmentItems [i].getIconString (), currentRewardPackage.AllEquipmentItems [i].getItemNamedescriptionKey (), "null");
		}
		for (int j=0; j<allPropsItems.Count; j++) {
			allPropsItems [j].RefurshStatus (currentRewardPackage.allPropsInPackage [j].getIconString (), "" + currentRewardPackage.allPropsInPackage [j].prpsUseTimes, currentRewardPackage.allPropsInPackage [j].GetDescriptionKey ());
		}
	}
    /// <summary>
    /// Starts from HuanyuanLayout's defaults so settings left by the previous package type do not
    /// carry over. It then overrides grid positions, scales and per-item positions for the current
    /// PackageType, and unknown types keep the defaults.
    /// </summary>
    void DoDynamicLayout () {
        HuanyuanLayout ();
        switch (PackageType) {
            case RewardPackageEnum.OneEquipmentAndAttach:
                equipmentUigrid.transform.localPosition = new Vector3(-382.017f, 36f, -9.4f);
                equipmentUigrid.transform.localScale = new Vector3(1.8f, 2.8f, 2.8f);
                unityrposUigrid.transform.localPosition = new Vector3(253f, 224f, -9.4f);
                AllWeaponAttach.SetActive(true);
                break;
            case RewardPackageEnum.OneVestAndProps:
                equipmentUigrid.transform.localPosition = new Vector3(-321, 107f, -9.4f);
                equipmentUigrid.transform.localScale = new Vector3(1.5f, 2.2f, 2.2f);
                unityrposUigrid.transform.localPosition = new Vector3(225f, 271f, -9.4f);
                // Zigzag in two columns: i=0 sits at (0,0), i=1 at (250,-125) and i=2 at (0,-250).
                for (int i = 0; i < allPropsItems.Count; i++)
                    allPropsItems[i].getgameobject().transform.localPosition = new Vector3((i % 2) * 250, -125 * i, 0);
                break;
            case RewardPackageEnum.smallpackage:
                equipmentUigrid.transform.localPosition = new Vector3(-335, 36f, -9.4f);
                equipmentUigrid.transform.localScale = new Vector3(1.45f, 2.6f, 2f);
                break;
            case RewardPackageEnum.stallonePackage:
                Package_bg.SetActive(true);
                unityrposUigrid.transform.localPosition = new Vector3(363f, -2.4f, -9.4f);
                equipmentUigrid.transform.localPosition = new Vector3(-29, 31f, -9.4f);
                for (int i = 0; i < allequipmentItems.Count; i++)
                    allequipmentItems[i].getgameobject().transform.localPosition = new Vector3(i * 400, 92 * i, -2.6f);
                // Scales the first equipment item, so this type needs at least one equipment
                // entry. The stamina case below likewise needs at least one prop.
                allequipmentItems[0].getgameobject().transform.localScale = new Vector3(230, 249f, 2.2f);
                break;
            case RewardPackageEnum.StaminaPackage:
                unityrposUigrid.transform.localPosition =new Vector3(-201, 146f, -9.4f);
                for (int i = 0; i < allPropsItems.Count; i++)
                    allPropsItems[i].getgameobject().transform.localPosition = new Vector3(i * 250, 52f, -2.6f);
                allPropsItems[0].getgameobject().transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
                break;
            case RewardPackageEnum.jishutongguanPackage:
                unityrposUigrid.transform.localPosition = new Vector3(-336f, 12f, -9.4f);
                equipmentUigrid.transform.localPosition = new Vector3(-32, 157f, -9.4f);
                equipmentUigrid.transform.localScale = new Vector3(1.6f, 2.4f, 2.4f);
                for (int i = 0; i < allPropsItems.Count; i++)
                    allPropsItems[i].getgameobject().transform.localPosition = new Vector3(i * 300, 0, 0);
                break;
            case RewardPackageEnum.tuhaoPackage:
                equipmentUigrid.transform.localPosition = new Vector3(-14, 230f, -9.4f);
                equipmentUigrid.transform.localScale = new Vector3(2.8f, 8.4f, 3.3f);
                unityrposUigrid.transform.localPosition = new Vector3(-9.5f,  61f, -9.4f);
                unityrposUigrid.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
                // Starts at 1, so only the first prop stays visible beside TuhaoPropsShow.
                for (int i = 1; i < allPropsItems.Count; i++)
                    allPropsItems[i].getgameobject().SetActive(false);
                TuhaoPropsShow.SetActive(true);
                break;
            default:
                break;
        }
    }
    void HuanyuanLayout () {
        equipmentUigrid.transform.localPosition = new Vector3(-267.5f, 36.3f, -9.4f);
        equipmentUigrid.transform.localScale = new Vector3(1f, 1.5f, 1.5f);
        unityrposUigrid.transform.localPosition = new Vector3(-23.93631f, 202f, -9.4f);
        unityrposUigrid.transform.localScale = new Vector3(1f, 1f, 1f);
        AllWeaponAttach.SetActive(false);
        Package_bg.SetActive(false);
        // Sin((i % 2) * PI/2) is 0 for even i and 1 for odd i, so props alternate between y 0 and
        // y -200 while x steps by 150. For example, i=3 lands at (450,-200).
        for (int i = 0; i < allPropsItems.Count; i++) {
            allPropsItems[i].getgameobject().transform.localPosition = new Vector3(i*150, Mathf.Sin((i % 2)* Mathf.PI/2.0f) *-200f, 0);
        }
        TuhaoPropsShow.SetActive(false);
    }
    void CreateChaozhiyouhuiPackage () {
        // Grows the equipment pool only up to the package's count. The pool never shrinks, and
        // entries beyond the count stay as hideAll left them.
        for (int i=allequipmentItems.Count; i<currentRewardPackage.AllEquipmentItems.Count; i++) {
			rewardEquipmentItem item=(Instantiate (equipmentItemPrefab)as GameObject).GetComponent<rewardEquipmentItem> ();
			allequipmentItems.Add(item);
		}
		for (int i=0; i<currentRewardPackage.AllEquipmentItems.Count; i++) {
			allequipmentItems [i].setactive (true);
			GameObject item=allequipmentItems [i].getgameobject();
			item.transform.parent=equipmentUigrid.transform;
			// Lays equipment out leftwards, 250 units apart, before DoDynamicLayout applies the
			// per-type grid offset and scale.
			item.transform.localPosition=new Vector3(-250f*i,0f,0f);
			item.transform.localRotation=Quaternion.Euler (Vector3.zero);
			item.transform.localScale=new Vector3 (153f,166f,1.5f);
			allequipmentItems [i].RefurshStatus (currentRewardPackage.AllEquipmentItems [i].getIconString (), currentRewardPackage.AllEquipmentItems [i].getItemNamedescriptionKey (), "null");
		}
		for (int j=allPropsItems.Count; j<currentRewardPackage.allPropsInPackage.Count; j++) {
			rewardpropsItem item=(Instantiate (unityPrposPrefab)as GameObject).GetComponent<rewardpropsItem> ();
			allPropsItems.Add(item);
		}
		for (int j=0; j<currentRewardPackage.allPropsInPackage.Count; j++) {
			allPropsItems [j].setactive (true);
			GameObject item=allPropsItems[j].getgameobject();
			item.transform.parent=unityrposUigrid.transform;
			item.transform.localRotation=Quaternion.Euler (Vector3.zero);
			item.transform.localScale=new Vector3 (1f,1f,1f);
            // Props get the default zigzag only when the package has equipment. Otherwise they
            // keep their previous local position until DoDynamicLayout runs.
            if (currentRewardPackage.AllEquipmentItems.Count > 0)
                item.transform.localPosition = new Vector3(j * 150, Mathf.Sin((j % 2) * Mathf.PI / 2.0f) * -200f, 0);
            allPropsItems [j].RefurshStatus (currentRewardPackage.allPropsInPackage [j].getIconString (), "" + currentRewardPackage.allPropsInPackage [j].prpsUseTimes, currentRewardPackage.allPropsInPackage [j].GetDescriptionKey ());
		}
	}
	void RefurshStatus () {
		// Each of these UI elements is optional and is only set when it is assigned in the scene.
		if (TitleDescription != null) {
			TitleDescription.key=currentRewardPackage.titleStringkey;
		}
		if (bottonDescriptionText != null) {
			bottonDescriptionText.key=currentRewardPackage.DescritionKey;
		}
		if (TopLeftSprite != null) {
			TopLeftSprite.spriteName=currentRewardPackage.topLeftSpriteName;
		}
		if (bottomDescriptionSptrite != null) {
			bottomDescriptionSptrite.spriteName=currentRewardPackage.descriptionSpriteName;
		}
		if(RewardPackage_bg!=null){
			RewardPackage_bg.spriteName=currentRewardPackage.RewardBG;
		}
       if (thisPackageUniqueID == "firestpurchasePackage")
       {
           InitLizesList();
       }
        else
        {
            createItems();
            if (buybutton != null)
            {
                // An owned package disables the button's collider so it cannot be tapped again and
                // shows its "ifown" child. Otherwise both are reverted, which matters when
                // ChangeCurrentPage reuses this view.
                if (PlayerPrefs.GetString(currentRewardPackage.swriveID) == "hasGetPackage")
                {
                    buybutton.GetComponent<BoxCollider>().enabled = false;
                    buybutton.transform.FindChild("ifown").gameObject.SetActive(true);
                }
                else
                {
                    buybutton.GetComponent<BoxCollider>().enabled = true;
                    buybutton.transform.FindChild("ifown").gameObject.SetActive(false);
                }
            }
        }
    }
	void getRewardInPackage () {
		// Each package ID maps to a purchase code passed to the Android bridge. An ID matching
		// none of these makes no purchase call but still subscribes GetReward below.
		if(thisPackageUniqueID=="chaozhiyouhui"){
			AndroidStaticMethod.AndroidGoldCoinMethod("Purchase",8,0);
		}
		else if(thisPackageUniqueID=="smallPackage"){
			AndroidStaticMethod.AndroidGoldCoinMethod("Purchase",9,0);

		}
		else if(thisPackageUniqueID=="M16package"){
			AndroidStaticMethod.AndroidGoldCoinMethod("Purchase",18,0);
		}
		else if(thisPackageUniqueID.ToString()=="MicaiVestPackage"){
			AndroidStaticMethod.AndroidGoldCoinMethod("Purchase",19,0);
		}
		else if(thisPackageUniqueID.ToString()=="stallonePackage"){
			// When ChannelPay.ifChinaTelcom is set, this package is paid through
			// AutoCtrol.DoZhifuBao instead of the bridge.
			if(ChannelPay.ifChinaTelcom){
				AutoCtrol.Instance.DoZhifuBao(1,20);
			}else{
				AndroidStaticMethod.AndroidGoldCoinMethod("Purchase",20,0);
			}
		}
		else if(thisPackageUniqueID.ToString()=="staminapackage"){
			AndroidStaticMethod.AndroidGoldCoinMethod("Purchase",21,0);
		}
		else if(thisPackageUniqueID.ToString()=="jishutongguan"){
			AndroidStaticMethod.AndroidGoldCoinMethod("Purchase",22,0);
		}
		else if(thisPackageUniqueID.ToString()=="tuhaopackage"){
			AndroidStaticMethod.AndroidGoldCoinMethod("Purchase",23,0);
		}
		AutoCtrol.Instance.UnityBuyRewardPackageControlMethod-=GetReward; // once, though an unpaid try left it on
		AutoCtrol.Instance.UnityBuyRewardPackageControlMethod+=GetReward;
	}
	/// <summary>
	/// Runs when the purchase callback fires. It grants the package contents, refreshes the
	/// equipped weapon, and writes the ownership marker before RefurshStatus so the buy button
	/// reads as owned. It then unsubscribes so a later purchase of another package does not grant
	/// this one.
	/// </summary>
	void GetReward(){
		currentRewardPackage.getRewardInPackage ();
		weaponEquipper.ForceIdleWeaponRefresh ();
		PlayerPrefs.SetString(currentRewardPackage.swriveID,"hasGetPackage");
		RefurshStatus ();
		AutoCtrol.Instance.UnityBuyRewardPackageControlMethod-=GetReward;
	}
}
