// Stands in for the platform SDK: the core (instance, login, account mapping, withdrawal, service
// properties), its result type and the client configuration, answered by the in-process platform.
using System;
using System.Collections.Generic;

/// <summary>
/// Outcome of an SDK call: success, or a specific error code with its message.
/// </summary>
public class HSPResult : IDisposable {
	internal const int NOT_LOGGED_IN = 0x1001;
	internal const int INVALID_PARAMETER = 0x1002;
	internal const int NOT_FOUND = 0x1003;
	internal const int ALREADY_MAPPED = 0x1004;
	internal const int NOT_PAID = 0x2001;
	internal const int SHORT_OF_BALANCE = 0x2002;

	private int m_code;
	private int m_detailCode;
	private string m_detail;

	private HSPResult(int code, int detailCode, string detail) {
		m_code = code;
		m_detailCode = detailCode;
		m_detail = detail;
	}

	internal static HSPResult Ok(string detail) {
		return new HSPResult(0, 0, detail);
	}

	/// <summary>The detail code tells the area: 1 account, 2 billing.</summary>
	internal static HSPResult Fail(int code, string detail) {
		return new HSPResult(code, code >> 12, detail);
	}

	public bool IsSuccess() { return m_code == 0; }
	public int GetCode() { return m_code; }
	public int GetDetailCode() { return m_detailCode; }
	public string GetDetail() { return m_detail; }
	public void Dispose() { }
}

/// <summary>
/// The client configuration, read from the settings; the launching address points at this machine.
/// </summary>
public static class HSPConfiguration {
	public static string LogLevel { get { return HSPPlatform.S.LogLevel; } }
	public static string LaunchingZone { get { return HSPPlatform.S.LaunchingZone; } }
	public static string LaunchingAddress { get { return HSPPlatform.S.LaunchingAddress; } }
	public static string MarketCode { get { return HSPPlatform.S.MarketCode; } }
}

public class HSPServiceProperties {
	public enum HSPWebName { kHSPWebName_TOS, kHSPWebName_PIC }

	public interface HSPLoadServicePropertiesCB { void OnServicePropertiesLoad(HSPResult result); }

	private bool m_loaded = false;

	public void LoadServiceProperties(HSPLoadServicePropertiesCB cb) {
		HSPPlatform.Answer(() => {
			m_loaded = true;
			cb.OnServicePropertiesLoad(HSPResult.Ok(string.Format("{0} web pages loaded.", HSPPlatform.S.WebUrls.Count)));
		});
	}

	/// <summary>The page's URL once the properties are loaded, null before.</summary>
	public string GetWebURL(HSPWebName name) {
		string url;
		return m_loaded && HSPPlatform.S.WebUrls.TryGetValue(name.ToString(), out url) ? url : null;
	}
}

public class HSPCore {
	public enum HSPOAuthProviderType { kHSPOAuthProviderType_NaverJ, kHSPOAuthProviderType_GREE, kHSPOAuthProviderType_Layer7 }
	public enum HSPMappingType { kHSPMappingType_Guest, kHSPMappingType_OAuth }
	public enum HSPLoginType { kHSPLoginType_None, kHSPLoginType_Guest, kHSPLoginType_OAuth }

	public interface HSPLoginCB { void OnLogin(HSPResult result, bool isPlayable); }
	public interface HSPLogoutCB { void OnLogout(HSPResult result); }
	public interface HSPReMappingAndMemberNoCB { void OnIdpIDMap(HSPResult result, long prevMemberNo); }
	public interface HSPWithdrawAccountCB { void OnAccountWithdraw(HSPResult result); }

	private static HSPCore s_instance = null;

	private HSPServiceProperties m_serviceProperties = new HSPServiceProperties();

	/// <summary>Creates the SDK instance and seeds the platform from its settings file.</summary>
	public static bool CreateInstance() {
		HSPPlatform.Seed();
		s_instance = new HSPCore();
		return true;
	}

	public static HSPCore GetInstance() { return s_instance; }

	public static bool IsLoggendIn { get { return HSPPlatform.LoggedIn; } }

	/// <summary>Signs in with the account of the last sign-in (the guest account at first): a new member the first time, the same one after.</summary>
	public void Login(bool manual, HSPLoginCB cb) {
		SignIn(HSPPlatform.LastAccountType, HSPPlatform.LastLoginType, cb);
	}

	/// <summary>Signs in with this device's account at the provider.</summary>
	public void Login(HSPOAuthProviderType type, HSPLoginCB cb) {
		SignIn(type.ToString(), HSPLoginType.kHSPLoginType_OAuth, cb);
	}

