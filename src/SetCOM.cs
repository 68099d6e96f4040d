/*
 * Sets the Rigidbody's center of mass to COM's local position, scaled per axis by this transform's
 * local scale; for example, (0,1,2) at scale 2 gives (0,2,4).
 */
using UnityEngine;

public class SetCOM : MonoBehaviour {
	
	public Transform COM;

	void Start () {
		GetComponent<Rigidbody>().centerOfMass = new Vector3(COM.transform.localPosition.x * this.transform.localScale.x, COM.transform.localPosition.y * this.transform.localScale.y, COM.transform.localPosition.z * this.transform.localScale.z);
	}
}
