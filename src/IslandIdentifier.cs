/*
 * Sets triggeredIsland to this trigger's island on any entering object that has an
 * AirplaneControl.
 */
using UnityEngine;

public class IslandIdentifier : MonoBehaviour {

	public IslandManager island;

	void OnTriggerEnter(Collider col) {
		if(col.gameObject.GetComponent<AirplaneControl>() != null) {
			col.gameObject.GetComponent<AirplaneControl>().triggeredIsland = island;
		}
	}
}
