/*
 * Computes fingerprints of the running Android app: an MD5 of the classes.dex entry inside the
 * APK, a SHA-1 of the installed libunity.so, and the package signing certificate either as its
 * character string or as its Java hash code in hex. Awake binds each check to a public delegate
 * field, and other code calls the checks through those fields. The dex check is a coroutine that
 * writes its result into dexmd5code instead of returning it. Callers must start it with
 * StartCoroutine and read the field only after it finishes, while the other three return their
 * string directly.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System;
using System.Reflection.Emit;

public class ProtectCheck : MonoBehaviour
{
    public delegate string CheckSignatureCodeFunction();    
    public delegate string CheckSignatureHashFunction();
    public delegate string CheckNativeFunction();
    public delegate IEnumerator CheckGameDex(); 

    public CheckNativeFunction checkNativeFunction;
    public CheckSignatureCodeFunction checkSignatureCodeFunction;
    public CheckSignatureHashFunction checkSignatureHashFunction;
    public CheckGameDex checkGameDex;

    /// <summary>
    /// Stays empty until CheckDexFile completes, then holds 32 lowercase hex characters, because
    /// MD5 yields 16 bytes.
    /// </summary>
    public string dexmd5code = String.Empty;

    public static ProtectCheck instance;

    void Awake()
    {
        // Only the first instance is published as the static instance, but every instance still
        // binds its own delegates below.
        if (instance == null)
        {
            instance = this;
        }

        checkNativeFunction = CheckNative;
        checkSignatureCodeFunction = CheckSignatureCode;
        checkSignatureHashFunction = CheckSignatureHash;
        checkGameDex = CheckDexFile;
    }

    IEnumerator CheckDexFile()
    {
        string url_ = "jar:file://" + Application.dataPath + "!/" + "classes.dex";
        WWW www_ = new WWW(url_);
        yield return www_;

        System.Security.Cryptography.MD5 md5_ = new MD5CryptoServiceProvider();
        byte[] hash_ = md5_.ComputeHash(www_.bytes);

        var sb_ = new StringBuilder();
        for (int i = 0; i < hash_.Length; i++)
        {
            sb_.Append(hash_[i].ToString("x2"));
        }
        dexmd5code = sb_.ToString();
    }

    string CheckNative()
    {
        AndroidJavaClass jo_ = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = jo_.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject ApplicationInfo = ca.Call<AndroidJavaObject>("getApplicationInfo");
        string nativeLibraryDir = ApplicationInfo.Get<string>("nativeLibraryDir");


        string nativepath = Path.Combine(nativeLibraryDir, "libunity.so");
        // Hashes the file as a stream, and each byte becomes two lowercase hex digits, so SHA-1's
        // 20 bytes give a 40-character string.
        FileStream nativestream = new FileStream(nativepath, FileMode.Open, FileAccess.Read);
        SHA1CryptoServiceProvider SHA1_ = new SHA1CryptoServiceProvider();
        byte[] res = SHA1_.ComputeHash(nativestream);
        nativestream.Close();

        StringBuilder SHA1string = new StringBuilder();
        for (int i = 0; i < res.Length; i++)
            SHA1string.Append(res[i].ToString("x2"));

        return SHA1string.ToString();
    }

    string CheckSignatureCode()
    {
        AndroidJavaClass jo_ = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = jo_.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
        string packageName = ca.Call<String>("getPackageName");
        int GET_SIGNATURES = 64;
        AndroidJavaObject PackageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, GET_SIGNATURES);
        AndroidJavaObject[] signatures = PackageInfo.Get<AndroidJavaObject[]>("signatures");
        string Sign = string.Empty;
        UnityEngine.Debug.Log(Sign.Length);
        // Each pass overwrites Sign, so the result is the last signature's string, or empty when
        // the array is empty.
        for (int i = 0; i < signatures.Length; i++)
        {
            Sign = signatures[i].Call<string>("toCharsString");
        }
        return Sign;
    }

    string CheckSignatureHash()
    {
        AndroidJavaClass jo_ = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = jo_.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
        string packageName = ca.Call<String>("getPackageName");
        int GET_SIGNATURES = 64;
        AndroidJavaObject PackageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, GET_SIGNATURES);
        AndroidJavaObject[] signatures = PackageInfo.Get<AndroidJavaObject[]>("signatures");

        string Sign = String.Empty;
        for (int i = 0; i < signatures.Length; i++)
        {
            // Formats the Java int in uppercase hex with no padding, so 255 gives "FF" and -1
            // gives "FFFFFFFF". As above, only the last signature is kept.
            Sign = signatures[i].Call<int>("hashCode").ToString("X");
        }
        return Sign;
    }
}
