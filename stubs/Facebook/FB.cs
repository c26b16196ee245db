// Stands in for the Facebook SDK for Unity (FB, FBResult, FacebookDelegate, Facebook.HttpMethod): a plain sign-in
// service. Its answers come from a local JSON file named by the setting FACEBOOK_STANDIN_FILE, read at each call:
//   { "userId": "...", "accessToken": "...",        // present: login succeeds as that user
//     "loginError": "...",                          // optional: login fails with this error
//     "graph": { "/me?fields=name": {...}, "/{id}/picture": {"width": 50, "height": 50}, ... },
//     "dialogs": { "feed": {...}, "apprequests": {...}, "publish_install": {...} } }
// Graph queries are looked up as given (less any access_token), then by path alone; a picture answer gives a
// texture of its width and height. Without the file, or without an answer, the SDK's error is reported and no
// one is logged in. Callbacks run at once.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST }
}

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);

public class FBResult
{
	public FBResult(string text, string error = null, Texture2D texture = null) { Text = text; Error = error; Texture = texture; }
	public string Text { get; private set; }
	public string Error { get; private set; }
	public Texture2D Texture { get; private set; }
}

public static class FB
{
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; }
	public static string AccessToken { get; private set; }

	static Dictionary<string, object> Answers()
	{
		string path = Environment.GetEnvironmentVariable("FACEBOOK_STANDIN_FILE");
		if (string.IsNullOrEmpty(path) || !File.Exists(path)) return null;
		return MiniJSON.Json.Deserialize(File.ReadAllText(path)) as Dictionary<string, object>;
	}

	static object Section(string section, string key)
	{
		Dictionary<string, object> a = Answers();
		object s, v;
		if (a == null || !a.TryGetValue(section, out s) || !(s is Dictionary<string, object> d)) return null;
		return d.TryGetValue(key, out v) ? v : null;
	}

	static void Answer(FacebookDelegate callback, object answer, string what)
	{
		if (callback == null) return;
		if (answer == null) callback(new FBResult("", "Facebook stand-in has no answer for " + what));
		else callback(new FBResult(MiniJSON.Json.Serialize(answer)));
	}

	public static void Init(InitDelegate onInitComplete, string appId, bool cookie, bool logging, bool status, bool xfbml, bool frictionlessRequests, HideUnityDelegate onHideUnity)
	{
		if (onInitComplete != null) onInitComplete();
	}

	public static void GetDeepLink(FacebookDelegate callback)
	{
		if (callback != null) callback(new FBResult(""));
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		Dictionary<string, object> a = Answers();
		object error, id = null, token;
		string err = a == null ? "Facebook stand-in: no sign-in file"
			: a.TryGetValue("loginError", out error) ? error.ToString()
			: !a.TryGetValue("userId", out id) ? "Facebook stand-in: no user in the sign-in file" : null;
		if (err == null)
		{
			IsLoggedIn = true;
			UserId = id.ToString();
			AccessToken = a.TryGetValue("accessToken", out token) ? token.ToString() : "";
		}
		if (callback != null) callback(new FBResult(err == null ? "{\"is_logged_in\":true}" : "", err));
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		UserId = null;
		AccessToken = null;
	}

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
	{
		if (callback == null) return;
		int q = query.IndexOf('?');
		string path = q < 0 ? query : query.Substring(0, q);
		List<string> args = new List<string>(q < 0 ? new string[0] : query.Substring(q + 1).Split('&'));
		args.RemoveAll(x => x.StartsWith("access_token="));
		string key = args.Count == 0 ? path : path + "?" + string.Join("&", args);
		object answer = Section("graph", key) ?? Section("graph", path);
		if (answer is Dictionary<string, object> pic && path.EndsWith("/picture") && pic.ContainsKey("width"))
			callback(new FBResult("", null, new Texture2D(Convert.ToInt32(pic["width"]), Convert.ToInt32(pic["height"]))));
		else
			Answer(callback, answer, method + " " + query);
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		Answer(callback, Section("dialogs", "feed"), "feed");
	}

	public static void AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		Answer(callback, Section("dialogs", "apprequests"), "apprequests");
	}

	public static void PublishInstall(FacebookDelegate callback)
	{
		Answer(callback, Section("dialogs", "publish_install"), "publish_install");
	}
}
