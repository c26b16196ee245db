/*
 * Keeps one persistent object across scenes that fetches up to three game announcements and
 * handles callbacks sent from the Android side. The first Awake writes a bundled texture to
 * external storage, and Start posts the channel name to the title server; ReadJson then stores
 * each announcement's fields in PlayerPrefs under fixed keys. Other methods receive the package
 * name, channel, version, exit choice and account switch from Android, setting static fields and
 * flags that other classes read. A switch clears saved player progress and reloads the
 * SplashScreen scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

public class MyNetCheck : MonoBehaviour
{
    private const string announceMentLeaderboardkey = "announceMentLeaderboard";
    //关于标题的网络问题
    private const string urlFightBack = "http://203.0.113.10/FightBack_server/title/fb_title.php";
    public UICamera ui2dcamera = null;
    public GameObject Fx_Loading;
    public static int channelcode = 100;
    //联运标记id
    public static bool firstPurchase;
    public Texture2D fightbackpng;
    //每次切换游戏，需要重新下载公升啊它
    bool loadannounceMent;
    //首次打开游戏需要下载两次游戏公告，逻辑不同，需要标记
    public static bool isAnnounceMent;
    //是否显示游戏公告
    string SwitchAccountName;
    //切换账号的账号
    private string filespath = "/sdcard/Android/data/com.unitygames.fightback/fightback.png";
    private string folderpath = "/sdcard/Android/data/com.unitygames.fightback";

    public static GameObject thisobjectgame;
    private static Dictionary<string, int> wx;
    //游戏版本
    public static string unityversion = "V1.9.5";
    public static int unitychannelcode = 10;
    //游戏渠道
    private string[] ChannleType = { "1001", "2002", "2003", "2004", "2005", "2006", "2007", "2001" };
    //公告按钮显示的数组
    public static bool[] showtable = new bool[3];
    /// <summary>
    /// Static, so it outlives scene loads: the first instance sets it, and any later copy created
    /// by reloading a scene destroys itself in Awake.
    /// </summary>
    private static bool ifonleone = false;
    public static bool titleScreenFirstShow = true;
    //title版本
    private string[] playerperfskey = { "announceMentonetitle", "announceMentonecontent", "announceMentonedate", "announceMentoneid", "announceMentoneYesNo", "announceMentoneFlag",
        "announceMentoneFirstPur", "announceMenttwotitle", "announceMenttwocontent", "announceMenttwodate", "announceMenttwoid", "announceMenttwoYesNo",
        "announceMenttwoFlag", "announceMenttwoFirstPur", "announceMentthreetitle",
        "announceMentthreecontent", "announceMentthreedate", "announceMentthreeid", "announceMentthreeYesNo",
        "announceMentthreeFlag", "announceMentthreeFFirstPur" };//banner多于三个的话需要每加一个总数，也加一个对应字

    //在Awake方法中实现单例模式，保证游戏的唯一性
    void Awake()
    {
        if (ifonleone)
        {
            DestroyObject(gameObject);
        }
        else
        {
            ifonleone = true;
            DontDestroyOnLoad(gameObject);
            this.DoPicture();
            titleScreenFirstShow = true;
        }

    }

    /// <summary>
    /// 在游戏start中，开始联网，管理游戏公告,未知为何游戏公告检测更新次数有变化
    /// </summary>
    void Start()
    {
        AndroidStaticMethod.AndroidSingleMethod("GetUnityVersion");
        // The channel string comes from AutoUpdate.ChannleType at index unitychannelcode, which is
        // 10 unless GetUnityChannel has already changed it.
        StartCoroutine(DownLoadAnnounceMent(AutoUpdate.ChannleType[unitychannelcode]));
    }

    IEnumerator DownLoadAnnounceMent(string channel)
    {
        //向服务器传递channel字段，服务器返回json文本，调用ReadJson方法
        WWWForm form = new WWWForm();
        form.AddField("channel", channel);
        WWW www = new WWW(urlFightBack, form);
        float timeout = 3;
        float startTime = Time.realtimeSinceStartup;
        while (true)
        {
            // Parsed as error, or still not done after three seconds of real time;
            // realtimeSinceStartup ignores Time.timeScale. On either exit the stored announcements
            // are left as they were and isAnnounceMent is not set.
            if (www.error != null || !www.isDone && Time.realtimeSinceStartup - startTime > timeout)
            {
                Debug.LogError("--------------" + www.error);
                break;
            }
            if (www.isDone && www.error == null) {

                ReadJson(www.text);
                isAnnounceMent = true;
                break;
            }
            // Waits one frame before polling the request again.
            yield return null;
        }
    }

    //ReadJson方法
    private void ReadJson(string jsontext)
    {
        // All 21 announcement keys and the leaderboard key are cleared first, so fields from an
        // earlier response do not survive when the new one has fewer entries or fields.
        for (int i = 0; i < playerperfskey.Length; i++)
        {
            PlayerPrefs.DeleteKey(playerperfskey[i]);
        }
        PlayerPrefs.DeleteKey(announceMentLeaderboardkey);
        JsonData jd = JsonMapper.ToObject(jsontext);
        
        // At most three entries are read even if the server sends more; fieldsPerEntry is 21 / 3 =
        // 7.
        int dd = Math.Min(jd.Count, showtable.Length);
        int fieldsPerEntry = playerperfskey.Length / showtable.Length;
        
        for (int i = 0; i < dd; i++)
        {
            showtable[i] = true;
            // Field j of entry i lands at key j + 7 * i, for example entry 1 field 3 goes to
            // announceMenttwoid; extra fields beyond seven are dropped. Values are URL-escaped
            // before saving.
            int fieldCount = Math.Min(jd[i].Count, fieldsPerEntry);
            for (int j = 0; j < fieldCount; j++)
            {
                switch (i)
                {
                    case 0:
                        string MyStringOne = jd[0][j].ToString();
                        MyStringOne = WWW.EscapeURL(MyStringOne);
                        PlayerPrefs.SetString(playerperfskey[j], MyStringOne);
                        break;
                    case 1:
                        string MyStringTwo = jd[1][j].ToString();
                        MyStringTwo = WWW.EscapeURL(MyStringTwo);
                        PlayerPrefs.SetString(playerperfskey[j + 7], MyStringTwo);
                        break;
                    case 2:
                        string MyStringThree = jd[2][j].ToString();
                        MyStringThree = WWW.EscapeURL(MyStringThree);
                        PlayerPrefs.SetString(playerperfskey[j + 14], MyStringThree);
                        break;
                }
            }
        }
        for (int i = 0; i < dd; i++)
        {
            // Field 5 equal to "0" copies that entry's id (field 3) to the leaderboard key, so a
            // later entry with the same flag overwrites an earlier one; field 6 equal to "1" sets
            // firstPurchase. Escaping leaves "0" and "1" unchanged, so these comparisons still
            // match.
            if (PlayerPrefs.GetString(playerperfskey[i * 7 + 5]) == "0")
            {
                PlayerPrefs.SetString(announceMentLeaderboardkey, PlayerPrefs.GetString(playerperfskey[i * 7 + 3]));
            }
            if (PlayerPrefs.GetString(playerperfskey[i * 7 + 6]) == "1") { firstPurchase = true; }
        }
    }
    /// <summary>
    /// 字符转换
    /// </summary>
    /// <param name="temp"></param>
    private void ChangeEncode(string temp)
    {
        // Only decodes the escaped text and logs it; nothing is returned or stored.
        string neo = temp;
        neo = WWW.UnEscapeURL(neo);
        Debug.Log(neo);
    }


    private string LanChange(string text)
    {
        Encoding utf8 = Encoding.GetEncoding("UTF-8");
        Encoding gb = Encoding.GetEncoding("GB2312");

        // Round-trips the text through GB2312 bytes back to a UTF-8 string; characters GB2312
        // cannot represent do not survive the first step.
        byte[] temp = gb.GetBytes(text);
        temp = Encoding.Convert(gb, utf8, temp);
        return utf8.GetString(temp);
    }

    private string ChangeLan(string text)
    {
        Encoding utf8s = Encoding.GetEncoding("UTF-8");
        Encoding gb = Encoding.GetEncoding("GB2312");
        // The reverse direction: the text is encoded as UTF-8, converted to GB2312 bytes, and
        // decoded with GB2312.
        byte[] temp = utf8s.GetBytes(text);
        temp = Encoding.Convert(utf8s, gb, temp);
        return gb.GetString(temp);
    }
    /// <summary>
    /// 重新刷新游戏公告，为什么下载游戏公告2次
    /// </summary>
    void Updates()
    {
        //保证网络情况不同时再请求
        if (channelcode != 0 && channelcode != 100 && !loadannounceMent)
        {
            StartCoroutine(DownLoadAnnounceMent(AutoUpdate.ChannleType[unitychannelcode]));
            loadannounceMent = true;
        }
    }
    /// <summary>
    /// 获取游戏包名从 unity Odc方法中，选择渠道
    /// </summary>
    /// <param name="pkname"></param>
    public void GetPackageNameInLogo(string pkname)
    {
        int mm = 100;
        // The first match wins, so a name containing both "uc" and "mi" gives 4; anything
        // unmatched keeps 100, which also keeps Updates from fetching again.
        if (pkname.Contains("qihoo360")) { mm = 1; }
        else if (pkname.Contains("baidu")) { mm = 7; }
        else if (pkname.Contains("uc")) { mm = 4; }
        else if (pkname.Contains("downjoy")) { mm = 5; }
        else if (pkname.Contains("mi")) { mm = 2; }
        else if (pkname.Contains("nearme")) { mm = 3; }
        else if (pkname.Contains("wdj")) { mm = 6; }
        PlayerPrefs.DeleteKey("fightbackpackagename");
        PlayerPrefs.SetInt("fightbackpackagename", mm);
        AndroidCallBack.LogInSuccess02 = false;
        AndroidCallBack.SwitchLogInSuccess02 = true;
        Debug.LogError("切换账号2" + AndroidCallBack.SwitchLogInSuccess02 + PlayerPrefs.GetInt("fightbackpackagename"));
        channelcode = mm;
    }
    /// <summary>
    /// 退出选择
    /// </summary>
    /// <param name="result"></param>
    public void ExitAndroidGames(string result)
    {
        // Any result other than "1" leaves the game running.
        if (result == "1")
        {
            Application.Quit();
        }
    }
    /// <summary>
    /// 调用Unity主类，退出游戏
    /// </summary>
    /// <param name="result"></param>
    public void ExitCancel(string result)
    {
        Debug.LogError("退出取消");
        // The quit-cancel delegate is optional, so it is checked before being invoked.
        if (SingletonBehaviour<AutoCtrol>.Instance.UnityCancelQuitMethod != null)
        {
            SingletonBehaviour<AutoCtrol>.Instance.UnityCancelQuitMethod();
        }
    }
    /// <summary>
    /// 切换账号方法，通过隐藏和清空上一次账号数据
    /// </summary>
    /// <param name="message"></param>
    private void SwitchLoginMethod(string message)
    {
        SwitchAccountName = message;
        // The account name is saved URL-escaped, the same way announcement text is stored.
        SwitchAccountName = WWW.EscapeURL(SwitchAccountName);
        PlayerPrefs.DeleteKey("fightbackuserid");
        PlayerPrefs.SetString("fightbackuserid", SwitchAccountName);
        AndroidCallBack.LogInSuccess01 = false;
        AndroidStaticMethod.FinshLoadLastLevel = false;
        AndroidStaticMethod.FinshLoadLevel = false;
        AndroidStaticMethod.FinshTutoriaMan = false;
        AndroidCallBack.SwitchLogInSuccess01 = true;
        AndroidStaticMethod.switchbool = true;
        SingletonBehaviour<TutorialManager>.Instance.SwitchClear();
        CustomisationPlayer.GetPersistentInstance().ForgetReimbursements();
        // Progress and last level are reset from empty save strings so no data from the previous
        // account remains before SplashScreen reloads; titleScreenFirstShow makes the title show
        // again.
        SingletonBehaviour<LevelProgressionData>.Instance.FromSaveString(string.Empty);
        SingletonBehaviour<LevelManager>.Instance.LastLevelPlayedFromString(string.Empty);
        titleScreenFirstShow = true;
        Application.LoadLevel("SplashScreen");
    }
    /// <summary>
    /// 用于切换账号时，更改用户的coins，gems，LastLevelPlayed数据
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public IEnumerator waitChangUser(string name)
    {
        // Waits for the async scene load to finish and then two more frame ends before the
        // coroutine completes.
        yield return Application.LoadLevelAsync("SplashScreen");
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
    }
    public void ShowSinaWeibo(string methodname, string num)
    {
        Debug.Log("Sina:" + methodname + "===" + num);
        //调用安卓主方法
        StartCoroutine(AndroidShowSina(methodname, num));
    }

    IEnumerator AndroidShowSina(string methodname, string num)
    {
        // After a 0.1 second delay, methodname is called on the current Android activity with num
        // as its single argument, so the activity must have a Java method of that name taking one
        // string.
        yield return new WaitForSeconds(0.1f);
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call(methodname, new object[] { num });
    }

    private void DoPicture()
    {
        // The texture is written only when the file is missing, and the folder is created first if
        // needed; Awake calls this only for the first instance.
        if (!(System.IO.File.Exists(filespath)))
        {
            if (!(System.IO.Directory.Exists(folderpath)))
            {
                System.IO.Directory.CreateDirectory(folderpath);
            }
            byte[] bytes = fightbackpng.EncodeToPNG();
            //Write(字节数组，（文件路径，content））
            System.IO.File.WriteAllBytes(filespath, bytes);
        }
    }
    /// <summary>
    /// //这个不用了，变成调SplashScreen场景切换重新刷新
    /// </summary>
    /// <returns></returns>
    private IEnumerator ReLoadPlayerData()
    {
        // Each load waits for the previous one to finish, in this order, before SplashScreen is
        // loaded.
        yield return StartCoroutine(CustomisationPlayer.GetPersistentInstance().DoLoad());
        yield return StartCoroutine(SingletonBehaviour<TutorialManager>.Instance.DoDownLoad());
        yield return StartCoroutine(SingletonBehaviour<SaveData>.Instance.LoadLevelProgression());
        yield return StartCoroutine(SingletonBehaviour<SaveData>.Instance.LoadLastLevelPlayed());
        Application.LoadLevel("SplashScreen");
    }
    //获取Unity版本号
    public void GetUnityVersion(string versionname)
    {
        // Adds the "V" prefix, so "1.9.5" becomes "V1.9.5".
        unityversion = "V" + versionname;
    }
    //获取Unity渠道
    public void GetUnityChannel(string channelname)
    {
        // Maps the channel name to codes 1 to 10; the first seven use the same codes as
        // GetPackageNameInLogo. An unknown name leaves unitychannelcode unchanged.
        switch (channelname)
        {
            case "QIHOO360":
                unitychannelcode = 1;
                break;
            case "XIAOMI":
                unitychannelcode = 2;
                break;
            case "OPPO":
                unitychannelcode = 3;
                break;
            case "UC":
                unitychannelcode = 4;
                break;
            case "DOWNJOY":
                unitychannelcode = 5;
                break;
            case "WDJ":
                unitychannelcode = 6;
                break;
            case "BAIDU":
                unitychannelcode = 7;
                break;
            case "chinatelecom":
                unitychannelcode = 8;
                break;
            case "chinaunicom":
                unitychannelcode = 9;
                break;
            case "chinamobie":
                unitychannelcode = 10;
                break;
        }
    }
}
