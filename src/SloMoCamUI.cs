/*
 * Blinks a background image and a text label every 0.3 seconds while this object is active, and
 * hides both when it is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SloMoCamUI : MonoBehaviour
{

    public GameObject bgImg;
    public GameObject textLabel;

    void OnEnable()
    {

        // Both are shown at once, so each blink cycle starts with them visible for 0.3 s.
        this.bgImg.SetActive(true);
        this.textLabel.SetActive(true);
        StartCoroutine("Blink");
    }

    void OnDisable()
    {
        // Stopping by name works because Blink was started by its name.
        StopCoroutine("Blink");
        this.bgImg.SetActive(false);
        this.textLabel.SetActive(false);

    }
    IEnumerator Blink()
    {
        while (true)
        {

            yield return new WaitForSeconds(0.3f);
            this.bgImg.SetActive(false);
            this.textLabel.SetActive(false);
            yield return new WaitForSeconds(0.3f);
            this.bgImg.SetActive(true);
            this.textLabel.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
