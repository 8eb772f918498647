// Stands in for the platform SDK: payment (products, purchase) and item delivery. Billing can't be
// had here, so a purchase answers unpaid and delivers nothing unless a test sets it paid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

public class HSPPayment {
	public interface HSPPurchaseCB { void OnPurchase(HSPResult result); }
	public interface HSPProductInfosCB { void onProductInfos(List<HSPPaymentProductInfo> productInfos, HSPResult result); }
	public interface HSPGoogleProductInfoCB { void onProductInfos(List<GoogleProductInfo> googleProductInfoList); }
	public interface HSPStoreProductInfoCB { }

	/// <summary>For tests only: purchases and coin charges are paid (true) or unpaid (false, the default).</summary>
	public static void SetPaidForTest(bool paid) {
		HSPPlatform.Paid = paid;
	}

	public static void Purchase(string productId, HSPPurchaseCB cb) {
		if (HSPPlatform.SignedIn(cb.OnPurchase)) {
			Purchase(productId, HSPPlatform.Current, cb);
		}
	}

	/// <summary>
	/// Buys the product for the member (a gift when not the buyer). Unpaid, it fails and delivers
	/// nothing; paid, the product's items wait for the member's item delivery.
	/// </summary>
	public static void Purchase(string productId, long memberNo, HSPPurchaseCB cb) {
		if (!HSPPlatform.SignedIn(cb.OnPurchase)) {
			return;
		}
		HSPProductData product = ValidProducts().FirstOrDefault(p => p.Id == productId);
		HSPResult result;
		if (product == null) {
			result = HSPResult.Fail(HSPResult.NOT_FOUND, string.Format("No product {0} on sale.", productId));
		} else if (HSPPlatform.Find(memberNo) == null) {
			result = HSPResult.Fail(HSPResult.NOT_FOUND, string.Format("No member {0}.", memberNo));
		} else if (!HSPPlatform.Paid) {
			result = HSPResult.Fail(HSPResult.NOT_PAID, string.Format("{0} was not paid; nothing is delivered.", productId));
		} else {
			long sender = memberNo == HSPPlatform.Current ? 0 : HSPPlatform.Current;
			foreach (HSPPaymentItemInfo item in product.Items) {
				HSPPlatform.Deliveries.Add(new HSPItemDelivery.HSPItemInfo(memberNo, ++HSPPlatform.Sequence, item, sender));
			}
			result = HSPResult.Ok(string.Format("{0} bought for member {1}.", productId, memberNo));
		}
		HSPPlatform.Answer(() => cb.OnPurchase(result));
	}

	/// <summary>Lists the products on sale today with their items.</summary>
	public static void requestProductInfos(HSPProductInfosCB cb) {
		List<HSPPaymentProductInfo> infos = ValidProducts().Select(p => new HSPPaymentProductInfo(p)).ToList();
		HSPPlatform.Answer(() => cb.onProductInfos(infos, HSPResult.Ok(string.Format("{0} products on sale.", infos.Count))));
	}

	/// <summary>Answers the store's details of the asked product ids that it knows.</summary>
	public static void requestGoogleIabProductInfos(List<string> productIds, HSPGoogleProductInfoCB cb) {
		List<GoogleProductInfo> infos = HSPPlatform.S.Products.Where(p => productIds.Contains(p.Id)).Select(p => new GoogleProductInfo {
			mProductId = p.Id, mTitle = p.Name, mDescription = p.Description,
			mPrice = p.Price.ToString(System.Globalization.CultureInfo.InvariantCulture), mCurrencyCode = p.Currency, mType = p.GoogleType
		}).ToList();
		HSPPlatform.Answer(() => cb.onProductInfos(infos));
	}

	private static IEnumerable<HSPProductData> ValidProducts() {
		string today = DateTime.Now.ToString("yyyyMMdd");
		return HSPPlatform.S.Products.Where(p => string.CompareOrdinal(p.ValidStart, today) <= 0 && string.CompareOrdinal(today, p.ValidEnd) <= 0);
	}
}

