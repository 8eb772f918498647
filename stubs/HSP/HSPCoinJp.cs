// Stands in for the platform SDK: the coin service (JP). Charging is billing and answers unpaid unless
// a test sets it paid; uses, balances and histories come from the member's ledger on the platform.
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Charges and uses become HSPCoinEntry records. Refusal turns them down when no member is logged
/// in, when the member number is not the current one, or when the amount is 0 or less, and charges
/// are also refused unless HSPPlatform.Paid is set. Book stamps the date as yyyyMMdd, refuses when
/// HSPPlatform.Book fails for a short balance, and hands out an HSPCoinData only on success.
/// History filters the ledger by member, coin type, transaction type and an ordinal string range of
/// dates, reverses it, and pages it with 1-based row numbers. A pageNo below 1 or a pageSize of 0
/// or less is refused as an invalid parameter. Every callback runs through HSPPlatform.Answer.
/// </summary>
public class HSPChargeCoinData {
	public string chnl, pgId, coinType, location, title, memo, mgrId, svcInf, chkDup, reserved;
	public long memberNo, payAmt;
}

public class HSPUseCoinData {
	public string chnl, coinType, cpId, itemId, location, title, memo, mgrId, svcInf, chkDup, reserved;
	public long memberNo, useAmt;
}

public class HSPChargeCoinHistoryData {
	public string chnl, coinType, stDt, edDt, excludePgIds, reserved;
	public long memberNo;
	public int pageNo, pageSize;
}

public class HSPUseCoinHistoryData {
	public string chnl, coinType, stDt, edDt, itemId, reserved;
	public long memberNo;
	public int pageNo, pageSize;
}

/// <summary>A booked charge or use: the amounts taken per balance and the balances after it.</summary>
public class HSPCoinData : IDisposable {
	internal HSPCoinEntry m_entry;

	internal HSPCoinData(HSPCoinEntry entry) {
		m_entry = entry;
	}

	public string GetRtnCd() { return m_entry.TrType == "CHARGE" ? "CHARGED" : "USED"; }
	public long GetRtnPaySeq() { return m_entry.PaySeq; }
	public long GetChrg1Amt() { return m_entry.Amt[0]; }
	public long GetChrg2Amt() { return m_entry.Amt[1]; }
	public long GetChrg3Amt() { return m_entry.Amt[2]; }
	public long GetChrg4Amt() { return m_entry.Amt[3]; }
	public long GetMinusAmt() { return m_entry.PayAmt; }
	public long GetChrg1Bal() { return m_entry.Bal[0]; }
	public long GetChrg2Bal() { return m_entry.Bal[1]; }
	public long GetChrg3Bal() { return m_entry.Bal[2]; }
	public long GetChrg4Bal() { return m_entry.Bal[3]; }
	public long GetMinusBal() { return m_entry.CoinBal; }
	public void Dispose() { }
}

/// <summary>A history row: the ledger entry, its row number and the count of rows found.</summary>
public abstract class HSPCoinHistory : HSPCoinData {
	private int m_rowCnt;
	private int m_totalCnt;

	internal HSPCoinHistory(HSPCoinEntry entry, int rowCnt, int totalCnt) : base(entry) {
		m_rowCnt = rowCnt;
		m_totalCnt = totalCnt;
	}

	public long GetPaySeq() { return m_entry.PaySeq; }
	public string GetTrType() { return m_entry.TrType; }
	public long GetPayAmt() { return m_entry.PayAmt; }
	public long GetCoinBal() { return m_entry.CoinBal; }
	public string GetPgId() { return m_entry.PgId; }
	public string GetCpId() { return m_entry.CpId; }
	public string GetMemo() { return m_entry.Memo; }
	public string GetMgrId() { return m_entry.MgrId; }
	public string GetItemId() { return m_entry.ItemId; }
	public string GetTitle() { return m_entry.Title; }
	public string GetPayDate() { return m_entry.Date; }
	public string GetCancelFg() { return "N"; }
	public int GetRowCnt() { return m_rowCnt; }
	public int GetTotalCnt() { return m_totalCnt; }
}

