using UnityEngine;

/// <summary>
/// Turns its view with the mouse axes; while center is set the view is left to other scripts.
/// </summary>
public class NewMouseLook : MonoBehaviour
{
	public bool center = false;
	public float sensitivityX = 15f;
	public float sensitivityY = 15f;

	void Update()
	{
		if (center)
			return;

		transform.localRotation = transform.localRotation * Quaternion.Euler(-Input.GetAxis("Mouse Y") * sensitivityY, Input.GetAxis("Mouse X") * sensitivityX, 0);
	}
}
