// Stand-in for the game's own web server (http://203.0.113.10/FightBack_server/... and .../game_server/...):
// a local HttpListener on 127.0.0.1 that the WWW stand-in reaches when GAME_SERVER points at it. It answers
// from what it stores in <dataDir>/gameserver.json: {"startCoin":0,"startGold":0,"discounts":{sku:fraction},
// "players":{id:{"coin","gold","saves":{style:data}}}}.
// Endpoints (matched on the last two path parts; fields from a url-encoded form, a JSON body or the query):
//   Game_data_sl/md5_save.php  {playerid,data,style,channel,key=MD5hex(playerid+data+channel+playerid)} keeps the
//                              save per player and style -> {"result":"10000"}; a wrong key is refused (10001).
//   Game_data_sl/load_main.php {playerid,channel,style} -> {"result":"10000","data":"<save or empty>"}.
//   count_coin/game_main.php   {playerid,channel,style,money=coin|gold,num} the coin ledger: style ADD earns num (>0);
//                              any other style (REDUCE, OTHER_ATT, OTHER_DEF, BUY ...) spends num if the ledger holds it.
//                              -> {"result":"10000","coin":c,"gold":g} or {"result":"10001","msg":...}. A new player's
//                              ledger starts at startCoin/startGold.
//   login/item_rebate.php      the discount list: the "discounts" object as it is ({} when none).
//   coupon/md5_coupon.php      {playerid,coupon,channel,key=MD5hex(playerid+coupon+channel+playerid)} redeems an
//                              activation code of the "coupons" object ({code:giftItem}), each code once (moved to
//                              "usedCoupons" {code:playerid}) -> {"result":"10000","item":giftItem}; a used code
//                              answers 10003, an unknown code or a wrong key 10001.
//   api/GoogleReceiptVerifier  the receipt server: every receipt answers InvalidReceipt (plain text).
//   title/fb_title.php         {channel} the announcements: the "announcements" array as it is ([] when none), each
//                              entry an array of seven strings [title,content,date,id,yesNo,flag,firstPurchase].
//   title/active_enjoy.php     {id,phonenum,playerid,channel} signs the player up for the announcement with that id
//                              (kept in "signups" {id:{playerid:phonenum}}) -> plain text 10000; an unknown id or no
//                              phone number answers 10001.
//   cloud/...                  the cloud progress service, players keyed "provider:id" in "cloud":
//     Authenticate             GET {providerName,providerUserId,providerToken} -> {AccessId,SecretKey,ExpiryTimeUtc}
//                              (one session per player, an hour long). The calls below need its X-Auth-Prov/ID/AID/SKey
//                              headers, else 403.
//     LoadProgress             {playerId} -> {LifetimeProgress,WeeklyProgress (this and last week, weeks from Monday
//                              2014-01-06 UTC),UtcNow} and, for one's own id, DailyGifts {Gift1..3Waiting}.
//     SaveProgress             JSON {PlayerName,MaxDistrict,MaxTower,MaxFloor,MaxEndless}: keeps the furthest floor and
//                              the best endless wave. SaveWeeklyProgress: {MaxEndless,EnemiesKilled,PerksUsed,UpdatedAt}
//                              kept when it beats this week's (more waves, or as many and more kills).
//     SendGift                 {targetPlayerId} puts the gift in the friend's first free slot of three (409 when full).
//     ClaimGift                {slotId 1..3} takes the waiting gift once (409 when none).
// Anything else answers 404.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
	public class Server
	{
		HttpListener listener;
		JsonObject store;
		readonly object gate = new object();
		public string DataFile { get; private set; }

		public void Start(int port, string dataDir)
		{
			Directory.CreateDirectory(dataDir);
			DataFile = Path.Combine(dataDir, "gameserver.json");
			store = File.Exists(DataFile) ? JsonNode.Parse(File.ReadAllText(DataFile)).AsObject() : new JsonObject();
			if (store["players"] == null) store["players"] = new JsonObject();
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Task.Run(Loop);
		}

		public void Stop()
		{
			HttpListener l = listener;
			listener = null;
			if (l != null) l.Close();
		}

		async Task Loop()
		{
			HttpListener l = listener;
			while (l != null && l.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = await l.GetContextAsync(); }
				catch (Exception) { return; }
				try { Answer(ctx); }
				catch (Exception e) { Reply(ctx, 500, "{\"result\":\"10001\",\"msg\":" + JsonValue.Create(e.Message).ToJsonString() + "}"); }
			}
		}

		void Answer(HttpListenerContext ctx)
		{
			string[] parts = ctx.Request.Url.AbsolutePath.Trim('/').Split('/');
			string route = parts.Length >= 2 ? parts[parts.Length - 2] + "/" + parts[parts.Length - 1] : "";
			if (route == "api/GoogleReceiptVerifier") { Reply(ctx, 200, "InvalidReceipt"); return; }
			Dictionary<string, string> f = Fields(ctx.Request);
			if (route == "title/fb_title.php" || route == "title/active_enjoy.php")
			{
				string text;
				lock (gate)
				{
					text = route == "title/fb_title.php" ? (store["announcements"] != null ? store["announcements"].ToJsonString() : "[]") : SignUp(f);
					File.WriteAllText(DataFile, store.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
				}
				Reply(ctx, 200, text);
				return;
			}
			JsonObject reply;
			int status = 200;
			lock (gate)
			{
				switch (route)
				{
					case "Game_data_sl/md5_save.php": reply = SaveGame(f); break;
					case "Game_data_sl/load_main.php": reply = LoadGame(f); break;
					case "count_coin/game_main.php": reply = Ledger(f); break;
					case "coupon/md5_coupon.php": reply = Coupon(f); break;
					case "login/item_rebate.php": reply = store["discounts"] != null ? store["discounts"].DeepClone().AsObject() : new JsonObject(); break;
					default:
						if (route.StartsWith("cloud/")) { reply = Cloud(route.Substring(6), f, ctx.Request.Headers, out status); break; }
						Reply(ctx, 404, "{\"result\":\"404\"}"); return;
				}
				File.WriteAllText(DataFile, store.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
			}
			Reply(ctx, status, reply.ToJsonString());
		}

		static readonly string[] WeekKeys = { "MaxEndless", "EnemiesKilled", "PerksUsed", "UpdatedAt" };

		JsonObject Cloud(string call, Dictionary<string, string> f, NameValueCollection h, out int status)
		{
			status = 200;
			if (store["cloud"] == null) store["cloud"] = new JsonObject();
			JsonObject cloud = store["cloud"].AsObject();
			DateTime now = DateTime.UtcNow;
			if (call == "Authenticate")
			{
				string user = Get(f, "providerName") + ":" + Get(f, "providerUserId");
				if (user.StartsWith(":") || user.EndsWith(":") || Get(f, "providerToken") == "") { status = 403; return Refuse("not signed in"); }
				JsonObject session = new JsonObject { ["AccessId"] = Guid.NewGuid().ToString("N"), ["SecretKey"] = Guid.NewGuid().ToString("N"), ["ExpiryTimeUtc"] = now.AddHours(1).ToString("o") };
				CloudPlayer(user)["session"] = session;
				return session.DeepClone().AsObject();
			}
			string me = h["X-Auth-Prov"] + ":" + h["X-Auth-ID"];
			JsonNode s = cloud[me] != null ? cloud[me]["session"] : null;
			if (s == null || (string)s["AccessId"] != h["X-Auth-AID"] || (string)s["SecretKey"] != h["X-Auth-SKey"]
				|| DateTime.Parse((string)s["ExpiryTimeUtc"], null, System.Globalization.DateTimeStyles.RoundtripKind) < now) { status = 403; return Refuse("not authenticated"); }
			JsonObject p = CloudPlayer(me), gifts = p["gifts"].AsObject();
			long week = (long)(now - new DateTime(2014, 1, 6, 0, 0, 0, DateTimeKind.Utc)).TotalDays / 7;
			switch (call)
			{
				case "LoadProgress":
				{
					string id = Get(f, "playerId");
					JsonObject q = cloud[id] != null ? CloudPlayer(id) : new JsonObject(), weekly = new JsonObject();
					Roll(q, week);
					foreach (string k in WeekKeys)
					{
						weekly[k] = WeekValue(q["weekly"], k);
						weekly["Last" + k] = WeekValue(q["lastWeekly"], k);
					}
					JsonObject reply = new JsonObject { ["LifetimeProgress"] = q["life"] != null ? q["life"].DeepClone() : new JsonObject(), ["WeeklyProgress"] = weekly, ["UtcNow"] = now.ToString("o") };
					if (id == me) reply["DailyGifts"] = new JsonObject { ["Gift1Waiting"] = gifts["1"] != null, ["Gift2Waiting"] = gifts["2"] != null, ["Gift3Waiting"] = gifts["3"] != null };
					return reply;
				}
				case "SaveProgress":
				{
					JsonObject life = p["life"] != null ? p["life"].AsObject() : new JsonObject();
					if (Floor(k => Get(f, k)) > Floor(k => (string)life[k]))
						foreach (string k in new[] { "MaxDistrict", "MaxTower", "MaxFloor" }) life[k] = Num(Get(f, k)).ToString();
					life["MaxEndless"] = Math.Max(Num(Get(f, "MaxEndless")), Num((string)life["MaxEndless"])).ToString();
					life["PlayerName"] = Get(f, "PlayerName");
					p["life"] = life;
					return Ok();
				}
				case "SaveWeeklyProgress":
				{
					Roll(p, week);
					JsonNode w = p["weekly"];
					long wave = Num(Get(f, "MaxEndless")), best = w != null ? Num((string)w["MaxEndless"]) : -1;
					if (wave > best || (wave == best && Num(Get(f, "EnemiesKilled")) > Num((string)w["EnemiesKilled"])))
					{
						JsonObject entry = new JsonObject { ["Week"] = week };
						foreach (string k in WeekKeys) entry[k] = Get(f, k);
						p["weekly"] = entry;
					}
					return Ok();
				}
				case "SendGift":
				{
					string target = Get(f, "targetPlayerId");
					if (!target.Contains(":")) target = h["X-Auth-Prov"] + ":" + target;
					if (target.EndsWith(":") || target == me) { status = 400; return Refuse("no such friend"); }
					JsonObject theirs = CloudPlayer(target)["gifts"].AsObject();
					for (int slot = 1; slot <= 3; slot++)
						if (theirs[slot.ToString()] == null) { theirs[slot.ToString()] = me; return Ok(); }
					status = 409;
					return Refuse("no free gift slot");
				}
				case "ClaimGift":
				{
					string slot = Get(f, "slotId");
					if (gifts[slot] == null) { status = 409; return Refuse("no gift waiting"); }
					gifts.Remove(slot);
					return Ok();
				}
			}
			status = 404;
			return Refuse("no such call");
		}

		JsonObject CloudPlayer(string id)
		{
			JsonObject cloud = store["cloud"].AsObject();
			if (cloud[id] == null) cloud[id] = new JsonObject { ["gifts"] = new JsonObject() };
			return cloud[id].AsObject();
		}

		// A new week moves this week's entry to last week's (dropped when older).
		static void Roll(JsonObject p, long week)
		{
			JsonNode w = p["weekly"];
			if (w == null || (long)w["Week"] >= week) return;
			p["lastWeekly"] = (long)w["Week"] == week - 1 ? w.DeepClone() : null;
			p["weekly"] = null;
		}

		static string WeekValue(JsonNode w, string k)
		{
			return w != null && w[k] != null ? (string)w[k] : k == "UpdatedAt" ? "0001-01-01T00:00:00" : "0";
		}

		static long Floor(Func<string, string> v) { return Num(v("MaxDistrict")) * 10000 + Num(v("MaxTower")) * 100 + Num(v("MaxFloor")); }

		static long Num(string s)
		{
			long v;
			return long.TryParse(s, out v) ? v : 0;
		}

		JsonObject SaveGame(Dictionary<string, string> f)
		{
			string id = Get(f, "playerid"), data = Get(f, "data"), style = Get(f, "style"), channel = Get(f, "channel");
			if (id == "" || style == "" || Get(f, "key") != Md5(id + data + channel + id)) return Refuse("bad request or key");
			JsonObject saves = Player(id)["saves"].AsObject();
			saves[style] = data;
			return Ok();
		}

		JsonObject LoadGame(Dictionary<string, string> f)
		{
			string id = Get(f, "playerid"), style = Get(f, "style");
			JsonObject players = store["players"].AsObject();
			JsonNode saved = players[id] != null ? players[id]["saves"][style] : null;
			JsonObject reply = Ok();
			reply["data"] = saved != null ? saved.GetValue<string>() : "";
			return reply;
		}

		JsonObject Ledger(Dictionary<string, string> f)
		{
			string id = Get(f, "playerid"), money = Get(f, "money"), style = Get(f, "style");
			int num;
			if (id == "" || (money != "coin" && money != "gold") || !int.TryParse(Get(f, "num"), out num) || num < 0)
				return Refuse("bad request");
			JsonObject p = Player(id);
			long have = p[money].GetValue<long>();
			if (style == "ADD")
			{
				if (num == 0) return Refuse("nothing to add");
				p[money] = have + num;
			}
			else
			{
				if (have < num) return Refuse("not enough " + money);
				p[money] = have - num;
			}
			JsonObject reply = Ok();
			reply["coin"] = p["coin"].GetValue<long>();
			reply["gold"] = p["gold"].GetValue<long>();
			return reply;
		}

		JsonObject Coupon(Dictionary<string, string> f)
		{
			string id = Get(f, "playerid"), code = Get(f, "coupon");
			if (id == "" || Get(f, "key") != Md5(id + code + Get(f, "channel") + id)) return Refuse("bad request or key");
			if (store["usedCoupons"] == null) store["usedCoupons"] = new JsonObject();
			if (store["usedCoupons"][code] != null) return new JsonObject { ["result"] = "10003", ["msg"] = "used" };
			JsonNode item = store["coupons"] != null ? store["coupons"][code] : null;
			if (item == null) return Refuse("no such code");
			store["coupons"].AsObject().Remove(code);
			store["usedCoupons"][code] = id;
			JsonObject reply = Ok();
			reply["item"] = item.ToString();
			return reply;
		}

		string SignUp(Dictionary<string, string> f)
		{
			string id = Get(f, "id");
			bool known = false;
			if (store["announcements"] is JsonArray all)
				foreach (JsonNode entry in all) known |= entry is JsonArray fields && fields.Count > 3 && (string)fields[3] == id;
			if (!known || Get(f, "phonenum") == "") return "10001";
			if (store["signups"] == null) store["signups"] = new JsonObject();
			if (store["signups"][id] == null) store["signups"][id] = new JsonObject();
			store["signups"][id][Get(f, "playerid")] = Get(f, "phonenum");
			return "10000";
		}

		JsonObject Player(string id)
		{
			JsonObject players = store["players"].AsObject();
			if (players[id] == null)
				players[id] = new JsonObject
				{
					["coin"] = store["startCoin"] != null ? store["startCoin"].GetValue<long>() : 0L,
					["gold"] = store["startGold"] != null ? store["startGold"].GetValue<long>() : 0L,
					["saves"] = new JsonObject(),
				};
			return players[id].AsObject();
		}

		static JsonObject Ok() { return new JsonObject { ["result"] = "10000" }; }
		static JsonObject Refuse(string msg) { return new JsonObject { ["result"] = "10001", ["msg"] = msg }; }

		static string Get(Dictionary<string, string> f, string name)
		{
			string v;
			return f.TryGetValue(name, out v) && v != null ? v : "";
		}

		static Dictionary<string, string> Fields(HttpListenerRequest req)
		{
			Dictionary<string, string> f = new Dictionary<string, string>();
			Parse(req.Url.Query.TrimStart('?'), f);
			string body;
			using (StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
			if (body.TrimStart().StartsWith("{"))
			{
				try
				{
					foreach (KeyValuePair<string, JsonNode> kv in JsonNode.Parse(body).AsObject())
						f[kv.Key] = kv.Value == null ? "" : kv.Value is JsonValue ? kv.Value.ToString() : kv.Value.ToJsonString();
				}
				catch (JsonException) { }
			}
			else Parse(body, f);
			return f;
		}

		static void Parse(string s, Dictionary<string, string> f)
		{
			foreach (string pair in s.Split('&'))
			{
				if (pair == "") continue;
				int eq = pair.IndexOf('=');
				string k = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				f[k] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
		}

		static string Md5(string s)
		{
			StringBuilder sb = new StringBuilder();
			foreach (byte b in MD5.HashData(Encoding.UTF8.GetBytes(s))) sb.Append(b.ToString("x2"));
			return sb.ToString();
		}

		static void Reply(HttpListenerContext ctx, int status, string json)
		{
			byte[] b = Encoding.UTF8.GetBytes(json);
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = "application/json; charset=utf-8";
			ctx.Response.ContentLength64 = b.Length;
			ctx.Response.OutputStream.Write(b, 0, b.Length);
			ctx.Response.Close();
		}
	}
}
