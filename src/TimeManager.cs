/*
 * Runs the level clock while GameManager reports inGame and brakeOnStart is off. timer adds frame
 * time, and when timeToComplete is positive, left counts down from it and EndGame("Fail") fires
 * once it floors to zero. The formatting methods return left or timer as "F2" seconds or as
 * "mm:ss".
 */
using UnityEngine;

public class TimeManager : ALRORIOSingleton<TimeManager>
{
	public const string format = "{0:00}:{1:00}";
	public float timer;
	private float marker;
	public float left;
	public float timeToComplete;
	private float minutes;
	private float seconds;

	private void Start()
	{
	}

	private void Update()
	{

		if(!GameManager.I.inGame)
			return;

		if(!GameManager.I.brakeOnStart) {
			float display = timer;

			if(marker == -1)
				marker = timer;
			timer += Time.deltaTime;

			if(timeToComplete > 0) {
				// The added second delays the fail. For example, with 30 s to complete and 30.2 s
				// elapsed, left is 0.8, which floors to 0 and ends the level.
				left = timeToComplete - (timer - marker) + 1f;
			}

			if(Mathf.FloorToInt(left) <= 0 && timeToComplete > 0) {
				left = 0;
				GameManager.I.EndGame("Fail");
				// Deactivating this object stops Update, so EndGame is not called again.
				gameObject.SetActive(false);
			}

			display = left;

			minutes = Mathf.FloorToInt(display / 60f);
			seconds = Mathf.FloorToInt(display - minutes * 60f);
		}

		GetFormatedTimeMS();
	}

	public string GetFormatedTimeMS()
	{
		float display = 0;

		if(!GameManager.I.brakeOnStart) {

			if(timeToComplete > 0) {
				display = left;
			}
			else {
				display = timer;
			}

			minutes = Mathf.FloorToInt(display / 60f);
			seconds = Mathf.FloorToInt(display - minutes * 60f);
		}

		return display.ToString("F2");
	}

	public string GetFormatedTime()
	{
		float display = 0;

		if(timeToComplete > 0) {
			display = left;
		}
		else {
			display = timer;
		}

		minutes = Mathf.FloorToInt(display / 60f);
		seconds = Mathf.FloorToInt(display - minutes * 60f);
		return string.Format(format, minutes, seconds);
	}

	public float getTimePassed()
	{
		return timer;
	}
}
