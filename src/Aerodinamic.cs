/*
 * Each physics step pushes against the rigidbody's local Y velocity with a relative force scaled
 * by aeroforce.
 */
using UnityEngine;
 
public class Aerodinamic : UnityEngine.MonoBehaviour {
 
public float aeroforce = 1f;
public float airdrag = 0.0001f;
   void FixedUpdate() {
	Vector3  localvelocity= transform.InverseTransformDirection(rigidbody.velocity);
	Vector3 zerovel=new Vector3(0,localvelocity.y,0);
	rigidbody.AddRelativeForce(zerovel*-aeroforce);
	}
}
