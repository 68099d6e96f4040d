using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CarTurnHandler : MonoBehaviour
{
	// Same order as TurnTrigger.TurnDirections, which compares the two as ints.
	public enum TurnStates
	{
		Left,
		Right
	}

	public TurnStates turnState;

	void Update()
	{
		float horizontal = CrossPlatformInputManager.GetAxis("Horizontal");

		if(horizontal < 0)
			turnState = TurnStates.Left;
		else if(horizontal > 0)
			turnState = TurnStates.Right;
	}
}
