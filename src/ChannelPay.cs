/*
 * Handles purchase results that arrive as strings. OnPurchaseFailed turns a numeric code into a
 * failure report or a UI action. PurchaseCallBackMethod maps an order id to a reward, then
 * unpauses the level and clears AndroidStaticMethod.productname. Results reach IAPPurchaser
 * through CoinGlodMethod as a three-element array.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ChannelPay : MonoBehaviour {
	
	
	/// <summary>
	/// Set when the callback receives "isChineTelcom"; nothing in this class resets it.
	/// </summary>
	public static bool ifChinaTelcom=false;
	
	private const string messagename = "UI Root Interaction (2D)";
	private const string iapPurchasername = "IAPPurchaser_Wrapper";
	
	public	GameObject uiroot;
	public	GameObject iapPurchaser;
	public	GameObject infinityStamina;

	private string muserid;
	private string purchasesuccesslink="http://203.0.113.10/FightBack_server/count_coin/game_main.php";
	
	private static Dictionary<string,int> nz;
	
	public void OnPurchaseFailed(string args)
	{
		// Unparsable text falls into the catch and becomes 0.
		int message = 0; 
				try
				{
					message = Convert.ToInt32(args); 
				}
				catch
				{
					message = 0; 
				}
		// Codes up to 5, including 0 and negatives, report failure. So do 15 and 16 below. For
		// example, "abc" parses to 0 and reports failure.
		if(message <= 5)
		{
			CoinGlodMethod(false,false,"购买失败");
		}

		switch(message)
		{
		case 6:
		case 7:
		case 8:
		case 9:
		case 18:
		case 19:
		case 20:
		case 21:
		case 22:
		case 23:
			break;
		case 10:
		case 11:
		case 12:
		case 13:
			// Requires an object named "UnPause" to exist when codes 10–13 arrive.
			GameObject.Find("UnPause").SendMessage("OnClick");
			break;
		case 14:
			// DontRequireReceiver only tolerates a missing method; the named object must still
			// exist.
			GameObject.Find("UI Root(Clone)").SendMessage("returnGame",SendMessageOptions.DontRequireReceiver);
			break;
		case 15:
		case 16:
			CoinGlodMethod(false,false,"购买失败");
			break;
		case 17:
			GameObject.Find("UI Root(Clone)").SendMessage("CanCelRefillWeaponAmmo",SendMessageOptions.DontRequireReceiver);
			break;
		default:
			break;
		}
	}
	
	void OnGUIs()
	{
		
		GUILayout.Label (" time scale "+Time.timeScale);
		if(GUILayout.Button("revert Time scale"))
		{
			Time.timeScale = 1f;
		}
		if(GUILayout.Button("buy failed"))
		{
			OnPurchaseFailed(string.Empty+0);
		}
		if(GUILayout.Button("buy success"))
		{
			OnPurchaseFailed(string.Empty+0);
		}
	}
	
	public void PurchaseCallBack(string orderid)
	{
		PurchaseCallBackMethod(orderid);
	}
	
	void PurchaseCallBackMethod(string orderid)
	{
		// This value matches no case below, so after setting the flag it only reaches the final
		// unpause and reset.
		if(orderid == "isChineTelcom")
		{
			ifChinaTelcom=true;
		}
		
		// An empty order id reports failure only when no product name is pending; otherwise
		// nothing happens beyond the final unpause.
		if(orderid == string.Empty)
		{
			if(AndroidStaticMethod.productname != string.Empty)
			{
			}
			else
			{
				CoinGlodMethod(false,false,"message");
			}
			
		}
		else
		{
		CustomisationPlayer customisationplayer = CustomisationPlayer.GetPersistentInstance();
		// Stays false, so every success report here claims no first purchase.
		bool iffrist=false;
		switch (orderid)
		{
		// Coin order ids report success and send a count event, for example "003" sends event 10.
		case "000":
			CoinGlodMethod(true,iffrist,"message");
			AndroidStaticMethod.AndroidMethod("UmengCount",7);
			break;
		case "001":
			CoinGlodMethod(true,iffrist,"message");
			AndroidStaticMethod.AndroidMethod("UmengCount",8);
			break;
		case "002":
			CoinGlodMethod(true,iffrist,"message");
			AndroidStaticMethod.AndroidMethod("UmengCount",9);
			break;
		case "003":
			CoinGlodMethod(true,iffrist,"message");
			AndroidStaticMethod.AndroidMethod("UmengCount",10);
			break;
		case "004":
			CoinGlodMethod(true,iffrist,"message");
			AndroidStaticMethod.AndroidMethod("UmengCount",11);
			break;
		case "005":
			CoinGlodMethod(true,iffrist,"message");
			AndroidStaticMethod.AndroidMethod("UmengCount",12);
			break;
		case "015":
			CoinGlodMethod(true,iffrist,"message");
			AndroidStaticMethod.AndroidMethod("UmengCount",14);
			break;
		case "016":
			CoinGlodMethod(true,iffrist,"message");
			AndroidStaticMethod.AndroidMethod("UmengCount",15);
			break;
		case "006":
			AddInfinityStamina(1);
			break;
		case "007":
			UnlockMethod();
			break;
		case "008":
		case "009":
			AutoCtrol.Instance.UnityBuyRewardPackageControlMethod();
			break;
		case"010":
			customisationplayer.getsetTimesaAddWeaponTime = 1; // the setter adds
			GameObject.Find("unitycontrol").SendMessage("ReduceWeaponTime",SendMessageOptions.DontRequireReceiver);
			break;
		case"011":
			customisationplayer.getsetTimesaAddDamage = 1; // the setter adds
			GameObject.Find("unitycontrol").SendMessage("BecomingStronger",SendMessageOptions.DontRequireReceiver);
			break;
		case"012":
			customisationplayer.getsetTimesaAddTime = 1; // the setter adds
			GameObject.Find("unitycontrol").SendMessage("AddTimeIfpossible",SendMessageOptions.DontRequireReceiver);
			break;
		case"013":
			customisationplayer.getsetTimesaAddBlood = 1; // the setter adds
			GameObject.Find("unitycontrol").SendMessage("AddHalfBlood",SendMessageOptions.DontRequireReceiver);
			break;
		case "014":
			// Each mode keeps its own revive counter. Other level types increment neither counter,
			// but the revive still happens.
			if(LevelManager.Instance.CurrentLevelType == LevelType.Arcade)
			{
				AutoCtrol.Instance.RevieveTimes += 1;
			}
			else if(LevelManager.Instance.CurrentLevelType == LevelType.Endless )
			{
				AutoCtrol.Instance.ReviveTimesInEndless += 1;
			}
			GameObject g = GameObject.FindGameObjectWithTag("Player");
			// With no object tagged "Player", nothing is revived and no success message is sent.
			if(g!=null)
			{
				g.GetComponent<PlayerController>().Revive();
				LevelManager.Instance.ApplyRevive(false);
				
				GameObject.Find("UI Root(Clone)").SendMessage("buyreceiveSussess",SendMessageOptions.DontRequireReceiver);
			}
			break;
		case "017":
			customisationplayer.UnityRefillWeaponAmmo();
			GameObject.Find("UI Root(Clone)").SendMessage("CanCelRefillWeaponAmmo",SendMessageOptions.DontRequireReceiver);
			break;	
		case "018":
		case "019":
		case "020":
		case "021":
		case "022":
		case "023":
			AutoCtrol.Instance.UnityBuyRewardPackageControlMethod();
			break;
		default:
			break;
		}
		}
		// Runs for every order id, including empty and unknown ones.
		LevelManager.Instance.SetPaused(false);
		AndroidStaticMethod.productname = string.Empty;
	}
	
	public static void AndroidMethod(string MethodName,int id)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call(MethodName, id);
	}
	
	void AddInfinityStamina(int num)
	{
		CustomisationPlayer customisationplayer = CustomisationPlayer.GetPersistentInstance();
		customisationplayer.AddStaminaInfinity(num);
		
		// Adds 5 regular stamina after the infinite grant. The shop refresh runs only if something
		// has subscribed to it.
		StaminaBridge.Instance.AddStamina(5);
		if (AutoCtrol.Instance.UnityRefurshShopMethod != null)
		{
			AutoCtrol.Instance.UnityRefurshShopMethod();	
		}
	}
	
	void UnlockMethod()
	{
		// Overwrites the uiroot field with whatever the lookup finds, replacing any inspector
		// value.
		uiroot = GameObject.Find(messagename);
		if (uiroot != null)
		{
			uiroot.SendMessage("PurchaseSuccessMethod","1",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void CoinGlodMethod(bool resuult,bool iffrist,string message)
	{
		// SendMessage takes one argument, so the receiver gets this array: [success, first
		// purchase, message].
		object[] value = new object[3];
		value[0] = resuult;
		value[1] = iffrist;
		value[2] = message;
		
		
		
		iapPurchaser = IAPPurchaser.Instance.gameObject;
		if (iapPurchaser != null)
		{
			iapPurchaser.SendMessage("UnityDoPurchasingResult", value,SendMessageOptions.DontRequireReceiver);
		}
	} 
	
	///防沉迷内容
	public void ChangeAntiAddicRecult(string result)
	{
		CustomisationPlayer customisationplayer = CustomisationPlayer.GetPersistentInstance();
		// Passes the string through unchanged; AntiAddiction compares it against "AARAdult".
		customisationplayer.ChangemAntiAddictionResult(result);
	}
}
