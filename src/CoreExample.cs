/*
 * Drives a sample screen that exercises login, logout, account mapping, account withdrawal and
 * service-property loading through HSPCore. The component starts disabled and is switched on by
 * the main menu. Escape or the back button hands control back to the HSPExample component on the
 * object named HSPExample. Each button passes a fresh callback object with its request. When the
 * callback runs, it writes a formatted report into the shared static textString, which OnGUI draws
 * in the right-hand text area on every pass. Only the login callback also touches other
 * components: it flags this one as logged in and refreshes the main menu text.
 */
using UnityEngine;

/*
This example shows how to use the core api of HSP Unity SDK.
*/
public class CoreExample : MonoBehaviour {
    /*
    Public value section
    */
    [HideInInspector]
    public bool isLoggedIn = false;

    /*
    Private value section
    */
    private static string textString = string.Empty;

    /// <summary>
    /// Index of the chosen row in oauthProviderTypes. The provider switch in OnGUI turns it back
    /// into the enum, with 0 and 1 picking the first two types and any other value the third.
    /// </summary>
    private int selectedOAuthProviderType;
    /// <summary>
    /// Index of the chosen row in mappingTypes. Only 0 selects the guest type; any other value
    /// leaves the OAuth type.
    /// </summary>
    private int selectedMappingType;

    private Vector2 scrollPosition = Vector2.zero;

    /// <summary>
    /// Free text typed by the user. Only "Y" or "N", in either case, starts a login, so any other
    /// value makes the Login button do nothing.
    /// </summary>
    private string useManualLoginInput = "Y";
    /// <summary>
    /// Follows the same Y/N rule as useManualLoginInput and is passed as the overwrite flag of the
    /// mapping request.
    /// </summary>
    private string overwrite = "N";

    /// <summary>
    /// These labels feed the selection grid, so their order must match the cases of the provider
    /// switch in OnGUI. If the array is reordered, a clicked label sends a different provider.
    /// </summary>
    private string[] oauthProviderTypes = {HSPCore.HSPOAuthProviderType.kHSPOAuthProviderType_NaverJ.ToString(), HSPCore.HSPOAuthProviderType.kHSPOAuthProviderType_GREE.ToString(), HSPCore.HSPOAuthProviderType.kHSPOAuthProviderType_Layer7.ToString()};
    private string[] mappingTypes = {HSPCore.HSPMappingType.kHSPMappingType_Guest.ToString(), HSPCore.HSPMappingType.kHSPMappingType_OAuth.ToString()};

    /*
    Unity GUI section
    */
    void Awake ()
    {
        // Keeps this screen inactive at startup, so its Update and OnGUI run only after the main
        // menu's Core button enables it.
        enabled = false;
    }

    // Update is called once per frame
    void Update ()
    {
        if( Input.GetKeyDown( KeyCode.Escape ) )
        {
            // View sample(main menu)
            GameObject.Find("HSPExample").GetComponent<HSPExample>().enabled = true;
            // Disabling this component after enabling the menu keeps the two screens from drawing
            // and handling Escape at the same time.
            enabled = false;
        }
    }

    void OnApplicationPause( bool isPaused )
    {
        // Runs only on resume (isPaused false) for a session that is already logged in, and
        // re-issues a login with false. No callback object is given, so nothing on this screen
        // displays the outcome.
        if( HSPCore.GetInstance() != null && HSPCore.IsLoggendIn == true && isPaused == false )
        {
            HSPCore.GetInstance().Login(false, null);
        }
    }

