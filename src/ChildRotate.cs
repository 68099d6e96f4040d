/*
 * Spins the first child about its own up axis and, when the player chassis enters the trigger,
 * tells SimulatorManager that a coin was collected.
 */
using UnityEngine;

public class ChildRotate : MonoBehaviour
{

    public Transform t;

    float rotateSpeed = 32f;
    // Use this for initialization
    void Start()
    {

        t = this.gameObject.transform.GetChild(0).transform;

    }

    // Update is called once per frame
    void Update()
    {
        t.RotateAround(t.position, t.up, Time.deltaTime * rotateSpeed);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Chasis")
        {
            // DontRequireReceiver avoids an error when no component on that object has a
            // CollectedCoin method; SpeedParkingManager provides one.
            SimulatorManager.I.SendMessage("CollectedCoin", SendMessageOptions.DontRequireReceiver);
        }
    }
}