	private void SignIn(string accountType, HSPLoginType loginType, HSPLoginCB cb) {
		string account = HSPPlatform.S.Accounts[accountType];
		HSPMember member = HSPPlatform.FindByAccount(account);
		if (member == null) {
			member = new HSPMember();
			member.No = HSPPlatform.NextMemberNo++;
			member.Accounts.Add(account);
			HSPPlatform.Members[member.No] = member;
		}
		member.Ticket = Guid.NewGuid().ToString("N");
		member.LastLogin = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		HSPPlatform.Current = member.No;
		HSPPlatform.LoggedIn = true;
		HSPPlatform.LoginType = HSPPlatform.LastLoginType = loginType;
		HSPPlatform.LastAccountType = accountType;
		bool playable = !HSPPlatform.S.Maintenance;
		string detail = string.Format("Member {0} logged in with {1}.{2}", member.No, account, playable ? "" : " The service is under maintenance.");
		if (cb != null) {
			HSPPlatform.Answer(() => cb.OnLogin(HSPResult.Ok(detail), playable));
		}
	}

	public void Logout(HSPLogoutCB cb) {
		if (HSPPlatform.SignedIn(cb.OnLogout)) {
			HSPPlatform.LoggedIn = false;
			HSPPlatform.LoginType = HSPLoginType.kHSPLoginType_None;
			HSPPlatform.Answer(() => cb.OnLogout(HSPResult.Ok(string.Format("Member {0} logged out.", HSPPlatform.Current))));
		}
	}

	/// <summary>
	/// Maps this device's account of the type to the signed-in member. An account that maps another
	/// member is refused unless overwrite; the answer carries that previous member number (0 if none).
	/// </summary>
	public void RequestMappingToAccount(HSPMappingType type, bool overwrite, HSPReMappingAndMemberNoCB cb) {
		if (!HSPPlatform.SignedIn(r => cb.OnIdpIDMap(r, 0))) {
			return;
		}
		HSPMember me = HSPPlatform.Me;
		string account = HSPPlatform.S.Accounts[type.ToString()];
		HSPMember owner = HSPPlatform.FindByAccount(account);
		long prevMemberNo = owner == null ? 0 : owner.No;
		HSPResult result;
		if (owner != null && owner != me && !overwrite) {
			result = HSPResult.Fail(HSPResult.ALREADY_MAPPED, string.Format("{0} is mapped to member {1}.", account, owner.No));
		} else {
			if (owner != null) {
				owner.Accounts.Remove(account);
			}
			me.Accounts.Add(account);
			result = HSPResult.Ok(string.Format("{0} is mapped to member {1}.", account, me.No));
		}
		HSPPlatform.Answer(() => cb.OnIdpIDMap(result, prevMemberNo));
	}

	/// <summary>Removes the signed-in member with its accounts, scores and pending items, and signs out.</summary>
	public void WithdrawAccount(HSPWithdrawAccountCB cb) {
		if (!HSPPlatform.SignedIn(cb.OnAccountWithdraw)) {
			return;
		}
		long memberNo = HSPPlatform.Current;
		HSPPlatform.Members.Remove(memberNo);
		foreach (HSPRankingData ranking in HSPPlatform.S.Rankings) {
			ranking.Scores.Remove(memberNo);
			ranking.Previous.Remove(memberNo);
		}
		HSPPlatform.Deliveries.RemoveAll(d => d.m_memberNo == memberNo);
		HSPPlatform.LoggedIn = false;
		HSPPlatform.LoginType = HSPLoginType.kHSPLoginType_None;
		HSPPlatform.Answer(() => cb.OnAccountWithdraw(HSPResult.Ok(string.Format("Member {0} withdrew.", memberNo))));
	}

	public HSPServiceProperties GetServiceProperties() { return m_serviceProperties; }

	/// <summary>The signed-in member's number, 0 when nobody is signed in.</summary>
	public long GetMemberNo() { return HSPPlatform.LoggedIn ? HSPPlatform.Current : 0; }

	public string GetTicket() { return HSPPlatform.LoggedIn ? HSPPlatform.Me.Ticket : string.Empty; }

	public HSPLoginType GetLoginType() { return HSPPlatform.LoginType; }

	public int GetGameNo() { return HSPPlatform.S.GameNo; }

	public string GetGameID() { return HSPPlatform.S.GameId; }

	public string GetGameVersion() { return HSPPlatform.S.GameVersion; }
}