    /// <summary>
    /// Unity calls this for layout and for each input event. Every Begin call below is paired with
    /// an End call in the same pass. PresetGUI at the top must be matched by RestoreGUI at the
    /// bottom, because RestoreGUI writes back the font sizes PresetGUI saved.
    /// </summary>
    void OnGUI()
    {
        // Set GUI configuration by resolution
        HSPGUI.PresetGUI();
        GUILayout.Space( 10 );

        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical();

        // Adds the first finger's drag to the scroll offset so the menu can be scrolled by touch.
        // For example, a delta of 12 moves y from 30 to 42 before BeginScrollView applies it.
        if( Input.touchCount > 0 )
        {
            Touch touch = Input.GetTouch( 0 );
            if( touch.phase == TouchPhase.Moved )
            {
                scrollPosition.y += Input.GetTouch( 0 ).deltaPosition.y;
            }
        }

        // BeginScrollView returns the position after its own input handling, so the field is
        // reassigned on every pass.
        scrollPosition = GUILayout.BeginScrollView( scrollPosition, GUILayout.MinWidth( HSPGUI.MenuWidth ) );

        if( HSPGUI.Button("Back to main") )
        {
            // View sample(main menu)
            GameObject.Find("HSPExample").GetComponent<HSPExample>().enabled = true;
            enabled = false;
        }

        GUILayout.Space( 10 );

        GUILayout.BeginVertical("Box");

        HSPGUI.LabelAndTextField("Use manual login?(Y/N)", ref useManualLoginInput);

        if( HSPGUI.Button("Login") )
        {
            // Request HSP login
            if( useManualLoginInput.ToUpper() == "Y" )
            {
                HSPCore.GetInstance().Login( true, new CallbackLogin() );
            }
            else if( useManualLoginInput.ToUpper() == "N" )
            {
                HSPCore.GetInstance().Login( false, new CallbackLogin() );
            }
        }
        GUILayout.EndVertical();

        GUILayout.BeginVertical("Box");
        // The grid is drawn with the selection font and returns the clicked index, or the previous
        // one when nothing was clicked.
        selectedOAuthProviderType = HSPGUI.SelectionGrid( selectedOAuthProviderType, oauthProviderTypes, 1, GUILayout.Width( Screen.width / 2 ) );

        if( HSPGUI.Button("Login with\nOAuth provider") )
        {
            // Request HSP login with OAuth provider
            HSPCore.HSPOAuthProviderType oauthProviderType = HSPCore.HSPOAuthProviderType.kHSPOAuthProviderType_Layer7;
            // Starts from the third provider type and overrides it only for indices 0 and 1. For
            // example, index 2 hits the default case and keeps the third type.
            switch( selectedOAuthProviderType )
            {
            case 0 :
                oauthProviderType = HSPCore.HSPOAuthProviderType.kHSPOAuthProviderType_NaverJ;
                break;
            case 1 :
                oauthProviderType = HSPCore.HSPOAuthProviderType.kHSPOAuthProviderType_GREE;
                break;
            default :
                break;
            }

            HSPCore.GetInstance().Login( oauthProviderType, new CallbackLogin() );
        }
        GUILayout.EndVertical();

        GUILayout.BeginVertical("Box");
        if( HSPGUI.Button("Logout") )
        {
            // Request HSP logout
            HSPCore.GetInstance().Logout( new CallbackLogout() );
        }
        GUILayout.EndVertical();

        GUILayout.BeginVertical("Box");
        selectedMappingType = HSPGUI.SelectionGrid( selectedMappingType, mappingTypes, 1, GUILayout.Width( Screen.width / 2 ) );

        HSPGUI.LabelAndTextField("Overwrite?(Y/N)", ref overwrite);

        if( HSPGUI.Button("Mapping account") )
        {
            // Mapping account by selected mapping type
            HSPCore.HSPMappingType mappingType = HSPCore.HSPMappingType.kHSPMappingType_OAuth;
            // Only index 0 replaces the preset OAuth type, so index 1 sends an OAuth mapping.
            switch( selectedMappingType )
            {
            case 0 :
                mappingType = HSPCore.HSPMappingType.kHSPMappingType_Guest;
                break;
            }
            
            // As with login, any answer other than Y or N sends no mapping request at all.
            if( overwrite.ToUpper() == "Y" )
            {
                HSPCore.GetInstance().RequestMappingToAccount( mappingType, true, new CallbackReqRemapping() );
            }
            else if( overwrite.ToUpper() == "N" )
            {
                HSPCore.GetInstance().RequestMappingToAccount( mappingType, false, new CallbackReqRemapping() );
            }
        }
        GUILayout.EndVertical();

        GUILayout.BeginVertical("Box");
        if( HSPGUI.Button("Withdraw\n account") )
        {
            // Request HSP account withdrawal
            HSPCore.GetInstance().WithdrawAccount( new CallbackWithdrawAccount() );
        }
        GUILayout.EndVertical();

        GUILayout.BeginVertical("Box");
        if( HSPGUI.Button("Load service\n properties") )
        {
            // Request loading of the service properties
            HSPCore.GetInstance().GetServiceProperties().LoadServiceProperties( new CallbackLoadServiceProperties() );
        }
        GUILayout.EndVertical();

        GUILayout.EndScrollView();

        GUILayout.EndVertical();

        GUILayout.BeginVertical();

        // Reserves a rect half the screen wide and the full screen high beside the menu. The text
        // area shows whatever the last callback wrote.
        Rect innerRect = GUILayoutUtility.GetRect( Screen.width / 2, Screen.height );
        GUI.TextArea( innerRect, textString );

        GUILayout.EndVertical();

        GUILayout.EndHorizontal();

        // Restore GUI style
        HSPGUI.RestoreGUI();
    }

