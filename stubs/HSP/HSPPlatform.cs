// Stands in for the platform SDK: the in-process platform that the SDK calls answer from (members,
// profiles, rankings, products, promotions, social ids, friends and coin ledgers), seeded from
// hsp-settings.json beside the assembly (the HSP_SETTINGS environment variable names another file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>
/// The settings file: the game, the client configuration, this device's accounts and the seed data.
/// </summary>
internal class HSPSettings {
	public string SdkVersion, NativeVersion, GameId, GameVersion;
	public int GameNo;
	public string LogLevel, LaunchingZone, LaunchingAddress, MarketCode;
	public bool Maintenance;
	public string TermsText, AgeText, CoinCurrency;
	/// <summary>Web pages by name: the service property pages, the support views, Joga, promotion list.</summary>
	public Dictionary<string, string> WebUrls = new Dictionary<string, string>();
	/// <summary>This device's account id for each login or mapping type (enum names as keys).</summary>
	public Dictionary<string, string> Accounts = new Dictionary<string, string>();
	public List<HSPMember> Members = new List<HSPMember>();
	public int RepresentingFactor;
	public List<HSPRankingData> Rankings = new List<HSPRankingData>();
	public List<HSPProductData> Products = new List<HSPProductData>();
	public List<HSPPromotionData> Promotions = new List<HSPPromotionData>();
	public List<string[]> AddressBook = new List<string[]>();
}

internal class HSPMember {
	public long No;
	public string Nickname = string.Empty, TodayWords = string.Empty, IdpId, LastLogin = string.Empty;
	public string ImageUrl = string.Empty, ThumbnailUrl = string.Empty, Ticket = string.Empty;
	public int Age;
	public HSPDetailedProfile.HSPGender Gender;
	/// <summary>Login / mapping account ids that sign this member in.</summary>
	public List<string> Accounts = new List<string>();
	/// <summary>Friend member numbers by social service ("facebook", "googleplus").</summary>
	public Dictionary<string, List<long>> Friends = new Dictionary<string, List<long>>();
	public Dictionary<string, long> CustomData = new Dictionary<string, long>();
}

internal class HSPRankingData {
	public int Factor;
	public string Name, Unit;
	public Dictionary<long, double> Scores = new Dictionary<long, double>();
	public Dictionary<long, double> Previous = new Dictionary<long, double>();
}

internal class HSPProductData {
	public string Id, Name, Info, Description, Currency, GoogleType, ValidStart, ValidEnd;
	public double Price;
	public List<HSPPaymentItemInfo> Items = new List<HSPPaymentItemInfo>();
}

internal class HSPPromotionData {
	public HSPCGP.HSPShapeType Shape;
	public int Type, RewardValue;
	public long Id;
	public string BannerLand, BannerPort, TypeCode, ButtonUrl, EventUrl, BubbleText, RewardCode;
}

/// <summary>One coin ledger transaction: a charge into balance 1, or a use drawn from the four balances in order.</summary>
internal class HSPCoinEntry {
	public long MemberNo, PayAmt, PaySeq, CoinBal;
	public string TrType = "CHARGE", CoinType, PgId = string.Empty, CpId = string.Empty, ItemId = string.Empty;
	public string Title = string.Empty, Memo = string.Empty, MgrId = string.Empty, Location = string.Empty, Date;
	public long[] Amt = new long[4], Bal = new long[4];
}

/// <summary>
/// The platform's state. Seed() reloads it from the settings; the paid switch is set only by tests.
/// </summary>
internal static class HSPPlatform {
	public static HSPSettings S;
	public static Dictionary<long, HSPMember> Members;
	public static long Current;
	public static bool LoggedIn;
	public static HSPCore.HSPLoginType LoginType;
	/// <summary>The account type and login type of the last sign-in, which a plain login signs in with again.</summary>
	public static string LastAccountType;
	public static HSPCore.HSPLoginType LastLoginType;
	public static List<HSPItemDelivery.HSPItemInfo> Deliveries;
	public static HashSet<string> Completed;
	public static List<HSPCoinEntry> Ledger;
	public static bool Paid;
	public static long Sequence;
	public static long NextMemberNo;