public class HSPChargeCoinHistory : HSPCoinHistory {
	internal HSPChargeCoinHistory(HSPCoinEntry entry, int rowCnt, int totalCnt) : base(entry, rowCnt, totalCnt) { }

	public long GetPkgSeq() { return m_entry.PaySeq; }
	public string GetChargeItemId() { return m_entry.ItemId; }
	public string GetCurrency() { return HSPPlatform.S.CoinCurrency; }
	public string GetLocation() { return m_entry.Location; }
	/// <summary>No carrier billing here: no carrier authorisation.</summary>
	public string GetAuthNo() { return string.Empty; }
	public string GetAuthDate() { return string.Empty; }
}

public class HSPUseCoinHistory : HSPCoinHistory {
	internal HSPUseCoinHistory(HSPCoinEntry entry, int rowCnt, int totalCnt) : base(entry, rowCnt, totalCnt) { }

	/// <summary>Uses are not cancelled here: no document number.</summary>
	public string GetReqDocno() { return string.Empty; }
}

public class HSPCoinJp {
	public interface HSPCoinCB { void onCoin(HSPCoinData returnData, HSPResult result); }
	public interface HSPQueryCoinBalanceCB { void onQueryCoinBalance(long chrg1Bal, long chrg2Bal, long chrg3Bal, long chrg4Bal, long totalBal, string reserved, HSPResult result); }
	public interface HSPQueryChargeCoinHistoryCB { void onQueryChargeCoinHistory(List<HSPChargeCoinHistory> chargeCoinHistoryList, string reserved, HSPResult result); }
	public interface HSPQueryUseCoinHistoryCB { void onQueryUseCoinHistory(List<HSPUseCoinHistory> useCoinHistoryList, string reserved, HSPResult result); }

	/// <summary>Charges the amount into balance 1; billing, so unpaid (refused) unless a test set it paid.</summary>
	public static void RequestChargeCoin(HSPChargeCoinData data, HSPCoinCB cb) {
		HSPCoinEntry entry = new HSPCoinEntry {
			MemberNo = data.memberNo, CoinType = data.coinType, PayAmt = data.payAmt, PgId = data.pgId,
			Title = data.title, Memo = data.memo, MgrId = data.mgrId, Location = data.location
		};
		HSPResult refusal = Refusal(data.memberNo, data.payAmt);
		if (refusal == null && !HSPPlatform.Paid) {
			refusal = HSPResult.Fail(HSPResult.NOT_PAID, string.Format("The charge of {0} was not paid.", data.payAmt));
		}
		Book(entry, refusal, cb);
	}

	/// <summary>Uses the amount from the member's balances; refused past the total balance.</summary>
	public static void RequestUseCoin(HSPUseCoinData data, HSPCoinCB cb) {
		HSPCoinEntry entry = new HSPCoinEntry {
			MemberNo = data.memberNo, CoinType = data.coinType, PayAmt = data.useAmt, TrType = "USE", CpId = data.cpId,
			ItemId = data.itemId, Title = data.title, Memo = data.memo, MgrId = data.mgrId, Location = data.location
		};
		Book(entry, Refusal(data.memberNo, data.useAmt), cb);
	}

	public static void QueryCoinBalance(string chnl, long memberNo, string coinType, string reserved, HSPQueryCoinBalanceCB cb) {
		HSPResult result = Refusal(memberNo, 1) ?? HSPResult.Ok(string.Format("{0} balances of member {1}.", coinType, memberNo));
		long[] bal = HSPPlatform.Balance(memberNo, coinType);
		HSPPlatform.Answer(() => cb.onQueryCoinBalance(bal[0], bal[1], bal[2], bal[3], bal.Sum(), reserved, result));
	}

