/*
 * Tracks the detached parts of a player or AI vehicle and tunes its damage thresholds at start.
 * For the player, Start first loads saved upgrade values. Then, if overrideDamageValues is set, it
 * adds this component's minVelocity, looseForce and breakForce to the vehicle damage component and
 * to every part. DeductPart counts each lost part and turns on smoke at five. For an AI with all
 * parts gone, it stops the driving, freezes the body, sets isDead and hides the vehicle ten
 * seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageManager : MonoBehaviour
{

    public bool isAI;
    public bool isDead;

    public GameObject[] parts;
    public int totalParts;
    public int detachedParts;


    public bool overrideDamageValues;
    public float minVelocity;
    public float looseForce;
    public float breakForce;

    public GameObject smokeParticle;
    public GameObject impactParticle;
    public GameObject fireParticle;

    // Use this for initialization
    void Start()
    {
        this.totalParts = this.parts.Length;
        this.detachedParts = 0;

        if (this.isAI)
        {
            this.fireParticle.SetActive(false);
        }

        this.smokeParticle.SetActive(false);



        if (!this.isAI)
        {
            // This runs before the override, so a saved resist value replaces breakForce before
            // that value is added to each part's break force.
            this.ApplyUpgradeValues();
        }



        if (this.overrideDamageValues)
        {
            if (this.isAI)
            {

                VehicleDamageAI ai = this.gameObject.GetComponent<VehicleDamageAI>();

                // Values add to the existing thresholds rather than replacing them.
                ai.minVelocity = ai.minVelocity + this.minVelocity;
                // The AI path also sends RegisterOpponent to SimulatorManager's object; no
                // receiver is required.
                SimulatorManager.I.gameObject.SendMessage("RegisterOpponent", SendMessageOptions.DontRequireReceiver);

                foreach (GameObject p in this.parts)
                {

                    p.gameObject.GetComponent<DetachablePartAI>().looseForce = p.gameObject.GetComponent<DetachablePartAI>().looseForce + this.looseForce;
                    p.gameObject.GetComponent<DetachablePartAI>().breakForce = p.gameObject.GetComponent<DetachablePartAI>().breakForce + this.breakForce;
                }
            }

            if (!this.isAI)
            {
                EVP.VehicleDamage p_damage = this.gameObject.GetComponent<EVP.VehicleDamage>();

                p_damage.minVelocity = p_damage.minVelocity + this.minVelocity;

                foreach (GameObject p in this.parts)
                {

                    p.gameObject.GetComponent<DetachablePart>().looseForce = p.gameObject.GetComponent<DetachablePart>().looseForce + this.looseForce;
                    p.gameObject.GetComponent<DetachablePart>().breakForce = p.gameObject.GetComponent<DetachablePart>().breakForce + this.breakForce;
                }

            }

        }




    }
    void ApplyUpgradeValues()
    {
        // Every key has the getPrefsPrefix() prefix and the selected car index. A car nothing was
        // saved for keeps its own values.
        int carIndex = PlayerPrefs.GetInt(VehicleList.Instance.getPrefsPrefix() + "CarIndex");
        // The vehicle controller's current values serve as defaults when no key exists. A missing
        // CarIndex reads as 0, so car 0's keys are used.
        float driveFwdVelocity = PlayerPrefs.GetFloat(VehicleList.Instance.getPrefsPrefix() + "SpeedValue_" + carIndex.ToString(), this.gameObject.GetComponent<EVP.VehicleController>().maxSpeedForward);
        float driveForce = PlayerPrefs.GetFloat(VehicleList.Instance.getPrefsPrefix() + "ForceValue_" + carIndex.ToString(), this.gameObject.GetComponent<EVP.VehicleController>().maxDriveForce);
        float newBreakForce = PlayerPrefs.GetFloat(VehicleList.Instance.getPrefsPrefix() + "ResistValue_" + carIndex.ToString(), this.breakForce);


        this.gameObject.GetComponent<EVP.VehicleController>().maxSpeedForward = driveFwdVelocity;
        this.gameObject.GetComponent<EVP.VehicleController>().maxDriveForce = driveForce;
        this.breakForce = newBreakForce;

    }

    /// <summary>
    /// Adds the given amounts to the player's damage thresholds on each call, so repeated calls
    /// accumulate; every part needs a DetachablePart.
    /// </summary>
    public void OverridePlayerValues(float vel, float looseF, float breakF)
    {

        EVP.VehicleDamage p_damage = this.gameObject.GetComponent<EVP.VehicleDamage>();

        p_damage.minVelocity = p_damage.minVelocity + vel;

        foreach (GameObject p in this.parts)
        {

            p.gameObject.GetComponent<DetachablePart>().looseForce = p.gameObject.GetComponent<DetachablePart>().looseForce + looseF;
            p.gameObject.GetComponent<DetachablePart>().breakForce = p.gameObject.GetComponent<DetachablePart>().breakForce + breakF;
        }


    }

    public void DeductPart()
    {
        this.detachedParts++;

        // Smoke starts at the fifth lost part regardless of totalParts.
        if (this.detachedParts >= 5)
        {
            this.smokeParticle.SetActive(true);
        }


        // detachedParts > totalParts - 1 means every listed part is gone, for example 8 of 8.
        if (this.isAI && this.detachedParts > this.totalParts - 1)
        {
            this.gameObject.GetComponent<SAICSmartAICar>().canControl = false;
            this.gameObject.GetComponent<SAICSmartAICar>().waypoint = null;
            this.gameObject.GetComponent<SAICSmartAICar>().brakeOnEnd = true;

            this.gameObject.GetComponent<Rigidbody>().detectCollisions = false;
            this.gameObject.GetComponent<Rigidbody>().isKinematic = true;


            if (this.isAI)
            {
                this.fireParticle.SetActive(true);
            }

            this.isDead = true;

            this.StartCoroutine(this.RemoveBodyDelayed());
        }


    }

    /// <summary>
    /// Hides the wreck ten seconds after death rather than destroying it.
    /// </summary>
    IEnumerator RemoveBodyDelayed()
    {

        yield return new WaitForSeconds(10);
        this.gameObject.SetActive(false);
    }
}
