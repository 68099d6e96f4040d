/*
 * Spawns a random car prefab at spawnPoint on a timer while a game is running and gives it the
 * child transforms of waypoints as its route.
 */
using UnityEngine;

public class WaypointCarSpawner : MonoBehaviour
{
    public Transform spawnPoint;
    public int spawnDelay;
    public float maxSpeed;
    public GameObject waypoints;
    public GameObject[] waypointCars;

    void Start()
    {
        // The first call comes after 10 seconds, then one every spawnDelay seconds.
        InvokeRepeating("SpawnWaypointCar", 10, spawnDelay);
    }

    void SpawnWaypointCar()
    {
        if (!GameManager.I.inGame)
            return;

        int rand = Random.Range(0, waypointCars.Length);

        var wpCar = Instantiate(waypointCars[rand], spawnPoint.transform.position, spawnPoint.transform.rotation);
        wpCar.GetComponent<s_Waypoints>().speedLimit = maxSpeed;
        wpCar.GetComponent<s_Waypoints>().destroyAtEnd = true;

        s_Waypoints sWp = wpCar.gameObject.GetComponent<s_Waypoints>();

        int i = 0;
        foreach (Transform wp in waypoints.transform)
        {
            if (i == 0)
                sWp.waypoint = wp.gameObject.transform;

            // Children are copied in hierarchy order, and the first one also becomes the current
            // waypoint; the prefab's waypoints array needs a slot for every child.
            sWp.waypoints[i] = wp.gameObject.transform;
            i++;
        }
    }
}
