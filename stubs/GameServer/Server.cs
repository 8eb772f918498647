// Stand-in for the game's server: answers each command of the game's DataBase client (a JSON
// request with "cmd") from its data file data/server.json and the user's state, kept in memory
// for the process (Reset starts over from the data file). The G of the app store's paid
// purchases is credited from the store's receipts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class Server
	{
		private static readonly JsonSerializerOptions OPTIONS = new JsonSerializerOptions { IncludeFields = true };
		private static Data s_data = null;
		private static Random s_random = new Random(1);

		/// <summary>
		/// Forgets the user's changes and seeds the draws, so a test can repeat one.
		/// </summary>
		public static void Reset()
		{
			s_data = null;
			s_random = new Random(1);
		}

		/// <summary>
		/// The folder of the server's data (server.json, banner images, voice file).
		/// </summary>
		public static string DataDir()
		{
			return Path.Combine(AppContext.BaseDirectory, "GameServerData");
		}

		/// <summary>
		/// Answers one request: {"result":0,"data":...} or {"result":code,"error":..,"errormsg":..}.
		/// </summary>
		public static string Request(string json)
		{
			if (s_data == null)
			{
				s_data = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(DataDir(), "server.json")), OPTIONS);
			}
			foreach (string receipt in Store.Billing.TakeReceipts())
			{
				string productId = receipt.Substring(receipt.IndexOf(':') + 1);
				s_data.user.silver += s_data.product.Where(p => p.productid == productId).Sum(p => p.price);
			}
			JsonObject res;
			try
			{
				JsonObject req = JsonNode.Parse(json).AsObject();
				res = new JsonObject { ["result"] = 0, ["data"] = Answer(req) };
			}
			catch (Refused e)
			{
				res = new JsonObject { ["result"] = e.Code, ["error"] = e.Error, ["errormsg"] = e.Message };
			}
			catch (Exception e) when (e is InvalidOperationException || e is FormatException || e is NullReferenceException || e is JsonException)
			{
				res = new JsonObject { ["result"] = 1, ["error"] = "パラメータエラー", ["errormsg"] = "リクエストが正しくありません。" };
			}
			return res.ToJsonString();
		}

		private static JsonNode Answer(JsonObject req)
		{
			switch ((string)req["cmd"])
			{
				case "Master": return Master();
				case "User": return new JsonObject { ["user"] = UserInfo() };
				case "StroyPrice": return StoryPrice();
				case "StoryBuy": return StoryBuy((string)req["storyid"], (int)req["saletype"]);
				case "GetAddress": return new JsonObject { ["mailaddress"] = s_data.user.mailaddress, ["magflg"] = s_data.user.magflg };
				case "SetAddress": return SetAddress((string)req["mailaddress"], (int)req["magflg"]);
				case "Product": return new JsonObject { ["product"] = JsonSerializer.SerializeToNode(s_data.product, OPTIONS) };
				case "GachaInfo": return GachaInfo();
				case "GachaBuy": return GachaBuy((string)req["gachaid"], (int)req["saletype"]);
				case "StoryFile": return StoryFile((string)req["storyid"]);
			}
			throw new Refused(1, "コマンドエラー", "不明なコマンドです。");
		}

		private static JsonNode Master()
		{
			JsonObject gacha = new JsonObject();
			foreach (KeyValuePair<string, Gacha> g in s_data.gacha)
			{
				gacha[g.Key] = new JsonObject { ["name"] = g.Value.name, ["seq"] = g.Value.seq, ["allcnt"] = g.Value.collectlist.Count, ["imagepass"] = g.Value.imagepass };
			}
			JsonObject mission = new JsonObject();
			foreach (KeyValuePair<string, Mission> m in s_data.mission)
			{
				mission[m.Key] = new JsonObject { ["title"] = m.Value.title, ["reward"] = m.Value.reward };
			}
			return new JsonObject { ["story"] = s_data.story.DeepClone(), ["banner"] = s_data.banner.DeepClone(), ["gacha"] = gacha, ["mission"] = mission };
		}

		private static JsonNode UserInfo()
		{
			User u = s_data.user;
			return new JsonObject
			{
				["silver"] = u.silver, ["point"] = u.point, ["ticket"] = u.ticket, ["tryalcnt"] = u.tryalcnt,
				["tutorialflg"] = u.tutorialflg, ["mailaddress"] = u.mailaddress, ["magflg"] = u.magflg,
			};
		}

		/// <summary>
		/// Every story id of the master.
		/// </summary>
		private static IEnumerable<string> StoryIds()
		{
			return s_data.story.AsArray().SelectMany(t => t["storyList"].AsObject().Select(s => s.Key)).Distinct();
		}

		private static bool InGacha(string storyId)
		{
			return s_data.gacha.Values.Any(g => g.collectlist.Any(c => c.storyid == storyId));
		}

		/// <summary>
		/// COMMDefine.StoryPurchase: 0 none, 1 read with a ticket, 2 owned without voice, 3 with
		/// voice. A story with no sale and no gacha is free.
		/// </summary>
		private static int Possession(string storyId)
		{
			int own;
			if (s_data.user.own.TryGetValue(storyId, out own)) return own;
			return s_data.sale.ContainsKey(storyId) || InGacha(storyId) ? 0 : 3;
		}

		/// <summary>
		/// What the user can still buy: not owned or read with a ticket, the voiced and unvoiced
		/// editions and the ticket; owned without voice, the voice for the difference; owned with
		/// voice, nothing.
		/// </summary>
		private static List<JsonObject> SaleList(string storyId)
		{
			List<JsonObject> list = new List<JsonObject>();
			Sale sale;
			if (!s_data.sale.TryGetValue(storyId, out sale)) return list;
			int own = Possession(storyId);
			if (own == 2 && sale.voice > 0)
			{
				list.Add(SaleEntry(1, sale.voice - sale.novoice, sale.voice - sale.novoice, string.Empty));
			}
			else if (own < 2)
			{
				if (sale.voice > 0) list.Add(SaleEntry(1, sale.voice, sale.listvoice, sale.label));
				list.Add(SaleEntry(2, sale.novoice, sale.listnovoice, sale.label));
				if (sale.ticket) list.Add(SaleEntry(4, 0, 0, string.Empty));
			}
			return list;
		}

		private static JsonObject SaleEntry(int saletype, int price, int listprice, string label)
		{
			return new JsonObject { ["saletype"] = saletype, ["price"] = price, ["listprice"] = listprice, ["label"] = price < listprice ? label : string.Empty };
		}

		private static JsonNode StoryPrice()
		{
			JsonObject info = new JsonObject();
			foreach (string id in StoryIds())
			{
				info[id] = new JsonObject { ["possessiontype"] = Possession(id), ["list"] = new JsonArray(SaleList(id).ToArray()) };
			}
			return new JsonObject { ["storyinfo"] = info };
		}

		/// <summary>
		/// Buys a sale of the story's current list: G for the editions, a story ticket for 4 (a story
		/// already read with a ticket goes on without a new one).
		/// </summary>
		private static JsonNode StoryBuy(string storyId, int saletype)
		{
			if (storyId == null || !StoryIds().Contains(storyId)) throw new Refused(1, "パラメータエラー", "ストーリーがありません。");
			JsonObject entry = SaleList(storyId).FirstOrDefault(e => (int)e["saletype"] == saletype);
			if (entry == null) throw new Refused(2, "購入エラー", "このストーリーはこの方法では購入できません。");
			User u = s_data.user;
			int price = (int)entry["price"];
			if (saletype == 4)
			{
				if (Possession(storyId) == 0)
				{
					if (u.tryalcnt <= 0) throw new Refused(3, "残高不足", "物語券がありません。");
					u.tryalcnt--;
				}
				u.own[storyId] = 1;
			}
			else
			{
				if (u.silver < price) throw new Refused(3, "残高不足", "Ｇが足りません。");
				u.silver -= price;
				u.own[storyId] = saletype == 1 ? 3 : 2;
				u.bought++;
			}
			JsonObject next = SaleList(storyId).FirstOrDefault();
			List<int> missions = CompleteMissions();
			return new JsonObject
			{
				["silver"] = u.silver,
				["point"] = u.point,
				["tryalcnt"] = u.tryalcnt,
				["possessiontype"] = u.own[storyId],
				["selltype"] = next == null ? -1 : (int)next["saletype"],
				["price"] = next == null ? -1 : (int)next["price"],
				["listprice"] = next == null ? -1 : (int)next["listprice"],
				["label"] = next == null ? string.Empty : (string)next["label"],
				["missionIDList"] = new JsonArray(missions.Select(m => (JsonNode)m).ToArray()),
			};
		}

		/// <summary>
		/// Marks the missions whose purchase count is reached and gives their rewards.
		/// </summary>
		private static List<int> CompleteMissions()
		{
			List<int> done = new List<int>();
			foreach (KeyValuePair<string, Mission> m in s_data.mission)
			{
				int id = int.Parse(m.Key);
				if (s_data.user.missions.Contains(id) || s_data.user.bought < m.Value.buy) continue;
				s_data.user.missions.Add(id);
				s_data.user.point += m.Value.point;
				s_data.user.tryalcnt += m.Value.tryalcnt;
				done.Add(id);
			}
			return done;
		}

		/// <summary>
		/// Registers an address (null or empty removes the registered one). Refuses characters
		/// that the confirmation mail's URL cannot carry and addresses not of the form a@b.c.
		/// </summary>
		private static JsonNode SetAddress(string address, int magflg)
		{
			User u = s_data.user;
			if (magflg != 0 && magflg != 1) throw new Refused(1, "パラメータエラー", "リクエストが正しくありません。");
			if (string.IsNullOrEmpty(address))
			{
				if (string.IsNullOrEmpty(u.mailaddress)) throw new Refused(2, "未登録", "メールアドレスは登録されていません。");
				u.mailaddress = string.Empty;
				u.magflg = 0;
				return new JsonObject();
			}
			const string SYMBOLS = ".!#$%&'*+/=?^_`{|}~@-";
			if (address.Any(c => c > 0x7f || !(char.IsLetterOrDigit(c) || SYMBOLS.IndexOf(c) >= 0)))
			{
				throw new Refused(2, "無効なURL", "メールアドレスに使えない文字が含まれています。");
			}
			string[] parts = address.Split('@');
			if (address.Length > 254 || parts.Length != 2 || parts[0].Length == 0 || parts[0].Length > 64
				|| !parts[1].Contains('.') || parts[1].Split('.').Any(p => p.Length == 0))
			{
				throw new Refused(2, "形式エラー", "メールアドレスの形式が正しくありません。");
			}
			u.mailaddress = address;
			u.magflg = magflg;
			return new JsonObject();
		}

		private static JsonObject GachaInfoOf(string id)
		{
			Gacha g = s_data.gacha[id];
			int owned = g.collectlist.Count(c => Possession(c.storyid) != 0);
			JsonArray list = new JsonArray();
			foreach (GachaSale s in g.list)
			{
				// a complete collection is sold out
				list.Add(new JsonObject { ["saletype"] = s.saletype, ["price"] = s.price, ["cnt"] = s.cnt, ["enabled"] = owned < g.collectlist.Count ? 1 : 0, ["onsale"] = s.onsale });
			}
			JsonArray collect = new JsonArray();
			foreach (Chapter c in g.collectlist)
			{
				collect.Add(new JsonObject { ["storyid"] = c.storyid, ["title"] = c.title, ["label"] = c.label, ["possst"] = Possession(c.storyid) != 0 ? 2 : 0 });
			}
			return new JsonObject { ["id"] = id, ["posscnt"] = owned, ["list"] = list, ["collectlist"] = collect };
		}

		private static JsonNode GachaInfo()
		{
			JsonObject info = new JsonObject();
			foreach (string id in s_data.gacha.Keys) info[id] = GachaInfoOf(id);
			return new JsonObject { ["gachainfo"] = info };
		}

		/// <summary>
		/// Takes the sale's cost (0 free once a day, 1 tickets, 5 and 6 points, others G) and draws:
		/// 3 draws cnt chapters among those not owned, 4 gives every chapter not owned, the others
		/// draw cnt chapters among all (an owned one comes again as a point item).
		/// </summary>
		private static JsonNode GachaBuy(string gachaId, int saletype)
		{
			Gacha g;
			if (gachaId == null || !s_data.gacha.TryGetValue(gachaId, out g)) throw new Refused(1, "パラメータエラー", "ガシャがありません。");
			JsonObject sale = GachaInfoOf(gachaId)["list"].AsArray().Select(n => n.AsObject()).FirstOrDefault(s => (int)s["saletype"] == saletype);
			if (sale == null) throw new Refused(1, "パラメータエラー", "このガシャにその買い方はありません。");
			if ((int)sale["enabled"] == 0 || (int)sale["onsale"] == 0) throw new Refused(2, "販売終了", "売り切れです。");
			User u = s_data.user;
			int price = (int)sale["price"];
			// the day turns at 04:00, as the game counts it
			string today = DateTime.Now.AddHours(-4).ToString("yyyyMMdd");
			switch (saletype)
			{
				case 0:
					if (u.freedate == today) throw new Refused(3, "購入エラー", "1日1回しか購入できません。");
					u.freedate = today;
					break;
				case 1:
					if (u.ticket < price) throw new Refused(3, "残高不足", "無料券がありません。");
					u.ticket -= price;
					break;
				case 5:
				case 6:
					if (u.point < price) throw new Refused(3, "残高不足", "ポイントが足りません。");
					u.point -= price;
					break;
				default:
					if (u.silver < price) throw new Refused(3, "残高不足", "Ｇが足りません。");
					u.silver -= price;
					break;
			}
			List<string> pool = g.collectlist.Select(c => c.storyid).ToList();
			List<string> fresh = pool.Where(id => Possession(id) == 0).ToList();
			List<string> drawn = new List<string>();
			if (saletype == 4)
			{
				drawn.AddRange(fresh);
			}
			else
			{
				for (int i = 0; i < (int)sale["cnt"]; i++)
				{
					List<string> from = saletype == 3 ? fresh.Except(drawn).ToList() : pool;
					if (from.Count == 0) break;
					drawn.Add(from[s_random.Next(from.Count)]);
				}
			}
			JsonArray items = new JsonArray();
			foreach (string id in drawn)
			{
				bool isNew = Possession(id) == 0;
				if (isNew) u.own[id] = 3;
				else u.point += g.duplicatepoint;
				items.Add(new JsonObject { ["itemtype"] = isNew ? 0 : 7, ["itemid"] = id });
			}
			return new JsonObject
			{
				["item"] = items,
				["money"] = new JsonObject { ["silver"] = u.silver, ["point"] = u.point, ["ticket"] = u.ticket },
			};
		}

		/// <summary>
		/// The files of a story that the user may read: its scripts, and its voice files only when
		/// owned with voice.
		/// </summary>
		private static JsonNode StoryFile(string storyId)
		{
			StoryFiles files;
			if (storyId == null || !s_data.file.TryGetValue(storyId, out files)) throw new Refused(1, "パラメータエラー", "ストーリーがありません。");
			int own = Possession(storyId);
			if (own == 0) throw new Refused(2, "未購入", "購入していないストーリーです。");
			JsonArray list = new JsonArray();
			foreach (KeyValuePair<string, string> f in files.script)
			{
				list.Add(new JsonObject { ["path"] = f.Key, ["data"] = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(f.Value)) });
			}
			if (own == 3)
			{
				byte[] voice = File.ReadAllBytes(Path.Combine(DataDir(), "voice.wav"));
				foreach (string path in files.voice)
				{
					list.Add(new JsonObject { ["path"] = path, ["data"] = Convert.ToBase64String(voice) });
				}
			}
			return new JsonObject { ["file"] = list };
		}

		private class Refused : Exception
		{
			public readonly int Code;
			public readonly string Error;

			public Refused(int code, string error, string message) : base(message)
			{
				Code = code;
				Error = error;
			}
		}

		// The data file's model. Master story and banner entries pass to the game as they are.
		private class Data
		{
			public JsonNode story;
			public JsonNode banner;
			public Dictionary<string, Sale> sale;
			public Dictionary<string, Gacha> gacha;
			public Dictionary<string, Mission> mission;
			public List<Product> product;
			public User user;
			public Dictionary<string, StoryFiles> file;
		}

		private class Sale
		{
			public int voice;
			public int novoice;
			public int listvoice;
			public int listnovoice;
			public string label;
			public bool ticket;
		}

		private class Gacha
		{
			public string name;
			public int seq;
			public string imagepass;
			public int duplicatepoint;
			public List<GachaSale> list;
			public List<Chapter> collectlist;
		}

		private class GachaSale
		{
			public int saletype;
			public int price;
			public int cnt;
			public int onsale;
		}

		private class Chapter
		{
			public string storyid;
			public string title;
			public int label;
		}

		private class Mission
		{
			public string title;
			public string reward;
			public int buy;
			public int point;
			public int tryalcnt;
		}

		private class Product
		{
			public string productid;
			public int price;
		}

		private class User
		{
			public int silver;
			public int point;
			public int ticket;
			public int tryalcnt;
			public int tutorialflg;
			public string mailaddress;
			public int magflg;
			public Dictionary<string, int> own;
			public int bought;
			public List<int> missions;
			public string freedate;
		}

		private class StoryFiles
		{
			public Dictionary<string, string> script;
			public List<string> voice;
		}
	}
}
