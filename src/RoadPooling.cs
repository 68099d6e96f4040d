/*
 * Leapfrogs road segments forward along z. Each frame, any segment the player has passed by more
 * than distance moves 241.4 units ahead, so a fixed set of segments forms an endless road.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadPooling : MonoBehaviour {

	private static RoadPooling _Instance;

	public static RoadPooling Instance
	{
		get{
			if(_Instance==null){
				_Instance = GameObject.FindObjectOfType<RoadPooling>();
			}
			return _Instance;
		}
	}


	public Transform player;

	public Transform[] road;

	[HideInInspector]
	public List<GameObject> pooledObjects=new List<GameObject>();
	public int pooledCount; 
	public float distance=1f;

	public int poolableCount = 5;

	// Use this for initialization
	void Start () {
	    
	}

	public void Initializing () {

	}
	
	// Update is called once per frame
	void Update () {
		AnimateObjects();
	}

	void AnimateObjects()
	{
		for(int i=0;i< road.Length;i++)
		{
			float dist=player.transform.position.z-road[i].position.z;
			if(dist>distance)
			{
				// Example: player at z 60 and a segment at 50 gives 10 > 1, so the segment moves
				// to 291.4.
				road[i].position=new Vector3(road[i].position.x,road[i].position.y,road[i].position.z+241.4f);
			}
		}
	}
}
