/*
 * Holds the light image, its one-to-three-light sprites and the warm-up and go sounds.
 */
using UnityEngine;
using UnityEngine.UI;

public class SemaphoreBar : MonoBehaviour
{
	public Image currentlight;
	public Sprite onelight;
	public Sprite twolights;
	public Sprite threelights;
	public AudioSource semaphoreWarm;
	public AudioSource semaphoreGo;
}
