/*
 * Holds two values, current health and damage per hit, for other scripts.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
	public float currentHealth;
	public float damagePerHit;
}
