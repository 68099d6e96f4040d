/*
 * Shows a given total as this object's Text component text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayTotal : MonoBehaviour
{
	public void Display(int total)
	{
		GetComponent<Text>().text = total.ToString();
	}
}
