using UnityEngine;

/// <summary>
/// Rotates one control surface from keyboard or mouse input, only while the linked airplane is
/// player-controlled and the game is not paused (timeScale 0).
/// </summary>
public class AirplaneExteriorMovements : MonoBehaviour {
	public enum InputType{InputKeyboard, InputMouseX, InputMouseY}
	public InputType inputType=InputType.InputMouseY;//Input type used for the movement of this piece
	public enum PartType{Aileron, Rudder, Elevator}
	public Transform part;//The piece that will be rotating with this script
	public PartType partType=PartType.Aileron;//The piece type (also this will define how the script will work)
	public float movement= 0;//the movement range value for this piece
	public float sensibility= 1;//multiplier for the value of the movement to keep it fixed even when the variation is from Mouse movement
	public bool invertMovement= false;//Used to invert the movements
	public bool useClamp=false;
	public float clampValue_Min = -10;
	public float clampValue_Max = 10;
	public float rudderAngle = 0;//The rudder can only move on x, this way the pivot it all messy, and that variable was created to help the pivot move as it should be
	public AirplaneControl m_airplane;
	void Awake()
	{
		// Falls back to this object, so part is always set and the start position is always
		// captured for LateUpdate.
		if(!part)
		{
			part=this.transform;
		}
		if(part)
		{
			initialPosition=part.localPosition;
		}
		
		
	}
	
	// Update is called once per frame
	
	private float kbSensitivity=500;
	void Update () {
		
		if(!part)
		{
		return;	
		}
		
		if(!m_airplane)
			return;
		
		if(!m_airplane.playerControllingThis)
			return;
		
		if(Time.timeScale==0)
			return;
		
		Vector3 part_rotation=part.localRotation.eulerAngles;
		
		switch(inputType)
		{
			case InputType.InputKeyboard:
				// Keyboard mode gives only -1, 0 or 1 with no frame-time scaling, so releasing the
				// keys returns the surface to neutral.
				if(Input.GetKey(KeyCode.A))//left 
				{
					movement=-1;
				}
				else 
					if(Input.GetKey(KeyCode.D))//right
					{
						movement=1;
					}
					else//sincronize the keyboard with mouse for smooth movement
					{
						movement=0;
					}
				break;
			case InputType.InputMouseX:
				if(Input.GetKey(KeyCode.LeftArrow))
				{
					// Arrow keys are scaled by frame time: at 60 fps, 500/60 gives about 8.3 per
					// frame.
					movement=-1* kbSensitivity * Time.deltaTime;
				}
				else
					if(Input.GetKey(KeyCode.RightArrow))
					{
						movement=1* kbSensitivity * Time.deltaTime;
					}
					else
						movement=Input.GetAxis("Mouse X");//input used for the movement, in this case the default one is the mouse x axis 
					
				break;
			case InputType.InputMouseY:
				if(Input.GetKey(KeyCode.UpArrow))
				{
					movement=1* kbSensitivity * Time.deltaTime;
				}
				else
					if(Input.GetKey(KeyCode.DownArrow))
					{
						movement=-1* kbSensitivity * Time.deltaTime;
					}
					else
						movement=Input.GetAxis("Mouse Y");//input used for the movement, in this case the default one is the mouse y axis 
				break;
				
		}
		
		if(this.invertMovement)//used to invert the movement
		{
			movement*=-1;
		}
		
		if(useClamp)
		{
			// When enabled, movement is limited to the range from clampValue_Min to
			// clampValue_Max.
			movement=Mathf.Clamp(movement,clampValue_Min,clampValue_Max);
		}
		
		switch(partType)
		{
			case PartType.Aileron:
				//On axis x to make it roll
				part_rotation.x=movement * sensibility;
				// Quaternion.Lerp limits t to 1; at sensibility 1 and 60 fps the surface moves
				// about 1/60 of the remaining angle each frame, so it eases instead of snapping.
				part.localRotation=  Quaternion.Lerp(part.localRotation, Quaternion.Euler(part_rotation), 1 * Time.deltaTime * sensibility); //rotation of this propetie
				break;
			case PartType.Elevator:
				//On axis x yo make it rotate just (Elevator didnt use the rudderangle because it is not a VTOL like our plane, the tail is not rotationed)
				part_rotation.x=movement * sensibility;
				part.localRotation=  Quaternion.Lerp(part.localRotation, Quaternion.Euler(part_rotation), 1 * Time.deltaTime * sensibility); //rotation of this propetie
				break;
			case PartType.Rudder:
				//On axis y to make it rotate, in the main plane (Necause it is not walking at air ramp, the tail first got up, after that rotated )
				part_rotation=Vector3.zero;
				part_rotation.x= rudderAngle;
				// The mouse turn is applied first, then the Lerp below pulls the rudder back
				// toward neutral.
				part.RotateAround(part.transform.position, part.transform.up,movement*sensibility);// multiply sensibility to help see the mouse sensibility scale
				part.localRotation=  Quaternion.Lerp(part.localRotation, Quaternion.Euler(part_rotation.x, useClamp ? Mathf.Clamp(part_rotation.y,clampValue_Min,clampValue_Max) : part_rotation.y, part_rotation.z), 1 * Time.deltaTime * sensibility); //rotation of this propetie
				break;
			//cases can be added as needed, IE. funnels rotating with the wind !
		}
	}
	
	
	private Vector3 initialPosition;
	public bool fixPosition=false;
	void LateUpdate()
	{
		if(!fixPosition)
			return;
		
		if(!part)
			return;
		
		// LateUpdate runs after Update, so any drift in local position is undone each frame while
		// rotation is kept.
		if(part.localPosition.x != initialPosition.x || part.localPosition.y != initialPosition.y || part.localPosition.z != initialPosition.z)
		{
			part.localPosition=initialPosition;
		}
	}
}
