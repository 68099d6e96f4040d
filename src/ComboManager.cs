/*
 * Groups collision hits into combos, totals the damage of each combo, and shows the largest total
 * against the level's best score. RecordHit extends the combo when a hit comes within timeStepMax
 * of the last combo hit and sets isCrashing; RecordDamage adds to the running total. Update closes
 * the combo after half of timeStepMax passes without a combo hit, appends its total to
 * comboDamages, and sets slow motion and the slo-mo camera from isCrashing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ComboManager : MonoBehaviour
{
    public float timeStepMax;
    public float lastHitTime;
    public float lastComboTime;
    public string[] partHitList;
    public string[] tempList;

    public int listStartingSize;

    public bool isCrashing;
    public GameObject crashSloMoCam;

    public GameObject maxDamageLabel;
    Text damageAmountUI;
    Image damageBg;


    public float[] comboDamages;
    public float lastComboDamage;

    float levelScore;

    // Use this for initialization
    void Start()
    {
        crashSloMoCam.gameObject.SetActive(false);

        damageAmountUI = maxDamageLabel.GetComponentInChildren<Text>();

        damageBg = maxDamageLabel.GetComponentInChildren<Image>();

        damageBg.color = Color.red;

        levelScore = SimulatorManager.I.currentActiveLevel.gameObject.GetComponent<LevelScore>().bestScore;
    }


    // Update is called once per frame
    void Update()
    {
		// Example: with timeStepMax 2, a combo ends once more than 1 s passes after its last hit;
		// its total goes into comboDamages and the running total resets.
		if (this.isCrashing && TimeManager.I.timer - this.lastComboTime > this.timeStepMax/2f)
        {
			this.isCrashing = false;
			// Both branches grow comboDamages by one and store the finished combo's total last;
			// the copy keeps earlier totals.
			if (this.comboDamages.Length > 0)
            {
				float[] oldList = new float[this.comboDamages.Length];
                int arrayIndex = 0;
				foreach (float n in this.comboDamages)
                {
					oldList[arrayIndex] = n;
					arrayIndex++;
                }
				this.comboDamages = new float[oldList.Length + 1];
                int ArrayIndex = 0;
				foreach (float n in oldList)
                {
					this.comboDamages[ArrayIndex] = n;
					ArrayIndex++;
                }
				this.comboDamages[this.comboDamages.Length - 1] = this.lastComboDamage;

            }
            else
            {
				this.comboDamages = new float[this.comboDamages.Length + 1];
				this.comboDamages[this.comboDamages.Length - 1] = this.lastComboDamage;
            }
			this.lastComboDamage = 0;
        }
		if (this.isCrashing)
        {
			// Slow motion halves the global time scale while a combo is active.
			Time.timeScale = GameManager.I.globalTimeScale / 2;

			this.crashSloMoCam.gameObject.SetActive(true);
        }
        else
        {
			Time.timeScale = GameManager.I.globalTimeScale;

			this.crashSloMoCam.gameObject.SetActive(false);
        }

		if (this.comboDamages.Length != 0)
        {
            damageAmountUI.text = "Max Combo Damage: $" + this.comboDamages.Max().ToString();

            // The background turns green once any combo beats the stored best score and is never
            // set back to red here.
            if (this.comboDamages.Max() > levelScore)
            {
                damageBg.color = Color.green;
            }
        }
    }

    /// <summary>
    /// A hit at least timeStepMax after the last combo hit restarts the list with just this part
    /// and does not set isCrashing, so slow motion needs a second hit close behind.
    /// </summary>
    public void RecordHit(string partName)
    {
        this.lastHitTime = TimeManager.I.timer;
        //on collision

        if (TimeManager.I.timer - this.lastComboTime < this.timeStepMax)
        {
            if (!this.isCrashing)
            {
                this.isCrashing = true;
            }



            this.tempList = new string[this.partHitList.Length + 1];
            int arrayIndex = 0; // needed to index temArray
            foreach (string p in this.partHitList)
            { // for loop copy
                this.tempList[arrayIndex] = p;
                arrayIndex++;
            }

            this.tempList[this.tempList.Length - 1] = partName; // to build the last part

            this.partHitList = new string[this.tempList.Length];


            int initArrayIndex = 0; // needed to index temArray
            foreach (string p in this.tempList)
            { // for loop copy
                this.partHitList[initArrayIndex] = p;
                initArrayIndex++;
            }
            this.tempList = new string[0];

            this.lastComboTime = this.lastHitTime;

        }
        else
        {
            this.lastComboTime = this.lastHitTime;
            this.partHitList = new string[1];
            this.partHitList[0] = partName;
        }
    }

    public void RecordDamage(float amount)
    {
        // Zero amounts are ignored, so they neither add to the combo nor flash the label.
        if (amount != 0)
        {
            this.lastComboDamage = this.lastComboDamage + amount;
            this.StartCoroutine(this.ShowPointsLabel(amount));
        }
    }
    public void AllGrounded()
    {
    }



    /// <summary>
    /// Overlapping calls share one label, so an earlier coroutine can hide the label a later one
    /// just showed.
    /// </summary>
    IEnumerator ShowPointsLabel(float amount)
    {
        MenuHandlerGameplay.Instance.lostPointsLabel.GetComponentInChildren<Text>().text = "+ $" + amount.ToString();
        MenuHandlerGameplay.Instance.lostPointsLabel.SetActive(true);
        yield return new WaitForSeconds(1);

        MenuHandlerGameplay.Instance.lostPointsLabel.SetActive(false);

    }
    IEnumerator SloMoOff()
    {
        yield return new WaitForSeconds(this.timeStepMax/2);
        this.isCrashing = false;
    }

}
