/*
 * Sets the KGFMapSystem minimap size from the HUD once, then deactivates its own GameObject.
 */
using UnityEngine;

public class MinimapInitializer : MonoBehaviour
{
	void Start()
	{
		KGFMapSystem minimap = GetComponent<KGFMapSystem>();
		minimap.SetMinimapSize(InGame_HUD.GetMapSize());

		gameObject.SetActive(false);
	}
}
