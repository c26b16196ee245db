/*
 * Shows the channel and user id on two labels. Awake deactivates the object, so Start runs only
 * when something activates it later. Start then writes a per-channel prefix from channelDic,
 * followed by muserid.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIDShow : MonoBehaviour {
	
	public UILabel channel;
	public UILabel uid;
	int playerchannelcode;
	string muserid;
	private Dictionary<string,string> channelDic = new Dictionary<string, string>();
	void Awake()
	{
		gameObject.SetActive (false);
	}


	void Start () {
		channel.text = "用户ID：";
		string temp = string.Empty;
		// The dictionary indexer throws KeyNotFoundException if the key is missing. A code that
		// matches no case leaves the prefix empty.
		switch ((ChannelTypeName)playerchannelcode) {
		case ChannelTypeName.BAIDUName:
			temp = channelDic["baidu"];
			break;
		case ChannelTypeName.QIHU360Name:
			temp = channelDic["360"];
			break;
		case ChannelTypeName.MINmae:
			temp = channelDic["mi"];
			break;
		case ChannelTypeName.NearmeName:
			temp = channelDic["oppo"];
			break;
		case ChannelTypeName.UCNmae:
			temp = channelDic["uc"];
			break;
		case ChannelTypeName.DownjoyName:
			temp = channelDic["downjoy"];
			break;
		case ChannelTypeName.WDJName:
			temp = channelDic["wdj"];
			break;
		}

		uid.text = temp + muserid;

	}
	// Update is called once per frame
	void Update () {
	
	}

}
