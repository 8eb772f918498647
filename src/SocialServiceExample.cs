/*
 * Provides a Unity IMGUI test screen for HSP social calls. It maps identity provider IDs to HSP
 * member numbers and back, and loads a page of friends from a chosen global provider. Buttons on
 * the left build each request from the text fields and send it. Each nested callback class
 * rewrites the static textString, which the right-hand text area draws on the next pass. Like the
 * other example screens, it starts disabled and hands control back to the HSPExample component on
 * Back or Escape.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SocialServiceExample : MonoBehaviour {
    /// <summary>
    /// Static so the nested callback classes can write the reply text that the instance's OnGUI
    /// draws.
    /// </summary>
    private static string textString = string.Empty;
    
    private Vector2 scrollPosition  = Vector2.zero;
    /// <summary>
    /// Index into globalIdps, chosen by the selection grid; 0 and 1 are the only entries.
    /// </summary>
    private int selectedGlobalIdp   = 0;
    private string idpId            = string.Empty;
    private string memberNo         = string.Empty;
    /// <summary>
    /// Defaults for the friends page, index 0 and count 100, parsed only when Load friends is
    /// pressed.
    /// </summary>
    private string friendsIndex     = "0";
    private string friendsCount     = "100";
    
    /// <summary>
    /// Labels shown in the grid. Their order must match the switch in the Load friends handler,
    /// which maps index 1 to GLOBAL_IDP_GOOGLEPLUS.
    /// </summary>
    private string[] globalIdps     = {"Facebook", "Google+"};
    
    void Awake() {
        enabled = false;
    }
    
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            GameObject.Find ("HSPExample").GetComponent<HSPExample>().enabled = true;
            enabled = false;
        }
    }
    
    void OnGUI() {
        HSPGUI.PresetGUI ();
        GUILayout.Space (10);
        GUILayout.BeginHorizontal ();
        GUILayout.BeginVertical ();
        
        if (Input.touchCount > 0) {
            if (Input.GetTouch(0).phase == TouchPhase.Moved) {
                scrollPosition.y += Input.GetTouch(0).deltaPosition.y;
            }
        }
        scrollPosition = GUILayout.BeginScrollView (scrollPosition, GUILayout.MinWidth (HSPGUI.MenuWidth));
        
        if (HSPGUI.Button ("Back to main")) {
            GameObject.Find ("HSPExample").GetComponent<HSPExample>().enabled = true;
            enabled = false;
        }
        GUILayout.Space (10);
        
        // IDP ID를 이용해서, HSP 프로필의 멤버 넘버를 조회
        GUILayout.BeginVertical ("Box");
        HSPGUI.LabelAndTextField ("IDP ID", ref idpId);
        if (HSPGUI.Button ("Query\n member No")) {
            // The API takes a list, but this screen sends a single ID. An empty field leaves the
            // list empty, and then no request is made.
            List<string> idpIdList = new List<string> ();
            if (!string.IsNullOrEmpty (idpId)) {
                idpIdList.Add (idpId);
            }
            if (idpIdList.Count > 0) {
                HSPSocial.QueryHSPMemberNos (idpIdList, new CallbackQueryHSPMemberNo());
            }
        }
        GUILayout.EndVertical ();
        
        // HSP 프로필의 멤버 넘버를 이용해서, IDP ID를 조회
        GUILayout.BeginVertical ("Box");
        HSPGUI.LabelAndTextField ("Member No", ref memberNo);
        if (HSPGUI.Button ("Query\n IDP ID")) {
            List<long> memberNoList = new List<long> ();
            long queryMemberNo;
            // An empty or non-numeric field sends nothing.
            if (long.TryParse (memberNo, out queryMemberNo)) {
                // Example: typing 12345 sends a one-item list holding 12345.
                memberNoList.Add (queryMemberNo);
            }
            if (memberNoList.Count > 0) {
                HSPSocial.QueryIdpIds (memberNoList, new CallbackQueryIdpId());
            }
        }
        GUILayout.EndVertical ();
        
        // Friends 정보 로딩
        GUILayout.BeginVertical ("Box");
        // The grid returns the selected index, which is stored so the choice persists between
        // passes.
        selectedGlobalIdp = HSPGUI.SelectionGrid (selectedGlobalIdp, globalIdps, 1, GUILayout.Width (Screen.width / 2));
        HSPGUI.LabelAndTextField ("Index", ref friendsIndex);
        HSPGUI.LabelAndTextField ("Count", ref friendsCount);
        if (HSPGUI.Button ("Load\n friends")) {
            int index           = 0;
            int count           = 0;
            // Starts as GLOBAL_IDP_FACEBOOK, so index 0 and any index without its own case select
            // it.
            HSPSocial.GlobalIdp globalIdp = HSPSocial.GlobalIdp.GLOBAL_IDP_FACEBOOK;
            switch (selectedGlobalIdp) {
            case 1:
                globalIdp = HSPSocial.GlobalIdp.GLOBAL_IDP_GOOGLEPLUS;
                break;
            default:
                break;
            } 
            
            // Empty or non-numeric fields send nothing and are logged.
            if (int.TryParse (friendsIndex, out index) && int.TryParse (friendsCount, out count)) {
                HSPSocial.LoadFriends (globalIdp, index, count, new CallbackLoadFriends());
            } else {
                // Unlike the other boxes, a parse failure here is reported to the Unity console
                // rather than the text area.
                Debug.LogError ("Index or Count is not a number");
            }
        }
        GUILayout.EndVertical ();
        
        GUILayout.EndScrollView ();
        GUILayout.EndVertical ();
        
        GUILayout.BeginVertical ();
        
        Rect rect = GUILayoutUtility.GetRect (Screen.width / 2, Screen.height);
        GUI.TextArea (rect, textString);
        
        GUILayout.EndVertical ();
        
        GUILayout.EndHorizontal ();
        
        HSPGUI.RestoreGUI ();
    }
    
    public class CallbackQueryHSPMemberNo: HSPSocial.HSPQueryHSPMemberNosCB {
        
        /// <summary>
        /// Prints one IDP ID and member number pair for each dictionary entry, followed by a blank
        /// line.
        /// </summary>
        public void onHSPMemberNosReceive(Dictionary<string, long> memberNoDic, HSPResult result) {
            using (result) {
                textString = HSPExampleUtil.GetDisplayHSPResult(result);
                if (result.IsSuccess()) {
                    foreach(KeyValuePair<string, long> pair in memberNoDic) {
                        
                        textString += HSPExampleUtil.GetDisplayCallbackResult(
                            "IDP ID", pair.Key);
                        
                        textString += HSPExampleUtil.GetDisplayCallbackResult(
                            "Member No", pair.Value);
                        
                        textString += "\n";
                    }
                }
            }
        }
    }
    
    public class CallbackQueryIdpId: HSPSocial.HSPQueryIdpIdsCB {
        
        /// <summary>
        /// Here the dictionary is keyed by member number, the reverse of the member number query's
        /// dictionary.
        /// </summary>
        public void onOauthIDsReceive(Dictionary<long, string> IdpIdDic, HSPResult result) {
            using (result) {
                textString = HSPExampleUtil.GetDisplayHSPResult(result);
                if (result.IsSuccess()) {
                    foreach(KeyValuePair<long, string> pair in IdpIdDic) {
                        
                        textString += HSPExampleUtil.GetDisplayCallbackResult(
                            "Member No", pair.Key);
                        
                        textString += HSPExampleUtil.GetDisplayCallbackResult(
                            "IDP ID", pair.Value);
                        
                        textString += "\n";
                    }
                }
            }
        }
    }
    
    public class CallbackLoadFriends: HSPSocial.HSPLoadFriendsCB {
        
        public void onCompletion(List<SocialFriendProfile> friendProfileList, HSPResult result) {
            using (result) {
                textString = HSPExampleUtil.GetDisplayHSPResult(result);
                // The list is checked for null as well as for success before the loop runs.
                if (result.IsSuccess() && friendProfileList != null) {
                    foreach(SocialFriendProfile profile in friendProfileList) {
                        textString += HSPExampleUtil.GetDisplayCallbackResult (
                            "ID", profile.GetSocialId ());
                        
                        textString += HSPExampleUtil.GetDisplayCallbackResult (
                            "Nickname", profile.GetSocialNickname ());
                        
                        textString += HSPExampleUtil.GetDisplayCallbackResult (
                            "Photo URL", profile.GetSocialPhotoUrl ());
                        
                        textString += "\n";
                        // Each profile is disposed once its ID, nickname and photo URL have been
                        // printed.
                        profile.Dispose ();
                    }
                }
            }
        }
    }
}
