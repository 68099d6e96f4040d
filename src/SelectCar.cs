/*
 * Forwards the showroom's current car index to the main menu handler's SelectCar.
 */
using UnityEngine;

public class SelectCar : MonoBehaviour {

	public void SelectedCar()
	{
		MenuHandlerMainMenu.Instance.SelectCar(Showroom.Instance.carIndex);
	}

}
