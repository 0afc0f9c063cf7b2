/*
 * Drives one airplane the player can fly: boarding and landing, flight input each frame, cameras,
 * engine audio, landing gear, mass, fuel and the world edges. SetAirplane gives the player control
 * and reruns CoStart, which settles mass, velocity, island and ground level. Land undoes that and
 * returns the player to an island through MainControl. While the player is not in control, Update
 * only pins the plane in place. Otherwise it reads input, adjusts camera, brakes, mass and sound,
 * and ends in CheckWorldBoundries, which may warn, explode the plane or load another scene.
 * SetUpgrades copies upgrade bonuses into the required Control component.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Start fetches Control with GetComponent and reads its three wheels straight away, so this
/// attribute makes Unity add a Control wherever this script is added.
/// </summary>
[RequireComponent( typeof( Control ) )]
public class AirplaneControl : MonoBehaviour
{

	#region ENUM
	/// <summary>
	/// Different Types of Airplanes Available at the moment.
	/// </summary>
	public enum AirplaneType
	{
		/// <summary>
		/// Values are explicit. GetMaxPower scales power for Cessna and Bonanza,
		/// CheckWorldBoundries has edge rules only for Jabiru and Cessna, and None falls through to
		/// the default name in GetAirplaneName.
		/// </summary>
		None = 0,
		Jabiru = 1,
		Cessna = 2,
		Bonanza = 3,
	}
	#endregion

	//Scripts
	public MainControl mainControl;

	//Variables
	public AirplaneUpgrades[] m_upgrades = new AirplaneUpgrades[MainControl.MAX_UPGRADES];
	public AirplaneControl.AirplaneType airplaneType;
	/// <summary>
	/// SetUpgrades overwrites this with the fuel tank bonus, and Update clamps currentFuel into the
	/// range 0 to maxFuel every frame.
	/// </summary>
	public float maxFuel = 5000;
	/// <summary>
	/// ConsumeFuel scales this base rate by the engine upgrade level plus one and by the frame
	/// time.
	/// </summary>
	public float fuelConsumption = 0.001f;
	public float maxGroundProximity = 1.0f;
	public Transform groundPivot;
	/// <summary>
	/// Feet above the water line, written by Update from groundPivot and floored at 0.
	/// </summary>
	public float currentHeight = 0;
	public float currentFuel = 0;
	/// <summary>
	/// Update recomputes this each frame as both back wheels touching ground. The front wheel is
	/// not considered.
	/// </summary>
	public bool isGrounded = true;
	//Large Ships
	public float fixedDeceleration = 3;
	public float fixedAcceleration = 2;
	public float fixedMaxSpeed = 0.85f;
	public float temporarySpeedUpgradeValue = 100f;
	// Variables to make the Rotations more Smooth
	public Control airplaneMovement;
	public Transform airplane;
	
	// Turn variables
	public bool onTPSView = true;
	/// <summary>
	/// Brake torque put on the back wheels while Space is held or the engine is off. A parked plane
	/// gets a thousand times this, so 1.95 becomes 1950.
	/// </summary>
	public float breakForce = 1.95f;
	/// <summary>
	/// Becomes true once the plane rises above groundLevel plus MainControl.minHeightToLand.
	/// CoStart and Land reset it to false.
	/// </summary>
	public bool isLanding = false;
    public IslandManager triggeredIsland;
	/// <summary>
	/// World y of the first Ground-layer hit straight below groundPivot, taken in CoStart. It keeps
	/// its old value when the ray hits nothing.
	/// </summary>
	public float groundLevel = 0;
	public bool engineStarted = false;
	/// <summary>
	/// True while the gear is down. Only ToggleWheelsInOut changes it, and Update starts that only
	/// on a Bonanza.
	/// </summary>
	public bool wheelsOut = true;
	public Camera thirdPersonCam;
	public AudioListener thirdPersonCamlis;
	public Camera firstPersonCam;
	public AudioListener firstPersonCamlis;
	public Camera hoodCam;
	public float camSpeed = 5.0f;
	public AudioSource engineaudiosource;
	public AudioSource engineaudiosourcestarting;
	public AudioLowPassFilter filterinterior;
	public NewMouseLook camFPS;
	public SmoothFollowCS camTPS;
	/// <summary>
	/// When true and the player is in control, OnGUI draws the tuning panel every GUI pass.
	/// </summary>
	public bool cheatMenuOn = false;

	private Vector3 startPosition_WheelF;
	private Vector3 startPosition_WheelBL;
	private Vector3 startPosition_WheelBR;
	/// <summary>
	/// Set for the whole of a gear toggle so a second press of G during the animation wait is
	/// ignored.
	/// </summary>
	public bool inWheelTransition = false;
	public Animator wheelAnimator;
	// Using this to compensate the little lift performance with the Jabirus wheels 
	public GameObject wheelWeightCompensation;

	#region Mission

	/// <summary>
	/// SetAirplane sets this and Land clears it. OnGUI, Update's flight branch, Explode and the
	/// DenyLiftOff start in CoStart all depend on it.
	/// </summary>
	public bool playerControllingThis;
	public InGame_HUD inGameHud;
	public KGFMapIcon minimapIcon;

	#endregion

	#region Setting Weight

	/// <summary>
	/// Parked mass, set by SetAirplaneHeavy to 2.25 times originalWeight (50 gives 112.5). The
	/// ground mass rule in Update slides down from this value.
	/// </summary>
	private float heavyWeight = 100.0f;
	/// <summary>
	/// Lower bound for every mass change in Update and WeightBalancer.
	/// </summary>
	public float originalWeight = 50.0f;
	/// <summary>
	/// Sets how fast the mass drops: it divides speed on the ground and is removed per second in
	/// WeightBalancer.
	/// </summary>
	public float balanceSpeed = 1.0f;
	/// <summary>
	/// Set through OnHangar. While true, Update pushes the third-person camera out to a third of
	/// its distance instead of pulling it in.
	/// </summary>
	public bool onHangar = false;
	/// <summary>
	/// True while a WeightBalancer run is in progress. The ground branch in Update clears it, and
	/// SetAirplaneHeavy clears it too.
	/// </summary>
	public bool isBalacingWeight = false;

	#endregion

	#region Settings Halo
	/// <summary>
	/// Active while the player is outside the plane (Start, Land) and off while flying
	/// (SetAirplane).
	/// </summary>
	public GameObject fpsCollider;
	#endregion

	#region Cam Settings
	/// <summary>
	/// 0 for first person, 1 for third person, 2 for the hood camera, as set by the three SetCamera
	/// methods.
	/// </summary>
	public int currentCamera = 0;
	#endregion

	public float transitionRotationTime = 2.5f;
	/// <summary>
	/// While true, Update forces pitch and roll to zero every frame. LockTransitionRotation
	/// releases it.
	/// </summary>
	private bool transitionRotationLock = false;

	/// <summary>
	/// Makes the boundary pop-up show once per trip past an edge with no exit. It re-arms only
	/// after the plane is back inside.
	/// </summary>
	private bool boundaryWarningShown = false;

	private bool airplaneTravelWarningShown = false;

	/// <summary>
	/// Leaves the plane parked and unboarded: player collider on, both flight cameras off, minimap
	/// icon hidden. The wheel start positions are read from Control, so Control must already have
	/// its wheels assigned.
	/// </summary>
	private void Start()
	{
		fpsCollider.SetActive( true );

		inGameHud = this.mainControl.gameObject.GetComponent<InGame_HUD>();
		airplaneMovement = GetComponent< Control >();

		// Started by name so the coroutine can be addressed as a string. SetAirplane starts it
		// again when the player boards.
		StartCoroutine( "CoStart" );

		firstPersonCam.gameObject.SetActive( false );
		thirdPersonCam.gameObject.SetActive( false );

		startPosition_WheelF = airplaneMovement.frontWheel.transform.localPosition;
		startPosition_WheelBL = airplaneMovement.backWheelLeft.transform.localPosition;
		startPosition_WheelBR = airplaneMovement.backWheelRight.transform.localPosition;

		minimapIcon.SetVisibility( false );
	}

	#region Set Rigidbody Weight

	//Called from CoStart()
	private void SetAirplaneHeavy()
	{
		// Any balancing run in progress is treated as over, so WeightBalancer can start fresh
		// later.
		isBalacingWeight = false;
		heavyWeight = originalWeight * 2.25f;
		this.rigidbody.mass = heavyWeight;
	}

	#endregion


	/// <summary>
	/// Prepares the plane for a new session. The order matters: mass first, then one frame's wait
	/// before zeroing velocity, then the island fallback, upgrades and a ground probe.
	/// </summary>
	private IEnumerator CoStart()
	{
		// Right after a world change the plane is only held level until the player gives pitch
		// input. Mass, island and ground level are not reset on this path.
		if ( MainControl.onWorldTransition ) {
			StartCoroutine( "LockTransitionRotation" );
			yield break;
		}

		if ( this.rigidbody )
		{
			this.SetAirplaneHeavy();
		}

		// Waits one frame so the mass change is in place before velocity is cleared.
		yield return null;
		if( this.rigidbody )
		{
			this.rigidbody.velocity = Vector3.zero;

			// Only a boarded plane gets the delayed vertical freeze. On the boarding call from
			// SetAirplane, playerControllingThis is already true here.
			if( playerControllingThis ) {
				StartCoroutine( "DenyLiftOff" );
			}
		}

		// Island fallback: keep the island already set, else the last one MainControl recorded,
		// else the base island. Land uses the same chain.
		if( !this.triggeredIsland ) {
			this.triggeredIsland = this.mainControl.GetIsland(MainControl.lastIsland);
		}

		if( !this.triggeredIsland ) {
			this.triggeredIsland = this.mainControl.GetBaseIsland();
		}

		this.isLanding = false;
		// A new session clears the global destroyed flag, which Explode sets and the landing check
		// in Update reads.
		MainControl.isDestroyed = false;

		this.SetUpgrades();

		Ray groundRay = new UnityEngine.Ray( this.groundPivot.transform.position, Vector3.down );
		RaycastHit groundHit = new RaycastHit();

		// The mask is built from the Ground layer index, so only Ground colliders at any distance
		// below the pivot count.
		if( Physics.Raycast( groundRay, out groundHit, float.PositiveInfinity, 1 << LayerMask.NameToLayer( "Ground" ) ) ) {
			this.groundLevel = groundHit.point.y;
		}
	}

	/// <summary>
	/// Keeps transitionRotationLock set until an up or down arrow is held or the vertical mouse
	/// axis reaches 1 or -1 in either direction. Control is handed back only on pitch input.
	/// </summary>
	private IEnumerator LockTransitionRotation()
	{
		transitionRotationLock = true;
		while ( !Input.GetKey( KeyCode.UpArrow ) &&
				!Input.GetKey( KeyCode.DownArrow ) &&
				Input.GetAxis( "Mouse Y" ) < 1.0f &&
				Input.GetAxis( "Mouse Y" ) > -1.0f)
			yield return null;

		transitionRotationLock = false;
	}

	/// <summary>
	/// Hands the plane to the player. Sound, HUD and minimap are turned on first, the cameras and
	/// first-person view are set, and only then is the control flag raised and CoStart run.
	/// </summary>
	public void SetAirplane()
	{
		// Sound Managing
		// Listener on Airplane
		inGameHud.SetAirplaneVolumes( true );
		// Only the Bonanza can retract its gear (see the G key in Update), so only it shows the
		// gear HUD.
		inGameHud.ToggleLandingGearHud( airplaneType == AirplaneType.Bonanza );
		// Engine Audiosources go on Airplane
		engineaudiosource.mute = false;
		engineaudiosourcestarting.mute = false;

		inGameHud.SetInsideAirplaneHud( true );
		minimapIcon.SetVisibility( true );

		// With no active missions, old mission markers are cleared before the map icons are set
		// up.
		if ( mainControl.hero.currentMissions.Count <= 0 ) {
			inGameHud.ClearMissionMap();
		}

		this.inGameHud.ConfigureMapIcons();

		//Call the Minimap Script to appear and to configure variables
		mainControl.miniMap.gameObject.SetActive( true );
		mainControl.miniMap.SetTarget( this.gameObject );

		firstPersonCam.gameObject.SetActive( true );
		thirdPersonCam.gameObject.SetActive( true );

		// The on-foot collider is switched off while flying. Land and Start switch it back on.
		fpsCollider.SetActive( false );

		SetCameraFPS();

		playerControllingThis = true;
		StartCoroutine( "CoStart" );
	}

	/// <summary>
	/// During the tutorial this does nothing until step 15 is reached. Otherwise it parks the
	/// plane, silences it, chooses the landing island and gives the player back to that island.
	/// </summary>
	public void Land()
	{
		if ( !TutorialController.TUTORIAL_DONE && TutorialController.currentStep < 15 ) {
			return;
		}

		fpsCollider.SetActive( true );

		minimapIcon.SetVisibility( false );

		mainControl.miniMap.gameObject.SetActive( false );
		// Station the Airplane and Disable it's Controls
		airplaneMovement.motorforce = 0;
		engineaudiosource.mute = true;
		engineaudiosource.Stop();
		engineaudiosourcestarting.mute = true;
		engineaudiosourcestarting.Stop();
		if( this.rigidbody ) {
			this.transform.rigidbody.velocity = Vector3.zero;
		}
 
		if( !this.triggeredIsland ) {
			this.triggeredIsland = this.mainControl.GetIsland(MainControl.lastIsland);
		}

		if( !this.triggeredIsland ) {
			this.triggeredIsland = this.mainControl.GetBaseIsland();
		}
		
		// The resolved island becomes MainControl's current island and is passed to SetPlayerReady
		// below.
		mainControl.currentIsland = this.triggeredIsland;

		if( this.mainControl.currentIsland ) {
			this.mainControl.currentIsland.ConfigureIslandLand( this );
		}

		this.isLanding = false;
		// Disable the Camera's and Set the HUD Elements
		firstPersonCam.enabled = false;
		thirdPersonCam.enabled = true;
		// When hero with landed easiest to avoid errors, disable this bool anyway
		playerControllingThis = false;
		// Disable all the air HUD elements
		firstPersonCam.gameObject.SetActive( false );
		thirdPersonCam.gameObject.SetActive( false );
		inGameHud.PANEL_IN_AIRPLANE_HUD.SetActive( false );
		mainControl.soundManager.PlaySound( mainControl.sfx_enteringPlane );

        mainControl.SetPlayerReady( this.mainControl.currentIsland );
	}

	/// <summary>
	/// Maps upgrades to Control: fuel tank to maxFuel, engine to acceleration, speed to KMPH_Limit.
	/// motormaxpower is then derived from the new speed limit, so the speed bonus must be written
	/// first.
	/// </summary>
	public void SetUpgrades() 
	{
		maxFuel = m_upgrades[MainControl.UPGRADE_FUEL_TANK].GetUpgradeBonus();
		airplaneMovement.motoraceleration = m_upgrades[MainControl.UPGRADE_ENGINE].GetUpgradeBonus();
		airplaneMovement.KMPH_Limit = m_upgrades[MainControl.UPGRADE_SPEED].GetUpgradeBonus();
		airplaneMovement.motormaxpower = GetMaxPower( airplaneMovement.KMPH_Limit );
	}

	/// <summary>
	/// Power grows linearly with the speed limit: 1075 at 210 km/h plus 100 for every 5 km/h above
	/// that. For 250 km/h that is 8 steps, giving 1875. A Cessna gets 45 percent (843.75) and a
	/// Bonanza 48 percent (900).
	/// </summary>
	private float GetMaxPower( float _km )
	{
		float _baseSpeedKm = 210.0f;
		float _baseMotorMaxPower = 1075.0f;
		float _kmPerStep = 5.0f;
		float _powerPerStep = 100.0f;

		// Limits below 210 are lifted to 210, so the least a Jabiru gets is 1075.
		if( _km < _baseSpeedKm )
			_km = _baseSpeedKm;

		float _powerToAdd = ((_km - _baseSpeedKm) / _kmPerStep) * _powerPerStep;
		float _finalPower = _powerToAdd + _baseMotorMaxPower;

		if( airplaneType == AirplaneType.Cessna )
		{
			_finalPower *= 0.45f;
		}
		else if ( airplaneType == AirplaneType.Bonanza )
		{
			_finalPower *= 0.48f;
		}

		return _finalPower;
	}

	/// <summary>
	/// Tuning panel drawn with immediate-mode GUI. It is drawn only while the player flies and
	/// cheatMenuOn is set. Each button acts on the frame it is clicked.
	/// </summary>
	private void OnGUI()
	{
		if( !this.playerControllingThis ) {
			return;
		}

		if ( cheatMenuOn == true ) {
			//Cheat Menu!!
			//Fuel
			GUI.Box( new Rect( Screen.width / 2 - 150, 475, 325, 35 ), "FUEL TANK LVL " + (int)m_upgrades[ MainControl.UPGRADE_FUEL_TANK ].upgradeLevel );
			if( GUI.Button( new Rect( Screen.width / 2 - 175, 475, 25, 35 ), "-" ) ) {
				// Upgrade levels stay between 0 and MainControl.MAX_UPGRADE_LEVEL, and every
				// change is pushed to Control at once through SetUpgrades.
				if ( (int)m_upgrades[ MainControl.UPGRADE_FUEL_TANK ].upgradeLevel > 0 ) {

					m_upgrades[ MainControl.UPGRADE_FUEL_TANK ].upgradeLevel--;
					this.SetUpgrades();
				}
			}
			if( GUI.Button( new Rect( Screen.width / 2 + 175, 475, 25, 35 ), "+" ) ) {
				if ( (int)m_upgrades[ MainControl.UPGRADE_FUEL_TANK ].upgradeLevel < MainControl.MAX_UPGRADE_LEVEL ) {

					m_upgrades[ MainControl.UPGRADE_FUEL_TANK ].upgradeLevel++;
					this.SetUpgrades();
				}
			}
			//Engine
			GUI.Box( new Rect( Screen.width / 2 - 150, 510, 325, 35 ), "ENGINE LVL " + (int)m_upgrades[ MainControl.UPGRADE_ENGINE ].upgradeLevel );
			if( GUI.Button( new Rect( Screen.width / 2 - 175, 510, 25, 35 ), "-" ) ) {
				if ( (int)m_upgrades[ MainControl.UPGRADE_ENGINE ].upgradeLevel > 0 ) {

					m_upgrades[ MainControl.UPGRADE_ENGINE ].upgradeLevel--;
					this.SetUpgrades();
				}
			}
			if( GUI.Button( new Rect( Screen.width / 2 + 175, 510, 25, 35 ), "+" ) ) {
				if ( (int)m_upgrades[ MainControl.UPGRADE_ENGINE ].upgradeLevel < MainControl.MAX_UPGRADE_LEVEL ) {
					
					m_upgrades[ MainControl.UPGRADE_ENGINE ].upgradeLevel++;
					this.SetUpgrades();
				}
			}
			//Speed
			GUI.Box( new Rect( Screen.width / 2 - 150, 545, 325, 35 ), "SPEED LVL " + (int)m_upgrades[ MainControl.UPGRADE_SPEED ].upgradeLevel );
			if( GUI.Button( new Rect( Screen.width / 2 - 175, 545, 25, 35 ), "-" ) ) {
				if ( (int)m_upgrades[ MainControl.UPGRADE_SPEED ].upgradeLevel > 0 ) {

					m_upgrades[ MainControl.UPGRADE_SPEED ].upgradeLevel--;
					this.SetUpgrades();
				}
			}
			if( GUI.Button( new Rect( Screen.width / 2 + 175, 545, 25, 35 ), "+" ) ) {
				if ( (int)m_upgrades[ MainControl.UPGRADE_SPEED ].upgradeLevel < MainControl.MAX_UPGRADE_LEVEL ) {
					
					m_upgrades[ MainControl.UPGRADE_SPEED ].upgradeLevel++;
					this.SetUpgrades();
				}
			}
			//Cheat Menu
			GUI.Box( new Rect( Screen.width / 2 - 75, 0, 150, 40 ), "AIRPLANE CHEAT \nMENU" );
			//Roll
			GUI.Box( new Rect( Screen.width / 2 - 150, 100, 325, 35 ),"ROLL FACTOR (MOUSE HORIZONTAL): " + airplaneMovement.rollFactor );
			if( GUI.Button( new Rect( Screen.width / 2 - 175, 100, 25, 35 ), "<<" ) ) {
				// The roll, pitch and yaw factors are lowered only while they are above 1. Raising
				// them has no limit.
				if ( airplaneMovement.rollFactor > 1 ) {
					
					airplaneMovement.rollFactor -= 1;
				}
			}
			
			if( GUI.Button( new Rect( Screen.width / 2 + 175, 100, 25, 35 ), ">>" ) ) {
				airplaneMovement.rollFactor += 1;
			}
			//Pitch
			GUI.Box( new Rect( Screen.width / 2 - 150, 135, 325, 35 ),"PITCH FACTOR (MOUSE VERTICAL): " + airplaneMovement.pitchFactor );
			if( GUI.Button( new Rect( Screen.width / 2 - 175, 135, 25, 35 ), "<<" ) ) {
				if ( airplaneMovement.pitchFactor > 1 ) {
					
					airplaneMovement.pitchFactor -= 1;
				}
			}
			
			if( GUI.Button( new Rect( Screen.width / 2 + 175, 135, 25, 35 ), ">>" ) ) {
				airplaneMovement.pitchFactor += 1;
			}
			//Yaw
			GUI.Box( new Rect( Screen.width / 2 - 150, 170, 325, 35 ),"YAW FACTOR (A/D): " + airplaneMovement.yawFactor );
			if( GUI.Button( new Rect( Screen.width / 2 - 175, 170, 25, 35 ), "<<" ) ) {
				if ( airplaneMovement.yawFactor > 1 ) {
					
					airplaneMovement.yawFactor -= 1;
				}
			}
			
			if( GUI.Button( new Rect( Screen.width / 2 + 175, 170, 25, 35 ), ">>" ) ) {
				airplaneMovement.yawFactor += 1;
			}
			//Engine Power and MAX Speed
			GUI.Box( new Rect( Screen.width / 2 - 150, 240, 325, 35 ),"ENGINE MAX POWER: " + airplaneMovement.motormaxpower );
			if( GUI.Button( new Rect( Screen.width / 2 - 175, 240, 25, 35 ), "<" ) ) {
				// Lowering power steps by 5 only while above 5, and by 25 only while above 25.
				// Both then call SetUpgrades, which recomputes motormaxpower from the speed
				// upgrade through GetMaxPower.
				if ( airplaneMovement.motormaxpower > 5 ) {
					airplaneMovement.motormaxpower -= 5;
				}

				this.SetUpgrades();
			}
			if( GUI.Button( new Rect( Screen.width / 2 + 175, 240, 25, 35 ), ">" ) ) {
				airplaneMovement.motormaxpower += 5;
			}
			if( GUI.Button( new Rect( Screen.width / 2 - 200, 240, 25, 35 ), "<<" ) ) {
				if ( airplaneMovement.motormaxpower > 25 ) {
					airplaneMovement.motormaxpower -= 25;
				}
				
				this.SetUpgrades();
			}
			if( GUI.Button( new Rect( Screen.width / 2 + 200, 240, 25, 35 ), ">>" ) ) {
				airplaneMovement.motormaxpower += 25;
			}
			//Acceleration
			GUI.Box( new Rect( Screen.width / 2 - 150, 275, 325, 35 ),"MAX SPEED: " + airplaneMovement.KMPH_Limit + " Km/h" );
			if( GUI.Button( new Rect( Screen.width / 2 - 175, 275, 25, 35 ), "<<" ) ) {
				// The speed limit is lowered by 5 only while above 100. Every change recomputes
				// power, so 215 km/h gives 1175 on a Jabiru.
				if ( airplaneMovement.KMPH_Limit > 100 ) {
					
					airplaneMovement.KMPH_Limit -= 5;
				}

				airplaneMovement.motormaxpower = this.GetMaxPower( airplaneMovement.KMPH_Limit );
			}
			if( GUI.Button( new Rect( Screen.width / 2 + 175, 275, 25, 35 ), ">>" ) ) {
				airplaneMovement.KMPH_Limit += 5;


				airplaneMovement.motormaxpower = this.GetMaxPower( airplaneMovement.KMPH_Limit );
			}
			//MotorSpeed
			GUI.Box( new Rect( Screen.width / 2 - 150, 310, 325, 35 ),"ACCELERATION: " + airplaneMovement.motoraceleration );

			if( GUI.Button( new Rect( Screen.width / 2 - 175, 310, 25, 35 ), "<<" ) ) {
				if ( airplaneMovement.motoraceleration > 1 ) {
					
					airplaneMovement.motoraceleration -= 1;
				}
			}
			if( GUI.Button( new Rect( Screen.width / 2 + 175, 310, 25, 35 ), ">>" ) ) {
				airplaneMovement.motoraceleration += 1;
			}
			//MotorBraging
			GUI.Box( new Rect( Screen.width / 2 - 150, 345, 325, 35 ),"DECELERATION: " + airplaneMovement.motordeceleration );
			if( GUI.Button( new Rect( Screen.width / 2 - 175, 345, 25, 35 ), "<<" ) ) {
				if ( airplaneMovement.motordeceleration > 1 ) {
					
					airplaneMovement.motordeceleration -= 1;
				}
			}
			
			if( GUI.Button( new Rect( Screen.width / 2 + 175, 345, 25, 35 ), ">>" ) ) {
				airplaneMovement.motordeceleration += 1;
			}
			//Default Button
			if( GUI.Button( new Rect( Screen.width / 2 - 150, 415, 325, 35 ), "Default" ) ) {
				// Resets the five handling values directly. SetUpgrades then restores the
				// upgrade-driven values.
				airplaneMovement.rollFactor = 70;
				airplaneMovement.pitchFactor = 40;
				airplaneMovement.yawFactor = 10;
				airplaneMovement.motoraceleration = 100;
				airplaneMovement.motordeceleration = 100;
				this.SetUpgrades();
			}
			//Money
			GUI.Box( new Rect( Screen.width / 2 - 150, 380, 325, 35 ),"MONEY: " + mainControl.hero.money );
			if( GUI.Button( new Rect( Screen.width / 2 - 175, 380, 25, 35 ), "-" ) ) {
				// Money is removed only while the hero has more than 10000, so one click cannot
				// make the balance negative.
				if ( mainControl.hero.money > 10000 ) {
					
					mainControl.RemovePlayerMoney( 10000 );
				}
			}
			if( GUI.Button( new Rect( Screen.width / 2 + 175, 380, 25, 35 ), "+" ) ) {
				mainControl.AddPlayerMoney( 10000 );
			}
		}
	}

	#region Camera Stuff
	/// <summary>
	/// Raises or lowers the Bonanza gear. When any wheel touches ground with the gear down, it does
	/// nothing, so the gear cannot be raised on the ground.
	/// </summary>
	private IEnumerator ToggleWheelsInOut()
	{
		if ( airplaneMovement.backWheelLeft.isGrounded || airplaneMovement.backWheelRight.isGrounded || airplaneMovement.frontWheel.isGrounded )
		{
			if ( wheelsOut == true )
				yield break;
		}

		if ( inWheelTransition == true )
			yield break;

		inWheelTransition = true;

		// Raising: the gear counts as up at once, and the wheel colliders become triggers before
		// the animation wait. Lowering: the colliders become solid again only after the wait.
		if ( wheelsOut == true )
		{
			if( wheelAnimator ) {
				wheelAnimator.SetBool("LandingGearUP", true);
				wheelAnimator.SetBool("LandingGearDOWN", false);
			}
			
			wheelsOut = false;
			
			airplaneMovement.frontWheel.isTrigger = true;
			airplaneMovement.backWheelLeft.isTrigger = true;
			airplaneMovement.backWheelRight.isTrigger = true;

			if( wheelWeightCompensation ) {
				wheelWeightCompensation.SetActive( true );
			}

			yield return new WaitForSeconds( MainControl.TIME_TO_TOGGLE_WHEELS_IN_OUT );
		}
		else
		{
			if( wheelAnimator ) {
				wheelAnimator.SetBool("LandingGearUP", false);
				wheelAnimator.SetBool("LandingGearDOWN", true);
			}

			yield return new WaitForSeconds( MainControl.TIME_TO_TOGGLE_WHEELS_IN_OUT );
			wheelsOut = true;
			
			if( wheelWeightCompensation ) {
				wheelWeightCompensation.SetActive( false );
			}

			airplaneMovement.frontWheel.isTrigger = false;
			airplaneMovement.backWheelLeft.isTrigger = false;
			airplaneMovement.backWheelRight.isTrigger = false;
		}

		inWheelTransition = false;
	}

	#endregion // Camera Stuff

	/// <summary>
	/// Runs once per frame. Transition lock and the parked branch come before the pause check, so a
	/// parked plane stays pinned even while paused.
	/// </summary>
	private void Update()
	{
		if ( transitionRotationLock == true ) {
			transform.rotation = Quaternion.Euler( 0, transform.rotation.eulerAngles.y, 0 );
		}

		if ( !playerControllingThis )
		{
			this.rigidbody.velocity = new Vector3( 0, this.rigidbody.velocity.y, 0);
			transform.rotation = Quaternion.Euler( 0, transform.rotation.eulerAngles.y, 0 );

			// XOR removes FreezePositionY from FreezeAll. The parked plane can still settle
			// vertically, while every other axis and all rotation stay frozen.
			this.rigidbody.constraints = RigidbodyConstraints.FreezeAll ^ RigidbodyConstraints.FreezePositionY;

			airplaneMovement.backWheelLeft.brakeTorque = breakForce*1000;
			airplaneMovement.backWheelRight.brakeTorque = breakForce*1000;

			return;
		}
		else if( this.rigidbody.constraints != RigidbodyConstraints.None )
		{
			this.rigidbody.constraints = RigidbodyConstraints.None;
		}

		if( MainControl.GAME_IS_PAUSED ) {
			return;
		}

		if( !onHangar )
		{
			// Outside the hangar, the follow distance modifier shrinks toward 0 at camSpeed per
			// second and stays clamped between 0 and the camera distance.
			if( camTPS.distanceModifier > 0 )
			{
				camTPS.distanceModifier -= Time.deltaTime * camSpeed;
			}

			camTPS.distanceModifier = Mathf.Clamp( camTPS.distanceModifier, 0 , camTPS.distance );
		}
		else {

			if( camTPS.distanceModifier < camTPS.distance / 3 ) {
				camTPS.distanceModifier += Time.deltaTime * camSpeed;
			}
		}

		//Good time to call this since on Frame Update, i'm sure it'll trigger.
		//Tutorial Step
		if ( TutorialController.TUTORIAL_DONE == false ) {
			// Tutorial step 17 advances once the altimeter reads above 45.
			switch ( TutorialController.currentStep ) {
			case 17:
				if ( airplaneMovement.altimeter > 45.0f && TutorialController.TutorialNextStep != null ) {
					TutorialController.TutorialNextStep();
				}
				break;
			}
		}
		if( Input.GetKeyDown( KeyCode.G ) && airplaneType == AirplaneType.Bonanza) {
			StartCoroutine( "ToggleWheelsInOut" );
		}



		// Holding the right mouse button in third person detaches the follow script and orbits the
		// camera around the plane. It yaws with horizontal mouse movement, and pitches with
		// vertical movement only in the air.
		if( Input.GetMouseButton( 1 ) ) {

			if( onTPSView ) {
				if( this.camTPS.enabled ) {
					this.camTPS.enabled = false;
				}
				
				camFPS.center = true;
				
				camTPS.gameObject.transform.parent = this.transform;
				
				if( Input.GetAxis( "Mouse X" ) != 0 ) {
					camTPS.gameObject.transform.RotateAround( this.transform.position, this.transform.up, 70 * Time.deltaTime * Input.GetAxis( "Mouse X" ) );
				}
				
				if( !isGrounded ) {
					camTPS.gameObject.transform.RotateAround( this.transform.position, camTPS.transform.TransformDirection( Vector3.left ), 70 * Time.deltaTime * Input.GetAxis( "Mouse Y" ) );
				}
				
			}
			else {
				camFPS.center = false;
			}
		}
		else if ( !Input.GetMouseButton( 1 ) ) {

			if( !camTPS.enabled ) {
				this.camTPS.enabled = true;
			}

			// With the button up, the first-person camera eases back to its rest rotation by a
			// factor of 2 times the frame time each frame.
			camFPS.transform.localRotation = Quaternion.Lerp( camFPS.transform.localRotation, Quaternion.Euler( Vector3.zero ), 2 * Time.deltaTime );
		}
		// On release the orbiting camera is unparented so the re-enabled follow script can move it
		// freely again.
		if( Input.GetMouseButtonUp( 1 ) ) {

			if( !camTPS.enabled ) {
				camTPS.enabled = true;
			}

			camTPS.transform.parent = null;

			camFPS.center = true;
		}


		// Q toggles the engine only while there is fuel. The return skips the rest of this frame,
		// including the boundary check.
		if( Input.GetKeyDown( KeyCode.Q ) ) {
			if ( currentFuel <= 0 ) {

				return;
			}
			engineStarted = !engineStarted;

			engineaudiosource.volume = MainControl.volume_SFX;
			engineaudiosourcestarting.volume = MainControl.volume_SFX;
		}

		// Dropping to the water line or below destroys the plane through Explode.
		if ( transform.position.y <= mainControl.waterLevelCompensation ) {

			Explode ();
		}

		// The height check can only raise isLanding. isGrounded is then set again from the back
		// wheels.
		isGrounded = false;
		if(transform.position.y > groundLevel + mainControl.minHeightToLand && !isLanding) {
			isLanding = true;
		}
		
		isGrounded = airplaneMovement.backWheelLeft.isGrounded && airplaneMovement.backWheelRight.isGrounded;

		//MainCameraControl SoundPlay
		if (!isGrounded) {

			// Each flight ambience clip is started only when the ambient source holds a different
			// clip, so it is not restarted every frame.
			if( onTPSView && mainControl.audioSource_Ambient.clip != mainControl.sfx_ambientFlight_3rd ) {
				mainControl.soundManager.PlaySoundFromAudioSource( mainControl.audioSource_Ambient, mainControl.sfx_ambientFlight_3rd, true );
			}
			else if ( !onTPSView && mainControl.audioSource_Ambient.clip != mainControl.sfx_ambientFlight_1st ) {
				mainControl.soundManager.PlaySoundFromAudioSource( mainControl.audioSource_Ambient, mainControl.sfx_ambientFlight_1st, true );
			}
		}
		else if( mainControl.audioSource_Ambient.isPlaying ) {
			mainControl.audioSource_Ambient.Stop();
		}

		// Space brakes the back wheels, and the engine-off block below brakes them even without
		// Space.
		if( Input.GetKey( KeyCode.Space ) ) {
			airplaneMovement.backWheelLeft.brakeTorque = breakForce;
			airplaneMovement.backWheelRight.brakeTorque = breakForce;
		}
		else {
			airplaneMovement.backWheelLeft.brakeTorque = 0;
			airplaneMovement.backWheelRight.brakeTorque = 0;
		}

        if( !engineStarted )
        {
            airplaneMovement.backWheelLeft.brakeTorque = breakForce;
            airplaneMovement.backWheelRight.brakeTorque = breakForce;
        }
        
		// Extra hard to land considering this new engine physic system
		if ( !MainControl.isDestroyed && isGrounded == true && engineStarted == false && this.airplaneMovement.speed * 3.6f < 20.0f && Input.GetKeyDown( KeyCode.L ) == true ) {

			// Landing needs an intact plane on both back wheels, the engine off, speed times 3.6
			// under 20 (read as km/h) and an L press this frame.
			Land();
		}

		//Update HUD Stuff
		if( groundPivot ) {
			// Height is measured from the water level, not from groundLevel.
			this.currentHeight = MainControl.ConvertMeterToFoot( groundPivot.transform.position.y - this.mainControl.waterLevelCompensation );
			
			if( currentHeight < 0 ) {
				this.currentHeight = 0;
			}
		}

		#region Cam

		if( Input.GetKeyDown( KeyCode.F1 ) ) {
			this.SetCameraFPS();
		}

		if( Input.GetKeyDown( KeyCode.F2 ) ) {
			this.SetCameraTPS();
		}

		if( Input.GetKeyDown( KeyCode.F3 ) ) {
			this.SetHoodCamera();
		}
		#endregion

		// Fuel is clamped here, and an empty tank switches the engine off.
		currentFuel = Mathf.Clamp( currentFuel, 0, maxFuel );

		if( currentFuel <= 0 ) {
			engineStarted = false;
		}

		#region Mass Adjust
		// On the ground below 80, any balancing run is stopped and mass follows heavyWeight minus
		// speed times 3.6 divided by balanceSpeed, never below originalWeight. With 112.5 and
		// speed 10, that gives 112.5 - 36 = 76.5.
		if( isGrounded && this.airplaneMovement.speed * 3.6f < 80 ) {
			if( isBalacingWeight == true ) {
				StopCoroutine( "WeightBalancer" );
			}

			isBalacingWeight = false;

			this.rigidbody.mass = Mathf.Clamp(( heavyWeight - this.airplaneMovement.speed * 3.6f / balanceSpeed), originalWeight, Mathf.Infinity );
		}
		else if( !isGrounded && engineStarted && this.airplaneMovement.speed * 3.6f > 80 ) {
				// This is started every frame while fast in the air. The isBalacingWeight check at
				// the top of WeightBalancer ends each extra start at once.
				StartCoroutine( "WeightBalancer" );
		}
		#endregion

		//Engine Sounds
		if( engineStarted ) {
			// The starting clip plays and fades by a factor of half the frame time. Below 0.3 the
			// running loop starts, and below 0.1 the starting clip is muted.
			if( engineaudiosourcestarting.mute == false ) {
				if( engineaudiosourcestarting.isPlaying == false ) {
					engineaudiosourcestarting.Play();
				}

				engineaudiosourcestarting.volume = Mathf.Lerp( engineaudiosourcestarting.volume , 0, Time.deltaTime * 0.5f );

				if( engineaudiosourcestarting.volume < 0.1f ) {
					engineaudiosourcestarting.mute = true;
				}
				else if ( engineaudiosourcestarting.volume < 0.3f) {
					if( engineaudiosource.isPlaying == false ) {
						engineaudiosource.Play();
					}
					else {
						engineaudiosourcestarting.volume = Mathf.Lerp( engineaudiosourcestarting.volume , 0, Time.deltaTime * 0.5f );
					}
				}
			}
			// Pitch eases toward the motor's share of max power plus volume_SFX. For example, 500
			// of 1000 with volume_SFX of 1 gives 1.5.
			engineaudiosource.pitch = Mathf.Lerp( engineaudiosource.pitch , airplaneMovement.motorforce / airplaneMovement.motormaxpower + MainControl.volume_SFX, Time.deltaTime * 0.5f );
		} else {
			engineaudiosource.pitch = Mathf.Lerp( engineaudiosource.pitch , 0, Time.deltaTime * 0.5f );
			engineaudiosource.volume = Mathf.Lerp( engineaudiosource.volume , 0, Time.deltaTime * 0.5f );

			// When the engine is off and pitch falls below 0.1, both sources stop and the starting
			// clip gets its volume back and is unmuted, ready for the next start.
			if ( engineaudiosource.pitch < 0.1f ) {
				engineaudiosource.pitch = 0;
				engineaudiosource.volume = 0;
				engineaudiosourcestarting.volume = MainControl.volume_SFX;
				engineaudiosourcestarting.Stop();
				engineaudiosource.Stop();

				engineaudiosourcestarting.mute = false;
			}
		}

		// Runs last, because it may destroy the plane or load another scene.
		this.CheckWorldBoundries();
	}

	/// <summary>
	/// Brings mass down toward originalWeight by balanceSpeed per second, one step per frame, and
	/// ends when the floor is reached. isBalacingWeight stays true after a normal finish until
	/// Update's ground branch or SetAirplaneHeavy clears it.
	/// </summary>
	private IEnumerator WeightBalancer()
	{
		if( isBalacingWeight ) {
			yield break;
		}

		isBalacingWeight = true;
		
		while ( rigidbody.mass > originalWeight ) {
			rigidbody.mass = Mathf.Clamp( (rigidbody.mass - balanceSpeed * Time.deltaTime), originalWeight, Mathf.Infinity );
			yield return null;
		}
	}

	/// <summary>
	/// Each view switch turns the other cameras and audio listeners on or off so that one listener
	/// is enabled. The low-pass filter is used only in first person.
	/// </summary>
	public void SetCameraFPS()
	{
		firstPersonCam.gameObject.SetActive( true );
		firstPersonCam.enabled = true;
		firstPersonCamlis.enabled = true;
		thirdPersonCam.enabled = false;
		thirdPersonCamlis.enabled = false;
		filterinterior.enabled = true;
		onTPSView = false;
		hoodCam.enabled = false;
		currentCamera = 0;
	}

	public void SetCameraTPS()
	{
		thirdPersonCam.gameObject.SetActive( true );
		firstPersonCam.enabled = false;
		firstPersonCamlis.enabled = false;
		thirdPersonCam.enabled = true;
		thirdPersonCamlis.enabled = true;
		filterinterior.enabled = false;
		onTPSView = true;
		hoodCam.enabled = false;
		currentCamera = 1;
	}
	
	/// <summary>
	/// The hood view keeps the third-person camera and listener on, and counts as third person for
	/// onTPSView.
	/// </summary>
	public void SetHoodCamera()
	{
		hoodCam.gameObject.SetActive( true );
		firstPersonCam.enabled = false;
		firstPersonCamlis.enabled = false;
		thirdPersonCam.enabled = true;
		thirdPersonCamlis.enabled = true;
		filterinterior.enabled = false;
		onTPSView = true;
		hoodCam.enabled = true;
		currentCamera = 2;
	}
	
	public void ConsumeFuel()
	{
		// Each engine level adds one unit of the base rate. At level 2, 0.001 times 3 times a 0.02
		// s frame is 0.00006 per call.
		currentFuel -= fuelConsumption * ((int)m_upgrades[ MainControl.UPGRADE_ENGINE ].upgradeLevel + 1) * Time.deltaTime;

	}

	private void OnCollisionEnter( Collision col )
	{
		// Ground-layer and IgnoreCollision-layer contacts never destroy the plane.
		if( col.collider.gameObject.layer == LayerMask.NameToLayer( "Ground" ) ) {
			return;
		}

		//Ignore Collisiton Layer, avoids CHOP problem with walls
		if ( col.collider.gameObject.layer == LayerMask.NameToLayer( "IgnoreCollision" ) ) {

			return;
		}

		//Ignore Collison with the wheel
		foreach( ContactPoint contact in col.contacts )
		{
			// Any contact involving a WheelCollider on either side is ignored. Every other contact
			// makes the plane explode.
			if( contact.thisCollider.GetType() == typeof( WheelCollider ) || contact.otherCollider.GetType() == typeof( WheelCollider ) )
			{
				return;
			}
		}

		this.Explode();
	}

	public void Explode() 
	{
		// Only the plane the player is flying can be destroyed. Parked planes ignore crashes,
		// water and edges.
		if( !playerControllingThis ) {
			return;
		}
		
		mainControl.audioSource_Ambient.Stop();
		MainControl.isDestroyed = true;

		// The third-person camera is switched on before the object is destroyed, and the HUD shows
		// game over.
		this.SetCameraTPS();

		Instantiate( mainControl.EXPLOSION_PARTICLE_1, transform.position, Quaternion.identity );
		mainControl.soundManager.PlaySound( mainControl.sfx_explosion );
		inGameHud.CallGameOver();

		Destroy( this.gameObject );
	}

	public void AllowLiftOff()
	{
		// Clears every constraint, including any vertical freeze set by DenyLiftOff.
		this.rigidbody.constraints = RigidbodyConstraints.None;
	}

	public IEnumerator DenyLiftOff()
	{
		yield return new WaitForSeconds( 2.0f );

		// After two seconds only the vertical position is frozen, and every other freeze is
		// cleared.
		this.rigidbody.constraints = RigidbodyConstraints.FreezePositionY;
	}

	/// <summary>
	/// Handles the map edges. Per-type rules first set canTravel and may show a warning or explode
	/// the plane. Then, only while canTravel is true, crossing an exit edge by
	/// distanceToChangeWorld loads the next world, and crossing a closed edge warns and then
	/// explodes.
	/// </summary>
	private void CheckWorldBoundries()
	{
		// Does nothing when the scene has no world traveller.
		if( !this.mainControl.worldTraveller ) {
			return;
		}
		
		//For the Airships Out of Bounds
		switch ( this.airplaneType ) {
		case AirplaneType.Jabiru:
			// For a Jabiru, every edge counts as out of bounds. It gets one warning and travel is
			// blocked, and going a further distanceToChangeWorld past the edge explodes it.
			if ( transform.position.x > mainControl.worldTraveller.worldBoundaryRight.position.x ||
			    transform.position.x < mainControl.worldTraveller.worldBoundaryLeft.position.x ||
			    transform.position.z > mainControl.worldTraveller.worldBoundaryUp.position.z ||
			    transform.position.z < mainControl.worldTraveller.worldBoundaryDown.position.z ) {

				// The warning pop-up shows once per excursion; it and world travel are re-armed only
				// after the plane comes back inside the bounds.
				if( !this.airplaneTravelWarningShown ) {
					this.airplaneTravelWarningShown = true;
					this.inGameHud.SetPopUp( InGame_HUD.InGamePopUpSituations.AirplaneTravelWarning );
					this.mainControl.worldTraveller.canTravel = false;
				}
			}
			else {
				this.airplaneTravelWarningShown = false;
				this.mainControl.worldTraveller.canTravel = true;
			}

			//Distance To change world
			if ( transform.position.x > mainControl.worldTraveller.worldBoundaryRight.position.x + mainControl.worldTraveller.distanceToChangeWorld ||
			    	transform.position.x < mainControl.worldTraveller.worldBoundaryLeft.position.x - mainControl.worldTraveller.distanceToChangeWorld ||
			    	transform.position.z > mainControl.worldTraveller.worldBoundaryUp.position.z + mainControl.worldTraveller.distanceToChangeWorld ||
			    	transform.position.z < mainControl.worldTraveller.worldBoundaryDown.position.z - mainControl.worldTraveller.distanceToChangeWorld ) {
				this.Explode();
				mainControl.worldTraveller.canTravel = false;
			}
		
			break;
		case AirplaneType.Cessna:
			//For the Cessna, needs to know if there is another world to the right or left.
			if ( ( (this.transform.position.x < mainControl.worldTraveller.worldBoundaryLeft.position.x)  && 
			      mainControl.worldTraveller.nextWorldLeft == MainControl.SceneNamesList.WorldScene03 ) ||
			    	( (this.transform.position.x > mainControl.worldTraveller.worldBoundaryRight.position.x) && 
			     mainControl.worldTraveller.nextWorldRight == MainControl.SceneNamesList.WorldScene02 ) ) {

				//Airplane Travel Warning
					if( !this.airplaneTravelWarningShown ) {
						this.airplaneTravelWarningShown = true;
						this.inGameHud.SetPopUp( InGame_HUD.InGamePopUpSituations.AirplaneTravelWarning );
						this.mainControl.worldTraveller.canTravel = false;
					}
				}
			else {
				this.airplaneTravelWarningShown = false;
				this.mainControl.worldTraveller.canTravel = true;
			}

			// The right-side explosion also needs exitRight. The left-side one does not.
			if ( ( (transform.position.x < mainControl.worldTraveller.worldBoundaryLeft.position.x - mainControl.worldTraveller.distanceToChangeWorld) && 
			      mainControl.worldTraveller.nextWorldLeft == MainControl.SceneNamesList.WorldScene03 ) ||
			    	( (mainControl.worldTraveller.exitRight) && (transform.position.x > mainControl.worldTraveller.worldBoundaryRight.position.x + mainControl.worldTraveller.distanceToChangeWorld) && 
			     mainControl.worldTraveller.nextWorldRight == MainControl.SceneNamesList.WorldScene02 ) ) {
			
				this.Explode();
				mainControl.worldTraveller.canTravel = false;
			}
			break;
		}
		//For the world travel triggers, need to call the loading screen first
		if ( mainControl.worldTraveller.canTravel == true ) {
			// The exits are checked in the order right, left, up, down. The first one crossed by
			// more than distanceToChangeWorld saves the game and loads the loading scene, and the
			// return stops any further checks.
			if( mainControl.worldTraveller.exitRight ) {
				if ( transform.position.x > mainControl.worldTraveller.worldBoundaryRight.position.x + mainControl.worldTraveller.distanceToChangeWorld ) {
					// The game is saved and the previous scene recorded before loading. The
					// loading scene is loaded first, and it reads nextLevel to continue.
					mainControl.SaveGameForTransition( this.airplaneType );
					MainControl.previousWorld = Application.loadedLevelName;
					LoadingManager.nextLevel = MainControl.SCENE_NAMES[ (int)mainControl.worldTraveller.nextWorldRight ];
					Application.LoadLevel( MainControl.SCENE_NAMES[ (int)MainControl.SceneNamesList.LoadScene ] );
					return;
				}
			}
			if( mainControl.worldTraveller.exitLeft ) {
				if ( transform.position.x < mainControl.worldTraveller.worldBoundaryLeft.position.x - mainControl.worldTraveller.distanceToChangeWorld ) {
					mainControl.SaveGameForTransition( this.airplaneType );
					MainControl.previousWorld = Application.loadedLevelName;
					LoadingManager.nextLevel = MainControl.SCENE_NAMES[ (int)mainControl.worldTraveller.nextWorldLeft ];
					Application.LoadLevel( MainControl.SCENE_NAMES[ (int)MainControl.SceneNamesList.LoadScene ] );
					return;
				}
			}
			if( mainControl.worldTraveller.exitUp ) {
				if ( transform.position.z > mainControl.worldTraveller.worldBoundaryUp.position.z + mainControl.worldTraveller.distanceToChangeWorld ) {
					mainControl.SaveGameForTransition( this.airplaneType );
					MainControl.previousWorld = Application.loadedLevelName;
					LoadingManager.nextLevel = MainControl.SCENE_NAMES[ (int)mainControl.worldTraveller.nextWorldUp ];
					Application.LoadLevel( MainControl.SCENE_NAMES[ (int)MainControl.SceneNamesList.LoadScene ] );
					return;
				}
			}
			if( mainControl.worldTraveller.exitDown ) {
				if ( transform.position.z < mainControl.worldTraveller.worldBoundaryDown.position.z - mainControl.worldTraveller.distanceToChangeWorld ) {
					mainControl.SaveGameForTransition( this.airplaneType );
					MainControl.previousWorld = Application.loadedLevelName;
					LoadingManager.nextLevel = MainControl.SCENE_NAMES[ (int)mainControl.worldTraveller.nextWorldDown ];
					Application.LoadLevel( MainControl.SCENE_NAMES[ (int)MainControl.SceneNamesList.LoadScene ] );
					return;
				}
			}
		
			//General warning and distance to explode when on a border that has no continuity of the main world
		if ( ( !mainControl.worldTraveller.exitRight && transform.position.x > mainControl.worldTraveller.worldBoundaryRight.position.x ) ||
		    ( !mainControl.worldTraveller.exitLeft && transform.position.x < mainControl.worldTraveller.worldBoundaryLeft.position.x ) ||
		    ( !mainControl.worldTraveller.exitUp && transform.position.z > mainControl.worldTraveller.worldBoundaryUp.position.z ) ||
		    ( !mainControl.worldTraveller.exitDown && transform.position.z < mainControl.worldTraveller.worldBoundaryDown.position.z ) ) {
				// Past a closed edge the warning shows once per trip. Going a further
				// distanceToChangeWorld past it explodes the plane.
				if( !this.boundaryWarningShown ) {
					this.boundaryWarningShown = true;
					this.inGameHud.SetPopUp( InGame_HUD.InGamePopUpSituations.BoundaryWarning );
				}
			
				if ( ( !mainControl.worldTraveller.exitRight && transform.position.x > mainControl.worldTraveller.worldBoundaryRight.position.x + mainControl.worldTraveller.distanceToChangeWorld ) ||
				    ( !mainControl.worldTraveller.exitLeft && transform.position.x < mainControl.worldTraveller.worldBoundaryLeft.position.x - mainControl.worldTraveller.distanceToChangeWorld ) ||
				    ( !mainControl.worldTraveller.exitUp && transform.position.z > mainControl.worldTraveller.worldBoundaryUp.position.z + mainControl.worldTraveller.distanceToChangeWorld ) ||
				    ( !mainControl.worldTraveller.exitDown && transform.position.z < mainControl.worldTraveller.worldBoundaryDown.position.z - mainControl.worldTraveller.distanceToChangeWorld ) ) {
					this.Explode();
				}
			}
			else {
				this.boundaryWarningShown = false;
			}
		}
	}

	//Function Uses From GroundStationControl
	public void OnHangar( bool _onHangar )
	{
		// Only stores the flag. Update reads it each frame for the camera distance.
		onHangar = _onHangar;
	}

	/// <summary>
	/// Turns a type into its display name from MainControl. None, or any other value, gives "None".
	/// </summary>
	public static string GetAirplaneName( AirplaneType airplane )
	{
		string _airplaneName = "None";

		switch ( airplane ) {
		case AirplaneType.Jabiru:
			_airplaneName = MainControl.AIRPLANE_NAME_JABIRU;
			break;
		case AirplaneType.Cessna:
			_airplaneName = MainControl.AIRPLANE_NAME_CESSNA;
			break;
		case AirplaneType.Bonanza:
			_airplaneName = MainControl.AIRPLANE_NAME_BONANZA;
			break;
		}

		return _airplaneName;
	}
}
