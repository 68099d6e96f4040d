// Stand-in for the EVP vehicle physics plug-in (not its code): the settings and inputs the
// scripts set on a car, with no physics behind them.
using UnityEngine;

namespace EVP
{
	public class VehicleController : MonoBehaviour
	{
		public float maxDriveForce, maxSpeedForward, throttleInput, brakeInput;
	}

	public class VehicleDamage : MonoBehaviour
	{
		public float minVelocity;
		/// <summary>No meshes are deformed here, so a repair has nothing to restore.</summary>
		public void RepairReset(int mode) { }
	}

	public class VehicleCameraController : MonoBehaviour
	{
		public Transform target, targetFixedPosition;
	}

	public class VehicleStandardInput : MonoBehaviour
	{
		public bool continuousForwardAndReverse;
	}
}
