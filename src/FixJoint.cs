/*
 * Each physics step checks for a FixedJoint. Once the joint is gone, all Rigidbody constraints are
 * lifted and this component removes itself, so the check stops.
 */
using UnityEngine;

public class FixJoint : MonoBehaviour {

    private void FixedUpdate()
    {
        if (!GetComponent<FixedJoint>())
        {
            rigidbody.constraints = RigidbodyConstraints.None;
            Destroy(this);
        }
    }
}
