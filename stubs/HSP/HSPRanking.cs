// Stands in for the platform SDK: rankings and scores of the game, answered by the in-process
// platform (grades from score order; index and count page the list).
using System;
using System.Collections.Generic;
using System.Linq;

public class HSPRanking : IDisposable {
	public enum HSPRankingScope { RANKING_SCOPE_ALL, RANKING_SCOPE_FRIENDS }
	public enum HSPRankingPeriod { RANKING_PERIOD_ALLTIME }

	public interface HSPLoadRankingsCB { void OnRankingsLoad(List<HSPRanking> rankings, int repFactor, HSPRankingPeriod repPeriod, HSPResult result); }
	public interface HSPReportRankingCB { void OnRankingReport(HSPResult result); }
	public interface HSPLoadRankingCB { void OnRankingLoad(HSPRanking ranking, HSPResult result); }
	public interface HSPQueryScoresByScopeCB { void OnScoresReceive(HSPScore myScore, List<HSPScore> scores, HSPResult result); }
	public interface HSPQueryScoresAroundMemberNoCB { void OnScoresReceive(List<HSPScore> scores, HSPResult result); }

	private HSPRankingData m_data;

	private HSPRanking(HSPRankingData data) {
		m_data = data;
	}

	public int GetFactor() { return m_data.Factor; }
	public string GetName() { return m_data.Name; }
	public string GetUnit() { return m_data.Unit; }
	public void Dispose() { }

	public override string ToString() {
		return string.Format("HSPRanking(factor {0}, {1} [{2}], {3} scores)", m_data.Factor, m_data.Name, m_data.Unit, m_data.Scores.Count);
	}

	/// <summary>Lists the game's rankings with the representing factor; every ranking is all-time.</summary>
	public static void LoadRankings(int gameNo, HSPLoadRankingsCB cb) {
		if (!HSPPlatform.SignedIn(r => cb.OnRankingsLoad(null, 0, HSPRankingPeriod.RANKING_PERIOD_ALLTIME, r))) {
			return;
		}
		HSPResult result = GameResult(gameNo);
		List<HSPRanking> rankings = HSPPlatform.S.Rankings.Where(r => result.IsSuccess()).Select(r => new HSPRanking(r)).ToList();
		HSPRankingData representing = Find(HSPPlatform.S.RepresentingFactor);
		HSPPlatform.Answer(() => cb.OnRankingsLoad(rankings, representing.Factor, HSPRankingPeriod.RANKING_PERIOD_ALLTIME, result));
	}

	/// <summary>Records the signed-in member's best score for the factor; an unknown factor fails.</summary>
	public static void ReportRankingScore(double score, int factor, string extra, HSPReportRankingCB cb) {
		if (!HSPPlatform.SignedIn(cb.OnRankingReport)) {
			return;
		}
		HSPRankingData data = Find(factor);
		HSPResult result;
		if (data == null) {
			result = NoFactor(factor);
		} else {
			double best;
			if (!data.Scores.TryGetValue(HSPPlatform.Current, out best) || score > best) {
				data.Scores[HSPPlatform.Current] = score;
			}
			result = HSPResult.Ok(string.Format("Score {0} of member {1} is {2}.", factor, HSPPlatform.Current, data.Scores[HSPPlatform.Current]));
		}
		HSPPlatform.Answer(() => cb.OnRankingReport(result));
	}

	public static void LoadRanking(int gameNo, int factor, HSPLoadRankingCB cb) {
		if (!HSPPlatform.SignedIn(r => cb.OnRankingLoad(null, r))) {
			return;
		}
		HSPRankingData data = Find(factor);
		HSPResult result = GameResult(gameNo);
		if (result.IsSuccess()) {
			result = data == null ? NoFactor(factor) : HSPResult.Ok(string.Format("Ranking {0} of game {1} loaded.", factor, gameNo));
		}
		HSPRanking ranking = result.IsSuccess() ? new HSPRanking(data) : null;
		HSPPlatform.Answer(() => cb.OnRankingLoad(ranking, result));
	}

	public void QueryScoresByScope(HSPRankingScope scope, HSPRankingPeriod period, int index, int count, HSPQueryScoresByScopeCB cb) {
		QueryByScope(m_data.Scores, scope, index, count, cb);
	}

	/// <summary>The same over the scores of the previous period.</summary>
	public void QueryPreviousScoresByScope(HSPRankingScope scope, HSPRankingPeriod period, int index, int count, HSPQueryScoresByScopeCB cb) {
		QueryByScope(m_data.Previous, scope, index, count, cb);
	}

	/// <summary>
	/// The count scores centred on the member's grade (index 1), or moved down by index - 1 places.
	/// </summary>
	public void QueryScoresAroundMemberNo(long memberNo, HSPRankingPeriod period, int index, int count, HSPQueryScoresAroundMemberNoCB cb) {
		QueryAround(m_data.Scores, memberNo, index, count, cb);
	}

