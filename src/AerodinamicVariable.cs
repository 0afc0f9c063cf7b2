/*
 * Each physics step pushes against the rigidbody's local Y velocity, measured after adding
 * velocitychange, and sets drag proportional to squared speed.
 */
using UnityEngine;
 
public class AerodinamicVariable : UnityEngine.MonoBehaviour {
    public UnityEngine.Vector3 velocitychange;
    public float aeroforce = 1f;
    public float airdrag = 0.0001f;
   void FixedUpdate() {
        
        Vector3  localvelocity= transform.InverseTransformDirection(rigidbody.velocity+velocitychange);
	    Vector3 zerovel=new Vector3(0,localvelocity.y,0);
	    rigidbody.AddRelativeForce(zerovel*-aeroforce);
	    rigidbody.drag=rigidbody.velocity.sqrMagnitude*airdrag;
	}
}
