// Stand-in for the Prime31 Play Games Services plug-in (not its code): a sign-in service is not
// rebuilt, so the player is signed out until the host or a test signs in; leaderboards are kept in
// memory; a multiplayer room has no participants.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prime31
{
	public enum GPGLeaderboardTimeScope { Today, ThisWeek, AllTime }

	public class GPGScore
	{
		public long value;
		public string formattedScore;
	}

	public class GPGMultiplayerParticipant
	{
		public string participantId;
	}

	public static class GPGManager
	{
		public static event Action<List<GPGScore>> loadScoresSucceededEvent;
		internal static void RaiseScores(List<GPGScore> scores) { if (loadScoresSucceededEvent != null) loadScoresSucceededEvent(scores); }
	}

	public static class PlayGameServices
	{
		static bool signedIn;
		static readonly Dictionary<string, List<long>> boards = new Dictionary<string, List<long>>();

		public static void authenticate() { signedIn = true; }
		public static void signOut() { signedIn = false; boards.Clear(); }
		public static bool isSignedIn() { return signedIn; }

		public static void submitScore(string leaderboardId, long score)
		{
			if (!boards.ContainsKey(leaderboardId)) boards[leaderboardId] = new List<long>();
			boards[leaderboardId].Add(score);
		}

		public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow)
		{
			List<long> scores;
			boards.TryGetValue(leaderboardId, out scores);
			GPGManager.RaiseScores((scores ?? new List<long>()).OrderByDescending(s => s)
				.Select(s => new GPGScore { value = s, formattedScore = s.ToString("N0") }).ToList());
		}
	}

	public static class GPGMultiplayer
	{
		public static List<GPGMultiplayerParticipant> getParticipants(bool includeSelf) { return new List<GPGMultiplayerParticipant>(); }
		public static string getCurrentPlayerParticipantId() { return string.Empty; }
	}
}
