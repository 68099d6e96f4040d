/*
 * Places power-ups at random child positions of spawnPositions and handles pickups. Each pickup
 * handler shows a label for a second, hides the power-up, moves it to a new random spawn point and
 * reactivates it after spawnDelay seconds. Repair calls RepairReset(2) on the player's vehicle
 * damage, and boost adds 100 to the player's current boost; the strength pickup only shows its
 * label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpManager : MonoBehaviour
{
    public int spawnDelay;
    public GameObject powerUpLabel;
    public Transform spawnPositions;
    public Transform[] spawnPosition;
    public GameObject[] powerUps;



    // Use this for initialization
    void Start()

    {

        // Copies the direct children of spawnPositions into an array so random indices can pick
        // from them.
        this.spawnPosition = new Transform[this.spawnPositions.childCount];

        int arrayIndex = 0; // needed to index temArray
        foreach (Transform p in this.spawnPositions)
        { // for loop copy
            this.spawnPosition[arrayIndex] = p;
            arrayIndex++;
        }

        foreach (GameObject p in this.powerUps)
        {


            // Random.Range with int bounds excludes the maximum, so indices stay within the array;
            // several power-ups may share a spot.
            int rPos = Random.Range(0, this.spawnPosition.Length);
            p.transform.position = this.spawnPosition[rPos].transform.position;

        }

    }



    public void SendPowerUpToRespawn(GameObject g)
    {
        g.SetActive(false);

        this.StartCoroutine(this.AssignNewPowerUpPosition(g));
    }

    IEnumerator AssignNewPowerUpPosition(GameObject g)
    {

        // The new position is set while the object is hidden, so it reappears there after the
        // delay.
        int pIndex = Random.Range(0, this.spawnPosition.Length);
        g.transform.position = this.spawnPosition[pIndex].transform.position;


        yield return new WaitForSeconds(this.spawnDelay);

        g.SetActive(true);
    }



    public void RepairPowerUp(GameObject g)
    {
        this.StartCoroutine(this.RepairPowerUpDelayed(g));

    }
    IEnumerator RepairPowerUpDelayed(GameObject g)
    {
        GameManager.I.playerObject.GetComponent<EVP.VehicleDamage>().RepairReset(2);

        // All pickups share one label, so the first coroutine may hide the label early if a second
        // pickup comes within a second.
        this.powerUpLabel.gameObject.GetComponentInChildren<Text>().text = "Repairing...";
        this.powerUpLabel.SetActive(true);
        this.SendPowerUpToRespawn(g);
        yield return new WaitForSeconds(1);

        this.powerUpLabel.SetActive(false);
    }

    public void BoostPowerUp(GameObject g)
    {
        this.StartCoroutine(this.BoostPowerUpDelayed(g));
    }

    IEnumerator BoostPowerUpDelayed(GameObject g)
    {

        this.powerUpLabel.gameObject.GetComponentInChildren<Text>().text = "Boost Added...";
        GameManager.I.playerObject.GetComponent<PlayerHandler>().currentBoost = GameManager.I.playerObject.GetComponent<PlayerHandler>().currentBoost + 100;



        this.powerUpLabel.SetActive(true);
        this.SendPowerUpToRespawn(g);
        yield return new WaitForSeconds(1);

        this.powerUpLabel.SetActive(false);

    }

    public void StrengthPowerUp(GameObject g)
    {
        this.StartCoroutine(this.StrengthPowerUpDelayed(g));
    }

    IEnumerator StrengthPowerUpDelayed(GameObject g)
    {
        this.powerUpLabel.gameObject.GetComponentInChildren<Text>().text = "Invincible...";

        this.powerUpLabel.SetActive(true);
        this.SendPowerUpToRespawn(g);
        yield return new WaitForSeconds(1);

        this.powerUpLabel.SetActive(false);
    }
}
