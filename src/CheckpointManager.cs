using UnityEngine;

/// <summary>
/// A level's checkpoints in driving order. Entry 0 is the start, so the array holds
/// totalCheckPoints + 1 entries.
/// </summary>
public class CheckpointManager : MonoBehaviour
{
	public string leaderboardID;
	public GameObject[] checkpoints;
	public int totalCheckPoints;
	public Material checkpointMat;
	public Material checkpointMatAlt;
}