	public void QueryPreviousScoresAroundMemberNo(long memberNo, HSPRankingPeriod period, int index, int count, HSPQueryScoresAroundMemberNoCB cb) {
		QueryAround(m_data.Previous, memberNo, index, count, cb);
	}

	private void QueryByScope(Dictionary<long, double> table, HSPRankingScope scope, int index, int count, HSPQueryScoresByScopeCB cb) {
		HSPScore none = new HSPScore(HSPPlatform.Current, 0, 0);
		if (!HSPPlatform.SignedIn(r => cb.OnScoresReceive(none, null, r))) {
			return;
		}
		HSPResult result = QueryResult(index, count);
		List<HSPScore> graded = Graded(table, scope);
		HSPScore mine = graded.FirstOrDefault(s => s.GetMemberNo() == HSPPlatform.Current) ?? none;
		List<HSPScore> page = graded.Skip(index - 1).Take(count).ToList();
		if (result.IsSuccess()) {
			result = HSPResult.Ok(string.Format("{0} of {1} scores from grade {2}.", page.Count, graded.Count, index));
		}
		HSPPlatform.Answer(() => cb.OnScoresReceive(mine, page, result));
	}

	private void QueryAround(Dictionary<long, double> table, long memberNo, int index, int count, HSPQueryScoresAroundMemberNoCB cb) {
		if (!HSPPlatform.SignedIn(r => cb.OnScoresReceive(null, r))) {
			return;
		}
		HSPResult result = QueryResult(index, count);
		List<HSPScore> graded = Graded(table, HSPRankingScope.RANKING_SCOPE_ALL);
		int position = graded.FindIndex(s => s.GetMemberNo() == memberNo);
		if (result.IsSuccess() && position < 0) {
			result = HSPResult.Fail(HSPResult.NOT_FOUND, string.Format("Member {0} has no score.", memberNo));
		}
		List<HSPScore> page = graded.Skip(Math.Max(0, position - count / 2 + index - 1)).Take(count).ToList();
		if (result.IsSuccess()) {
			result = HSPResult.Ok(string.Format("{0} scores around member {1}.", page.Count, memberNo));
		}
		HSPPlatform.Answer(() => cb.OnScoresReceive(page, result));
	}

	/// <summary>Scores of the scope (friends: the member and friends) in descending order; equal scores share a grade.</summary>
	private List<HSPScore> Graded(Dictionary<long, double> table, HSPRankingScope scope) {
		HashSet<long> circle = HSPPlatform.FriendsOf(HSPPlatform.Me);
		circle.Add(HSPPlatform.Current);
		List<KeyValuePair<long, double>> sorted = table
			.Where(e => scope == HSPRankingScope.RANKING_SCOPE_ALL || circle.Contains(e.Key))
			.OrderByDescending(e => e.Value).ThenBy(e => e.Key).ToList();
		List<HSPScore> graded = new List<HSPScore>();
		for (int i = 0; i < sorted.Count; i++) {
			int grade = i > 0 && sorted[i].Value == sorted[i - 1].Value ? graded[i - 1].GetGrade() : i + 1;
			graded.Add(new HSPScore(sorted[i].Key, sorted[i].Value, grade));
		}
		return graded;
	}

	private HSPResult QueryResult(int index, int count) {
		if (index < 1 || count < 1) {
			return HSPResult.Fail(HSPResult.INVALID_PARAMETER, string.Format("Index {0} and count {1} must be 1 or more.", index, count));
		}
		return HSPResult.Ok(string.Empty);
	}

	private static HSPRankingData Find(int factor) {
		return HSPPlatform.S.Rankings.FirstOrDefault(r => r.Factor == factor);
	}

	private static HSPResult GameResult(int gameNo) {
		return gameNo == HSPPlatform.S.GameNo
			? HSPResult.Ok(string.Format("{0} rankings of game {1}.", HSPPlatform.S.Rankings.Count, gameNo))
			: HSPResult.Fail(HSPResult.NOT_FOUND, string.Format("No game {0}.", gameNo));
	}

	private static HSPResult NoFactor(int factor) {
		return HSPResult.Fail(HSPResult.NOT_FOUND, string.Format("No ranking with factor {0}.", factor));
	}
}

public class HSPScore : IDisposable {
	private long m_memberNo;
	private double m_score;
	private int m_grade;

	internal HSPScore(long memberNo, double score, int grade) {
		m_memberNo = memberNo;
		m_score = score;
		m_grade = grade;
	}

	public int GetGrade() { return m_grade; }
	public double GetScore() { return m_score; }
	public long GetMemberNo() { return m_memberNo; }
	public void Dispose() { }
}
