using System;
using System.Collections.Generic;

namespace NARenderer
{
	/// <summary>
	/// Master entry of one story type; storyList holds its stories keyed by story id.
	/// </summary>
	public class StoryMst
	{
		public int storytype;
		public Dictionary<string, StoryList> storyList;
	}

	/// <summary>
	/// One story of the master: seq is its place on the select screen, scriptfile is character
	/// code + kind code (e.g. "NRKZAOHON"), label 3 marks a second half.
	/// </summary>
	public class StoryList
	{
		public string id;
		public int seq;
		public string title;
		public string text;
		public string caption;
		public string icon;
		public string image;
		public string scriptfile;
		public int label;
		public int newflg;
	}

	/// <summary>
	/// The user's ownership of one story (COMMDefine.StoryPurchase) and what can still be bought.
	/// </summary>
	public class StoryInfo
	{
		public int possessiontype;
		public List<SaleTypeList> list;
	}

	/// <summary>
	/// One way to buy a story: saletype (StorySaleType, 4 for a story ticket), price now and list price.
	/// </summary>
	public class SaleTypeList
	{
		public int saletype;
		public int price;
		public int listprice;
		public string label;
	}

	/// <summary>
	/// The user's balances (silver is G) and settings.
	/// </summary>
	public class UserInfo
	{
		public int silver;
		public int point;
		public int ticket;
		public int tryalcnt;
		public int tutorialflg;
		public string mailaddress;
		public int magflg;
	}

	/// <summary>
	/// A banner: no 3 marks a gacha banner whose id is the gacha's id; extraprm names the gacha a
	/// transition opens.
	/// </summary>
	public class BannerMst
	{
		public string id;
		public int no;
		public string imagepass;
		public int transitionno;
		public string extraprm;
	}

	/// <summary>
	/// Master entry of one gacha (mini collection).
	/// </summary>
	public class GachaMst
	{
		public string name;
		public int seq;
		public int allcnt;
		public string imagepass;
	}

	/// <summary>
	/// The user's view of one gacha: its sale list, its chapters and how many the user owns.
	/// </summary>
	public class GachaInfo
	{
		public string id;
		public int posscnt;
		public List<GachaList> list;
		public List<Collectlist> collectlist;
	}

	/// <summary>
	/// One sale of a gacha: saletype (COMMDefine.GachaSaleType), price, number of draws.
	/// </summary>
	public class GachaList
	{
		public int saletype;
		public int price;
		public int cnt;
		public int enabled;
		public int onsale;
	}

	/// <summary>
	/// One chapter of a gacha collection; possst 0 while the user does not own it.
	/// </summary>
	public class Collectlist
	{
		public string storyid;
		public string title;
		public byte possst;
		public int label;
	}

	/// <summary>
	/// One drawn item: itemtype 0 is a story (itemid its story id).
	/// </summary>
	public class GachaItem
	{
		public int itemtype;
		public string itemid;
	}

	/// <summary>
	/// The user's balances after a draw.
	/// </summary>
	public class GachaMoney
	{
		public int silver;
		public int point;
		public int ticket;
	}

	/// <summary>
	/// A G product of the app store and its price (the G it gives).
	/// </summary>
	public class ProductMst
	{
		public string productid;
		public int price;
	}

	/// <summary>
	/// A mission and the reward its completion gives.
	/// </summary>
	public class MissionMst
	{
		public string title;
		public string reward;
	}

	/// <summary>
	/// A file that a story download installs, path relative to the persistent data folder.
	/// </summary>
	public class StoryFileData
	{
		public string path;
		public byte[] data;
	}
}