public class HSPPaymentProductInfo : IDisposable {
	private HSPProductData m_data;

	internal HSPPaymentProductInfo(HSPProductData data) {
		m_data = data;
	}

	public string GetProductID() { return m_data.Id; }
	public string GetProductName() { return m_data.Name; }
	public string GetProductInformation() { return m_data.Info; }
	public string GetProductDescription() { return m_data.Description; }
	public double GetPrice() { return m_data.Price; }
	public string GetCurrency() { return m_data.Currency; }
	public string GetValidStartDate() { return m_data.ValidStart; }
	public string GetValidEndDate() { return m_data.ValidEnd; }
	public List<HSPPaymentItemInfo> GetItemInfoList() { return m_data.Items; }
	public void Dispose() { }
}

public class HSPPaymentItemInfo {
	[JsonInclude] internal string Id, Name, Info, Description, ProvideType, UseType;
	[JsonInclude] internal int Quantity;

	public string GetItemID() { return Id; }
	public string GetItemName() { return Name; }
	public string GetItemInfomation() { return Info; }
	public string GetItemDescription() { return Description; }
	public string GetItemProvideType() { return ProvideType; }
	public int GetItemQuantity() { return Quantity; }
	public string GetItemUseType() { return UseType; }
}

public class GoogleProductInfo {
	public string mProductId, mTitle, mDescription, mPrice, mCurrencyCode, mType;
}

public class StoreProductInfo {
	public string mProductIdentifier, mlocalizedTitle, mlocalizedDescription, mPrice, mCurrencyCode, mPriceLocale;
}

/// <summary>
/// Items bought for the signed-in member wait here until a finish takes them off.
/// </summary>
public class HSPItemDelivery {
	public interface HSPRequestItemDeliveryCB { void OnRequestItemDelivery(HSPResult result, long transactionId, List<HSPItemInfo> itemInfoList, String receipt); }

	public class HSPItemInfo {
		internal long m_memberNo;
		internal long m_transactionId;
		private long m_sequence;
		private HSPPaymentItemInfo m_item;
		private long m_sentMemberNo;

		internal HSPItemInfo(long memberNo, long sequence, HSPPaymentItemInfo item, long sentMemberNo) {
			m_memberNo = memberNo;
			m_sequence = sequence;
			m_item = item;
			m_sentMemberNo = sentMemberNo;
		}

		public string GetItemId() { return m_item.GetItemID(); }
		public long GetItemSequence() { return m_sequence; }
		public int GetQuantity() { return m_item.GetItemQuantity(); }
		public long GetSentMemberNo() { return m_sentMemberNo; }
		public string GetStoreId() { return HSPPlatform.S.MarketCode; }
	}

	/// <summary>Hands the member's pending items over under a new transaction id (0 when none wait).</summary>
	public static void RequestItemDelivery(HSPRequestItemDeliveryCB cb) {
		if (!HSPPlatform.SignedIn(r => cb.OnRequestItemDelivery(r, 0, null, null))) {
			return;
		}
		List<HSPItemInfo> items = HSPPlatform.Deliveries.Where(d => d.m_memberNo == HSPPlatform.Current).ToList();
		long transactionId = items.Count > 0 ? ++HSPPlatform.Sequence : 0;
		items.ForEach(d => d.m_transactionId = transactionId);
		string receipt = string.Join(";", items.Select(d => string.Format("{0}:{1}x{2}", d.GetItemSequence(), d.GetItemId(), d.GetQuantity())));
		HSPResult result = HSPResult.Ok(string.Format("{0} items wait for member {1}.", items.Count, HSPPlatform.Current));
		HSPPlatform.Answer(() => cb.OnRequestItemDelivery(result, transactionId, items, receipt));
	}

	/// <summary>Takes the listed items of the transaction off the member's pending items.</summary>
	public static void FinishItemDelivery(long transactionId, List<long> itemSequences) {
		HSPPlatform.Deliveries.RemoveAll(d => d.m_memberNo == HSPPlatform.Current && d.m_transactionId == transactionId && itemSequences.Contains(d.GetItemSequence()));
	}
}
