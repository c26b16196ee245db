/*
 * Debug screen for a web payment flow. One button asks the Android activity's PayWebAli to start a
 * payment, one fetches the payment result text from a server into result, and one fetches an order
 * ID and opens a web view carrying an order message built from it.
 */
using UnityEngine;
using System.Collections;

public class zhifubaowangye_test : MonoBehaviour {
	public string paycodes;
	public string result;
	void OnGUI(){
		if(GUI.Button(new Rect(0,0,200,50), "buyzhifubaoTest")){
			GetBusinessCode();
		}
		if(GUI.Button(new Rect(0,50,200,50), "jieguo yanzheng ")){
			StartCoroutine(GetResult());		
		}
		GUI.Label(new Rect(0,100,200,50), "pay result " + result);
		if(GUI.Button(new Rect(0,250,200,50), "Do GeTMessage ")){
						StartCoroutine(GetBusinessCodes());
						}
	}
	void  GetBusinessCode(){
	AndroidJavaClass jo_ = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	AndroidJavaObject ca = jo_.GetStatic<AndroidJavaObject>("currentActivity");
		ca.Call("PayWebAli",new object[]{string.Empty});
		Debug.Log("wochaoi");
   }
	IEnumerator GetResult(){
		WWW www1 = new  WWW("http://203.0.113.10/ugc_pay/pay_url_return/pay_result.php");

		yield return www1;
		Debug.Log(www1.text);
		paycodes = www1.text;
		result = www1.text;

		}
	IEnumerator GetBusinessCodes(){
		WWW www1 = new  WWW("http://203.0.113.10/ugc_pay/pay_orderid/randomkey.php");
		
		yield return www1;
		Debug.Log(www1.text);
		paycodes = www1.text;
		// The message is built only when the order request succeeded, though paycodes already
		// holds the response text either way. It carries the order ID and the device's unique
		// identifier as JSON in the query string.
		if(www1.error==null){
		string buymessage="{\"orderid\":\""+paycodes+"\",\"phoneid\":\""+SystemInfo.deviceUniqueIdentifier+"\",\"itemid\":\"001\",\"gameid\":\"YOUR_GAME_ID\",\"deviceid\":1,\"channel\":\"0001\",\"paystate\":1}";
			Debug.Log(buymessage);
					WWWForm  wwform=new WWWForm();
					wwform.AddField("data",buymessage);
							EtceteraAndroid.showCustomWebView("http://203.0.113.10/ugc_pay/alipayok/index.php?data="+buymessage, false, true);
			}
		}
}
