/*
 * Provides a Unity IMGUI test screen that opens HSP UI views: a support view picked from a list, a
 * web view for a typed URL, an alert with terms, and a Joga web view. The first two report their
 * outcome straight from the launcher's bool return. The last two write their outcome into the
 * static textString from nested callback classes. The screen starts disabled and returns control
 * to the HSPExample component on Back or Escape.
 */
using UnityEngine;

public class UiViewExample : MonoBehaviour {
    private static string textString = string.Empty;
    
    private Vector2 scrollPosition = Vector2.zero;
    /// <summary>
    /// The positions of these labels are what the switch in OnGUI maps to view names, so reordering
    /// them changes which view each label opens.
    /// </summary>
    private string[] uiViews = {"CS Center", "FAQ", "Notice", "TOAST Event"};
    private int selectedUiView = 0;
    /// <summary>
    /// Initial text of the URL field; before launching, the code only checks that it is not empty.
    /// </summary>
    private string webViewUrl = "http://www.naver.com";
    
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
        
        GUILayout.BeginVertical ("Box");
        selectedUiView = HSPGUI.SelectionGrid (selectedUiView, uiViews, 1, GUILayout.Width (Screen.width / 2));
        if (HSPGUI.Button ("Launch UI view")) {
            string viewName = null;
            // Example: selecting the third label, index 2, launches supports.notice. Index 0 and
            // any unlisted index fall through to supports.cscenter.
            switch (selectedUiView) {
            case 1:
                viewName = "supports.faq";
                break;
            case 2:
                viewName = "supports.notice";
                break;
            case 3:
                viewName = "supports.toast.event";
                break;
            default:
                viewName = "supports.cscenter";
                break;
            }
            
            HSPUiUri uri     = HSPUiFactory.GetUiUri (viewName);
            // Launch reports success as a bool right away, so this box needs no callback.
            bool isSuccess  = HSPUiLauncher.GetInstance ().Launch (uri);
            if (isSuccess) {
                textString = string.Format ("UI view [{0}] is launched.", viewName);
            } else {
                textString = string.Format ("Failed to launch UI view [{0}].", viewName);
            }
        }
        GUILayout.EndVertical ();
        
        GUILayout.BeginVertical ("Box");
        HSPGUI.LabelAndTextField ("URL", ref webViewUrl);
        if (HSPGUI.Button ("Launch web view")) {
            // An empty URL skips the launcher and shows the same failure text as a failed launch.
            if (!string.IsNullOrEmpty (webViewUrl)) {
                HSPUiUri uri     = HSPUiFactory.GetUiUri ("webview");
                // The title and the typed URL are attached as named parameters of the webview URI
                // before it is launched.
                uri.SetParameter ("_title", "HSP web view");
                uri.SetParameter ("weburl", webViewUrl);
                
                bool isSuccess  = HSPUiLauncher.GetInstance ().Launch (uri);
                
                if (isSuccess) {
                    textString = string.Format ("Web view is launched.\n URL : {0}", webViewUrl);
                } else {
                    textString = "Failed to launch web view.";
                }
            } else {
                textString = "Failed to launch web view.";
            }
        }
        GUILayout.EndVertical ();
        
        GUILayout.BeginVertical ("Box");
        if (HSPGUI.Button ("Launch alert view\n with Toast terms")) {
            // The outcome is not known at this point; CallbackAlertViewWithToastTerms shows
            // whether the terms were agreed to.
            HSPUtil.AlertViewWithToastTerms (new CallbackAlertViewWithToastTerms());
        }
        GUILayout.EndVertical ();
        
        GUILayout.BeginVertical ("Box");
        if (HSPGUI.Button ("Launch\n Joga web view")) {
            HSPUtil.JogaWebView (new CallbackJogaWebView());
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
    
    public class CallbackAlertViewWithToastTerms: HSPUtil.HSPAlertViewWithToastTermsCB {
        
        /// <summary>
        /// Replaces the text area with a single line holding the agreement flag.
        /// </summary>
        public void onCheckResult(bool isAgree){
            textString = HSPExampleUtil.GetDisplayCallbackResult(
                "Is agree?", isAgree);
        }
    }
    
    public class CallbackJogaWebView: HSPUtil.HSPJogaWebViewCB {
        
        /// <summary>
        /// Shows the result status value as one line, replacing any earlier text.
        /// </summary>
        public void onResult(HSPUtil.HSPJogaResult resultStatus){
            textString = HSPExampleUtil.GetDisplayCallbackResult(
                "Joga result", resultStatus);
        }
    }
}
