/*
 * Fills the attached UILabel once at Start with a URL-unescaped PlayerPrefs string, optionally
 * colouring the part after a full-width colon.
 */
using UnityEngine;

public class GetLableText : MonoBehaviour
{
	public string playerprefskey;
	private string text;
	public enum LableType{
		None=0,
		Date=1,
	}
	public LableType labletype;

	void Start ()
	{
		text=PlayerPrefs.GetString(playerprefskey);
		text=ChangeEncode(text);
		if(labletype==LableType.Date){
			// Splits on the full-width colon, so "A：B" becomes "A：[1ede0a]B"; any text after a
			// second colon is dropped.
			string[] tempdate=text.Split('：');
			if(tempdate.Length>1){
				text=tempdate[0]+"："+"[1ede0a]"+tempdate[1];
			}
		}
		transform.GetComponent<UILabel>().text=text;
	}

	void Update ()
	{
	
	}
	private string ChangeEncode(string temp)
	{
		string tempstrings;
		tempstrings=temp;
		tempstrings=WWW.UnEscapeURL(tempstrings);
		return tempstrings;
	}
}
