using UnityEngine;

public class SFXAmbient : MonoBehaviour {

	public AudioSource wolf;
	public AudioSource owl;

	void Update(){
		// Matches on every frame of each hundredth second, for example 100.0 to 100.99 s, and also
		// at 0.
		if (Mathf.Approximately ((int)Time.time % 100, 0)) {
			wolf.Play ();
		}
		if (Mathf.Approximately ((int)Time.time % 140, 0)) {
			owl.Play ();
		}
	}
}
