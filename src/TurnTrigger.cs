/*
 * Trigger that, while the player chassis is inside it, compares the car's current turn state with
 * the turn this trigger expects and logs whether they match.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurnTrigger : MonoBehaviour
{
    [Header("Current Turn")]
    public TurnDirections turnDirection; // Set this when configuring levels.

    public enum TurnDirections
    {
        Left,
        Right
    }

    private GameObject playerCar;
    private CarTurnHandler turnHandler;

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
            playerCar = GameObject.FindGameObjectWithTag("Player");
            turnHandler = playerCar.GetComponent<CarTurnHandler>();
            // The comparison uses integer values, so Left and Right (0 and 1) must line up with
            // the values of the car's turn-state enum.
            if ((int)turnHandler.turnState == (int)turnDirection)
            {
                Debug.Log("Correct turn: " + turnHandler.turnState);
            }
            else
            {
                Debug.Log("Incorrect turn: " + turnHandler.turnState);
            }
        }
    }
}