	static HSPPlatform() {
		Seed();
	}

	public static void Seed() {
		string path = Environment.GetEnvironmentVariable("HSP_SETTINGS");
		if (string.IsNullOrEmpty(path)) {
			path = Path.Combine(AppContext.BaseDirectory, "hsp-settings.json");
		}
		JsonSerializerOptions options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, IncludeFields = true, ReadCommentHandling = JsonCommentHandling.Skip };
		options.Converters.Add(new JsonStringEnumConverter());
		S = JsonSerializer.Deserialize<HSPSettings>(File.ReadAllText(path), options);
		Members = S.Members.ToDictionary(m => m.No);
		NextMemberNo = Members.Keys.DefaultIfEmpty(0).Max() + 1;
		Current = 0;
		LoggedIn = false;
		LoginType = HSPCore.HSPLoginType.kHSPLoginType_None;
		LastAccountType = HSPCore.HSPMappingType.kHSPMappingType_Guest.ToString();
		LastLoginType = HSPCore.HSPLoginType.kHSPLoginType_Guest;
		Deliveries = new List<HSPItemDelivery.HSPItemInfo>();
		Completed = new HashSet<string>();
		Ledger = new List<HSPCoinEntry>();
		Sequence = 1000;
	}

	/// <summary>The signed-in member, null when nobody is signed in.</summary>
	public static HSPMember Me {
		get { return LoggedIn ? Members[Current] : null; }
	}

	public static HSPMember Find(long memberNo) {
		HSPMember member;
		return Members.TryGetValue(memberNo, out member) ? member : null;
	}

	public static HSPMember FindByAccount(string account) {
		return Members.Values.FirstOrDefault(m => m.Accounts.Contains(account));
	}

	/// <summary>Every friend of the member over all social services.</summary>
	public static HashSet<long> FriendsOf(HSPMember member) {
		return new HashSet<long>(member.Friends.Values.SelectMany(f => f));
	}

	/// <summary>Delivers an answer on the main thread at the start of the next frame.</summary>
	public static void Answer(Action answer) {
		ConsolePlayer.Post(answer);
	}

	/// <summary>True when a member is signed in; otherwise answers the not-logged-in error through fail.</summary>
	public static bool SignedIn(Action<HSPResult> fail) {
		if (LoggedIn) {
			return true;
		}
		Answer(() => fail(HSPResult.Fail(HSPResult.NOT_LOGGED_IN, "No member is logged in.")));
		return false;
	}

	/// <summary>The member's four balances of a coin type after the last booked transaction.</summary>
	public static long[] Balance(long memberNo, string coinType) {
		HSPCoinEntry last = Ledger.LastOrDefault(e => e.MemberNo == memberNo && e.CoinType == coinType);
		return last == null ? new long[4] : (long[])last.Bal.Clone();
	}

	/// <summary>
	/// Books a charge into balance 1, or a use drawn from balances 1 to 4 in order; a use past
	/// the total balance is refused (false) and nothing is booked.
	/// </summary>
	public static bool Book(HSPCoinEntry entry) {
		long[] balance = Balance(entry.MemberNo, entry.CoinType);
		if (entry.TrType == "CHARGE") {
			entry.Amt[0] = entry.PayAmt;
			balance[0] += entry.PayAmt;
		} else {
			if (balance.Sum() < entry.PayAmt) {
				return false;
			}
			long rest = entry.PayAmt;
			for (int i = 0; i < 4; i++) {
				entry.Amt[i] = Math.Min(balance[i], rest);
				balance[i] -= entry.Amt[i];
				rest -= entry.Amt[i];
			}
		}
		entry.Bal = balance;
		entry.CoinBal = balance.Sum();
		entry.PaySeq = ++Sequence;
		Ledger.Add(entry);
		return true;
	}
}
