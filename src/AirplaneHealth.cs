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
		// Uses the speed at the moment of contact, so a slow touch-down never destroys the plane.
		if(m_airplane.rigidbody.velocity.magnitude > tolerance) {

			Debug.Log ("BOOM!");

			Destroy (m_airplane.gameObject);
		}
	}
}
