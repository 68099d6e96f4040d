/*
 * Forwards a leaderboard score and a participant-id lookup to Prime31's Play Games calls, and
 * keeps one flag that SendPositionUnreliable sets.
 */
using UnityEngine;
using Prime31;

public class GPGSActions : ALRORIOSingleton<GPGSActions>
{
	public bool sendPositionUnreliable;

	public void SubmitScoreForLeaderboard(string leaderboardID, int score)
	{
		PlayGameServices.submitScore(leaderboardID, score);
	}

	public string GetCurrentParticipantId()
	{
		return GPGMultiplayer.getCurrentPlayerParticipantId();
	}

	public void SendPositionUnreliable(bool state)
	{
		sendPositionUnreliable = state;
	}
}
