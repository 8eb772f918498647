// Stand-in for the app store's billing service: product validation and in-app purchases.
// Nothing can be paid here, so a purchase ends unpaid (failed, or cancelled on the sheet)
// unless a test's own call sets the store paid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Store
{
	public static class Billing
	{
		public enum Result
		{
			Paid,
			Failed,
			Cancelled,
		}

		/// <summary>
		/// The products that the store sells for this app: id and price in yen.
		/// </summary>
		private static readonly Dictionary<string, int> CATALOG = new Dictionary<string, int>
		{
			{ "jp.example.game.g120", 120 },
			{ "jp.example.game.g360", 360 },
			{ "jp.example.game.g980", 980 },
			{ "jp.example.game.g1960", 1960 },
			{ "jp.example.game.g4900", 4900 },
		};

		private static bool s_paid = false;
		private static readonly List<string> s_receipts = new List<string>();

		/// <summary>
		/// Test hook: the following purchases are paid (true) or unpaid (false, the default).
		/// </summary>
		public static void SetPaid(bool paid) { s_paid = paid; }

		/// <summary>
		/// Hands the game's server the receipts of paid purchases ("user:product") that it has not
		/// taken yet, as it would verify them with the store.
		/// </summary>
		public static List<string> TakeReceipts()
		{
			List<string> taken = new List<string>(s_receipts);
			s_receipts.Clear();
			return taken;
		}

		public static void Reset()
		{
			s_paid = false;
			s_receipts.Clear();
		}

		/// <summary>
		/// Answers on a later frame with the ids the store does not sell (none: all valid).
		/// </summary>
		public static void RequestProducts(string[] ids, Action<List<string>> onResult)
		{
			List<string> invalid = new List<string>();
			foreach (string id in ids)
			{
				if (id == null || !CATALOG.ContainsKey(id)) invalid.Add(id);
			}
			if (ids.Length == 0) invalid.Add(string.Empty);
			ConsolePlayer.Post(() => onResult(invalid));
		}

		/// <summary>
		/// Shows the store's purchase sheet; "no" cancels, "yes" pays if the store is set paid,
		/// otherwise the payment fails. An unknown product fails at once.
		/// </summary>
		public static void Purchase(string productId, string user, Action<Result> onResult)
		{
			int price;
			if (productId == null || !CATALOG.TryGetValue(productId, out price))
			{
				ConsolePlayer.Post(() => onResult(Result.Failed));
				return;
			}
			ConsolePlayer.ShowAlert("App Store", "Buy " + productId + " for ¥" + price + "?", yes =>
			{
				if (!yes)
				{
					onResult(Result.Cancelled);
				}
				else if (!s_paid)
				{
					onResult(Result.Failed);
				}
				else
				{
					s_receipts.Add(user + ":" + productId);
					onResult(Result.Paid);
				}
			});
		}
	}
}
