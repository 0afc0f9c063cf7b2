/*
 * Pressing L logs val clamped to the range min to max. A val below min logs min.
 */
using UnityEngine;
public class KBI : MonoBehaviour
{

	public float min;
	public float max;
	public float val = -9000f;
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.L))
		{
			Debug.Log(Mathf.Clamp(val, min, max));
		}
	}
}
