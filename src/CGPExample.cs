/*
 * Drives a test screen for the HSPCGP promotion calls. Each button in a scrolling left column
 * starts a check, lookup, launch, completion or custom-data send, and the right half of the screen
 * shows the static textString. Check promotion must succeed first, because its callback stores the
 * shape-to-state map that Get promotion reads. Get promotion must then land in the one-on-one
 * state to store the item that the launch and complete buttons use. The component starts disabled
 * and hands control back to the HSPExample component on Escape or Back.
 */
using System.Collections.Generic;
using UnityEngine;

public class CGPExample : MonoBehaviour
{
	/// <summary>
	/// Static so the check-promotion callback can fill it. It stays null until a check succeeds.
	/// </summary>
	private static Dictionary<int, int> currentPromotionStateDic;
	/// <summary>
	/// Set only by the one-on-one branch of Get promotion, to the first item of the list it gets
	/// back; the launch and both complete buttons read it.
	/// </summary>
	private HSPCGP.HSPPromotionItem testPromotionItem;
	private int selectedShapeType;

	void Awake ()
	{
		// Stays off until something enables it. The Escape and Back handlers below enable the
		// HSPExample component on the object named HSPExample and turn this one off again.
		this.enabled = false;
	}
	
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			GameObject.Find ("HSPExample").GetComponent<HSPExample> ().enabled = true;
			this.enabled = false;
		}
	}

	private Vector2 scrollPosition = Vector2.zero;
	/// <summary>
	/// Static so the nested callback classes, which hold no reference to this component, can write
	/// results that OnGUI then shows.
	/// </summary>
	private static string textString = string.Empty;
	private string sendCustomDataKey = "LEVEL";
	private string sendCustomDataValue = "5";
	/// <summary>
	/// Labels for the selection grid, built from the enum names in NONE, BANNER, TEXTBUTTON order.
	/// </summary>
	private string[] shapeTypes = new string[] { HSPCGP.HSPShapeType.NONE.ToString (),
		HSPCGP.HSPShapeType.BANNER.ToString (),
		HSPCGP.HSPShapeType.TEXTBUTTON.ToString () };
	
	void OnGUI ()
	{
		HSPGUI.PresetGUI ();
		GUILayout.Space (10);
		GUILayout.BeginHorizontal ();
		GUILayout.BeginVertical ();
		
		//for scroll position
		if (Input.touchCount > 0) {
			// Drags of the first touch move the scroll view by hand: a drag of 12 pixels adds 12
			// to scrollPosition.y before BeginScrollView reads it.
			if (Input.GetTouch (0).phase == TouchPhase.Moved) {
				scrollPosition.y += Input.GetTouch (0).deltaPosition.y;
			}
		}
		
		scrollPosition = GUILayout.BeginScrollView (scrollPosition, GUILayout.MinWidth (HSPGUI.MenuWidth));

		//back to main scene
		if (HSPGUI.Button ("Back to main")) {
			GameObject.Find ("HSPExample").GetComponent<HSPExample> ().enabled = true;
			this.enabled = false;
		}
		GUILayout.Space (10);

		//check promotion
		GUILayout.BeginVertical ("Box");
		if (HSPGUI.Button ("Check promotion")) {
			// The outcome appears in the panel only when CallbackCheckPromotion runs.
			HSPCGP.CheckPromotion (new CallbackCheckPromotion ());
		}
		GUILayout.EndVertical ();
		
		//get promotion info state
		GUILayout.BeginVertical ("Box");
		selectedShapeType = HSPGUI.SelectionGrid (selectedShapeType, shapeTypes, 1, GUILayout.Width (Screen.width / 2));
		if (HSPGUI.Button ("Get promotion ")) {
			// The grid index is used as the shape type's value, so index 1 is BANNER.
			// Before Check promotion has succeeded there is no state: the message stays and the switch
			// shows nothing. It throws if the returned map has no entry for the chosen shape.
			HSPCGP.HSPPromotionState hspPromotionState = (HSPCGP.HSPPromotionState)(currentPromotionStateDic != null ? currentPromotionStateDic [selectedShapeType] : -1);		
			// Clearing the panel here matters because the banner-wall and banner-one cases append
			// to textString rather than replace it.
			textString = currentPromotionStateDic != null ? string.Empty : "CheckPromotion must be called.";

			switch (hspPromotionState) {
			case HSPCGP.HSPPromotionState.NONE:
				textString = "Normal promotion is none.";
				break;
			case HSPCGP.HSPPromotionState.ONEONONE:
				// Info is requested for shape NONE whatever the grid selection is. The first item
				// becomes the stored item, and an empty list makes the [0] index throw.
				List<HSPCGP.HSPPromotionItem> promotionItemList1 = HSPCGP.GetPromotionInfo (HSPCGP.HSPShapeType.NONE);
				testPromotionItem = promotionItemList1 [0];
				
				textString = HSPExampleUtil.GetDisplayCallbackResult ("Promotion type", testPromotionItem.GetPromotionType ());
				textString += HSPExampleUtil.GetDisplayCallbackResult ("Promotion ID", testPromotionItem.GetPromotionId ());
				textString += HSPExampleUtil.GetDisplayCallbackResult ("Promotion banner URL(Land)", testPromotionItem.GetPromotionBannerLandUrl ());
				textString += HSPExampleUtil.GetDisplayCallbackResult ("Promotion banner URL(Portrait)", testPromotionItem.GetPromotionBannerPortUrl ());
				textString += HSPExampleUtil.GetDisplayCallbackResult ("Promotion type code", testPromotionItem.GetTypeCode ());
				textString += HSPExampleUtil.GetDisplayCallbackResult ("Promotion button URL", testPromotionItem.GetButtonUrl ());
				textString += HSPExampleUtil.GetDisplayCallbackResult ("Promotion event URL", testPromotionItem.GetEventUrl ());
				textString += HSPExampleUtil.GetDisplayCallbackResult ("Promotion bubble text", testPromotionItem.GetBubbleText ());
				break;
			case HSPCGP.HSPPromotionState.BANNER_WALL:
				List<HSPCGP.HSPPromotionItem> promotionItemList2 = HSPCGP.GetPromotionInfo (HSPCGP.HSPShapeType.NONE);
				foreach (HSPCGP.HSPPromotionItem promotionItem in promotionItemList2) {
					textString += HSPExampleUtil.GetDisplayCallbackResult ("Promotion type", promotionItem.GetPromotionType ());
					textString += HSPExampleUtil.GetDisplayCallbackResult ("Reward code", promotionItem.GetRewardCode ());
					textString += HSPExampleUtil.GetDisplayCallbackResult ("Reward value", promotionItem.GetRewardValue ());
					textString += "\n";
				}
				break;
			case HSPCGP.HSPPromotionState.BANNER_ONE:
				List<HSPCGP.HSPPromotionItem> promotionItemList3 = HSPCGP.GetPromotionInfo (HSPCGP.HSPShapeType.NONE);
				foreach (HSPCGP.HSPPromotionItem promotionItem in promotionItemList3) {
					// Items of promotion type 1 get the full banner fields, and every other type
					// gets only the reward fields. Neither banner case stores an item, so Launch
					// still needs a one-on-one result.
					if (promotionItem.GetPromotionType () == 1) {
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Promotion type", promotionItem.GetPromotionType ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Promotion ID", promotionItem.GetPromotionId ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Promotion banner URL(Land)", promotionItem.GetPromotionBannerLandUrl ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Promotion banner URL(Portrait)", promotionItem.GetPromotionBannerPortUrl ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Promotion type code", promotionItem.GetTypeCode ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Promotion button URL", promotionItem.GetButtonUrl ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Promotion event URL", promotionItem.GetEventUrl ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Promotion bubble text", promotionItem.GetBubbleText ());
						textString += "\n";
					} else {
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Promotion type", promotionItem.GetPromotionType ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Reward code", promotionItem.GetRewardCode ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Reward value", promotionItem.GetRewardValue ());
						textString += "\n";
					}
				}
				break;
			// Also reached with the -1 used when no map exists, which leaves the message set
			// above.
			default:
				break;
			}
		}
		GUILayout.EndVertical ();
		
		//launch promotion
		GUILayout.BeginVertical ("Box");
		if (HSPGUI.Button ("Launch\n promotion")) {
			// Guarded because only a one-on-one Get promotion sets the item; otherwise the panel
			// says so instead of calling.
			if (testPromotionItem != null) {
				HSPCGP.LaunchPromotion (testPromotionItem);
			} else {
				textString = "Not exist promotion info";
			}
		}
		GUILayout.EndVertical ();
		
		//launch promotion list in web
		GUILayout.BeginVertical ("Box");
		if (HSPGUI.Button ("Launch\n promotion(web)")) {
			HSPCGP.LaunchPromotionListInWeb ();
		}
		GUILayout.EndVertical ();
		
		//complete promotion
		GUILayout.BeginVertical ("Box");
		if (HSPGUI.Button ("Complete\n promotion")) {
			// Passes the item from the last one-on-one Get promotion as it stands; the install
			// variant below does the same.
			HSPCGP.CompletePromotion (testPromotionItem);
		}
		GUILayout.EndVertical ();
		
		//complete install promotion
		GUILayout.BeginVertical ("Box");
		if (HSPGUI.Button ("Complete\n install promotion")) {
			HSPCGP.CompleteInstallPromotion (testPromotionItem);
		}
		GUILayout.EndVertical ();

		//send custom data
		GUILayout.BeginVertical ("Box");
		HSPGUI.LabelAndTextField ("Custom data key", ref sendCustomDataKey);
		HSPGUI.LabelAndTextField ("Custom data value", ref sendCustomDataValue);
		long customDataValue;
		// Button is evaluated first, so it runs every frame whatever the fields hold. The send
		// happens only with a non-empty key and a value that parses as long: the defaults LEVEL
		// and 5 send 5, while 5.5 or an empty value sends nothing and shows no message.
		if (HSPGUI.Button ("Send\n Custom Data") && !string.IsNullOrEmpty (sendCustomDataKey) && long.TryParse (sendCustomDataValue, out customDataValue)) {
			HSPCGP.SendCustomData (sendCustomDataKey, customDataValue, new CallbackSendCustomData ());
		}
		GUILayout.EndVertical ();

		GUILayout.EndScrollView ();		
		GUILayout.EndVertical ();
		
		GUILayout.BeginVertical ();		
		// Claims half the screen width and the full height for the result panel beside the menu
		// column.
		Rect rectCGP = GUILayoutUtility.GetRect (Screen.width / 2, Screen.height);		
		GUI.TextArea (rectCGP, textString);
		GUILayout.EndVertical ();
		GUILayout.EndHorizontal ();
		
		// Pairs with PresetGUI at the start of OnGUI.
		HSPGUI.RestoreGUI ();
	}
	
	/// <summary>
	/// callback
	/// </summary>
	public class CallbackCheckPromotion : HSPCGP.HSPCheckPromotionMapCB
	{
		/// <summary>
		/// On success, stores the map for Get promotion and lists each shape with its state. On
		/// failure, only the result text is shown and any earlier map stays. The using block
		/// disposes result after the text is built.
		/// </summary>
		public void OnCheckPromotion (Dictionary<int, int> promotionStateMap, HSPResult result)
		{
			using (result) {
				textString = HSPExampleUtil.GetDisplayHSPResult (result);
				if (result.IsSuccess ()) {
					currentPromotionStateDic = promotionStateMap;
					foreach (KeyValuePair<int, int> kvp in promotionStateMap) {
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Shape type", (HSPCGP.HSPShapeType)kvp.Key);
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Promotion state", (HSPCGP.HSPPromotionState)kvp.Value);
					}
				}
			}
		}
	}

	public class CallbackSendCustomData : HSPCGP.HSPSendCustomDataCB
	{
		/// <summary>
		/// Replaces the panel with the send result, then disposes the result.
		/// </summary>
		public void OnSendCustomData (HSPResult result)
		{
			using (result) {
				textString = HSPExampleUtil.GetDisplayHSPResult (result);
			}
		}
	}
}
