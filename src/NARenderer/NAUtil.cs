using System;
using System.Collections.Generic;

namespace NARenderer
{
	/// <summary>The step a scene or dialog runs each frame.</summary>
	public delegate void CommonFunc();

	/// <summary>Script names and text checks.</summary>
	public static class NAUtil
	{
		/// <summary>True when bytes hold a control character (not printable); such text is refused.</summary>
		public static bool Is_PrintStr(byte[] bytes)
		{
			foreach (byte b in bytes)
			{
				if (b < 0x20 || b == 0x7f) return true;
			}
			return false;
		}

		/// <summary>Index of the COMMDefine.ScriptChara entry that starts with name ("NRK" gives 2); -1 if none.</summary>
		public static int GetScriptCharaID(string name)
		{
			return Array.FindIndex(COMMDefine.ScriptChara, c => c.StartsWith(name, StringComparison.Ordinal));
		}

		/// <summary>Index of kind in COMMDefine.ScriptKind ("HON" gives 1); -1 if none.</summary>
		public static int GetScriptKindID(string kind) { return Array.IndexOf(COMMDefine.ScriptKind, kind); }

		public static string GetScriptCharaName(int id) { return COMMDefine.ScriptChara[id]; }
	}

	/// <summary>Helpers shared by the screens.</summary>
	public static class UIUtil
	{
		/// <summary>Greyed button looks, beside NAButton.emButtonType.</summary>
		public enum ButtonType { BUY = NAButton.emButtonType.NG + 1, MESSSAGE }

		private static Dictionary<int, List<string>> s_items = new Dictionary<int, List<string>>();

		/// <summary>Draws "page/pages" with the page counted from 1.</summary>
		public static void SetPageText(NATextMesh text, int page, int pageNum)
		{
			text.Draw((page + 1).ToString() + "/" + pageNum.ToString());
		}

		/// <summary>Keeps the registered mail address and newsletter flag in the cached user.</summary>
		public static void UpdateSetAddressCache(string address, int magflg)
		{
			UserInfo user = DataBase.Inst().User().User();
			user.mailaddress = address;
			user.magflg = magflg;
		}

		/// <summary>Notes an item that the user got (COMMDefine.ItemType itemtype) in the cached user items.</summary>
		public static void UpdateUserItemCache(int itemtype, string itemid)
		{
			if (!s_items.ContainsKey(itemtype)) s_items[itemtype] = new List<string>();
			if (!s_items[itemtype].Contains(itemid)) s_items[itemtype].Add(itemid);
		}
	}
}