    /*
    Callback section
    */
    public class CallbackLogin : HSPCore.HSPLoginCB
    {
        /// <summary>
        /// Replaces the whole report with the result first. Account details are appended only when
        /// the login succeeded and isPlayable is true.
        /// </summary>
        public void OnLogin( HSPResult result, bool isPlayable)
        {
            // The using block disposes result when it ends, so everything needed from it must be
            // read inside the block; the other callbacks follow the same pattern.
            using( result )
            {
                textString = HSPExampleUtil.GetDisplayHSPResult( result );

                if( result.IsSuccess() && isPlayable == true )
                {
                    // The callback holds no reference to any component, so it searches the scene
                    // for the CoreExample and HSPExample instances to set the login flag and
                    // refresh the main menu text.
                    GameObject.FindObjectOfType<CoreExample>().isLoggedIn = true;
                    GameObject.FindObjectOfType<HSPExample>().SetMainViewString();

                    // GetDisplayCallbackResult yields an empty string for a null value, so any
                    // value that is null simply drops out of the report.
                    textString += HSPExampleUtil.GetDisplayCallbackResult( "Member No", HSPCore.GetInstance().GetMemberNo() );
                    textString += HSPExampleUtil.GetDisplayCallbackResult( "Ticket", HSPCore.GetInstance().GetTicket() );
                    textString += HSPExampleUtil.GetDisplayCallbackResult( "Is Loggend in", HSPCore.IsLoggendIn );
                    textString += HSPExampleUtil.GetDisplayCallbackResult( "Login type", HSPCore.GetInstance().GetLoginType() );
                }
            }
        }
    }

    public class CallbackLogout : HSPCore.HSPLogoutCB
    {
        public void OnLogout( HSPResult result )
        {
            using( result )
            {
                textString = HSPExampleUtil.GetDisplayHSPResult( result );

                // On failure only the result block is shown.
                if( result.IsSuccess() )
                {
                    textString += HSPExampleUtil.GetDisplayCallbackResult( "Is Loggend in", HSPCore.IsLoggendIn );
                }
            }
        }
    }

    public class CallbackReqRemapping : HSPCore.HSPReMappingAndMemberNoCB
    {
        /// <summary>
        /// Shows the result followed by the current account fields, whether or not the mapping
        /// succeeded.
        /// </summary>
        public void OnIdpIDMap( HSPResult result, long prevMemberNo )
        {
            using( result )
            {
                textString = HSPExampleUtil.GetDisplayHSPResult( result );

                textString += HSPExampleUtil.GetDisplayCallbackResult( "Member No", HSPCore.GetInstance().GetMemberNo() );
                textString += HSPExampleUtil.GetDisplayCallbackResult( "Ticket", HSPCore.GetInstance().GetTicket() );
                textString += HSPExampleUtil.GetDisplayCallbackResult( "Is Loggend in", HSPCore.IsLoggendIn );
                textString += HSPExampleUtil.GetDisplayCallbackResult( "Login type", HSPCore.GetInstance().GetLoginType() );
            }
        }
    }

    public class CallbackWithdrawAccount : HSPCore.HSPWithdrawAccountCB
    {
        public void OnAccountWithdraw( HSPResult result )
        {
            using( result )
            {
                // Replaces the text with the result alone.
                textString = HSPExampleUtil.GetDisplayHSPResult( result );
            }
        }
    }

    public class CallbackLoadServiceProperties : HSPServiceProperties.HSPLoadServicePropertiesCB
    {
        public void OnServicePropertiesLoad( HSPResult result )
        {
            using( result )
            {
                textString = HSPExampleUtil.GetDisplayHSPResult( result );

                // Both web addresses are read back from the service properties after the load,
                // regardless of whether it succeeded.
                textString += HSPExampleUtil.GetDisplayCallbackResult( "Smart Terms URL", HSPCore.GetInstance().GetServiceProperties().GetWebURL(HSPServiceProperties.HSPWebName.kHSPWebName_TOS) );
                textString += HSPExampleUtil.GetDisplayCallbackResult( "Personal Info Collection URL", HSPCore.GetInstance().GetServiceProperties().GetWebURL(HSPServiceProperties.HSPWebName.kHSPWebName_PIC) );
            }
        }
    }
}
