using System;

namespace NARenderer
{
	/// <summary>
	/// The game's side of the app store's billing: validates the G products and buys one, keeping
	/// each request's state for the dialog to poll.
	/// </summary>
	public static class NAKPController
	{
		public enum emValidationState
		{
			None,
			Wait,
			Success,
			Failure,
		}

		public enum emPurchaseState
		{
			None,
			Wait,
			Success,
			Failure,
			Cancel,
			deferred,
			duplicated,
		}

		private static emValidationState m_validationState = emValidationState.None;
		private static emPurchaseState m_purchaseState = emPurchaseState.None;

		/// <summary>
		/// Asks the store for the products; Success once it knows every id.
		/// </summary>
		public static void RequestProductValidation(string[] productIds)
		{
			m_validationState = emValidationState.Wait;
			Store.Billing.RequestProducts(productIds, invalid =>
			{
				m_validationState = invalid.Count == 0 ? emValidationState.Success : emValidationState.Failure;
			});
		}

		public static emValidationState GetValidationState()
		{
			return m_validationState;
		}

		/// <summary>
		/// Buys the product for the member. The store here answers paid, failed or cancelled
		/// (deferred and duplicated are answers of a store with parental approval).
		/// </summary>
		public static void ProductPurchase(string productId, long memberNo, string payload)
		{
			m_purchaseState = emPurchaseState.Wait;
			Store.Billing.Purchase(productId, memberNo.ToString(), result =>
			{
				switch (result)
				{
					case Store.Billing.Result.Paid: m_purchaseState = emPurchaseState.Success; break;
					case Store.Billing.Result.Cancelled: m_purchaseState = emPurchaseState.Cancel; break;
					default: m_purchaseState = emPurchaseState.Failure; break;
				}
			});
		}

		public static emPurchaseState GetPurchaseState()
		{
			return m_purchaseState;
		}
	}
}
