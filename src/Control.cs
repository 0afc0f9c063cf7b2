/*
 * Flies the player's airplane. Update reads keyboard and mouse into throttle, roll, pitch and
 * rudder values, keeps a yaw-only compass object aligned and spins the propeller. FixedUpdate
 * turns those values into thrust, aileron and tail hinge motors and springs, rudder velocity,
 * speed-based drag and a stall flag. Both do nothing unless the AirplaneControl fetched in Start
 * reports that the player is controlling this plane.
 */
using UnityEngine;
using System.Collections;

public class Control : MonoBehaviour {
	public GameObject tailr;
	public GameObject lemeob;
	public float motorforce;
	public float motoraceleration =100;
	public float motordeceleration =100;
	public float motormaxpower=1000;
	public float speed;
	public float altimeter;
	public float airdrag=0.0001f;
	public WheelCollider frontWheel;
	public WheelCollider backWheelLeft;
	public WheelCollider backWheelRight;
	public GameObject propeler;
	public GameObject bussola;
	public bool estabilizator;
	
	public float stabilizationFactor=0.5f;
	public float KMPH_Limit=200f;
	public float rollFactor=70;
	public float pitchFactor=40;
	public float yawFactor=10;
	public float ArcadeyawFactor = 0.05f;
	public float maxHeliceturn=1935.665f;
	public float helipass=1;
	private float giraelice=0;
	
	public float stallanglealert=20;
	public bool stallalert;
	
	public float leme;
	private float verti;
	private float horiz;
	public HingeJoint ailer;
	public HingeJoint ailel;

	public AirplaneControl airplaneControl;
	
	public float autonomiaHelice = 1000; // 1000Kb/s = 100%/s
	public float quedaForcaHelice = 5; // 1000Kb/s * 5s = 5000Kb/s = 500%/s
	public bool heliceGirandoSozinha;
	
	private bool mouseLocked;
	
	void Start () {
		currentEnginePower=motormaxpower;
		Screen.showCursor=false;
		// Unparenting stops the compass from inheriting the plane's rotation; Update then sets it
		// to yaw only, giving a level reference for stabilization and the stall check.
		bussola.transform.parent=null;
		airplaneControl = this.GetComponent<AirplaneControl>();
	}

	private float currentEnginePower;
	
	// Update is called once per frame
	void Update () {		
		
		if(!airplaneControl.playerControllingThis)
			return;
		
		if(airplaneControl.engineStarted && airplaneControl.currentFuel > 0)
		{
		    if(Input.GetKey(KeyCode.W)){
			    // Throttle changes by four times motoraceleration per second, so at 100 it takes
			    // 2.5 s to go from 0 to 1000; FixedUpdate clamps it to 0..motormaxpower.
			    motorforce+=Time.deltaTime*(motoraceleration*4);
		    }
		    if(Input.GetKey(KeyCode.S)){
			    motorforce-=Time.deltaTime*(motoraceleration*4);
		    }
		}

        if (!airplaneControl.engineStarted || airplaneControl.currentFuel <= 0)
        {
            // With the engine off or no fuel, force decays at the same rate the W key raises it.
            motorforce -= (Time.deltaTime * (motoraceleration*4));
        }
		
		speed=rigidbody.velocity.magnitude;
		altimeter=transform.position.y - airplaneControl.mainControl.waterLevelCompensation;
		
		bussola.transform.rotation=Quaternion.Euler(0,transform.rotation.eulerAngles.y,0);	
		
		///navegador
		
		if(airplaneControl.isGrounded || (!airplaneControl.isGrounded && !fixingYawReturn))
			leme = Input.GetAxis("Horizontalleme");
		
		verti = Input.GetAxis("Vertical");
		horiz = Input.GetAxis("Horizontal");
		
		mouseLocked = Input.GetMouseButton(1);
		
		///navegador
		if (Input.GetKey(KeyCode.UpArrow))
		{
			// Arrow keys give a fixed pitch input; mouse Y is clamped asymmetrically to -0.5..5.
			verti =  0.5f;
		}
		else if (Input.GetKey(KeyCode.DownArrow))
		{
			verti = -0.5f;
		}
		else
		{
			verti = Mathf.Clamp( Input.GetAxis("Mouse Y"), -0.5f, 5);
		}
		
		// The Cessna gets ±1 roll from the keys, other types ±5, matching the mouse X clamp.
		if(Input.GetKey(KeyCode.LeftArrow))
		{
			if(airplaneControl.airplaneType == AirplaneControl.AirplaneType.Cessna)
			{
				horiz = -1f;
			}
			else
			{
				horiz = -5f;
			}
		}
		else if (Input.GetKey(KeyCode.RightArrow))
		{
			if(airplaneControl.airplaneType == AirplaneControl.AirplaneType.Cessna)
			{
				horiz = 1f;
			}
			else
			{
				horiz = 5f;
			}
		}
		else
			horiz = Mathf.Clamp( Input.GetAxis("Mouse X"), -5f, 5f);
		
		// Holding the right mouse button zeroes pitch and roll input.
		if(mouseLocked)
		{
			verti = 0;
			horiz = 0;
		}
		
		if(airplaneControl.airplaneType == AirplaneControl.AirplaneType.Bonanza)
			estabilizator = true;
		else
		{
			if(Input.GetKey(KeyCode.LeftAlt))
				estabilizator=true;
			else
				estabilizator=false;
		}
		
		//hel
		if(!MainControl.GAME_IS_PAUSED)
		{
			if(airplaneControl.engineStarted)
			{
				heliceGirandoSozinha = false;
				if(motorforce/motormaxpower<0.1f)
				{
					giraelice = Mathf.Lerp(giraelice,200,Time.deltaTime);
					propeler.transform.Rotate(Vector3.forward,giraelice*Time.deltaTime*4f);
				}
				if(motorforce/motormaxpower>0.1f)
				{
					propeler.transform.Rotate(Vector3.forward*(helipass));
				}
			}
			else
			{
				if(!heliceGirandoSozinha)
				{
					// The spin-down speed is seeded once from the power fraction, with a floor of
					// 0.1: full power gives 1000, which drops by quedaForcaHelice per second to 0.
					autonomiaHelice = Mathf.Clamp(motorforce / motormaxpower, 0.1f, float.PositiveInfinity) * 1000f;
					heliceGirandoSozinha = true;
				}
				else
				{
					propeler.transform.Rotate(Vector3.forward, autonomiaHelice*Time.deltaTime*4);
					autonomiaHelice = Mathf.Clamp(autonomiaHelice - Time.deltaTime * quedaForcaHelice, 0, float.PositiveInfinity);
				}
			}
		}
		//hel
		
	}
	
