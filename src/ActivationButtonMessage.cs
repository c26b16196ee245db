/*
 * Redeems a 10-character activation code against a remote server and grants the matching reward.
 * ExchangeOk reads the input label and starts UseActiveCode. UseActiveCode posts a JSON body with
 * the device id, the code, a channel id and a hash, then parses the JSON reply. A success result
 * picks one of eight grant routines by the reply's "item" value. Each routine credits
 * CustomisationPlayer through the Add helpers and fills the result labels through ChangeUIlabel.
 * The entry panel login_W and the three result panels are swapped directly, and delayed coroutines
 * swap them back after 0.45 seconds.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;
using System.Text;

public class ActivationButtonMessage : MonoBehaviour
{
	/// <summary>
	/// Channel identifiers sent to the server and used in analytics labels; UseActiveCode picks its
	/// entry by channelcode.
	/// </summary>
	private string[] ChannleType = new string[]{"1001","2002","2003","2004","2005","2006","2007","2001","2010"};
	/// <summary>
	/// Read from PlayerPrefs in Awake, but UseActiveCode reassigns it before each lookup.
	/// </summary>
	private int channelcode=2;
	private const string key="<DES_KEY>";
	private const string iv="<DES_IV>";
	//fight back exchange url
	private const string urlFightBack="http://203.0.113.10/FightBack_server/coupon/md5_coupon.php";
	private const string productid="<PRODUCT_ID>";
	private const string channel="2001";
	
	/// <summary>
	/// Set to SystemInfo.deviceUniqueIdentifier right before each request and used both as the
	/// player id and twice inside the hash input.
	/// </summary>
	private string muserid;

	public GameObject activation_Login_Window;               	//Show activation UI
	public UILabel activationCode;                           	//Activation code input field
	//Some replacement controls------------------------------------------
	public GameObject login_W;                               	//Display UI
	public GameObject validationresult;									//Validation is not passed through UI 
	public GameObject netresult;									//Network Error UI
	public GameObject rightresult;										//Exchange Success UI
	//The lable is displayed according to the success of the exchange--------------
	public UILabel[] activationdes;								
	//need find this script
	private CustomisationMgr customisationManager;      		//Customisation Manager script
	/// <summary>
	/// Both are cached in Awake. Only the tattoo and vest grants use these cached references; the
	/// Add helpers fetch the persistent instance on each call.
	/// </summary>
	private CustomisationPlayer customisationPlayer;        	//Customisation Player script
	/// <summary>
	/// Display texts for the result labels. ChangeUIlabel copies them by index, so each array's
	/// order must match the label slots and the amounts actually granted.
	/// </summary>
	private string[] normalGifts=new string[5]{"点券 X5000","金砖 X2","耐力值+2 X2","快速上弹 X2","化身无敌 X1"};
	private string[] mediumGifts=new string[5]{"点券 X8000","金砖 X4","嗜血 X2","化身无敌 X1","耐力值+6 X1"};
	private string[] weaponsGifts=new string[4]{"点券 X10000","金砖 X2","毒刺背心 X1","毒龙纹身 X1"};
	private string[] propsGifts=new string[5]{"腿踢双倍 X2","生命双倍 X2","嗜血 X2","快速上弹 X2","耐力值+2 X2"};
	/// <summary>
	/// Customer-service compensation texts, each shown alone in label slot 1 by ChangeUIlabel cases
	/// 5 to 8.
	/// </summary>
	private const string CusSerCompen01="点券 X10000";
	private const string CusSerCompen02="金砖 X10";
	private const string CusSerCompen03="点券 X45000";
	private const string CusSerCompen04="金砖 X40";
	//customerservice
	public PlayMakerFSM FsmObj;

	/// <summary>
	/// Caches the customisation references that ActiveSendTatoo and ActiveSendVests rely on, so
	/// those grants need Awake to have run first.
	/// </summary>
	private void Awake()
	{
		channelcode=PlayerPrefs.GetInt("fightbackpackagename");
		customisationManager = CustomisationMgr.GetFromCustomisationCentral();
		customisationPlayer = CustomisationPlayer.GetPersistentInstance();
	}
	void Start()
	{
		// Dims the input label to 36% opacity while it still holds the fixed prompt string instead
		// of a typed code.
		if(activationCode.text=="请输入10位验证码"){
			activationCode.alpha=0.36f;
		}
	}
	//Push the BNT UI unityobject--------------------------------
	public void ActivationIn()
	{
		// FsmObj is optional; without it, only the window is shown.
		if(FsmObj!=null){
			FsmObj.Fsm.Event("setVarialeEnable");
		}
		activation_Login_Window.SetActive(true);
	}
	public void ExchangeCancel()
	{
		StartCoroutine(ExchangeCancels());
	}
	public IEnumerator ExchangeCancels()
	{
		// Waits 0.45 seconds, then fires the FSM event (if FsmObj is set) and hides the window.
		yield return new WaitForSeconds(0.45f);
		if(FsmObj!=null){
			FsmObj.Fsm.Event("setenablefalse");
		}
		activation_Login_Window.SetActive(false);
	}
	//Press the exchange button-----------------
	public void ExchangeOk()
	{
		// The label text is passed unchanged; UseActiveCode rejects it unless it has exactly 10
		// characters.
		string tempcode=activationCode.text;
		//Fight Back exchange code
		StartCoroutine(UseActiveCode(tempcode));
	}
	//FightBack exchange code
	IEnumerator UseActiveCode(string activeCode)
	{
		string data=activeCode;
		// Any length other than 10 shows the validation-failure panel without contacting the
		// server.
		if(data.Length!=10){
			ErrorActivationCode();
		}
		else{
			Hashtable headers = new Hashtable();
			
			headers.Add("Contend-Type","application/x-www-form-urlencoded");
			muserid=SystemInfo.deviceUniqueIdentifier;
			// Index 3 selects "2004" from ChannleType, and that value feeds the hash, the request
			// body and the analytics labels below.
			channelcode=3;
			// The hash input is the device id, code, channel id and device id concatenated. For
			// example, id "D" and code "ABCDEFGHIJ" give "DABCDEFGHIJ2004D" before it is passed to
			// AndroidStaticMethod.MD5Encry.
			string keys=muserid+data+ChannleType[channelcode]+muserid;
			keys=AndroidStaticMethod.MD5Encry(keys);
			// Builds a JSON object with playerid, coupon, channel and key fields by string
			// concatenation; it is sent as UTF-8 bytes in a POST.
			string resultkey="{\"playerid\":\""+muserid+"\",\"coupon\":\""+data+"\",\"channel\":\""+ChannleType[channelcode]+"\",\"key\":\""+keys+"\"}";
			Debug.Log(resultkey);
			byte[] bs=System.Text.Encoding.UTF8.GetBytes(resultkey);
			WWW www = new WWW(urlFightBack,bs,headers);
			yield return www;
			Debug.Log("激活码：================"+www.text);
			
			// A transport error shows the network-error panel, and the reply body is not parsed.
			if(www.error != null) 
			{
				login_W.SetActive(false);
				netresult.SetActive(true);
				Debug.Log("error"+www.error);
			}
			else if(www.isDone) 
			{
				// The reply must be JSON with a "result" field; on "10000" it must also carry
				// "item".
				JsonData jd=JsonMapper.ToObject(www.text);
				string codeResult=jd["result"].ToString();
				
				// Result codes other than the five listed leave the panels unchanged.
				switch(codeResult){				
				case "10000":
					Debug.Log("Activation code to use successfully");
					string itemcode=jd["item"].ToString();
					// Each item value from "1" to "8" logs an analytics event labelled
					// channel_code_gifttype and runs the matching grant routine, which also fills
					// the result labels.
					switch(itemcode){
						//normal
					case "1":
						AndroidStaticMethod.UmengStringMethod("UmengLable", "Activation_Success", ChannleType[channelcode]+"_"+data+"_普通礼包");
						NormalGifts();
						break;
						//medium
					case "2":
						AndroidStaticMethod.UmengStringMethod("UmengLable", "Activation_Success", ChannleType[channelcode]+"_"+data+"_中等礼包");
						MediumGifts();
						break;
						//weapon
					case "3":
						AndroidStaticMethod.UmengStringMethod("UmengLable", "Activation_Success", ChannleType[channelcode]+"_"+data+"_武器礼包");
						WeaponsGifts();
						break;
						//props
					case "4":
						AndroidStaticMethod.UmengStringMethod("UmengLable", "Activation_Success", ChannleType[channelcode]+"_"+data+"_道具礼包");
						PropsGifts();
						break;
						//customerservice01
					case "5":
						AndroidStaticMethod.UmengStringMethod("UmengLable", "Activation_Success", ChannleType[channelcode]+"_"+data+"_客服补偿1");
						CustomerServiceCompensation01();
						break;
						//customerservice02
					case "6":
						AndroidStaticMethod.UmengStringMethod("UmengLable", "Activation_Success", ChannleType[channelcode]+"_"+data+"_客服补偿2");
						CustomerServiceCompensation02();
						break;
						//customerservice03
					case "7":
						AndroidStaticMethod.UmengStringMethod("UmengLable", "Activation_Success", ChannleType[channelcode]+"_"+data+"_客服补偿3");
						CustomerServiceCompensation03();
						break;
						//customerservice04
					case "8":
						AndroidStaticMethod.UmengStringMethod("UmengLable", "Activation_Success", ChannleType[channelcode]+"_"+data+"_客服补偿4");
						CustomerServiceCompensation04();
						break;
					}
					// The success panel is shown after the inner switch, whatever the item value
					// was.
					login_W.SetActive(false);
					rightresult.SetActive(true);
					break;
				// Codes 10001 to 10004 each end on the validation-failure panel; only the log text
				// differs.
				case "10004":
					Debug.Log("Activation code has expired");
					ErrorActivationCode();
					break;
				case "10003":
					Debug.Log("Activation code has been used");
					ErrorActivationCode();
					break;	
				case "10002":
					Debug.Log("Activation code has been used");
					ErrorActivationCode();
					break;	
				case "10001":
					Debug.Log("No activation code");
					ErrorActivationCode();
					break;
				}
			}
		}
	}
	/// <summary>
	/// Shared by the local length check and every rejected result code.
	/// </summary>
	private void ErrorActivationCode()
	{
		login_W.SetActive(false);
		validationresult.SetActive(true);
	}
	//Four errors have a different interface return function
	//ErrorServer---------------
	//verification failed
	public IEnumerator Backtocode()
	{
		// After 0.45 seconds, returns from the validation-failure panel to the code entry panel.
		yield return new WaitForSeconds(0.45f);
		login_W.SetActive(true);
		validationresult.SetActive(false);
	}
	//no network
	public IEnumerator NetBacktoCode()
	{
		// Same delayed return as Backtocode, but from the network-error panel.
		yield return new WaitForSeconds(0.45f);
		login_W.SetActive(true);
		netresult.SetActive(false);
	}
	//when the exchange success OK Btn
	public IEnumerator RightButton()
	{
		// After 0.45 seconds, restores the entry panel, hides the success panel and closes the
		// whole activation window.
		yield return new WaitForSeconds(0.45f);
		login_W.SetActive(true);
		rightresult.SetActive(false);
		activation_Login_Window.SetActive(false);
	}
	#region Note
	//通知
	void ChangeUIlabel(int code)
	{
		// Writes five label slots, so activationdes needs at least five entries. The case numbers
		// match item values 1 to 8 from the server reply.
		switch(code){
		case 1:
			for(int i=0;i<5;i++)
			{
				activationdes[i].text=normalGifts[i];
			}
			break;
		case 2:
			for(int i=0;i<5;i++)
			{
				activationdes[i].text=mediumGifts[i];
			}
			break;
		// Four weapon texts fill five slots with slot 2 blank. Slots 0 and 1 get entries 0 and 1,
		// and slots 3 and 4 get entries 2 and 3 through i-1.
		case 3:
			for(int i=0;i<5;i++)
			{
				if(i<2){
					activationdes[i].text=weaponsGifts[i];
					continue;
				}
				else if(i>2){
					activationdes[i].text=weaponsGifts[i-1];
					continue;
				}
				else{
					activationdes[i].text=string.Empty;
				}
				
			}
			break;
		case 4:
			for(int i=0;i<5;i++)
			{
				activationdes[i].text=propsGifts[i];
			}
			break;
		// Cases 5 to 8 show one compensation text in slot 1 and clear the other four slots.
		case 5:
			for(int i=0;i<5;i++)
			{
				if(i==1){
					activationdes[i].text=CusSerCompen01;
				}
				else{
					activationdes[i].text=string.Empty;
				}
			}
			break;
		case 6:
			for(int i=0;i<5;i++)
			{
				if(i==1){
					activationdes[i].text=CusSerCompen02;
				}
				else{
					activationdes[i].text=string.Empty;
				}
			}
			break;
		case 7:
			for(int i=0;i<5;i++)
			{
				if(i==1){
					activationdes[i].text=CusSerCompen03;
				}
				else{
					activationdes[i].text=string.Empty;
				}
			}
			break;
		case 8:
			for(int i=0;i<5;i++)
			{
				if(i==1){
					activationdes[i].text=CusSerCompen04;
				}
				else{
					activationdes[i].text=string.Empty;
				}
			}
			break;

		}
	}
	#endregion
	/// <summary>
	/// Each grant routine credits the rewards first, then shows their texts through ChangeUIlabel
	/// with its own case number.
	/// </summary>
	void NormalGifts()
	{
		AddEarnedCoin(5000);
		AddEarnedGold(2);
		AddStaminaSmall(2);
		AddTimesaAddWeaponTime(2);
		Addperks_Invincible(1);
		ChangeUIlabel(1);
	}
	void MediumGifts()
	{
		AddEarnedCoin(8000);
		AddEarnedGold(4);
		AddPowerAddDamage(2);
		Addperks_Invincible(1);
		AddStaminaBig(1);
		ChangeUIlabel(2);
	}
	//Weapon Gifts
	void WeaponsGifts()
	{
		AddEarnedCoin(10000);
		AddEarnedGold(2);
		// Grants clothing item 1 and tattoo item 3 by list index, so those lists must hold at
		// least two and four entries.
		ActiveSendVests(1);
		ActiveSendTatoo(3);
		ChangeUIlabel(3);
	}
	void PropsGifts()
	{
		Addpowerkick(2);
		Adddoublelifves(2);
		AddPowerAddDamage(2);
		AddTimesaAddWeaponTime(2);
		AddStaminaSmall(2);
		ChangeUIlabel(4);
	}
	//custmerservice
	void CustomerServiceCompensation01()
	{
		AddEarnedCoin(10000);
		ChangeUIlabel(5);
	}
	void CustomerServiceCompensation02()
	{
		AddEarnedGold(10);
		ChangeUIlabel(6);
	}
	void CustomerServiceCompensation03()
	{
		AddEarnedCoin(45000);
		ChangeUIlabel(7);
	}
	void CustomerServiceCompensation04()
	{
		AddEarnedGold(40);
		ChangeUIlabel(8);
	}
	#region Add Gold/Diamond
	//ADD 1
	void AddEarnedGold(int amount)
	{
		// Fetches the persistent CustomisationPlayer on each call rather than using the field
		// cached in Awake.
		CustomisationPlayer manager = CustomisationPlayer.GetPersistentInstance();
		manager.AddGoldearn(amount);
	}
	//ADD 2
	void AddEarnedCoin(int amount)
	{
		CustomisationPlayer manager = CustomisationPlayer.GetPersistentInstance();
		manager.AddCoinearn(amount);
	}
	//add Stamina
	//ADD 3
	void AddStaminaBig(int count)
	{
		CustomisationPlayer manager = CustomisationPlayer.GetPersistentInstance();
		manager.AddStaminaBig(count);
	}
	//ADD 4
	void AddStaminaSmall(int count)
	{
		CustomisationPlayer manager = CustomisationPlayer.GetPersistentInstance();
		manager.AddStaminaSmall(count);
	}
	//Quick loading
	//ADD 5
	void AddTimesaAddWeaponTime(int count)
	{
		CustomisationPlayer manager = CustomisationPlayer.GetPersistentInstance();
		manager.getsetTimesaAddWeaponTime=count; // the setter adds
	}
	//ADD 11
	void Addperks_Invincible(int count)
	{
		CustomisationPlayer manager = CustomisationPlayer.GetPersistentInstance();
		// Perk grants pass the ugcfiveperks enum value as an int slot together with the count.
		manager.SetFivePerks((int)ugcfiveperks.Invincible,count);
	}
	//Double the Damage
	//ADD 6
	void AddPowerAddDamage(int count)
	{
		CustomisationPlayer manager = CustomisationPlayer.GetPersistentInstance();
		manager.getsetTimesaAddDamage=count; // the setter adds
	}
	//Start Tattoo
	void ActiveSendTatoo(int index)
	{
		// Registers the tattoo as bought, equips it, raises a Purchase gameplay event with value
		// 0, then refreshes the front-end character data.
		CustomisationMgr.GearItem gear = customisationManager.allTattooItemTypes[index];
		customisationPlayer.AcceptBoughtTattoo(gear.partTag, gear.uniqueTag, gear.maxSlots, gear.defaultPerks);
		customisationPlayer.EquipGear(gear.uniqueTag, CustomisationPlayer.GearType.Tattoos, gear.partTag);
		SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Purchase, GameplayEvent.PurchasedThing.Tattoo, 0));
		customisationPlayer.UpdateFrontendCharacterDatabase(gear.uniqueTag, CustomisationPlayer.GearType.Tattoos);
	}
	//Start Vests
	void ActiveSendVests(int index)
	{
		// Same sequence as ActiveSendTatoo for clothing, also passing the item's durability and
		// shield protection when registering it.
		CustomisationMgr.GearItem gear = customisationManager.allClothingItemTypes[index];
		customisationPlayer.AcceptBoughtGear(gear.uniqueTag, CustomisationPlayer.GearType.Clothing, gear.partTag, gear.durability, gear.shieldProtection);
		customisationPlayer.EquipGear(gear.uniqueTag, CustomisationPlayer.GearType.Clothing, gear.partTag);
		SingletonBehaviour<EventDistributor>.Instance.RecieveEvent(new GameplayEvent(GameplayEvent.Type.Purchase, GameplayEvent.PurchasedThing.Clothing, 0));
		customisationPlayer.UpdateFrontendCharacterDatabase(gear.uniqueTag, CustomisationPlayer.GearType.Clothing);
	}
	//Kick Power * 2
	//ADD 9
	void Addpowerkick(int count)
	{
		CustomisationPlayer manager = CustomisationPlayer.GetPersistentInstance();
		manager.SetFivePerks((int)ugcfiveperks.powerkick,count);
	}
	//Life * 2
	//ADD 10
		void Adddoublelifves(int count)
	{
		CustomisationPlayer manager = CustomisationPlayer.GetPersistentInstance();
		manager.SetFivePerks((int)ugcfiveperks.doublelifves,count);
	}
	#endregion
}
