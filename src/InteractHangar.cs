/*
 * Handles Hangar interaction events by mapping spots 1–3 to airplanesInHangar slots 0–2. On a Big
 * island it opens the hangar menu for that airplane. On any other island it readies the airplane
 * and switches the island into flight mode directly.
 */
using UnityEngine;

public class InteractHangar : MonoBehaviour {

	public InGame_HUD inGameHud;
	public MainControl mainControl;

	/// <summary>
	/// The array has MAX_AIRPLANES slots, but Action reads only indices 0, 1 and 2.
	/// </summary>
	public AirplaneControl[] airplanesInHangar = new AirplaneControl[MainControl.MAX_AIRPLANES];

	#region EVENT HANDLES
	void OnEnable() {
		InteractionManager.PlayerInteracted += Action;
	}
	
	void OnDisable() {
		InteractionManager.PlayerInteracted -= Action;
	}

	public void Action(InteractionManager.InteractType _interaction, MainControl.PlaceRegister _place) {
		
		if(_interaction != InteractionManager.InteractType.Hangar)
			return;

		switch(_place) {

		case MainControl.PlaceRegister.Hangar_Airplane_Spot_1:
			if(mainControl.currentIsland.islandSize == IslandManager.IslandSize.Big)
				inGameHud.CallHangarMenu(airplanesInHangar[0]);
			else {
				// ConfigureIslandFlight also hides this island's interaction triggers, including
				// the one that raised this event.
				mainControl.SetAirplaneReady(airplanesInHangar[0]);
				mainControl.currentIsland.ConfigureIslandFlight(airplanesInHangar[0]);
			}
			break;

		// Any place other than the three spots falls through the switch and does nothing.
		case MainControl.PlaceRegister.Hangar_Airplane_Spot_2:
			if(mainControl.currentIsland.islandSize == IslandManager.IslandSize.Big)
				inGameHud.CallHangarMenu(airplanesInHangar[1]);
			else {
				mainControl.SetAirplaneReady(airplanesInHangar[1]);
				mainControl.currentIsland.ConfigureIslandFlight(airplanesInHangar[1]);
			}
			break;

		case MainControl.PlaceRegister.Hangar_Airplane_Spot_3:
			if(mainControl.currentIsland.islandSize == IslandManager.IslandSize.Big)
				inGameHud.CallHangarMenu(airplanesInHangar[2]);
			else {
				mainControl.SetAirplaneReady(airplanesInHangar[2]);
				mainControl.currentIsland.ConfigureIslandFlight(airplanesInHangar[2]);
			}
			break;

		}
		
		
	}
	#endregion
}
