/*
 * Holds shared lookup tables, enums and constants: script name parts, item, story and sale
 * categories, texture paths, banner names, prices and text sizes. Arrays and enums are read by
 * position, so inserting an entry shifts every later index. PRICE_LIST has five prices in the same
 * order as the five labels of TEXTDefine.MONEY_STR, so the two change together.
 */
using UnityEngine;

public static class COMMDefine {
	// スクリプト定義
	// 【キャラ種別】
	public static string[] ScriptChara = { "GRP",
        "YMT" ,
		"NRKZAO",
        "YUFKNG",
		"STK"
	};
	/// <summary>
	/// Read by index; "MIN" sits at two neighbouring positions, so both indexes give the same name.
	/// </summary>
	public static string[] ScriptKind = { "PRL",
        "HON",
        "EPL",

        "DUMMY1",       //ダミー簡単説明1
        "DUMMY2",       //ダミー簡単説明2

        "MIN",          //ミニコレ
        "MIN",          //ミニコレ

		"BAN00",
		"BAN01",
		"BAN02",
		"BAN03",
		"BAN04",
		"BAN05",
		"BAN06",
		"BAN07",
		"BAN08",
		"BAN09",
		"BAN10"


	};

    /// <summary>
    /// Indexed by position: entries 0 and 2 are empty strings, while 1 and 3 hold two-digit folder
    /// names.
    /// </summary>
    public static string[] ScriptVoiceFolder = { string.Empty, 
        "01",
        string.Empty,
        "02"
    };

    // 【場面切り替えエフェクトfileid】
    public static string[] ScriptType = {"A",
		"B",
		"C",
		"D",
		"E"
	};    

	/// <summary>
	/// Num ends this and the other Num-terminated enums here and equals the number of members
	/// before it (8 here), so it fits as an array size or loop bound.
	/// </summary>
	public enum ItemType
	{
		Story,		// ストーリー
		Still,		// スチル
		Miteru,		// メイキング
		AnimeFilm,	// アニメーション
		Voice,		// 音声
		CD,			// CD
		Movie,		// ムービー
		UserPoint,	// Story点
		Num
	}

	public enum StoryType
	{
		Prologue,	// プロローグ
		MainVolume,	// 本編
		Epilogue,	// エピローグ
		Sequel,		// 続編
		Extra,		// 番外編
		Mini,		// ミニ
		Sample,		// サンプル
		Num
	}

	/// <summary>
	/// The voice members run in another order than in StorySaleType (VoiceOn is 3 here but 1
	/// there), so a plain cast between the two enums changes the meaning.
	/// </summary>
	public enum StoryPurchase
	{
		None,		// 購入せず
		TicketOn,
		VoiceOff,
		VoiceOn,
	}

	public enum StorySaleType{
		Free,		// 無料
		VoiceOn,	// 有料ボイス有り
		VoiceOff,	// 有料ボイス無し
		Update,		// バージョンアップした場合に再DLを促す用
	}

	public enum ItemIDType{
		Ticket,		// チケット
		Point,		// ポイント
		Num,
	}

	/// <summary>
	/// Dummy07 to Dummy10 fill values 7 to 10, which puts Mini200 at 11, Mini500 at 12 and Mini4000
	/// at 13; removing them renumbers those three.
	/// </summary>
	public enum GachaSaleType{
		Free,		// 無料
		Ticket,		// チケット
		OneTime,
		TenTime,
		ThirtyFiveTime,
		PointOneTime,
		PointTenTime,
		Dummy07,
		Dummy08,
		Dummy09,
		Dummy10,
		Mini200,
		Mini500,
		Mini4000,
		Num
	}
	public enum SetViewType
	{
		MenuTop,
		Dialog,
		Information,
		Gatya,
		Num,
	}

	public static readonly string[] TEX_PATH_LIST = {
			"Texture/common/texture_common_01",          
			"Texture/unique/texture_unique_01",          
			"Texture/unique/texture_unique_02",          
			"Texture/unique/texture_unique_03",
			"Texture/unique/texture_unique_04",
			"Texture/menu/bg_menu",
			"Texture/banner/banner_menu",
			"Texture/dialog/texture_login_item",         
		};						

	/// <summary>
	/// Same order as the first seven BannerType members; BannerType goes on with Gacha11 to Gacha14
	/// (7 to 10), which have no entry here, so indexing this array with them is out of range.
	/// </summary>
	public static readonly string[] BANNER_LIST = {	"menu",   
		"info01",
		"info02",
		"gacha01",	
		"gacha02",   
		"gacha03",  
		"gacha04",     
	};

	public enum BannerType{
		Menu,
		Info01,
		Info02,
		Gacha01,
		Gacha02,
		Gacha03,
		Gacha04,
		Gacha11,
		Gacha12,
		Gacha13,
		Gacha14,
	};

	public static readonly int[] PRICE_LIST = {200, 500, 1000, 1700, 5400};

	public const string SECRET_KEY = "YOUR_SECRET_KEY";

	public const float DIALOG_TITLE_SIZE = 15.0f;
	
	public const float LOGIN_MAIN_SIZE = 13.0f;
	public const float LOGIN_SUB_SIZE = 10.0f;

	public const float REWARD_MAIN_SIZE = 13.0f;
	public const float REWARD_SUB_SIZE = 13.0f;

	public const float INFO_DETAIL_SIZE = 13.0f;

	public const float BUY_SILVER = 12.0f;

	public const float SCENE_TITLE = 18.0f;

	public const float NAME_SETTING = 14.0f;
	public const float UID_SETTING = 14.0f;
	public const float HOW_UID = 10.5f;

	public const float STORY_EXP_MAIN = 9.6f;
	public const float STORY_EXP_SUB  = 9.6f;
	/// <summary>
	/// The mini sample number is an int while its story id is a string, so each one is compared
	/// with values of its own type.
	/// </summary>
	public const int STORY_MINI_SAMPLE_NO  = 0;
	public const string STORY_MINI_SAMPLE_NAME = "sample";
	public const string STORY_MINI_SAMPLE_STORYID = "9";
}
