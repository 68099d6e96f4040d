// Stand-in for the RCC car controller plug-in (not its code): engine sound and the
// DisableController message the car is sent when it runs out of energy.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
	public bool canControl = true;
	public bool engineRunning;

	public void StartEngineSound() { engineRunning = true; }

	void DisableController()
	{
		canControl = false;
		engineRunning = false;
		enabled = false;
	}
}

public class RCCSkidmarks : MonoBehaviour { }