	/// <summary>The member's charges of the coin type in the date range, newest first, without the excluded payment gateways.</summary>
	public static void QueryChargeCoinHistory(bool isThreadRequest, HSPChargeCoinHistoryData data, HSPQueryChargeCoinHistoryCB cb) {
		string[] excluded = (data.excludePgIds ?? string.Empty).Split(',');
		List<HSPChargeCoinHistory> rows = null;
		HSPResult result = History(data.memberNo, data.coinType, "CHARGE", data.stDt, data.edDt, data.pageNo, data.pageSize,
			e => !excluded.Contains(e.PgId), (e, row, total) => new HSPChargeCoinHistory(e, row, total), out rows);
		HSPPlatform.Answer(() => cb.onQueryChargeCoinHistory(rows, data.reserved, result));
	}

	/// <summary>The member's uses of the coin type in the date range, newest first, of the item when one is named.</summary>
	public static void QueryUseCoinHistory(HSPUseCoinHistoryData data, HSPQueryUseCoinHistoryCB cb) {
		List<HSPUseCoinHistory> rows = null;
		HSPResult result = History(data.memberNo, data.coinType, "USE", data.stDt, data.edDt, data.pageNo, data.pageSize,
			e => string.IsNullOrEmpty(data.itemId) || e.ItemId == data.itemId, (e, row, total) => new HSPUseCoinHistory(e, row, total), out rows);
		HSPPlatform.Answer(() => cb.onQueryUseCoinHistory(rows, data.reserved, result));
	}

	/// <summary>Why a request for the member and amount is refused, null when it may go on.</summary>
	private static HSPResult Refusal(long memberNo, long amount) {
		if (!HSPPlatform.LoggedIn) {
			return HSPResult.Fail(HSPResult.NOT_LOGGED_IN, "No member is logged in.");
		}
		if (memberNo != HSPPlatform.Current || amount <= 0) {
			return HSPResult.Fail(HSPResult.INVALID_PARAMETER, string.Format("Member {0} and amount {1} must be the logged-in member and more than 0.", memberNo, amount));
		}
		return null;
	}

	private static void Book(HSPCoinEntry entry, HSPResult refusal, HSPCoinCB cb) {
		entry.Date = DateTime.Now.ToString("yyyyMMdd");
		if (refusal == null && !HSPPlatform.Book(entry)) {
			refusal = HSPResult.Fail(HSPResult.SHORT_OF_BALANCE, string.Format("Balance {0} is short of {1}.", HSPPlatform.Balance(entry.MemberNo, entry.CoinType).Sum(), entry.PayAmt));
		}
		HSPCoinData data = refusal == null ? new HSPCoinData(entry) : null;
		HSPResult result = refusal ?? HSPResult.Ok(string.Format("{0} {1} coins, balance {2}.", entry.TrType, entry.PayAmt, entry.CoinBal));
		HSPPlatform.Answer(() => cb.onCoin(data, result));
	}

	private static HSPResult History<T>(long memberNo, string coinType, string trType, string from, string to, int pageNo, int pageSize,
			Func<HSPCoinEntry, bool> filter, Func<HSPCoinEntry, int, int, T> row, out List<T> rows) {
		rows = null;
		HSPResult refusal = Refusal(memberNo, pageNo < 1 ? 0 : pageSize);
		if (refusal != null) {
			return refusal;
		}
		List<HSPCoinEntry> found = HSPPlatform.Ledger.Where(e => e.MemberNo == memberNo && e.CoinType == coinType && e.TrType == trType
			&& string.CompareOrdinal(e.Date, from) >= 0 && string.CompareOrdinal(e.Date, to) <= 0 && filter(e)).Reverse().ToList();
		int skip = (pageNo - 1) * pageSize;
		rows = found.Skip(skip).Take(pageSize).Select((e, i) => row(e, skip + i + 1, found.Count)).ToList();
		return HSPResult.Ok(string.Format("{0} of {1} {2} rows from {3} to {4}.", rows.Count, found.Count, trType, from, to));
	}
}
