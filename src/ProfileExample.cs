/*
 * Builds a Unity IMGUI screen that tries out the profile calls of the HSP SDK. A scrolling menu on
 * the left sends profile loads, my-profile loads, reports and image loads, and a right pane shows
 * the results. The component starts disabled; the HSPExample component switches it on, and it
 * switches HSPExample back on when leaving. Each request passes a nested callback object, and the
 * callbacks write into the static textString that OnGUI draws each frame. A successful
 * LoadMyProfile must come first, because it stores the _myProfile that the report and upload
 * buttons need.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ProfileExample : MonoBehaviour {

	/// <summary>
	/// Static so the nested callback classes, which hold no reference to the component instance,
	/// can write result text that OnGUI then draws; each callback replaces the whole text.
	/// </summary>
	private static string textString = string.Empty;

	private Vector2 scrollPosition = Vector2.zero;

	/// <summary>
	/// Holds the last downloaded image, which OnGUI draws below the result text; the download
	/// coroutine destroys the previous one before replacing it.
	/// </summary>
	private Texture2D currentTexture = null;

	private string imgUrl = string.Empty;

	//Member No for load profile (support max 2)
	private string profileMemberNo1 = string.Empty;
	private string profileMemberNo2 = string.Empty;

	/// <summary>
	/// Set only by a successful LoadMyProfile callback and shared by all instances; while it is
	/// null, the report and upload buttons only print a message.
	/// </summary>
	private static HSPMyProfile _myProfile = null;
	private static List<HSPProfile> profileList = null; 

	private string detailProfileMemberNo = string.Empty;

	private string nickname = string.Empty;

	private string gender = string.Empty;

	private string todayWord = string.Empty;

	void Awake () {
		// Starts disabled so neither Update nor OnGUI runs until HSPExample enables this
		// component.
		enabled = false;
	}

	void Update() {
		// Escape hands control back the same way the Back button does: it enables HSPExample,
		// found by GameObject name, and then disables this component.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			GameObject.Find("HSPExample").GetComponent<HSPExample>().enabled = true;
			enabled = false;
		}
	}

	void OnGUI() {

		//Preset GUI settings
		HSPGUI.PresetGUI();

		GUILayout.Space(10);

		GUILayout.BeginHorizontal();
		
		//Menu
		GUILayout.BeginVertical ();

		// A touch drag moves the menu by half the finger's vertical movement, so a 40 pixel drag
		// scrolls 20; the adjusted value is then fed into BeginScrollView.
		if (Input.touchCount > 0) {
			if (Input.GetTouch(0).phase == TouchPhase.Moved) {
				scrollPosition.y += Input.GetTouch(0).deltaPosition.y * 0.5f;
			}
		}
		scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.MinWidth(HSPGUI.MenuWidth));

		if (HSPGUI.Button("Back to main")) {
			GameObject.Find("HSPExample").GetComponent<HSPExample>().enabled = true;
			enabled = false;
		}

		GUILayout.Space(10);
		
		GUILayout.BeginVertical("Box");
		HSPGUI.LabelAndTextField("Member No[1]", ref profileMemberNo1);
		HSPGUI.LabelAndTextField("Member No[2]", ref profileMemberNo2);
		if (HSPGUI.Button("Load profile")) {
			// Empty and non-numeric fields are skipped, so zero, one or two numbers are sent, and
			// nothing is sent when neither field holds a number.
			List<long> memberNoList = new List<long>();
			long memberNo;
			if (long.TryParse(profileMemberNo1, out memberNo)) {
				memberNoList.Add(memberNo);
			}
			if (long.TryParse(profileMemberNo2, out memberNo)) {
				memberNoList.Add(memberNo);
			}
			if (memberNoList.Count > 0) {
				HSPProfile.LoadProfiles(memberNoList, new CallbackProfile());
			}
		}
		GUILayout.EndVertical();

		GUILayout.BeginVertical("Box");
		HSPGUI.LabelAndTextField ("Member No", ref detailProfileMemberNo);
		if (HSPGUI.Button("Load detail profile")) {
			long memberNo;
			// Only a numeric member number is sent, as a one-element list, so the detail callback
			// can read the single profile at index 0.
			if (long.TryParse(detailProfileMemberNo, out memberNo)) {
				List<long> memberNoList = new List<long>();
				memberNoList.Add(memberNo);
				HSPProfile.LoadProfiles(memberNoList, new CallbackProfileForDetail());
			}
		}	
		GUILayout.EndVertical();

		GUILayout.BeginVertical("Box");
		if (HSPGUI.Button("Load MyProfile")) {
			HSPMyProfile.LoadMyProfile (new CallbackMyProfile());
		}
		GUILayout.EndVertical();

		GUILayout.BeginVertical("Box");
		HSPGUI.LabelAndTextField ("Nickname", ref nickname);
		if (HSPGUI.Button("Report nickname")) {
			// Every my-profile action first checks that _myProfile was loaded; the nickname must
			// also be non-empty before it is sent.
			if (_myProfile != null) {
				if (string.IsNullOrEmpty (nickname)) {
					textString = "Nickname is empty.";
				} else {
					_myProfile.ReportNickname (nickname, new CallbackReportNickname ());
				}
			}else {
				textString = "LoadMyProfile must be called.";
			}
		}
		GUILayout.EndVertical();
		
		GUILayout.BeginVertical("Box");
		HSPGUI.LabelAndTextField ("Gender(M/F)", ref gender);
		if (HSPGUI.Button("Report gender")) {
			if (_myProfile != null) {
				// The match ignores case through ToUpper, so "m" gives MALE and "f" gives FEMALE;
				// any other text, empty included, still sends UNDEFINED.
				HSPDetailedProfile.HSPGender _gender = HSPDetailedProfile.HSPGender.UNDEFINED;
				if (gender.ToUpper() == "M") {
					_gender = HSPDetailedProfile.HSPGender.MALE;
				}else if (gender.ToUpper() == "F") {
					_gender = HSPDetailedProfile.HSPGender.FEMALE;
				} 
				_myProfile.ReportGender (_gender, new CallbackReportGender());
			}else {
				textString = "LoadMyProfile must be called.";
			}
		}
		GUILayout.EndVertical();
		
		GUILayout.BeginVertical("Box");
		HSPGUI.LabelAndTextField ("Today word", ref todayWord);
		if (HSPGUI.Button("Report today\n word")) {
			if (_myProfile != null) {
				if (string.IsNullOrEmpty (todayWord)) {
					textString = "Today words is empty.";
				} else {
					_myProfile.ReportTodayWords (todayWord, new CallbackReportTodayWord ());
				}
			}else {
				textString = "LoadMyProfile must be called.";
			}
		}
		GUILayout.EndVertical();
		
		GUILayout.BeginVertical("Box");
		if (HSPGUI.Button("Upload profile\n image" )) {
			if (_myProfile != null) {
				_myProfile.UploadProfileImage (new CallbackUploadProfileImg ());
			} else {
				textString = "LoadMyProfile must be called.";
			}	
		}
		GUILayout.EndVertical();

		GUILayout.BeginVertical("Box");
		HSPGUI.LabelAndTextField ("URL", ref imgUrl);
		if (HSPGUI.Button("Load profile\n image" )) {
			if (!string.IsNullOrEmpty(imgUrl)) {
				LoadProfileImage(imgUrl);
			} else {
				textString = "url is empty.";
			}	
		}
		GUILayout.EndVertical();

		GUILayout.EndScrollView();
		GUILayout.EndVertical();

		//Result
		GUILayout.BeginVertical();
		// Reserves the right half of the layout for the result text: half the screen wide and the
		// full screen high.
		Rect screenRect = GUILayoutUtility.GetRect(Screen.width/2, Screen.height);

		GUI.TextArea(screenRect, textString);

		if (currentTexture != null) {
			// The texture is drawn at its own size, 50 pixels right of the screen's middle and 100
			// above the bottom, so on a 1280 by 720 screen its corner sits at 690, 620.
			GUI.DrawTexture(new Rect(Screen.width/2+50, Screen.height-100, currentTexture.width, currentTexture.height), currentTexture);
		}
		GUILayout.EndVertical ();

		GUILayout.EndHorizontal();

		//Restore GUI settings
		HSPGUI.RestoreGUI();
	}

	public class CallbackProfile : HSPProfile.HSPLoadProfilesCB {

		public void OnProfilesLoad(List<HSPProfile> profiles, HSPResult result) {
			// The using block disposes the result when the callback ends, whether or not the load
			// succeeded.
			using (result) {
				textString = HSPExampleUtil.GetDisplayHSPResult (result);
				if (result.IsSuccess()) {
					profileList = profiles;
					textString += HSPExampleUtil.GetDisplayCallbackResult("Total count", profiles.Count);
					foreach (HSPProfile profile in profiles) {
						textString += HSPExampleUtil.GetDisplayCallbackResult("Member No", profile.GetMemberNo());
						textString += HSPExampleUtil.GetDisplayCallbackResult("Nickname", profile.GetNickname());
						textString += HSPExampleUtil.GetDisplayCallbackResult("Last logged in time", profile.GetLastLoginDate());
						textString += HSPExampleUtil.GetDisplayCallbackResult("Photo URL", profile.GetProfileImageURL(false));
						textString += HSPExampleUtil.GetDisplayCallbackResult("Thumbnail URL", profile.GetProfileImageURL(true));
						textString += "\n";
						// Each profile is disposed once its fields have been appended to the text.
						profile.Dispose();
					}
				}
			}
		}
	}

	public class CallbackProfileForDetail : HSPProfile.HSPLoadProfilesCB {
		
		public void OnProfilesLoad(List<HSPProfile> profiles, HSPResult result) {
			using (result) {
				textString = HSPExampleUtil.GetDisplayHSPResult (result);
				if (result.IsSuccess()) {
					// The detail button always sends one member number, so the first profile is
					// the one asked for; its detailed profile arrives through a second callback,
					// which replaces this result text.
					profiles[0].LoadDetailedProfile(new CallbackDetailProfile());
				}
			}
		}
	}
	
	public class CallbackDetailProfile : HSPProfile.HSPLoadDetailedProfileCB {

		public void OnDetailedProfileLoad(HSPDetailedProfile detailedProfile, HSPResult result) {
			using (result) {
				textString = HSPExampleUtil.GetDisplayHSPResult (result);
				if (result.IsSuccess()) {
					textString += HSPExampleUtil.GetDisplayCallbackResult("Age", detailedProfile.GetAge());
					textString += HSPExampleUtil.GetDisplayCallbackResult("Gender", detailedProfile.GetGender());
					textString += HSPExampleUtil.GetDisplayCallbackResult("Today word", detailedProfile.GetTodayWords());
					detailedProfile.Dispose();
				}
			}
		}
	}
	
	public class CallbackMyProfile : HSPMyProfile.HSPLoadMyProfileCB {
		
		public void OnMyProfileLoad(HSPMyProfile myProfile, HSPResult result) {
			using (result) {
				textString = HSPExampleUtil.GetDisplayHSPResult (result);
				if (result.IsSuccess()) {
					textString += HSPExampleUtil.GetDisplayCallbackResult("Member No", myProfile.GetMemberNo());
					textString += HSPExampleUtil.GetDisplayCallbackResult("Nickname", myProfile.GetNickname());
					textString += HSPExampleUtil.GetDisplayCallbackResult("Photo URL", myProfile.GetProfileImageURL(false));
					textString += HSPExampleUtil.GetDisplayCallbackResult("Thumbnail URL", myProfile.GetProfileImageURL(true));

					// The callback holds no component reference, so it looks up the live
					// ProfileExample to start downloading the thumbnail.
					GameObject.FindObjectOfType<ProfileExample>().LoadProfileImage(myProfile.GetProfileImageURL(true));

					// The previously held profile is disposed before being replaced, so only one
					// native profile is held at a time. A failed load keeps the profile loaded before.
					if (_myProfile != null) {
						_myProfile.Dispose ();
					}
					_myProfile = myProfile;
				}
			}
		}
	}
	
	public class CallbackUploadProfileImg : HSPMyProfile.HSPUploadProfileImageCB {
		
		public void OnUpload(HSPResult result) {
			using (result) {
				textString = HSPExampleUtil.GetDisplayHSPResult (result);
			}
		}
	}
	
	public class CallbackReportNickname : HSPMyProfile.HSPReportNicknameCB {
		
		public void OnReport(HSPResult result) {
			using (result) {
				textString = HSPExampleUtil.GetDisplayHSPResult (result);
			}
		}
	}
	
	public class CallbackReportGender : HSPMyProfile.HSPReportGenderCB {
		
		public void OnReport(HSPResult result) {
			using (result) {
				textString = HSPExampleUtil.GetDisplayHSPResult (result);
			}
		}
	}
	
	public class CallbackReportTodayWord : HSPMyProfile.HSPReportTodayWordsCB {
		
		public void OnReport(HSPResult result) {
			using (result) {
				textString = HSPExampleUtil.GetDisplayHSPResult (result);
			}
		}
	}

	void LoadProfileImage(string url) {
		// Runs as a coroutine so the download spreads over frames without holding up OnGUI.
		StartCoroutine(DownloadProfileImage(url));
	}
	
	IEnumerator DownloadProfileImage(string url) {
		WWW www = new WWW(url);
		// Resumes only after the request has finished.
		yield return www;
		if (www.isDone) {
			if (string.IsNullOrEmpty(www.error)) {
				// The old texture is destroyed before it is replaced, to free its memory; on an
				// error the image shown before stays on screen.
				if (currentTexture != null) {
					Destroy(currentTexture);
				}
				currentTexture = www.texture;
			}
		}
		www.Dispose();
	}
	
}
