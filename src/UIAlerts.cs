/*
 * Flashes one of four direction icons when ShowAlert is called with "Up", "Down", "Left" or
 * "Right"; all four icons start hidden.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIAlerts : MonoBehaviour
{
    public Image up;
    public Image down;
    public Image left;
    public Image right;

    public string currentCollision;

    void Start()
    {
        up.enabled = false;
        down.enabled = false;
        left.enabled = false;
        right.enabled = false;
    }

    public void ShowAlert(string direction)
    {
        // Matching is case-sensitive, and an icon whose object is inactive in the hierarchy is
        // skipped.
        if (direction == "Up" && up.gameObject.activeInHierarchy)
        {
            StartCoroutine(BlinkDetect(up));
        }
        else
        if (direction == "Down" && down.gameObject.activeInHierarchy)
        {
            StartCoroutine(BlinkDetect(down));
        }
        else
        if (direction == "Left" && left.gameObject.activeInHierarchy)
        {           
            StartCoroutine(BlinkDetect(left));
        }
        else
        if (direction == "Right" && right.gameObject.activeInHierarchy)
        {
            StartCoroutine(BlinkDetect(right));
        }
    }

    /// <summary>
    /// Runs three on/off cycles of 0.2 s each, 1.2 s in all, and ends with the icon hidden.
    /// Repeated calls start overlapping coroutines on the same image.
    /// </summary>
    IEnumerator BlinkDetect(Image img)
    {
        img.enabled = true;
        yield return new WaitForSeconds(0.2f);
        img.enabled = false;
        yield return new WaitForSeconds(0.2f);
        img.enabled = true;
        yield return new WaitForSeconds(0.2f);
        img.enabled = false;
        yield return new WaitForSeconds(0.2f);
        img.enabled = true;
        yield return new WaitForSeconds(0.2f);
        img.enabled = false;
    }
}
