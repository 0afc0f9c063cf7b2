/*
 * A trigger zone that fires the static PlayerInteracted event with its type and place once after
 * an object on the "Hero" layer enters. Firing clears the flag, so staying inside doesn't repeat
 * the event until the player leaves and re-enters. The PlayerGotInAirplane event also clears the
 * flag.
 */
using UnityEngine;

public class InteractionManager : MonoBehaviour {

	public delegate void PlayerInteraction(InteractType _interaction, MainControl.PlaceRegister _place);
	public static PlayerInteraction PlayerInteracted;	

	private bool playerOnArea;

	public Collider m_collider;

	public InteractType interactType;

	public MainControl.PlaceRegister interactionAreaPlace;

	#region EVENT HANDLES
	void OnEnable()
	{
		MainControl.PlayerGotInAirplane  += SetOffTrigger;
	}

	void OnDisable()
	{
		MainControl.PlayerGotInAirplane  -= SetOffTrigger;
	}
	#endregion

	// Update is called once per frame
	void Update () {

		// With no subscribers, the flag stays set, and the event fires on the first frame a
		// subscriber exists while the player is still inside.
		if (playerOnArea && PlayerInteracted != null)
        {
            PlayerInteracted(interactType, interactionAreaPlace);
            playerOnArea = false;
        }
	
	}

	private void SetOffTrigger(AirplaneControl _airplane) {
		playerOnArea = false;
	}
	
	void OnTriggerEnter(Collider col) {
		if(col.gameObject.layer == LayerMask.NameToLayer("Hero"))
			playerOnArea = true;		
	}

	void OnTriggerExit(Collider col) {
		if(col.gameObject.layer == LayerMask.NameToLayer("Hero"))
			playerOnArea = false;		
	}

	public enum InteractType {
		None      = 0,
		Fuel      = 1,
		Hangar    = 2,
		Tower     = 3,
		Mission   = 4
	}
}
