// Stands in for the platform SDK: social service (members by IDP id, IDP ids by member, friends),
// answered by the in-process platform.
using System;
using System.Collections.Generic;
using System.Linq;

public class HSPSocial {
	public enum GlobalIdp { GLOBAL_IDP_FACEBOOK, GLOBAL_IDP_GOOGLEPLUS }

	public interface HSPQueryHSPMemberNosCB { void onHSPMemberNosReceive(Dictionary<string, long> memberNoDic, HSPResult result); }
	public interface HSPQueryIdpIdsCB { void onOauthIDsReceive(Dictionary<long, string> IdpIdDic, HSPResult result); }
	public interface HSPLoadFriendsCB { void onCompletion(List<SocialFriendProfile> friendProfileList, HSPResult result); }

	/// <summary>The member number of each known IDP id.</summary>
	public static void QueryHSPMemberNos(List<string> idpIds, HSPQueryHSPMemberNosCB cb) {
		if (HSPPlatform.SignedIn(r => cb.onHSPMemberNosReceive(null, r))) {
			Dictionary<string, long> found = HSPPlatform.Members.Values.Where(m => m.IdpId != null && idpIds.Contains(m.IdpId)).ToDictionary(m => m.IdpId, m => m.No);
			HSPPlatform.Answer(() => cb.onHSPMemberNosReceive(found, HSPResult.Ok(string.Format("{0} of {1} IDP ids known.", found.Count, idpIds.Count))));
		}
	}

	/// <summary>The IDP id of each known member that has one.</summary>
	public static void QueryIdpIds(List<long> memberNos, HSPQueryIdpIdsCB cb) {
		if (HSPPlatform.SignedIn(r => cb.onOauthIDsReceive(null, r))) {
			Dictionary<long, string> found = memberNos.Distinct().Select(HSPPlatform.Find).Where(m => m != null && m.IdpId != null).ToDictionary(m => m.No, m => m.IdpId);
			HSPPlatform.Answer(() => cb.onOauthIDsReceive(found, HSPResult.Ok(string.Format("{0} of {1} members have an IDP id.", found.Count, memberNos.Count))));
		}
	}

	/// <summary>The signed-in member's friends at the service, count of them from index (0 first).</summary>
	public static void LoadFriends(GlobalIdp idp, int index, int count, HSPLoadFriendsCB cb) {
		if (!HSPPlatform.SignedIn(r => cb.onCompletion(null, r))) {
			return;
		}
		string service = idp == GlobalIdp.GLOBAL_IDP_FACEBOOK ? "facebook" : "googleplus";
		List<long> friends;
		if (!HSPPlatform.Me.Friends.TryGetValue(service, out friends)) {
			friends = new List<long>();
		}
		HSPResult result;
		List<SocialFriendProfile> page = null;
		if (index < 0 || count < 0) {
			result = HSPResult.Fail(HSPResult.INVALID_PARAMETER, string.Format("Index {0} and count {1} must not be negative.", index, count));
		} else {
			page = friends.Skip(index).Take(count).Select(HSPPlatform.Find).Where(m => m != null).Select(m => new SocialFriendProfile(m)).ToList();
			result = HSPResult.Ok(string.Format("{0} of {1} {2} friends.", page.Count, friends.Count, service));
		}
		HSPPlatform.Answer(() => cb.onCompletion(page, result));
	}
}

public class SocialFriendProfile : IDisposable {
	private string m_socialId;
	private string m_nickname;
	private string m_photoUrl;

	internal SocialFriendProfile(HSPMember member) {
		m_socialId = member.IdpId;
		m_nickname = member.Nickname;
		m_photoUrl = member.ImageUrl;
	}

	public string GetSocialId() { return m_socialId; }
	public string GetSocialNickname() { return m_nickname; }
	public string GetSocialPhotoUrl() { return m_photoUrl; }
	public void Dispose() { }
}
