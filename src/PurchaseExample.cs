/*
 * Builds a Unity IMGUI screen that tries out the payment and item delivery calls of the HSP SDK. A
 * scrolling menu sends purchases, gift purchases, product info queries and delivery requests, and
 * a right pane shows text results. Like the profile screen, it starts disabled and hands control
 * back to the HSPExample component through Escape or the Back button. Each call passes a nested
 * callback object that writes into the static textString drawn by OnGUI; the product info
 * callbacks list every product, and for HSP products every item inside it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PurchaseExample : MonoBehaviour {

	/// <summary>
	/// Static so the nested callbacks can write into it without an instance; callbacks that receive
	/// an HSPResult replace the text, while the Google and Apple product callbacks append to it.
	/// </summary>
	private static string textString = string.Empty;

	private Vector2 scrollPosition = Vector2.zero;

	private string purchaseProductId = string.Empty;

	private string purchaseForGiftProductId = string.Empty;
	private string memberNoForGift = string.Empty;

	/// <summary>
	/// Starts with a preset product id so the Google product query can be sent without typing.
	/// </summary>
	private string googleAppleProductId = "hsp.banana.10";

	private string deliveryTxId = string.Empty;
	private string itemSeq1 = string.Empty; 
	private string itemSeq2 = string.Empty; 

	void Awake () {
		// Starts disabled so neither Update nor OnGUI runs until HSPExample enables this
		// component.
		enabled = false;
	}

	void Update() {
		// Escape enables HSPExample, found by GameObject name, and disables this screen, the same
		// as the Back button.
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

		if (Input.touchCount > 0) {
			if (Input.GetTouch(0).phase == TouchPhase.Moved) {
				// Unlike the profile screen, the full vertical drag is added to the scroll, so a
				// 40 pixel drag scrolls 40.
				scrollPosition.y += Input.GetTouch(0).deltaPosition.y;
			}
		}
		scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.MinWidth(HSPGUI.MenuWidth));

		if (HSPGUI.Button("Back to main")) {
			GameObject.Find("HSPExample").GetComponent<HSPExample>().enabled = true;
			enabled = false;
		}

		GUILayout.Space(10);

		GUILayout.BeginVertical("Box");
		HSPGUI.LabelAndTextField ("Product ID", ref purchaseProductId);
		if (HSPGUI.Button("Purchase")) {
			// An empty product id sends nothing and prints nothing.
			if (!string.IsNullOrEmpty(purchaseProductId)) {
				HSPPayment.Purchase (purchaseProductId, new CallbackPurchase ());
			}
		}
		GUILayout.EndVertical();

		GUILayout.BeginVertical("Box");
		HSPGUI.LabelAndTextField ("Product ID", ref purchaseForGiftProductId);
		HSPGUI.LabelAndTextField ("Member No", ref memberNoForGift);
		if (HSPGUI.Button("Purchase\n for Gift")) {
			long giftMemberNo;
			if (!string.IsNullOrEmpty(purchaseForGiftProductId) && long.TryParse(memberNoForGift, out giftMemberNo)) {
				// The overload with a member number buys the product as a gift for that member.
				// The product must be non-empty and the member number a number, else nothing is sent.
				HSPPayment.Purchase (purchaseForGiftProductId, giftMemberNo, new CallbackPurchase ());
			}
		}
		GUILayout.EndVertical();

		GUILayout.BeginVertical("Box");
		if (HSPGUI.Button("Request\n product info")) {
			HSPPayment.requestProductInfos (new CallbackReqProductInfo ());
		}
		GUILayout.EndVertical();

		GUILayout.BeginVertical("Box");
		HSPGUI.LabelAndTextField ("Product ID", ref googleAppleProductId);
		if (HSPGUI.Button ("Request Google\n product info")) {
			// The id is wrapped in a list; an empty field leaves the list empty, and the count
			// check then sends nothing.
			List<string> productIds = new List<string> ();
			if (!string.IsNullOrEmpty (googleAppleProductId)) {
				productIds.Add (googleAppleProductId);
			}
			if (productIds.Count > 0) {
				HSPPayment.requestGoogleIabProductInfos (productIds, new CallbackGoogleProductInfo ());
			}
		}
		GUILayout.EndVertical();

		GUILayout.BeginVertical("Box");
		if (HSPGUI.Button("Request\n item delivery")) {
			HSPItemDelivery.RequestItemDelivery (new CallbackReqItemDelivery ());
		}
		GUILayout.EndVertical();

		GUILayout.BeginVertical("Box");
		if (HSPGUI.Button("Finish\n item delivery")) {
			// The call needs a transaction id and at least one item sequence, and empty sequence
			// fields are skipped; Convert.ToInt64 throws a FormatException on text that is not a
			// number instead of skipping it.
			if (!string.IsNullOrEmpty(deliveryTxId)) {
				List<long> itemSequences = new List<long> ();
				if (!string.IsNullOrEmpty (itemSeq1)) {
					itemSequences.Add (Convert.ToInt64(itemSeq1));
				}
				if (!string.IsNullOrEmpty (itemSeq2)) {
					itemSequences.Add (Convert.ToInt64(itemSeq2));
				}
				if (itemSequences.Count > 0) {
					// No callback is passed, so this call writes nothing to the result pane.
					HSPItemDelivery.FinishItemDelivery(Convert.ToInt64(deliveryTxId), itemSequences);
				}
			}
		}
		GUILayout.EndVertical();

		GUILayout.EndScrollView();
		GUILayout.EndVertical();

		//Result
		GUILayout.BeginVertical();
		Rect screenRect = GUILayoutUtility.GetRect(Screen.width/2, Screen.height);
		GUI.TextArea(screenRect, textString);
		GUILayout.EndVertical ();

		GUILayout.EndHorizontal();

		//Restore GUI settings
		HSPGUI.RestoreGUI();
	}

	public class CallbackPurchase : HSPPayment.HSPPurchaseCB {
		
		public void OnPurchase(HSPResult result) {
			// The using block disposes the result once its text has been read.
			using (result) {
				textString = HSPExampleUtil.GetDisplayHSPResult (result);
			}
		}
	}

	public class CallbackReqProductInfo : HSPPayment.HSPProductInfosCB {

		public void onProductInfos(List<HSPPaymentProductInfo> productInfos, HSPResult result) {
			using (result) {
				textString = HSPExampleUtil.GetDisplayHSPResult (result);
				// On success the text lists the total count, then each product's fields and its
				// items, with a blank line after each product.
				if (result.IsSuccess()) {
					textString += HSPExampleUtil.GetDisplayCallbackResult("Total count", productInfos.Count);	
					foreach (HSPPaymentProductInfo productInfo in productInfos) {
						textString += HSPExampleUtil.GetDisplayCallbackResult("ID", productInfo.GetProductID());
						textString += HSPExampleUtil.GetDisplayCallbackResult("Name", productInfo.GetProductName());
						textString += HSPExampleUtil.GetDisplayCallbackResult("Info", productInfo.GetProductInformation());
						textString += HSPExampleUtil.GetDisplayCallbackResult("Description", productInfo.GetProductDescription());
						textString += HSPExampleUtil.GetDisplayCallbackResult("Price", productInfo.GetPrice());
						textString += HSPExampleUtil.GetDisplayCallbackResult("Currency", productInfo.GetCurrency());
						// The validity period is shown as the start and end dates joined by " ~ ".
						textString += HSPExampleUtil.GetDisplayCallbackResult("Valid date", string.Format ("{0} ~ {1}", productInfo.GetValidStartDate (), productInfo.GetValidEndDate ()));
						foreach (HSPPaymentItemInfo itemInfo in productInfo.GetItemInfoList()) {
							textString += HSPExampleUtil.GetDisplayCallbackResult("Item ID", itemInfo.GetItemID(), true);
							textString += HSPExampleUtil.GetDisplayCallbackResult("Item name", itemInfo.GetItemName(), true);
							textString += HSPExampleUtil.GetDisplayCallbackResult("Item info", itemInfo.GetItemInfomation(), true);
							textString += HSPExampleUtil.GetDisplayCallbackResult("Item desc", itemInfo.GetItemDescription(), true);
							textString += HSPExampleUtil.GetDisplayCallbackResult("Provide type", itemInfo.GetItemProvideType(), true);
							textString += HSPExampleUtil.GetDisplayCallbackResult("Item quantity", itemInfo.GetItemQuantity(), true);
							textString += HSPExampleUtil.GetDisplayCallbackResult("Item use type", itemInfo.GetItemUseType(), true);
						}
						textString += "\n";
						// Each product is disposed once its fields and items have been appended.
						productInfo.Dispose ();
					}
				}
			}
		}
	}

	public class CallbackGoogleProductInfo : HSPPayment.HSPGoogleProductInfoCB {

		/// <summary>
		/// No HSPResult arrives here, so nothing clears textString, and the entries are appended
		/// after whatever text was shown before.
		/// </summary>
		public void onProductInfos(List<GoogleProductInfo> googleProductInfoList) {
			foreach (GoogleProductInfo googleProductInfo in googleProductInfoList) {
				textString += HSPExampleUtil.GetDisplayCallbackResult("Product ID", googleProductInfo.mProductId);
				textString += HSPExampleUtil.GetDisplayCallbackResult("Title", googleProductInfo.mTitle);
				textString += HSPExampleUtil.GetDisplayCallbackResult("Desc.", googleProductInfo.mDescription);
				// Price and currency code are joined with no separator, so 1.99 and USD show as
				// 1.99USD.
				textString += HSPExampleUtil.GetDisplayCallbackResult("Price", googleProductInfo.mPrice + googleProductInfo.mCurrencyCode);
				textString += HSPExampleUtil.GetDisplayCallbackResult("Type", googleProductInfo.mType);
				textString += "\n";
			}
		}
	}

	public class CallbackAppleProductInfo : HSPPayment.HSPStoreProductInfoCB {

		/// <summary>
		/// Uses the same appending layout as the Google callback, for StoreProductInfo fields plus
		/// the price locale.
		/// </summary>
		public void onProductInfos(List<StoreProductInfo> storeProductInfoList) {
			foreach (StoreProductInfo storeProductInfo in storeProductInfoList) {
				textString += HSPExampleUtil.GetDisplayCallbackResult("Product ID", storeProductInfo.mProductIdentifier);
				textString += HSPExampleUtil.GetDisplayCallbackResult("Title", storeProductInfo.mlocalizedTitle);
				textString += HSPExampleUtil.GetDisplayCallbackResult("Desc.", storeProductInfo.mlocalizedDescription);
				textString += HSPExampleUtil.GetDisplayCallbackResult("Price", storeProductInfo.mPrice + storeProductInfo.mCurrencyCode);
				textString += HSPExampleUtil.GetDisplayCallbackResult("Price locale", storeProductInfo.mPriceLocale);
				textString += "\n";
			}
		}
	}

	public class CallbackReqItemDelivery : HSPItemDelivery.HSPRequestItemDeliveryCB {
			
		/// <summary>
		/// On success this shows the delivery transaction id, the item count and the receipt, then
		/// for each item its id, sequence, quantity, sending member and store; the transaction id
		/// and item sequences are the kinds of values FinishItemDelivery takes.
		/// </summary>
		public void OnRequestItemDelivery(HSPResult result, long transactionId, List<HSPItemDelivery.HSPItemInfo> itemInfoList, String receipt) {
			using (result) {
				textString = HSPExampleUtil.GetDisplayHSPResult (result);
				if (result.IsSuccess()) {
					textString += HSPExampleUtil.GetDisplayCallbackResult("Delivery transaction ID", transactionId);	
					textString += HSPExampleUtil.GetDisplayCallbackResult("Total count", itemInfoList.Count);	
					textString += HSPExampleUtil.GetDisplayCallbackResult("Receipt", receipt);	
					foreach (HSPItemDelivery.HSPItemInfo itemInfo in itemInfoList) {
						textString += HSPExampleUtil.GetDisplayCallbackResult("Item ID", itemInfo.GetItemId());
						textString += HSPExampleUtil.GetDisplayCallbackResult("Item Seq", itemInfo.GetItemSequence());
						textString += HSPExampleUtil.GetDisplayCallbackResult("Quantity", itemInfo.GetQuantity());
						textString += HSPExampleUtil.GetDisplayCallbackResult("Sent member No", itemInfo.GetSentMemberNo());
						textString += HSPExampleUtil.GetDisplayCallbackResult("Store ID", itemInfo.GetStoreId());
						textString += "\n";
					}
				}
			}
		}
	}
}
