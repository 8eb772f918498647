// Stands in for the platform SDK: member profiles, the detailed profile and the signed-in member's
// own profile (reports and the profile image), answered by the in-process platform.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// A member's profile as loaded; a later load shows what has been reported since.
/// </summary>
public class HSPProfile : IDisposable {
	public interface HSPLoadProfilesCB { void OnProfilesLoad(List<HSPProfile> profiles, HSPResult result); }
	public interface HSPLoadDetailedProfileCB { void OnDetailedProfileLoad(HSPDetailedProfile detailedProfile, HSPResult result); }

	protected long m_memberNo;
	private string m_nickname;
	private string m_lastLoginDate;
	private string m_imageUrl;
	private string m_thumbnailUrl;

	internal HSPProfile(HSPMember member) {
		m_memberNo = member.No;
		m_nickname = member.Nickname;
		m_lastLoginDate = member.LastLogin;
		m_imageUrl = member.ImageUrl;
		m_thumbnailUrl = member.ThumbnailUrl;
	}

	public long GetMemberNo() { return m_memberNo; }
	public string GetNickname() { return m_nickname; }
	public string GetLastLoginDate() { return m_lastLoginDate; }
	public string GetProfileImageURL(bool isThumbnail) { return isThumbnail ? m_thumbnailUrl : m_imageUrl; }
	public void Dispose() { }

	/// <summary>Loads the profiles of the known member numbers; none known is a not-found error.</summary>
	public static void LoadProfiles(List<long> memberNos, HSPLoadProfilesCB cb) {
		if (!HSPPlatform.SignedIn(r => cb.OnProfilesLoad(null, r))) {
			return;
		}
		List<HSPProfile> profiles = new List<HSPProfile>();
		foreach (long memberNo in memberNos) {
			HSPMember member = HSPPlatform.Find(memberNo);
			if (member != null) {
				profiles.Add(new HSPProfile(member));
			}
		}
		HSPResult result = profiles.Count > 0
			? HSPResult.Ok(string.Format("{0} of {1} profiles loaded.", profiles.Count, memberNos.Count))
			: HSPResult.Fail(HSPResult.NOT_FOUND, string.Format("No member {0}.", string.Join(", ", memberNos)));
		HSPPlatform.Answer(() => cb.OnProfilesLoad(profiles, result));
	}

	public void LoadDetailedProfile(HSPLoadDetailedProfileCB cb) {
		if (!HSPPlatform.SignedIn(r => cb.OnDetailedProfileLoad(null, r))) {
			return;
		}
		HSPMember member = HSPPlatform.Find(m_memberNo);
		HSPDetailedProfile detailed = member == null ? null : new HSPDetailedProfile(member);
		HSPResult result = member == null
			? HSPResult.Fail(HSPResult.NOT_FOUND, string.Format("No member {0}.", m_memberNo))
			: HSPResult.Ok(string.Format("Detailed profile of member {0} loaded.", m_memberNo));
		HSPPlatform.Answer(() => cb.OnDetailedProfileLoad(detailed, result));
	}
}

public class HSPDetailedProfile : IDisposable {
	public enum HSPGender { UNDEFINED, MALE, FEMALE }

	private int m_age;
	private HSPGender m_gender;
	private string m_todayWords;

	internal HSPDetailedProfile(HSPMember member) {
		m_age = member.Age;
		m_gender = member.Gender;
		m_todayWords = member.TodayWords;
	}

	public int GetAge() { return m_age; }
	public HSPGender GetGender() { return m_gender; }
	public string GetTodayWords() { return m_todayWords; }
	public void Dispose() { }
}

/// <summary>
/// The signed-in member's own profile; its reports change what later loads return.
/// </summary>
public class HSPMyProfile : HSPProfile {
	public interface HSPLoadMyProfileCB { void OnMyProfileLoad(HSPMyProfile myProfile, HSPResult result); }
	public interface HSPUploadProfileImageCB { void OnUpload(HSPResult result); }
	public interface HSPReportNicknameCB { void OnReport(HSPResult result); }
	public interface HSPReportGenderCB { void OnReport(HSPResult result); }
	public interface HSPReportTodayWordsCB { void OnReport(HSPResult result); }

	private HSPMyProfile(HSPMember member) : base(member) { }

	public static void LoadMyProfile(HSPLoadMyProfileCB cb) {
		if (!HSPPlatform.SignedIn(r => cb.OnMyProfileLoad(null, r))) {
			return;
		}
		HSPMyProfile profile = new HSPMyProfile(HSPPlatform.Me);
		HSPPlatform.Answer(() => cb.OnMyProfileLoad(profile, HSPResult.Ok(string.Format("Profile of member {0} loaded.", profile.m_memberNo))));
	}

	public void ReportNickname(string nickname, HSPReportNicknameCB cb) {
		Report(cb.OnReport, "Nickname", nickname, m => m.Nickname = nickname);
	}

	public void ReportGender(HSPDetailedProfile.HSPGender gender, HSPReportGenderCB cb) {
		Report(cb.OnReport, "Gender", gender, m => m.Gender = gender);
	}

	public void ReportTodayWords(string todayWords, HSPReportTodayWordsCB cb) {
		Report(cb.OnReport, "Today words", todayWords, m => m.TodayWords = todayWords);
	}

	/// <summary>
	/// Stores a blank placeholder image and its thumbnail in the persistent data folder and sets
	/// the member's image URLs to them (file URLs).
	/// </summary>
	public void UploadProfileImage(HSPUploadProfileImageCB cb) {
		Report(cb.OnUpload, "Profile image", "placeholder", m => {
			m.ImageUrl = StoreBlankPng(m.No + ".png");
			m.ThumbnailUrl = StoreBlankPng(m.No + "_thumb.png");
		});
	}

	/// <summary>Changes the signed-in member, refusing a profile that is not the signed-in member's.</summary>
	private void Report(Action<HSPResult> answer, string what, object value, Action<HSPMember> change) {
		if (!HSPPlatform.SignedIn(answer)) {
			return;
		}
		HSPResult result;
		if (HSPPlatform.Current != m_memberNo) {
			result = HSPResult.Fail(HSPResult.INVALID_PARAMETER, string.Format("Member {0} is not logged in.", m_memberNo));
		} else {
			change(HSPPlatform.Me);
			result = HSPResult.Ok(string.Format("{0} of member {1} is now {2}.", what, m_memberNo, value));
		}
		HSPPlatform.Answer(() => answer(result));
	}

	/// <summary>Copies the blank placeholder image shipped beside the stand-in (blank-profile.png) to the file name.</summary>
	private static string StoreBlankPng(string name) {
		string folder = Path.Combine(Application.persistentDataPath, "hsp-profile");
		Directory.CreateDirectory(folder);
		string path = Path.Combine(folder, name);
		File.Copy(Path.Combine(AppContext.BaseDirectory, "blank-profile.png"), path, true);
		return new Uri(path).AbsoluteUri;
	}
}
