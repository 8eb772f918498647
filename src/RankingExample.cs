/*
 * Provides a Unity IMGUI test screen for the HSP ranking API. The left column holds text fields
 * and buttons that send requests, and the right column shows the text of the latest reply. Every
 * request is asynchronous and answers through one of the nested callback classes, which write into
 * the static textString that the next OnGUI pass draws. Score queries need a ranking reference, so
 * Load ranking must succeed first: its callback stores that reference in the static loadedRanking,
 * which each query box reads. The screen starts disabled and is switched on and off together with
 * the HSPExample component on the object of that name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RankingExample : MonoBehaviour {
    /// <summary>
    /// Kept static so the nested callback classes, which hold no reference to this component, can
    /// set it. It stays set when the screen is closed and reopened, and it is the only ranking
    /// reference the three query boxes use.
    /// </summary>
    private static HSPRanking loadedRanking   = null;
    /// <summary>
    /// Drawn in the right-hand area on every OnGUI pass. Each callback first overwrites it with the
    /// result summary and then appends details, so it shows only the latest reply.
    /// </summary>
    private static string textString = string.Empty;

    private Vector2 scrollPosition = Vector2.zero;
    /// <summary>
    /// Text field contents are kept as strings between OnGUI passes and parsed only when a button
    /// is pressed. The defaults give score 0, factor 0, index 1 and count 10.
    /// </summary>
    private string scoreForReport  = "0";
    private string factorForReport = "0";
    private string factorForLoadRanking  = "0";
    private string indexForQueryScore1  = "1";
    private string countForQueryScore1  = "10";
    /// <summary>
    /// Only the exact upper-case text N or Y starts a query. Any other value, including lower case,
    /// makes the query button do nothing and shows no message.
    /// </summary>
    private string         isPrev1      = "N";
    private string indexForQueryScore2  = "1";
    private string countForQueryScore2  = "10";
    private string         isPrev2      = "N";
    
    void Awake() {
        // Starts inactive, so Update and OnGUI do not run until the main example component enables
        // this one.
        enabled = false;
    }
    
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Enables the main menu component, found by object name and type, before disabling
            // this one, so control passes back to the menu.
            GameObject.Find ("HSPExample").GetComponent<HSPExample>().enabled = true;
            enabled = false;
        }
    }
    
    void OnGUI() {
        HSPGUI.PresetGUI ();
        GUILayout.Space (10);
        GUILayout.BeginHorizontal ();
        GUILayout.BeginVertical ();
        
        // While the first touch is dragging, its vertical delta is added to the stored offset
        // before the scroll view is begun with it.
        if (Input.touchCount > 0) {
            if (Input.GetTouch(0).phase == TouchPhase.Moved) {
                scrollPosition.y += Input.GetTouch(0).deltaPosition.y;
            }
        }
        // The returned position is stored so the offset carries over to the next pass. This
        // BeginScrollView is closed by the EndScrollView after the last box.
        scrollPosition = GUILayout.BeginScrollView (scrollPosition, GUILayout.MinWidth (HSPGUI.MenuWidth));
        
        if (HSPGUI.Button ("Back to main")) {
            GameObject.Find ("HSPExample").GetComponent<HSPExample>().enabled = true;
            enabled = false;
        }
        GUILayout.Space (10);
        
        // 랭킹 정보를 서버에서부터 로딩
        GUILayout.BeginVertical ("Box");
        if (HSPGUI.Button ("Load\n ranking info")) {
            // Asks for every ranking of the current game. The reply is listed in the text area,
            // but none of the rankings is kept.
            HSPRanking.LoadRankings (HSPCore.GetInstance ().GetGameNo (), new CallbackLoadRankings());
        }
        GUILayout.EndVertical ();
        
        // 랭킹 정보를 서버에 전송
        GUILayout.BeginVertical ("Box");
        HSPGUI.LabelAndTextField ("Score", ref scoreForReport);
        HSPGUI.LabelAndTextField ("Factor", ref factorForReport);
        if (HSPGUI.Button ("Report\n ranking score")) {
            double score;
            int factor;
            // Blank, non-numeric or out-of-range text sends nothing.
            if (double.TryParse (scoreForReport, out score) && int.TryParse (factorForReport, out factor)) {
                // Example: Score 1500.5 and Factor 2 report 1500.5 under factor 2. double.TryParse
                // follows the device's current culture, so the accepted decimal separator depends
                // on locale. The third argument is always passed as an empty string.
                HSPRanking.ReportRankingScore (score, factor, string.Empty, new CallbackReportRanking ());
            }
        }
        GUILayout.EndVertical ();
        
        // factor에 해당하는 랭킹 정보를 서버에서 받아서 랭킹 레퍼런스를 받아옴
        GUILayout.BeginVertical ("Box");
        HSPGUI.LabelAndTextField ("Factor", ref factorForLoadRanking);
        if (HSPGUI.Button ("Load\n ranking")) {
            int factor;
            // A factor that does not parse as an int sends no request and leaves the text area
            // unchanged.
            if (int.TryParse (factorForLoadRanking, out factor)) {
                HSPRanking.LoadRanking (HSPCore.GetInstance ().GetGameNo (), factor, new CallbackLoadRanking());
            }
        }
        GUILayout.EndVertical ();
        
        // scope가 ALL이고, period가 ALLTIME인 scores를 받아옴
        GUILayout.BeginVertical ("Box");
        HSPGUI.LabelAndTextField ("Index", ref indexForQueryScore1);
        HSPGUI.LabelAndTextField ("Count",  ref countForQueryScore1);
        HSPGUI.LabelAndTextField ("Is previous?(Y/N)", ref isPrev1);
        if (HSPGUI.Button ("Query\n score with all")) {
            // Without a ranking stored by a successful Load ranking, the query cannot be sent, so
            // the text area shows a hint instead.
            if (loadedRanking != null) {
                int index, count;
                // With the defaults this passes index 1 and count 10 unchanged. Text that does not
                // parse as an int sends nothing and shows no message.
                if (int.TryParse (indexForQueryScore1, out index) && int.TryParse (countForQueryScore1, out count)) {
                    if (isPrev1.Equals("N")) {
                        loadedRanking.QueryScoresByScope (HSPRanking.HSPRankingScope.RANKING_SCOPE_ALL, HSPRanking.HSPRankingPeriod.RANKING_PERIOD_ALLTIME, index, count, new CallbackQueryScore ());
                    } else if (isPrev1.Equals("Y")){
                        // Y calls the Previous variant with exactly the same scope, period, index,
                        // count and callback type as the N branch.
                        loadedRanking.QueryPreviousScoresByScope (HSPRanking.HSPRankingScope.RANKING_SCOPE_ALL, HSPRanking.HSPRankingPeriod.RANKING_PERIOD_ALLTIME, index, count, new CallbackQueryScore ());
                    }
                }
            } else {
                textString = "LoadRanking must be called.";
            }
        }
        GUILayout.EndVertical ();
        
        // scope가 FRIENDS이고, period가 ALLTIME인 scores를 받아옴
        GUILayout.BeginVertical ("Box");
        HSPGUI.LabelAndTextField ("Index", ref indexForQueryScore2);
        HSPGUI.LabelAndTextField ("Count",  ref countForQueryScore2);
        HSPGUI.LabelAndTextField ("Is previous?(Y/N)", ref isPrev2);
        if (HSPGUI.Button ("Query score\n with friend")) {
            if (loadedRanking != null) {
                int index, count;
                if (int.TryParse (indexForQueryScore2, out index) && int.TryParse (countForQueryScore2, out count)) {
                    if (isPrev2.Equals("N")) {
                        // Both scope query boxes reply through CallbackQueryScore, so their
                        // results are shown the same way, and whichever reply arrives later
                        // replaces the other.
                        loadedRanking.QueryScoresByScope (HSPRanking.HSPRankingScope.RANKING_SCOPE_FRIENDS, HSPRanking.HSPRankingPeriod.RANKING_PERIOD_ALLTIME, index, count, new CallbackQueryScore ());
                    } else if (isPrev2.Equals("Y")){
                        loadedRanking.QueryPreviousScoresByScope (HSPRanking.HSPRankingScope.RANKING_SCOPE_FRIENDS, HSPRanking.HSPRankingPeriod.RANKING_PERIOD_ALLTIME, index, count, new CallbackQueryScore ());
                    }
                }
            } else {
                textString = "LoadRanking must be called.";
            }
        }
        GUILayout.EndVertical ();
        
        // scope가 AROUND이고, period가 ALLTIME인 scores를 받아옴
        GUILayout.BeginVertical ("Box");
        HSPGUI.LabelAndTextField ("Index", ref indexForQueryScore2);
        HSPGUI.LabelAndTextField ("Count",  ref countForQueryScore2);
        HSPGUI.LabelAndTextField ("Is previous?(Y/N)", ref isPrev2);
        if (HSPGUI.Button ("Query score\n with around")) {
            if (loadedRanking != null) {
                int index, count;
                if (int.TryParse (indexForQueryScore2, out index) && int.TryParse (countForQueryScore2, out count)) {
                    if (isPrev2.Equals("N")) {
                        // Centres the query on the member number that HSPCore returns instead of a
                        // scope. It replies through CallbackQueryScoreAround, whose callback has
                        // no separate own-score argument.
                        loadedRanking.QueryScoresAroundMemberNo (HSPCore.GetInstance ().GetMemberNo (), HSPRanking.HSPRankingPeriod.RANKING_PERIOD_ALLTIME, index, count, new CallbackQueryScoreAround ());
                    } else if (isPrev2.Equals("Y")){
                        loadedRanking.QueryPreviousScoresAroundMemberNo (HSPCore.GetInstance ().GetMemberNo (), HSPRanking.HSPRankingPeriod.RANKING_PERIOD_ALLTIME, index, count, new CallbackQueryScoreAround ());
                    }
                }
            } else {
                textString = "LoadRanking must be called.";
            }
        }
        GUILayout.EndVertical ();
        
        // Closes the scroll view and then the left column, in reverse order of opening; GUILayout
        // groups must be balanced on every pass.
        GUILayout.EndScrollView ();
        GUILayout.EndVertical ();
        
        GUILayout.BeginVertical ();
        
        // Reserves half the screen width and the full screen height for the text area. The return
        // value of GUI.TextArea is ignored, so anything typed there is lost, and textString is
        // redrawn on every pass.
        Rect rect = GUILayoutUtility.GetRect (Screen.width / 2, Screen.height);
        GUI.TextArea (rect, textString);
        
        GUILayout.EndVertical ();
        GUILayout.EndHorizontal ();
        
        // Undoes PresetGUI. It is reached on every pass because no branch above returns early.
        HSPGUI.RestoreGUI ();
    }
    
    
    /// <summary>
    /// Receives the full ranking list together with the representing factor and period.
    /// </summary>
    public class CallbackLoadRankings: HSPRanking.HSPLoadRankingsCB {
        
        public void OnRankingsLoad(List<HSPRanking> rankings, int repFactor, HSPRanking.HSPRankingPeriod repPeriod, HSPResult result) {
            // The using block disposes the result after its text has been read, whether the call
            // succeeded or failed.
            using (result) {
                textString = HSPExampleUtil.GetDisplayHSPResult (result);
                if (result.IsSuccess ()) {
                    textString += HSPExampleUtil.GetDisplayCallbackResult (
                        "Representing ranking factor", repFactor);
                    
                    textString += HSPExampleUtil.GetDisplayCallbackResult (
                        "Representing ranking period", repPeriod);
                    
                    // Example: three rankings produce one Total count line reading 3, followed by
                    // four lines and a blank line for each ranking.
                    textString += HSPExampleUtil.GetDisplayCallbackResult (
                        "Total count", rankings.Count);
                    foreach (HSPRanking ranking in rankings) {
                        textString += HSPExampleUtil.GetDisplayCallbackResult (
                            "Factor", ranking.GetFactor ());
                        
                        textString += HSPExampleUtil.GetDisplayCallbackResult (
                            "Name", ranking.GetName ());
                        
                        textString += HSPExampleUtil.GetDisplayCallbackResult (
                            "Unit", ranking.GetUnit ());
                        
                        textString += HSPExampleUtil.GetDisplayCallbackResult (
                            "String", ranking.ToString ());
                        
                        textString += "\n";
                        // Each ranking is disposed once it has been printed, so nothing from this
                        // list can be queried later. Queries rely on the reference from Load
                        // ranking instead.
                        ranking.Dispose ();
                    }
                }
            }
        }
    }
    
    
    public class CallbackReportRanking: HSPRanking.HSPReportRankingCB {
        
        /// <summary>
        /// The callback carries only the result, so its summary is all that is shown.
        /// </summary>
        public void OnRankingReport(HSPResult result) {
            using (result) {
                textString = HSPExampleUtil.GetDisplayHSPResult (result);
            }
        }
    }
    
    
    public class CallbackLoadRanking: HSPRanking.HSPLoadRankingCB {
        
        public void OnRankingLoad(HSPRanking ranking, HSPResult result) {
            using (result) {
                // A failed load leaves any earlier stored ranking in place, so queries keep
                // working against it.
                textString = HSPExampleUtil.GetDisplayHSPResult (result);
                if (result.IsSuccess ()){
                    // The reference is kept and not disposed here, because the score queries use
                    // it later; a newer successful load disposes and replaces it.
                    if (loadedRanking != null) {
                        loadedRanking.Dispose ();
                    }
                    loadedRanking = ranking;
                    
                    textString += HSPExampleUtil.GetDisplayCallbackResult (
                        "Factor", ranking.GetFactor ());
                    
                    textString += HSPExampleUtil.GetDisplayCallbackResult (
                        "Name", ranking.GetName ());
                    
                    textString += HSPExampleUtil.GetDisplayCallbackResult (
                        "Unit", ranking.GetUnit ());
                    
                    textString += HSPExampleUtil.GetDisplayCallbackResult (
                        "String", ranking.ToString ());
                }
            }
        }
    }
    
    
    public class CallbackQueryScore: HSPRanking.HSPQueryScoresByScopeCB {
        
        /// <summary>
        /// myScore holds the caller's own entry, and scores holds the requested entries. Both are
        /// disposed after printing.
        /// </summary>
        public void OnScoresReceive(HSPScore myScore, List<HSPScore> scores, HSPResult result) {
            using (result) {
                textString = HSPExampleUtil.GetDisplayHSPResult (result);
                if (result.IsSuccess ()) {
                    textString += HSPExampleUtil.GetDisplayCallbackResult (
                        "My grade", myScore.GetGrade ());
                    
                    textString += HSPExampleUtil.GetDisplayCallbackResult (
                        "My score", myScore.GetScore ());
                    
                    // Each score adds grade, score and member number lines and is then disposed,
                    // so list entries are not usable after this loop.
                    foreach (HSPScore score in scores) {
                        textString += HSPExampleUtil.GetDisplayCallbackResult (
                            "Grade", score.GetGrade ());
                        
                        textString += HSPExampleUtil.GetDisplayCallbackResult (
                            "Score", score.GetScore ());
                        
                        textString += HSPExampleUtil.GetDisplayCallbackResult (
                            "Member No", score.GetMemberNo ());
                        
                        textString += "\n";
                        score.Dispose ();
                    }
                }
            }
            // Runs after the using block has ended, so it is reached on the failure path as well
            // as on success.
            myScore.Dispose ();
        }
    }
    
    
    /// <summary>
    /// Handles replies to the around-member queries, which list scores without a separate own-score
    /// entry.
    /// </summary>
    public class CallbackQueryScoreAround: HSPRanking.HSPQueryScoresAroundMemberNoCB {
        
        public void OnScoresReceive(List<HSPScore> scores, HSPResult result) {
            using (result) {
                textString = HSPExampleUtil.GetDisplayHSPResult (result);
                if (result.IsSuccess ()) {
                    foreach (HSPScore score in scores) {
                        textString += HSPExampleUtil.GetDisplayCallbackResult (
                            "Grade", score.GetGrade ());
                        
                        textString += HSPExampleUtil.GetDisplayCallbackResult (
                            "Score", score.GetScore ());
                        
                        textString += HSPExampleUtil.GetDisplayCallbackResult (
                            "Member No", score.GetMemberNo ());
                        
                        textString += "\n";
                        // Disposed right after printing, just as in the scope query callback.
                        score.Dispose ();
                    }
                }
            }
        }
    }
}
