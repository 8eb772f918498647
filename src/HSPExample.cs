/*
 * Acts as the sample's main menu. It creates the HSPCore instance on start, sizes fonts for the
 * screen, and lists buttons that each enable one example component and disable this one, so a
 * single screen draws at a time. The right-hand text area shows the static textString. That text
 * stays empty until SetMainViewString fills it, as the CoreExample login callback does. Escape on
 * this screen quits the application.
 */
using UnityEngine;

public sealed class HSPExample : MonoBehaviour {

    /// <summary>
    /// Written only by SetMainViewString and drawn by OnGUI_Sample on every pass.
    /// </summary>
    private static string textString = string.Empty;

    private bool isInit = false;

    private Vector2 scrollPosition = Vector2.zero;

    // Use this for initialization
    void Start() {
        if( isInit == false )
        {
            // isInit keeps the value CreateInstance returns, so it stays false if creation reports
            // failure.
            isInit = HSPCore.CreateInstance();
        }

        // Font sizes must be chosen before the first OnGUI, because PresetGUI copies them into the
        // skin on every pass.
        HSPGUI.ApplyResolution();
    }

    // Update is called once per frame
    void Update() {

        if( Input.GetKeyDown( KeyCode.Escape ) )
        {
            // Reached only while the menu is enabled. CoreExample handles Escape itself by
            // switching back to this menu.
            Application.Quit();
        }
    }

    void OnGUI() {
        OnGUI_Sample();
    }

    void OnGUI_Sample()
    {
        // Set GUI configuration by resolution
        HSPGUI.PresetGUI();
        GUILayout.Space( 5 );
        // The box spans the screen minus 30 pixels; for example, 1080 gives at least 1050.
        GUILayout.Box( "HSPUnitySDK " + HSPUtil.HSPUnitySDKVersion + " Ver.", GUILayout.MinWidth( Screen.width - 30 ) );

        GUILayout.BeginHorizontal();

        GUILayout.BeginVertical();

        if( Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved )
            scrollPosition.y += Input.GetTouch(0).deltaPosition.y;

        scrollPosition = GUILayout.BeginScrollView( scrollPosition, GUILayout.MinWidth( HSPGUI.MenuWidth ) );

        if( HSPGUI.Button("Core") )
        {
            // The object is looked up by name, so it must be called HSPExample. The other buttons
            // use components on this same object, so all example screens sit together on it.
            GameObject.Find("HSPExample").GetComponent<CoreExample>().enabled = true;
            enabled = false;
        }

        if( HSPGUI.Button("Profile") )
        {
            gameObject.GetComponent<ProfileExample>().enabled = true;
            enabled = false;
        }

        if( HSPGUI.Button("Friend(Amigo)") )
        {
            gameObject.GetComponent<AmigoExample>().enabled = true;
            enabled = false;
        }

        if( HSPGUI.Button("Ranking") )
        {
            gameObject.GetComponent<RankingExample>().enabled = true;
            enabled = false;
        }

        if( HSPGUI.Button("Purchase") )
        {
            gameObject.GetComponent<PurchaseExample>().enabled = true;
            enabled = false;
        }

        if( HSPGUI.Button("CGP(Promotion)") )
        {
            gameObject.GetComponent<CGPExample>().enabled = true;
            enabled = false;
        }

        if( HSPGUI.Button("Social Service") )
        {
            gameObject.GetComponent<SocialServiceExample>().enabled = true;
            enabled = false;
        }

        if( HSPGUI.Button("UI/Web view") )
        {
            gameObject.GetComponent<UiViewExample>().enabled = true;
            enabled = false;
        }

        if( HSPGUI.Button("Coin\n(Hangame JP)") )
        {
            gameObject.GetComponent<CoinForJPExample>().enabled = true;
            enabled = false;
        }

        if( HSPGUI.Button("Util") )
        {
            gameObject.GetComponent<UtilExample>().enabled = true;
            enabled = false;
        }

        GUILayout.EndScrollView();

        GUILayout.EndVertical();

        GUILayout.BeginVertical();

        Rect innerRect = GUILayoutUtility.GetRect( Screen.width / 2, Screen.height );
        GUI.TextArea( innerRect, textString );

        GUILayout.EndVertical();

        GUILayout.EndHorizontal();

        // Restore GUI style
        HSPGUI.RestoreGUI();
    }

    public void SetMainViewString()
    {
        // Display client configuration
        textString = HSPExampleUtil.GetDisplayConfiguration();
        // Without a core instance, only the configuration block is shown.
        if( HSPCore.GetInstance() != null )
        {
            textString += "\n";
            textString += ">>>> HSP SDK Info\n";
            textString += string.Format( "[HSP Unity SDK version] : {0}\n", HSPUtil.HSPUnitySDKVersion );
            textString += string.Format( "[HSP Native SDK version] : {0}\n", HSPUtil.GetHSPVersion() );
            textString += string.Format( "[Game No] : {0}\n", HSPCore.GetInstance().GetGameNo() );
            textString += string.Format( "[Game ID] : {0}\n", HSPCore.GetInstance().GetGameID() );
            textString += string.Format( "[Game version] : {0}\n", HSPCore.GetInstance().GetGameVersion() );
        }
    }
}
