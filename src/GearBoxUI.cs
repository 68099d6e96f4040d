/*
 * Keeps a reference to the gearbox Button on an ALRORIOSingleton-derived component.
 */
using UnityEngine;
using UnityEngine.UI;

public class GearBoxUI : ALRORIOSingleton<GearBoxUI>
{
	public Button gearboxButton;
}
