// Stands in for the platform SDK: utilities (versions, locale, carrier, address book, native alerts,
// the Joga web view, the age requirement), push notification setting and log report.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class HSPUtil {
	public enum HSPJogaResult { SUCCESS, NOT_LOGGED_IN }
	/// <summary>NOT_SHOW: the member declined the age notice, so the purchase screen is not shown.</summary>
	public enum HSPAgeRequirement { NOT_SHOW, SHOW }

	public interface HSPAddressBookInfoCB { void onReceive(List<HSPAddressBookPersonalInfo> addressBookPersonalInfos, HSPResult result); }
	public interface HSPAlertViewWithToastTermsCB { void onCheckResult(bool isAgree); }
	public interface HSPJogaWebViewCB { void onResult(HSPJogaResult resultStatus); }
	public interface HSPAlertViewWithAgeRequirementCB { void onAgeRequirement(HSPAgeRequirement ageRequirement); }

	public static string HSPUnitySDKVersion { get { return HSPPlatform.S.SdkVersion; } }

	public static string GetHSPVersion() { return HSPPlatform.S.NativeVersion; }

	public static string GetSystemLanguageCode() { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName; }

	public static string GetCountryCode() { return RegionInfo.CurrentRegion.TwoLetterISORegionName; }

	/// <summary>This machine has no mobile carrier: empty.</summary>
	public static string GetCarrierName() { return string.Empty; }

	public static string GetCarrierCode() { return string.Empty; }

	public static void QueryAddressBookInfos(HSPAddressBookInfoCB cb) {
		List<HSPAddressBookPersonalInfo> infos = HSPPlatform.S.AddressBook.Select(e => new HSPAddressBookPersonalInfo(e[0], e[1])).ToList();
		HSPPlatform.Answer(() => cb.onReceive(infos, HSPResult.Ok(string.Format("{0} address book entries.", infos.Count))));
	}

	/// <summary>A native alert with the terms; the member's yes or no is the answer.</summary>
	public static void AlertViewWithToastTerms(HSPAlertViewWithToastTermsCB cb) {
		ConsolePlayer.ShowAlert("Terms of use", HSPPlatform.S.TermsText, cb.onCheckResult);
	}

	/// <summary>A native alert with the age notice for purchases; yes answers SHOW, no NOT_SHOW.</summary>
	public static void AlertViewWithAgeRequirement(HSPAlertViewWithAgeRequirementCB cb) {
		ConsolePlayer.ShowAlert("Age requirement", HSPPlatform.S.AgeText, yes => cb.onAgeRequirement(yes ? HSPAgeRequirement.SHOW : HSPAgeRequirement.NOT_SHOW));
	}

	/// <summary>Opens the signed-in member's Joga page in a web view.</summary>
	public static void JogaWebView(HSPJogaWebViewCB cb) {
		HSPJogaResult result = HSPJogaResult.NOT_LOGGED_IN;
		if (HSPPlatform.LoggedIn) {
			ConsolePlayer.ShowNative(string.Format("Joga web view: {0}?memberNo={1}", HSPPlatform.S.WebUrls["joga"], HSPPlatform.Current));
			result = HSPJogaResult.SUCCESS;
		}
		HSPPlatform.Answer(() => cb.onResult(result));
	}
}

public class HSPAddressBookPersonalInfo {
	private string m_name;
	private string m_phoneNo;

	internal HSPAddressBookPersonalInfo(string name, string phoneNo) {
		m_name = name;
		m_phoneNo = phoneNo;
	}

	public string GetName() { return m_name; }
	public string GetPhoneNo() { return m_phoneNo; }
}

public static class HSPMessage {
	public interface HSPSetPushNotificationCB { void OnPushNotificationSet(HSPResult result); }

	/// <summary>Answers the signed-in member's push notification setting; nothing here sends pushes, so it is not kept.</summary>
	public static void SetPushNotification(bool isOn, HSPSetPushNotificationCB cb) {
		if (HSPPlatform.SignedIn(cb.OnPushNotificationSet)) {
			HSPPlatform.Answer(() => cb.OnPushNotificationSet(HSPResult.Ok(string.Format("Push notification of member {0} is {1}.", HSPPlatform.Current, isOn ? "on" : "off"))));
		}
	}
}

public static class HSPBip {
	public enum HSPNeloLogLevel { HSPNeloLogLevelDebug }

	/// <summary>Writes the report as a log line.</summary>
	public static void ReportNeloLog(HSPNeloLogLevel level, string message) {
		Debug.Log(string.Format("NELO {0}: {1}", level.ToString().Substring("HSPNeloLogLevel".Length), message));
	}
}
