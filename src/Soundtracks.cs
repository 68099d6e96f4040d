using UnityEngine;

public class Soundtracks : MonoBehaviour 
{
	public AudioClip[] clips;
	private AudioSource source;
	private int no;

	private static Soundtracks _Instance;
	public static Soundtracks Instance
    {
        get {
            //if the instance variable is null
            if (_Instance == null)
                //assign it with the game object that used this script
                _Instance = FindObjectOfType<Soundtracks>();                     
            return _Instance;        
        }
    }

	void Awake()
	{
		source = GetComponent<AudioSource>();

		if(_Instance)
		{
			Destroy(gameObject);
		}	else {
			_Instance = this;
		}
	}

	void Update()
	{
		if(!source.isPlaying && source.isActiveAndEnabled)
		{
			source.clip = clips[no];
			source.Play();
			no++;
			if(no == clips.Length)
			{
				no = 0;
			}
		}
	}
}
