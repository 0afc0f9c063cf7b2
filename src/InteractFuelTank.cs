/*
 * Opens the HUD fuel tank menu when the shared interaction event fires with type Fuel. Events of
 * any other type are ignored.
 */
using UnityEngine;

public class InteractFuelTank : MonoBehaviour {

	public InGame_HUD inGameHud;

	public float currentFuelLevel;
	public float fuelTankMaxCapacity = 10000;

	#region EVENT HANDLES
	void OnEnable() {
		InteractionManager.PlayerInteracted += Action;
	}

	void OnDisable() {
		InteractionManager.PlayerInteracted -= Action;
	}

	public void Action(InteractionManager.InteractType _interaction, MainControl.PlaceRegister _place) {
		
		if(_interaction != InteractionManager.InteractType.Fuel)
			return;

		inGameHud.CallFuelTankMenu();
	}
	#endregion
}
