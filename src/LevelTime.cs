/*
 * Pushes this level's time limit into TimeManager at start, but only when isEnabled is set.
 */
using UnityEngine;

public class LevelTime : MonoBehaviour
{
    public bool isEnabled;
    public float timeToComplete;
    
	void Start()
    {
	    if (isEnabled)
        {
            TimeManager.I.timeToComplete = timeToComplete;
        }
	}
}
