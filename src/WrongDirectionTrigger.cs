/*
 * Logs a wrong-direction warning every physics step while the player chassis stays inside the
 * trigger.
 */
using UnityEngine;

public class WrongDirectionTrigger : MonoBehaviour
{
    private GameObject playerCar;

    void Start()
    {
    }

    void Update()
    {
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Chasis")
        {
            Debug.Log("Wrong Direction!!!");
        }
    }
}
