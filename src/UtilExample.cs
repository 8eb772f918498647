/*
 * A Unity OnGUI test screen for HSP SDK utility calls that the HSPExample component switches on
 * and that hands control back to it. The left column is a scroll view of buttons that call
 * HSPUtil, HSPMessage and HSPBip; the right column shows textString. Results come either at once
 * or through the nested callback classes, which write textString so that the next OnGUI pass shows
 * them.
 */
using UnityEngine;

public class UtilExample : MonoBehaviour {
	
	private Vector2 scrollPosition = Vector2.zero;

	/// <summary>
	/// Static so the nested callback classes can write it without an instance; it keeps its text
	/// while the screen is disabled.
	/// </summary>
	private static string textString = string.Empty;

	private string pushNoti = "Y";
	private string neloMessage = "test msg";

	void Awake() {
		// Starts disabled, so Unity calls neither Update nor OnGUI until HSPExample or another
		// script sets enabled to true.
		enabled = false;
	}

	void Update() {
		// Escape, which Unity also raises for the Android back key, gives control back to
		// HSPExample and turns this screen off.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			GameObject.Find ("HSPExample").GetComponent<HSPExample>().enabled = true;
			enabled = false;
		}
	}
	
	void OnGUI()
	{
		HSPGUI.PresetGUI();
		
		GUILayout.Space(10);
		
		GUILayout.BeginHorizontal();
		{
			GUILayout.BeginVertical();
			{
				// Only the first touch in its Moved phase scrolls the view, only vertically, by
				// its frame delta.
				if(Input.touchCount > 0)
				{
				    if(Input.GetTouch(0).phase == TouchPhase.Moved)
				    {
				        scrollPosition.y += Input.GetTouch(0).deltaPosition.y;
				    }
				}
				scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.MinWidth(HSPGUI.MenuWidth));
				
				if(HSPGUI.Button("Back to main"))
				{
					GameObject.Find ("HSPExample").GetComponent<HSPExample>().enabled = true;
					enabled = false;
				}
				
				GUILayout.Space(10);
				

				GUILayout.BeginVertical("Box");
				{
					if(HSPGUI.Button("Get HSP SDK\n Version"))
					{
						textString = HSPExampleUtil.GetDisplayCallbackResult("HSP SDK Version", HSPUtil.GetHSPVersion());
					}
				}
				GUILayout.EndVertical();
				
				GUILayout.BeginVertical("Box");
				{
					HSPGUI.LabelAndTextField("Push notification on/off(Y/N)", ref pushNoti);
					if(HSPGUI.Button("Set push\n notification"))
					{
						// Anything but exactly "N" turns push on, including "n" or an empty field.
						bool isOn = true;
						if (pushNoti == "N")
							isOn = false;
						HSPMessage.SetPushNotification(isOn, new CallbackSetPushNotification());
					}
				}
				GUILayout.EndVertical();

				
				GUILayout.BeginVertical("Box");
				{
					if(HSPGUI.Button("Address Book"))
					{
						HSPUtil.QueryAddressBookInfos(new CallbackAddressBookInfo());
					}
				}
				GUILayout.EndVertical();

				
				GUILayout.BeginVertical("Box");
				{
					HSPGUI.LabelAndTextField("Message", ref neloMessage);
					if(HSPGUI.Button("Report\n NELO Log"))
					{
						HSPBip.ReportNeloLog(HSPBip.HSPNeloLogLevel.HSPNeloLogLevelDebug , neloMessage);
					}
				}
				GUILayout.EndVertical();
				
				GUILayout.BeginVertical("Box");
				{
					if(HSPGUI.Button("System Language Code"))
					{
						textString = HSPExampleUtil.GetDisplayCallbackResult("System Language code", HSPUtil.GetSystemLanguageCode());
					}
				}
				GUILayout.EndVertical();
				
				GUILayout.BeginVertical("Box");
				{
					if(HSPGUI.Button("Country Code"))
					{
						textString = HSPExampleUtil.GetDisplayCallbackResult("Country code", HSPUtil.GetCountryCode());
					}
				}
				GUILayout.EndVertical();
				
				GUILayout.BeginVertical("Box");
				{
					if(HSPGUI.Button("Carrier Info"))
					{
						textString = HSPExampleUtil.GetDisplayCallbackResult("Carrier name", HSPUtil.GetCarrierName());
						// Appends the carrier code after the name so both stay shown.
						textString += HSPExampleUtil.GetDisplayCallbackResult("Carrier code", HSPUtil.GetCarrierCode());
					}
				}
				GUILayout.EndVertical();


				GUILayout.EndScrollView();
			}
			GUILayout.EndVertical();
				
			GUILayout.BeginVertical();
			{
				// The result area reserves half the screen width and the full screen height.
				Rect textArea = GUILayoutUtility.GetRect(Screen.width/2, Screen.height);
				GUI.TextArea(textArea , textString);
			}
			GUILayout.EndVertical();
		}
		GUILayout.EndHorizontal();

		HSPGUI.RestoreGUI();
	}

	public class CallbackAddressBookInfo : HSPUtil.HSPAddressBookInfoCB
	{
		public void onReceive(System.Collections.Generic.List<HSPAddressBookPersonalInfo> addressBookPersonalInfos
		                      , HSPResult result)
		{
			// using disposes result when the block ends, so result must not be kept past this
			// method.
			using(result)
			{
				UtilExample.textString = HSPExampleUtil.GetDisplayHSPResult(result);
				if(result.IsSuccess())
				{
					// On success this shows the total, then a name line and a phone line for each
					// entry; on failure only the result text is shown.
					UtilExample.textString += HSPExampleUtil.GetDisplayCallbackResult("Total count" , addressBookPersonalInfos.Count);
					foreach(HSPAddressBookPersonalInfo addressBookPersonalInfo in addressBookPersonalInfos )
					{
						UtilExample.textString += HSPExampleUtil.GetDisplayCallbackResult("Name" , addressBookPersonalInfo.GetName());
						UtilExample.textString += HSPExampleUtil.GetDisplayCallbackResult("Phone no" , addressBookPersonalInfo.GetPhoneNo());
					}
				}
			}
		}
	}

	public class CallbackSetPushNotification : HSPMessage.HSPSetPushNotificationCB
	{
		public void OnPushNotificationSet(HSPResult result)
		{
			using(result)
			{
				UtilExample.textString = HSPExampleUtil.GetDisplayHSPResult(result);
			}
		}
	}
}