	void FixedUpdate()
	{
		if(!airplaneControl.playerControllingThis)
			return;
		
		if(motorforce>0)
		{
			airplaneControl.ConsumeFuel();
		}
		motorforce=Mathf.Clamp(motorforce,0,motormaxpower);
		// Excess speed over KMPH_Limit divides thrust: at 70 m/s (252 km/h) with a limit of 200,
		// thrust is divided by 53.
		float speedlimit=Mathf.Clamp((speed*3.6f - KMPH_Limit),0,float.PositiveInfinity);
		
		rigidbody.AddRelativeForce(Vector3.forward *motorforce/(speedlimit+1));

		JointMotor motor= new JointMotor();
		JointSpring spring= new JointSpring();

		//roll
		motor.force = Mathf.Abs(horiz);
		motor.targetVelocity = horiz*rollFactor;  //rollFactor
		ailer.motor = motor;
		
        float auxcontrolspring=0;
			
		if( estabilizator){
				// The angle between the compass right and the plane's up, minus 90, is the roll
				// tilt; the two ailerons get opposite spring targets of twice that.
				auxcontrolspring = (Vector3.Angle(bussola.transform.right,transform.up)-90);
				spring.targetPosition=-auxcontrolspring*2;
			}
			else{
				spring.targetPosition=0;
				

			}	
			spring.spring=0.8f;
			spring.damper=1f;
		motor.targetVelocity = -horiz*rollFactor;  //rollfactor
		ailel.motor = motor;
		ailel.spring = spring;
		
		
		if(estabilizator){
				spring.targetPosition=auxcontrolspring*2;
		}else{
				spring.targetPosition=0;}	
		ailer.spring=spring;
		
		rigidbody.AddRelativeTorque(Vector3.forward*horiz*-50);		
		//roll
		
		
		//pitch
		motor.force = Mathf.Abs(verti);	
		motor.targetVelocity = verti*-pitchFactor; //pitchFactor
		
		// The tail spring targets the negative pitch angle against the level compass forward,
		// pulling the nose back toward level.
		float anglevectors = Vector3.Angle(bussola.transform.forward,transform.up)-90;
		spring.targetPosition= -anglevectors;
		spring.spring=1f;
		spring.damper=1f;
		tailr.hingeJoint.motor= motor;
		tailr.hingeJoint.spring= spring;
		
		
		
		
		
		// Rudder input adds sideways velocity directly each step, plus a roll torque applied as a
		// velocity change.
		rigidbody.velocity+=transform.right*leme*0.2f;
		rigidbody.AddRelativeTorque(Vector3.forward*leme*-ArcadeyawFactor,ForceMode.VelocityChange);
		
		
		//pitch
		
		rigidbody.drag=rigidbody.velocity.sqrMagnitude*airdrag;
		
		
		if(Vector3.Angle(bussola.transform.forward,rigidbody.velocity.normalized)>stallanglealert)
		{
			// The alert is raised only while moving faster than about 0.32 m/s, because near-zero
			// velocity has no meaningful direction.
			if(rigidbody.velocity.sqrMagnitude>0.1f)
			{
				stallalert=true;
			}
			else
				stallalert=false;
		}else
		{
			stallalert=false;
		}
		
		
	}
	
	public bool fixYawReturn = true;
	public float fixYawReturnTime = 3f;
	private bool fixingYawReturn;
	private System.Collections.IEnumerator FixYawReturn()
	{
		if(fixingYawReturn)
			yield break;
		
		// While fixingYawReturn is false, or on the ground, Update reads the rudder axis; this
		// waits fixYawReturnTime seconds and then clears both flags.
		yield return new WaitForSeconds(fixYawReturnTime);
		
		fixYawReturn = false;
		fixingYawReturn = false;
	}
}
