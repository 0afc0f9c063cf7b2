using UnityEngine;

/// <summary>
/// A world's edges and exits: crossing an edge that has an exit by distanceToChangeWorld takes the
/// airplane into the neighbour world named for that side.
/// </summary>
public class WorldTraveller : MonoBehaviour
{
	public bool canTravel = true;

	public Transform worldBoundaryUp;
	public Transform worldBoundaryDown;
	public Transform worldBoundaryLeft;
	public Transform worldBoundaryRight;

	public float distanceToChangeWorld = 500f;

	public bool exitUp;
	public bool exitDown;
	public bool exitLeft;
	public bool exitRight;

	public MainControl.SceneNamesList nextWorldUp;
	public MainControl.SceneNamesList nextWorldDown;
	public MainControl.SceneNamesList nextWorldLeft;
	public MainControl.SceneNamesList nextWorldRight;
}
