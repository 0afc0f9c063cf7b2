using UnityEngine;

/// <summary>
/// Destroys the airplane when it collides while moving faster than tolerance, in world units per
/// second.
/// </summary>
public class AirplaneHealth : MonoBehaviour {

	public AirplaneControl m_airplane;

	public float currentSpeedMag;

	public float tolerance = 50.0f;

	void Update() {
		currentSpeedMag = m_airplane.rigidbody.velocity.magnitude;
	}

	void OnCollisionEnter(Collision col) {
		// Uses the speed of the last frame before the contact, since the collision has already
		// slowed the body here; a slow touch-down never destroys the plane.
		if(currentSpeedMag > tolerance) {

			Debug.Log ("BOOM!");

			Destroy (m_airplane.gameObject);
		}
	}
}
