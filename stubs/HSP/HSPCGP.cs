// Stands in for the platform SDK: cross promotion (CGP), answered by the in-process platform from
// the promotions of the settings and what the signed-in member has completed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HSPCGP {
	public enum HSPShapeType { NONE, BANNER, TEXTBUTTON }
	public enum HSPPromotionState { NONE, ONEONONE, BANNER_WALL, BANNER_ONE }

	public interface HSPCheckPromotionMapCB { void OnCheckPromotion(Dictionary<int, int> promotionStateMap, HSPResult result); }
	public interface HSPSendCustomDataCB { void OnSendCustomData(HSPResult result); }

	public class HSPPromotionItem {
		internal HSPPromotionData m_data;

		internal HSPPromotionItem(HSPPromotionData data) {
			m_data = data;
		}

		public int GetPromotionType() { return m_data.Type; }
		public long GetPromotionId() { return m_data.Id; }
		public string GetPromotionBannerLandUrl() { return m_data.BannerLand; }
		public string GetPromotionBannerPortUrl() { return m_data.BannerPort; }
		public string GetTypeCode() { return m_data.TypeCode; }
		public string GetButtonUrl() { return m_data.ButtonUrl; }
		public string GetEventUrl() { return m_data.EventUrl; }
		public string GetBubbleText() { return m_data.BubbleText; }
		public string GetRewardCode() { return m_data.RewardCode; }
		public int GetRewardValue() { return m_data.RewardValue; }
	}

	/// <summary>
	/// The state of each shape from its promotions that the member has not completed: none; one
	/// banner promotion (type 1) is one-on-one; only rewards is a banner wall; a mix is banner-one.
	/// </summary>
	public static void CheckPromotion(HSPCheckPromotionMapCB cb) {
		if (!HSPPlatform.SignedIn(r => cb.OnCheckPromotion(null, r))) {
			return;
		}
		Dictionary<int, int> states = new Dictionary<int, int>();
		foreach (HSPShapeType shape in new[] { HSPShapeType.NONE, HSPShapeType.BANNER, HSPShapeType.TEXTBUTTON }) {
			List<HSPPromotionData> open = Open(shape);
			HSPPromotionState state = HSPPromotionState.BANNER_ONE;
			if (open.Count == 0) {
				state = HSPPromotionState.NONE;
			} else if (open.Count == 1 && open[0].Type == 1) {
				state = HSPPromotionState.ONEONONE;
			} else if (open.All(p => p.Type != 1)) {
				state = HSPPromotionState.BANNER_WALL;
			}
			states[(int)shape] = (int)state;
		}
		HSPPlatform.Answer(() => cb.OnCheckPromotion(states, HSPResult.Ok(string.Format("{0} shapes have open promotions.", states.Values.Count(s => s != 0)))));
	}

	/// <summary>The open promotions of the shape; NONE filters no shape (every open promotion).</summary>
	public static List<HSPPromotionItem> GetPromotionInfo(HSPShapeType shape) {
		return Open(shape == HSPShapeType.NONE ? (HSPShapeType?)null : shape).Select(p => new HSPPromotionItem(p)).ToList();
	}

	public static void LaunchPromotion(HSPPromotionItem item) {
		ConsolePlayer.ShowNative(string.Format("Promotion {0}: {1}", item.GetPromotionId(), item.GetEventUrl()));
	}

	public static void LaunchPromotionListInWeb() {
		ConsolePlayer.ShowNative("Promotion list: " + HSPPlatform.S.WebUrls["promotionList"]);
	}

	/// <summary>Records the promotion completed by the member, once; it is then no longer open.</summary>
	public static void CompletePromotion(HSPPromotionItem item) {
		Complete(item, "completed");
	}

	/// <summary>Records the promoted game installed by the member, once.</summary>
	public static void CompleteInstallPromotion(HSPPromotionItem item) {
		Complete(item, "installed");
	}

	public static void SendCustomData(string key, long value, HSPSendCustomDataCB cb) {
		if (HSPPlatform.SignedIn(cb.OnSendCustomData)) {
			HSPPlatform.Me.CustomData[key] = value;
			HSPPlatform.Answer(() => cb.OnSendCustomData(HSPResult.Ok(string.Format("{0} of member {1} is {2}.", key, HSPPlatform.Current, value))));
		}
	}

	private static void Complete(HSPPromotionItem item, string what) {
		if (item == null || !HSPPlatform.LoggedIn) {
			Debug.Log("CGP: no promotion or no member to complete.");
		} else if (HSPPlatform.Completed.Add(string.Format("{0} {1} {2}", HSPPlatform.Current, what, item.GetPromotionId()))) {
			Debug.Log(string.Format("CGP: member {0} {1} promotion {2}.", HSPPlatform.Current, what, item.GetPromotionId()));
		} else {
			Debug.Log(string.Format("CGP: promotion {0} was already {1}.", item.GetPromotionId(), what));
		}
	}

	private static List<HSPPromotionData> Open(HSPShapeType? shape) {
		return HSPPlatform.S.Promotions.Where(p => (shape == null || p.Shape == shape)
			&& !HSPPlatform.Completed.Contains(string.Format("{0} completed {1}", HSPPlatform.Current, p.Id))).ToList();
	}
}
