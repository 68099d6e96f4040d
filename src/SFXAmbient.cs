using UnityEngine;

public class SFXAmbient : MonoBehaviour {

	public AudioSource wolf;
	public AudioSource owl;

	void Update(){
		// Matches on every frame of each hundredth second, for example 100.0 to 100.99 s, and also
		// at 0; a clip still playing is not restarted.
		if (Mathf.Approximately ((int)Time.time % 100, 0) && !wolf.isPlaying) {
			wolf.Play ();
		}
		if (Mathf.Approximately ((int)Time.time % 140, 0) && !owl.isPlaying) {
			owl.Play ();
		}
	}
}
