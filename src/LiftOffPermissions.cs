/*
 * Sends AllowLiftOff to any collider carrying AirplaneControl that enters this trigger. Nothing is
 * sent when it leaves.
 */
using UnityEngine;

public class LiftOffPermissions : MonoBehaviour
{
	void OnTriggerEnter(Collider col)
    {
        if (col.GetComponent<AirplaneControl>())
        {
            col.SendMessage("AllowLiftOff");
        }
    }
}
