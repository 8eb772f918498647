using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace NARenderer
{
	/// <summary>
	/// The game server's client. A caller sets its request with Command on the matching interface,
	/// sends it with Access, polls IsDone, then reads ErrorCode (0 success, -1 server not reached,
	/// otherwise the server's refusal with Error / ErrorMsg) and the interface's answer.
	/// </summary>
	public class DataBase
	{
		public enum Type
		{
			Master,
			User,
			StroyPrice,
			StoryBuy,
			GetAddress,
			SetAddress,
			Product,
			GachaInfo,
			GachaBuy,
			StoryFile,
		}

		private static DataBase m_inst = null;
		private bool m_done = true;
		private int m_errorCode = 0;
		private string m_error = string.Empty;
		private string m_errorMsg = string.Empty;

		private MasterInterface m_master = new MasterInterface();
		private UserInterface m_user = new UserInterface();
		private StoryInfoInterface m_storyInfo = new StoryInfoInterface();
		private StoryBuyInterface m_storyBuy = new StoryBuyInterface();
		private GetAddressInterface m_getAddress = new GetAddressInterface();
		private SetAddressInterface m_setAddress = new SetAddressInterface();
		private ProductInterface m_product = new ProductInterface();
		private GachaInfoInterface m_gachaInfo = new GachaInfoInterface();
		private GachaBuyInterface m_gachaBuy = new GachaBuyInterface();
		private StoryFileInterface m_storyFile = new StoryFileInterface();

		public static DataBase Inst()
		{
			if (m_inst == null) m_inst = new DataBase();
			return m_inst;
		}

		public MasterInterface Master() { return m_master; }
		public UserInterface User() { return m_user; }
		public StoryInfoInterface StoryInfo() { return m_storyInfo; }
		public StoryBuyInterface StoryBuy() { return m_storyBuy; }
		public GetAddressInterface GetAddress() { return m_getAddress; }
		public SetAddressInterface SetAddress() { return m_setAddress; }
		public ProductInterface Product() { return m_product; }
		public GachaInfoInterface GachaInfo() { return m_gachaInfo; }
		public GachaBuyInterface GachaBuy() { return m_gachaBuy; }
		public StoryFileInterface StoryFile() { return m_storyFile; }

		/// <summary>
		/// Sends the request of type to the game server. wait is what the callers pass when they
		/// hold their next step until the answer; requests are answered in order either way.
		/// </summary>
		public void Access(Type type, bool wait = false)
		{
			DataInterface data = GetInterface(type);
			m_done = false;
			m_errorCode = 0;
			m_error = string.Empty;
			m_errorMsg = string.Empty;
			JsonNode res;
			try
			{
				JsonObject req = data.Request();
				req["cmd"] = type.ToString();
				res = JsonNode.Parse(GameServer.Server.Request(req.ToJsonString()));
			}
			catch (Exception e)
			{
				NADebug.Log("DataBase " + type + ": " + e.Message);
				m_errorCode = -1;
				m_error = "通信エラー";
				m_errorMsg = TEXTDefine.DB_ERROR_CONNECT;
				m_done = true;
				return;
			}
			m_errorCode = (int)res["result"];
			if (m_errorCode == 0)
			{
				data.Receive(res["data"]);
			}
			else
			{
				m_error = (string)res["error"];
				m_errorMsg = (string)res["errormsg"];
			}
			m_done = true;
		}

		public bool IsDone() { return m_done; }
		public int ErrorCode() { return m_errorCode; }
		public string Error() { return m_error; }
		public string ErrorMsg() { return m_errorMsg; }

		private DataInterface GetInterface(Type type)
		{
			switch (type)
			{
				case Type.Master: return m_master;
				case Type.User: return m_user;
				case Type.StroyPrice: return m_storyInfo;
				case Type.StoryBuy: return m_storyBuy;
				case Type.GetAddress: return m_getAddress;
				case Type.SetAddress: return m_setAddress;
				case Type.Product: return m_product;
				case Type.GachaInfo: return m_gachaInfo;
				case Type.GachaBuy: return m_gachaBuy;
				default: return m_storyFile;
			}
		}
	}

	/// <summary>
	/// One command of the game server: the request it sends and the answer it keeps.
	/// </summary>
	public abstract class DataInterface
	{
		private static readonly JsonSerializerOptions OPTIONS = new JsonSerializerOptions { IncludeFields = true };
		protected JsonObject m_request = new JsonObject();

		public JsonObject Request() { return (JsonObject)m_request.DeepClone(); }
		public abstract void Receive(JsonNode data);

		protected static T Read<T>(JsonNode node)
		{
			return node == null ? default(T) : node.Deserialize<T>(OPTIONS);
		}
	}

	/// <summary>
	/// Master data: stories by type, banners, gachas, missions.
	/// </summary>
	public class MasterInterface : DataInterface
	{
		private List<StoryMst> m_story = new List<StoryMst>();
		private List<BannerMst> m_banner = new List<BannerMst>();
		private Dictionary<string, GachaMst> m_gacha = new Dictionary<string, GachaMst>();
		private Dictionary<int, MissionMst> m_mission = new Dictionary<int, MissionMst>();

		public List<StoryMst> Story() { return m_story; }
		public List<BannerMst> Banner() { return m_banner; }
		public Dictionary<string, GachaMst> Gacha() { return m_gacha; }
		public Dictionary<int, MissionMst> Mission() { return m_mission; }

		public override void Receive(JsonNode data)
		{
			m_story = Read<List<StoryMst>>(data["story"]);
			m_banner = Read<List<BannerMst>>(data["banner"]);
			m_gacha = Read<Dictionary<string, GachaMst>>(data["gacha"]);
			m_mission = Read<Dictionary<int, MissionMst>>(data["mission"]);
		}
	}

	/// <summary>
	/// The user's data, kept here as the game's cache of it.
	/// </summary>
	public class UserInterface : DataInterface
	{
		private UserInfo m_user = new UserInfo();

		public UserInfo User() { return m_user; }

		public override void Receive(JsonNode data)
		{
			m_user = Read<UserInfo>(data["user"]);
		}
	}

	/// <summary>
	/// Ownership and prices of every story (the command the callers name StroyPrice).
	/// </summary>
	public class StoryInfoInterface : DataInterface
	{
		private Dictionary<string, StoryInfo> m_info = new Dictionary<string, StoryInfo>();

		public void Command(int no)
		{
			m_request = new JsonObject { ["no"] = no };
		}

		public Dictionary<string, StoryInfo> StoryInfo() { return m_info; }

		/// <summary>
		/// Null when the server did not return the story.
		/// </summary>
		public StoryInfo StoryInfo(string id)
		{
			StoryInfo info;
			return m_info.TryGetValue(id, out info) ? info : null;
		}

		public override void Receive(JsonNode data)
		{
			m_info = Read<Dictionary<string, StoryInfo>>(data["storyinfo"]);
		}
	}

	/// <summary>
	/// Buying a story with G or a story ticket.
	/// </summary>
	public class StoryBuyInterface : DataInterface
	{
		/// <summary>
		/// The new balance and ownership (-1 unchanged), the story's next sale (selltype / price
		/// -1 when none) and the missions that the purchase completed.
		/// </summary>
		public class StoryBuyReturnValue
		{
			public int silver;
			public int possessiontype;
			public int selltype;
			public int price;
			public int listprice;
			public string label;
			public List<int> missionIDList;
		}

		private StoryBuyReturnValue m_param = null;

		public void Command(string storyID, int saletype)
		{
			m_request = new JsonObject { ["storyid"] = storyID, ["saletype"] = saletype };
		}

		public StoryBuyReturnValue Param() { return m_param; }

		public void Release() { m_param = null; }

		/// <summary>
		/// Keeps the answer; the cached user takes the new ticket and point balances (the caller
		/// takes silver from Param).
		/// </summary>
		public override void Receive(JsonNode data)
		{
			m_param = Read<StoryBuyReturnValue>(data);
			UserInfo user = DataBase.Inst().User().User();
			user.tryalcnt = (int)data["tryalcnt"];
			user.point = (int)data["point"];
		}
	}

	/// <summary>
	/// The mail address and newsletter flag that the server keeps.
	/// </summary>
	public class GetAddressInterface : DataInterface
	{
		private string m_address = string.Empty;
		private int m_magflg = 0;

		public void Command(int no)
		{
			m_request = new JsonObject { ["no"] = no };
		}

		public string GetAddress() { return m_address; }
		public int GetMagFlg() { return m_magflg; }

		public override void Receive(JsonNode data)
		{
			m_address = (string)data["mailaddress"];
			m_magflg = (int)data["magflg"];
		}
	}

	/// <summary>
	/// Registers an address (null removes it) with the newsletter flag.
	/// </summary>
	public class SetAddressInterface : DataInterface
	{
		public void Command(string address, int magflg)
		{
			m_request = new JsonObject { ["mailaddress"] = address, ["magflg"] = magflg };
		}

		public override void Receive(JsonNode data) { }
	}

	/// <summary>
	/// The G products of the app store: ids and prices in the same order.
	/// </summary>
	public class ProductInterface : DataInterface
	{
		private List<ProductMst> m_product = new List<ProductMst>();

		public void Command(int no)
		{
			m_request = new JsonObject { ["no"] = no };
		}

		public List<string> DataList()
		{
			return m_product.ConvertAll(p => p.productid);
		}

		public List<int> PriceList()
		{
			return m_product.ConvertAll(p => p.price);
		}

		public void Release() { m_product.Clear(); }

		public override void Receive(JsonNode data)
		{
			m_product = Read<List<ProductMst>>(data["product"]);
		}
	}

	/// <summary>
	/// The user's gachas keyed by gacha id, in page order.
	/// </summary>
	public class GachaInfoInterface : DataInterface
	{
		private Dictionary<string, GachaInfo> m_info = new Dictionary<string, GachaInfo>();

		public Dictionary<string, GachaInfo> GachaInfo() { return m_info; }

		public override void Receive(JsonNode data)
		{
			m_info = Read<Dictionary<string, GachaInfo>>(data["gachainfo"]);
		}
	}

	/// <summary>
	/// One draw of a gacha sale: the items drawn and the balances after it.
	/// </summary>
	public class GachaBuyInterface : DataInterface
	{
		private List<GachaItem> m_item = new List<GachaItem>();
		private GachaMoney m_money = new GachaMoney();

		public void Command(string gachaID, int saletype)
		{
			m_request = new JsonObject { ["gachaid"] = gachaID, ["saletype"] = saletype };
		}

		public List<GachaItem> Item() { return m_item; }
		public GachaMoney Money() { return m_money; }

		public override void Receive(JsonNode data)
		{
			m_item = Read<List<GachaItem>>(data["item"]);
			m_money = Read<GachaMoney>(data["money"]);
		}
	}

	/// <summary>
	/// The script (and, when owned with voice, voice) files of a story that its download installs.
	/// </summary>
	public class StoryFileInterface : DataInterface
	{
		private List<StoryFileData> m_files = new List<StoryFileData>();

		public void Command(string storyID)
		{
			m_request = new JsonObject { ["storyid"] = storyID };
		}

		public List<StoryFileData> Files() { return m_files; }

		public override void Receive(JsonNode data)
		{
			m_files = Read<List<StoryFileData>>(data["file"]);
		}
	}
}
