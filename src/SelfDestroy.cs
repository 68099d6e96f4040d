/*
 * Destroys its own GameObject one second after Start, using a coroutine started by name.
 */
using UnityEngine;
using System.Collections;

public class SelfDestroy : MonoBehaviour 
{
	void Start () 
	{
		StartCoroutine("DestroyObject");
	}

    IEnumerator DestroyObject() 
	{
		yield return new WaitForSeconds(1);
		Destroy(gameObject);
	}
}
