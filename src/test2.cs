/*
 * Debug screen that reports whether three groups of asset bundles are all cached and offers a
 * button to clear the cache. It survives scene loads and, at start, checks each group once and
 * then clears the cache.
 */
using UnityEngine;

public class test2 : MonoBehaviour {
	string[] characters1=new string[26]
	{"6_1","6_2","6_3","6_4","6_5","6_6","6_7","6_8","6_9", "6_10","6_11","6_12","6_13", "6_14","6_15","6_16","6_17", "6_18", "6_19", "6_20", "6_21", "6_22", "6_23", "6_24", "6_25", "6_26"};
	string[] characters2=new string[21]
	{"7_1","7_2","7_3","7_4","7_5","7_6","7_7","7_8","7_9", "7_10","7_11","7_12","7_13", "7_14","7_15","7_16","7_17", "7_18", "7_19", "7_20", "7_21"};
	string[] characters3=new string[25]
	{"8_1","8_2","8_3","8_4","8_5","8_6","8_7","8_8","8_9", "8_10","8_11","8_12","8_13", "8_14","8_15","8_16","8_17", "8_18", "8_19", "8_20", "8_21", "8_22", "8_23", "8_24", "8_25"};

	void Start(){	
        DontDestroyOnLoad(gameObject);
        istowerhasDown (characters1);
		istowerhasDown (characters2);
		istowerhasDown (characters3);
		Caching.CleanCache ();
    }
	void OnGUI(){
		// Each GUI pass queries the cache again, so the labels change right after the clear button
		// is pressed.
		GUILayout.Label ("tower6 if has down "+istowerhasDown(characters1));
		GUILayout.Label ("tower7 if has down "+istowerhasDown(characters2));
		GUILayout.Label ("tower8 if has down "+istowerhasDown(characters3));
		if(GUILayout.Button("cleancatch")){
		Caching.CleanCache ();
		}
		}

	/// <summary>
	/// Returns true only when every name plus ".assetBundle" is reported cached, and stops at the
	/// first miss. An empty array returns true.
	/// </summary>
	bool istowerhasDown(string[] characters){
		bool ifhas=true;
		foreach (string va in characters) {
			if(!DownloadManager.Instance.isversonCatched(va+".assetBundle")){
				ifhas=false;
				break;
			}
		}
		return ifhas;
	}
}
