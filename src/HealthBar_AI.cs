/*
 * Shows an AI vehicle's remaining parts on a slider, reports its death to ArenaEndlessManager,
 * then disables itself so the report happens once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HealthBar_AI : MonoBehaviour
{
    public DamageManager ai;
    public Slider aislider;
    public int totalAIParts;
    public bool isDead;
    // Use this for initialization
    void Start()
    {

        this.ai = transform.parent.GetComponent<DamageManager>();



        this.StartCoroutine(this.PrepareAI());
        this.isDead = false;

    }

    IEnumerator PrepareAI()
    {
        // The 0.3 s wait lets the parent DamageManager's Start set totalParts before the slider
        // range is taken from it.
        yield return new WaitForSeconds(.3f);
        this.totalAIParts = this.ai.totalParts;
        aislider.maxValue = this.totalAIParts;
        aislider.value = this.totalAIParts;


    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.I.inGame)
        {

            // Until PrepareAI runs, totalAIParts is 0, so the slider is left alone. Example: 8
            // parts with 3 detached shows 5.
            if (!this.ai.isDead && this.totalAIParts > 0)
            {
                aislider.value = this.totalAIParts - this.ai.detachedParts;
            }

            if (this.ai.isDead)
            {
                Debug.Log("AI DIED???");
                SimulatorManager.I.gameObject.GetComponent<ArenaEndlessManager>().AI_Died(this.ai.gameObject);
                this.gameObject.SetActive(false);
            }
        }
    }
}
