using UnityEngine;

/// <summary>
/// Keeps the camera behind its target at distance plus distanceModifier, looking at it.
/// </summary>
public class SmoothFollowCS : MonoBehaviour
{
	public Transform target;
	public float distance = 10f;
	public float distanceModifier = 0f;

	void LateUpdate()
	{
		if (!target)
			return;

		transform.position = target.position - target.forward * (distance + distanceModifier);
		transform.rotation = Quaternion.LookRotation(target.position - transform.position);
	}
}
