// Stand-in for the bought KGF map system (not the asset itself): the minimap and its icons hold
// their size, target and visibility and draw nothing.
using UnityEngine;

public class KGFMapSystem : MonoBehaviour
{
	public float minimapSize;
	public GameObject target;
	public void SetMinimapSize(float size) { minimapSize = size; }
	public void SetTarget(GameObject newTarget) { target = newTarget; }
}

public class KGFMapIcon : MonoBehaviour
{
	public bool visible;
	public void SetVisibility(bool visibility) { visible = visibility; }
}
