/*
 * Each reported AI death raises both the dead-opponent count and the round score by one.
 */
using UnityEngine;

public class ArenaEndlessManager : MonoBehaviour
{
	public int deadOpponentCount;
	public int roundScore;

	public void AI_Died(GameObject ai)
	{
		deadOpponentCount++;
		roundScore++;
	}
}
