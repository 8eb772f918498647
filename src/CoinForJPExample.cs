/*
 * Drives a test screen for the HSPCoinJp coin calls. Buttons in a scrolling left column send
 * charge, use, balance and two history requests, built from fixed test values plus the current
 * member number from HSPCore, and the right half of the screen shows textString. Each request
 * names its own callback class. Every callback first replaces textString with the result display,
 * then appends the returned fields only on success. textString is static so these nested callbacks
 * can write it without a reference to the component, and the screen starts disabled and returns
 * control to the HSPExample component on Escape or Back.
 */
using UnityEngine;

public class CoinForJPExample : MonoBehaviour
{
	void Awake ()
	{
		// Off until enabled from outside; Unity runs Update and OnGUI only while the component is
		// enabled.
		this.enabled = false;
	}
	
	void Update ()
	{
		// Escape leaves the screen the same way the Back button does: it re-enables HSPExample,
		// found by object name, and disables this component.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			GameObject.Find ("HSPExample").GetComponent<HSPExample> ().enabled = true;
			this.enabled = false;
		}
	}
	
	private Vector2 scrollPosition = Vector2.zero;
	/// <summary>
	/// Static and shared with all four callback classes. Each callback overwrites it, so the panel
	/// shows only the latest response.
	/// </summary>
	private static string textString = string.Empty;
	
	void OnGUI ()
	{
		HSPGUI.PresetGUI ();
		GUILayout.Space (10);
		GUILayout.BeginHorizontal ();
		GUILayout.BeginVertical ();
		
		//for scroll position
		if (Input.touchCount > 0) {
			// Moves the scroll view with drags of the first touch, adding the touch's vertical
			// movement to the offset that BeginScrollView uses next.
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

		//charge coin
		GUILayout.BeginVertical ("Box");
		if (HSPGUI.Button ("Charge coin")) {
			// Request values are fixed literals passed through as they stand, with only the member
			// number taken at press time. chkDup is Y, and the text fields are empty strings
			// rather than null.
			HSPChargeCoinData requestData = new HSPChargeCoinData () {
				chnl = "JB",
				memberNo = HSPCore.GetInstance ().GetMemberNo (),
				pgId = "50002",
				coinType = "T2",
				payAmt = 100,
				location = string.Empty,
				title = string.Empty,
				memo = string.Empty,
				mgrId = string.Empty,
				svcInf = string.Empty,
				chkDup = "Y",
				reserved = string.Empty
			}; 
			// Charge and use share CallbackCoin, so both responses are shown with the same twelve
			// fields.
			HSPCoinJp.RequestChargeCoin (requestData, new CallbackCoin ());
		}
		GUILayout.EndVertical ();
		
		//use coin
		GUILayout.BeginVertical ("Box");
		if (HSPGUI.Button ("Use coin")) {
			// Same channel and coin type as the charge request, spending 200 of item testitem
			// under cp testcp.
			HSPUseCoinData requestData = new HSPUseCoinData () {
				chnl = "JB",
				memberNo = HSPCore.GetInstance ().GetMemberNo (),
				coinType = "T2",
				cpId = "testcp",
				itemId = "testitem",
				useAmt = 200,
				location = string.Empty,
				title = string.Empty,
				memo = string.Empty,
				mgrId = string.Empty,
				svcInf = string.Empty,
				chkDup = "Y",
				reserved = string.Empty
			}; 
			HSPCoinJp.RequestUseCoin (requestData, new CallbackCoin ());
		}
		GUILayout.EndVertical ();
		
		//balance coin
		GUILayout.BeginVertical ("Box");
		if (HSPGUI.Button ("Query\n coin balances")) {
			string chnl = "JB";
			// GetMemberNo is called on each press rather than cached, as in the other requests.
			long memberNo = HSPCore.GetInstance ().GetMemberNo ();
			string coinType = "T2";
			string reserved = string.Empty;
			// The balance query takes plain arguments instead of a data object, and its callback
			// receives five separate balances.
			HSPCoinJp.QueryCoinBalance (chnl, memberNo, coinType, reserved, new CallbackQueryCoinBalance ());
		}
		GUILayout.EndVertical ();

		//history of charged coin
		GUILayout.BeginVertical ("Box");
		if (HSPGUI.Button ("Query history of\n charged coin")) {
			HSPChargeCoinHistoryData chargeCoinHistoryData = new HSPChargeCoinHistoryData ();
			chargeCoinHistoryData.chnl = "JB";
			chargeCoinHistoryData.memberNo = HSPCore.GetInstance ().GetMemberNo ();
			chargeCoinHistoryData.coinType = "T2";
			// Dates are yyyyMMdd strings with a fixed test range, May and June 2014.
			chargeCoinHistoryData.stDt = "20140501";
			chargeCoinHistoryData.edDt = "20140630";
			// Only page 1 is asked for, with page size 500; nothing here requests later pages.
			chargeCoinHistoryData.pageNo = 1;
			chargeCoinHistoryData.pageSize = 500;
			chargeCoinHistoryData.excludePgIds = "40001";
			chargeCoinHistoryData.reserved = string.Empty;
			// Only the charge-history query takes this flag, and it is passed as false here.
			bool isThreadRequest = false;
			HSPCoinJp.QueryChargeCoinHistory (isThreadRequest, chargeCoinHistoryData, new CallbackQueryChargeCoinHistory ());
		}
		GUILayout.EndVertical ();

		//history of using coin
		GUILayout.BeginVertical ("Box");
		if (HSPGUI.Button ("Query history of\n used coin")) {
			HSPUseCoinHistoryData useCoinHistoryData = new HSPUseCoinHistoryData ();
			useCoinHistoryData.chnl = "JB";
			useCoinHistoryData.memberNo = HSPCore.GetInstance ().GetMemberNo ();
			useCoinHistoryData.coinType = "T2";
			useCoinHistoryData.stDt = "20140501";
			useCoinHistoryData.edDt = "20140630";
			useCoinHistoryData.pageNo = 1;
			useCoinHistoryData.pageSize = 500;
			// Uses the same item id as the Use coin request.
			useCoinHistoryData.itemId = "testitem";
			useCoinHistoryData.reserved = string.Empty;
			// Unlike the charge-history call, this one takes no thread flag and no excluded pg
			// ids, and sets an item id instead.
			HSPCoinJp.QueryUseCoinHistory (useCoinHistoryData, new CallbackQueryUseCoinHistory ());
		}
		GUILayout.EndVertical ();

		GUILayout.EndScrollView ();		
		GUILayout.EndVertical ();
		
		GUILayout.BeginVertical ();		
		// Claims half the screen width and the full height for the result panel beside the menu
		// column.
		Rect rectCoinForJP = GUILayoutUtility.GetRect (Screen.width / 2, Screen.height);		
		GUI.TextArea (rectCoinForJP, textString);
		GUILayout.EndVertical ();
		GUILayout.EndHorizontal ();
		
		// Closes the pairing with PresetGUI at the start of OnGUI.
		HSPGUI.RestoreGUI ();
	}

	public class CallbackCoin : HSPCoinJp.HSPCoinCB
	{
		/// <summary>
		/// Handles both charge and use results. Fields are appended only when the call succeeded
		/// and returnData is non-null. returnData is disposed inside that branch after its last
		/// field is read, while the using block disposes result in every case.
		/// </summary>
		public void onCoin (HSPCoinData returnData, HSPResult result)
		{
			using (result) {
				textString = HSPExampleUtil.GetDisplayHSPResult (result);
				if (result.IsSuccess () && returnData != null) {
					textString += HSPExampleUtil.GetDisplayCallbackResult ("Code", returnData.GetRtnCd ());
					textString += HSPExampleUtil.GetDisplayCallbackResult ("Pay Sequence", returnData.GetRtnPaySeq ());
					textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 1 amount", returnData.GetChrg1Amt ());
					textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 2 amount", returnData.GetChrg2Amt ());
					textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 3 amount", returnData.GetChrg3Amt ());
					textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 4 amount", returnData.GetChrg4Amt ());
					// Total charge amount and total charge balance come from GetMinusAmt and
					// GetMinusBal; the panel shows the labels, not the getter names.
					textString += HSPExampleUtil.GetDisplayCallbackResult ("Total charge amount", returnData.GetMinusAmt ());
					textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 1 balance", returnData.GetChrg1Bal ());
					textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 2 balance", returnData.GetChrg2Bal ());
					textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 3 balance", returnData.GetChrg3Bal ());
					textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 4 balance", returnData.GetChrg4Bal ());
					textString += HSPExampleUtil.GetDisplayCallbackResult ("Total charge balance", returnData.GetMinusBal ());
					returnData.Dispose ();
				}
			}
		}
	}

	public class CallbackQueryCoinBalance : HSPCoinJp.HSPQueryCoinBalanceCB
	{
		/// <summary>
		/// Each balance arrives as its own argument, and reserved is not shown. On failure the five
		/// values are ignored and only the result text appears.
		/// </summary>
		public void onQueryCoinBalance (long chrg1Bal, long chrg2Bal, long chrg3Bal, long chrg4Bal, long totalBal, string reserved, HSPResult result)
		{
			using (result) {
				textString = HSPExampleUtil.GetDisplayHSPResult (result);
				if (result.IsSuccess ()) {
					textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 1 balance", chrg1Bal);
					textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 2 balance", chrg2Bal);
					textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 3 balance", chrg3Bal);
					textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 4 balance", chrg4Bal);
					textString += HSPExampleUtil.GetDisplayCallbackResult ("Total charge balance", totalBal);
				}
			}
		}
	}

	public class CallbackQueryChargeCoinHistory : HSPCoinJp.HSPQueryChargeCoinHistoryCB
	{
		/// <summary>
		/// On success, for each history record, appends 28 labelled fields and a blank line, then
		/// disposes the record once its fields are read. An empty list leaves just the result text,
		/// and reserved is not used.
		/// </summary>
		public void onQueryChargeCoinHistory (System.Collections.Generic.List<HSPChargeCoinHistory> chargeCoinHistoryList, string reserved, HSPResult result)
		{
			using (result) {
				textString = HSPExampleUtil.GetDisplayHSPResult (result);
				if (result.IsSuccess ()) {
					foreach (HSPChargeCoinHistory chargeCoinHistory in chargeCoinHistoryList) {
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Package sequence", chargeCoinHistory.GetPkgSeq ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Payment sequence", chargeCoinHistory.GetPaySeq ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Tr type", chargeCoinHistory.GetTrType ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Payment amount", chargeCoinHistory.GetPayAmt ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Coin balance", chargeCoinHistory.GetCoinBal ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 1 balance", chargeCoinHistory.GetChrg1Bal ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 2 balance", chargeCoinHistory.GetChrg2Bal ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 3 balance", chargeCoinHistory.GetChrg3Bal ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 4 balance", chargeCoinHistory.GetChrg4Bal ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 1 amount", chargeCoinHistory.GetChrg1Amt ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 2 amount", chargeCoinHistory.GetChrg2Amt ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 3 amount", chargeCoinHistory.GetChrg3Amt ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 4 amount", chargeCoinHistory.GetChrg4Amt ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Pg ID", chargeCoinHistory.GetPgId ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Cp ID", chargeCoinHistory.GetCpId ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Memo", chargeCoinHistory.GetMemo ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Manager ID", chargeCoinHistory.GetMgrId ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Item ID", chargeCoinHistory.GetItemId ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Title", chargeCoinHistory.GetTitle ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Payment date", chargeCoinHistory.GetPayDate ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Cancel?", chargeCoinHistory.GetCancelFg ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Item ID for charging", chargeCoinHistory.GetChargeItemId ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Currency", chargeCoinHistory.GetCurrency ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Location", chargeCoinHistory.GetLocation ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Carrier auth no", chargeCoinHistory.GetAuthNo ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Carrier auth date", chargeCoinHistory.GetAuthDate ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Data no", chargeCoinHistory.GetRowCnt ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Total data count", chargeCoinHistory.GetTotalCnt ());
						textString += "\n";
						// Disposed inside the loop only after all its fields are read; moving this
						// above the reads would have them read from an object already disposed.
						chargeCoinHistory.Dispose ();
					}
				}
			}
		}
	}

	public class CallbackQueryUseCoinHistory : HSPCoinJp.HSPQueryUseCoinHistoryCB
	{
		/// <summary>
		/// Same pattern as the charge-history callback, with 19 fields per record. It includes the
		/// cancel document number but leaves out the package sequence, charge amounts, currency,
		/// location and carrier fields.
		/// </summary>
		public void onQueryUseCoinHistory (System.Collections.Generic.List<HSPUseCoinHistory> useCoinHistoryList, string reserved, HSPResult result)
		{
			using (result) {
				textString = HSPExampleUtil.GetDisplayHSPResult (result);
				if (result.IsSuccess ()) {
					foreach (HSPUseCoinHistory useCoinHistory in useCoinHistoryList) {
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Payment sequence", useCoinHistory.GetPaySeq ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Tr type", useCoinHistory.GetTrType ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Payment amount", useCoinHistory.GetPayAmt ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Coin balance", useCoinHistory.GetCoinBal ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 1 balance", useCoinHistory.GetChrg1Bal ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 2 balance", useCoinHistory.GetChrg2Bal ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 3 balance", useCoinHistory.GetChrg3Bal ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Charge 4 balance", useCoinHistory.GetChrg4Bal ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Pg ID", useCoinHistory.GetPgId ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Cp ID", useCoinHistory.GetCpId ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Memo", useCoinHistory.GetMemo ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Manager ID", useCoinHistory.GetMgrId ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Item ID", useCoinHistory.GetItemId ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Title", useCoinHistory.GetTitle ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Payment date", useCoinHistory.GetPayDate ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Cancel?", useCoinHistory.GetCancelFg ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Doc no for cancel", useCoinHistory.GetReqDocno ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Data no", useCoinHistory.GetRowCnt ());
						textString += HSPExampleUtil.GetDisplayCallbackResult ("Total data count", useCoinHistory.GetTotalCnt ());
						textString += "\n";
						// Disposed after its last field is read, like the charge-history records.
						useCoinHistory.Dispose ();
					}
				}
			}
		}
	}
}
