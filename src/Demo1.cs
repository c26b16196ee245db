/*
 * Runs an integrity check a few seconds after start and closes the app when the check reports a
 * mismatch. Start records class hashes through GameProtect, then PreCheck waits three seconds
 * before CheckData compares the signature, class and native library hashes with the app id and
 * version; a true result shows the text object and quits two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using xmLibrary;

public class Demo1 : MonoBehaviour
{
    public GameObject text;
    private Hashtable checkResultJsonObj;

    protected string mDesKey = "YOUR_DES_KEY";
    protected string mAppId = "YOUR_APP_ID";
    protected string mVersion = "1.8.0";

    bool isFake=true;

    void Start()
    {
        Debug.Log(Application.dataPath);
        GameProtect.instance.SetClassMd5();

        StartCoroutine(PreCheck());
    }
    IEnumerator PreCheck()
    {
        yield return new WaitForSeconds(3);
        CheckData();
    }
    void CheckData()
    {
        string signatureMd5 = GameProtect.instance.GetSignatureMD5();
        string classesMd5Sb = GameProtect.instance.GetClassesMD5Sb();
        string NativeLibs = GameProtect.instance.GetNativeLibsSb();
        // A true result marks the build as failing the local verification; only that case leads to
        // the quit coroutine below.
        isFake=GameProtect.instance.ToCheckVerificationLocal(mAppId, mVersion, signatureMd5, classesMd5Sb, NativeLibs);
        if (isFake)
        {
            Debug.Log("wshtrue");
        }
        else
        {
            Debug.Log("wshfalse");
        }
        if (isFake)
        {
            Debug.LogError ("wshFake1");
            StartCoroutine (qiuts ());
        } 
    }

    IEnumerator qiuts()
    {
        // The text object is shown before the two second wait so it stays visible until
        // Application.Quit runs.
        text.gameObject.SetActive (true);
        yield return new WaitForSeconds (2);
        Application.Quit ();
    }


}
