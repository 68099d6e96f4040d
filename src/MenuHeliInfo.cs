/*
 * Shows the Player-tagged object's name, with "(Clone)" removed, and currentHealth divided by
 * damagePerHit formatted as "N0" in this object's Text, once at Start and again whenever
 * ChangeVehicleInfo is called.
 */
using UnityEngine;
using UnityEngine.UI;



public class MenuHeliInfo : ALRORIOSingleton<MenuHeliInfo>
{
	void Start()
	{
		GameObject _obj = GameObject.FindGameObjectWithTag("Player");
		PlayerHealth _plHealth = _obj.GetComponent<PlayerHealth>();

		string _hp = (_plHealth.currentHealth / _plHealth.damagePerHit).ToString("N0");

		string _vehicleName = _obj.gameObject.name;
		_vehicleName = _vehicleName.Replace("(Clone)", string.Empty);
		gameObject.GetComponent<Text>().text = _vehicleName + "\n\rHull Armor: " + _hp;
	}


	public void ChangeVehicleInfo()
	{
		GameObject _obj = GameObject.FindGameObjectWithTag("Player");
		PlayerHealth _plHealth = _obj.GetComponent<PlayerHealth>();

		string _hp = (_plHealth.currentHealth / _plHealth.damagePerHit).ToString("N0");

		string _vehicleName = _obj.gameObject.name;
		_vehicleName = _vehicleName.Replace("(Clone)", string.Empty);
		gameObject.GetComponent<Text>().text = _vehicleName + "\n\rHull Armor: " + _hp;
	}
}
