using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public class MainControl : MonoBehaviour {

	#region Game Variables
	public const int WORLD_PIVOT_UP = 0;
	public const int WORLD_PIVOT_DOWN = 1;
	public const int WORLD_PIVOT_LEFT = 2;
	public const int WORLD_PIVOT_RIGHT = 3;

	public const int jabiruUpgradeFuelLvlIdx  = 0;
	public const int jabiruUpgradeEngineLvlIdx  = 1;
	public const int jabiruUpgradeSpeedLvlIdx  = 2;
	public const int cessnaUpgradeFuelLvlIdx  = 3;
	public const int cessnaUpgradeEngineLvlIdx  = 4;
	public const int cessnaUpgradeSpeedLvlIdx  = 5;
	public const int bonanzaUpgradeFuelLvlIdx = 6;
	public const int bonanzaUpgradeEngineLvlIdx  = 7;
	public const int bonanzaaUpgradeSpeedLvlIdx  = 8;
	public const int playerMoneyIdx  = 9;
	public const int jabiruUnlockedIdx  = 10;
	public const int cessnaUnlockedIdx  = 11;
	public const int bonanzaUnlockedIdx  = 12;
	public const int lastIslandIdx  = 13;
	public const int lastAirplaneIdx  = 14;
	public const int jabiruFuelLevelIdx  = 15;
	public const int cessnaFuelLevelIdx  = 16;
	public const int bonanzaFuelLevelIdx  = 17;
	public const int fuelTankLevelIdx  = 18;
	public const int playerNameIdx  = 19;
	public const int saveDateTimeIdx  = 20;
	public bool deletePlayerPrefs = false;
	
	public static LocalizedStringsList.Lang selectedLanguage = LocalizedStringsList.Lang.English;
	public static LocalizedStringsList LocalizedString = null;
	
	public enum SceneNamesList
	{
		StartScene = 0,
		LoadScene,
		WorldScene01,
		WorldScene02,
		WorldScene03
	}
	
	public enum Game_States
	{
		None=0,
		Start,
		Loading,
		Gameplay
	}
	
	public enum Packages
	{
		None=0,
		Letters,
		Postcards,
		Journals,
		Invoices,
		Packages,
		Office_Material,
		Thick_Envelope,
		Maps,
		Sea_Maps,
		Medicine,
		Souvenirs,
		Colors,
		Sunglasses,
		Data_Disc,
		Shorts,
		Shirts,
		Skirts,
		Shoes,
		Boots,
		Bikinis,
		Old_Artefact,
		Bathing_Clothes,
		Towels,
		Flags,
		Games,
		Wine,
		Meat,
		Shrunken_Head,
		Fish,
		Banana,
		Coffee,
		Milk,
		Sausages,
		Coconuts,
		Rare_Animal,
		Chicken,
		Bread,
		Limo_Drinks,
		Sun_Creme,
		Perfume,
		CD,
		CD_Player,
		USB_Sticks,
		Drums,
		Passports,
		Guitar,
		Antenna,
		Laptop,
		Office_PC,
		Digital_Camera,
		Axe,
		Identity_Cards,
		Toolkit,
		Ropes,
		Paddles,
		Surfboard,
		Radio,
		Walky_Talky,
		Money_Bag,
		Diving_Goggle,
		Diving_Mask,
		Diving_Suit,
		Snorkel,
		Life_Vest,
		Water_Ski,
		Special_Map,
		Cosmetics,
		Clocks,
		Cakes,
		Electronic_Parts,
		Sail,
		Passenger,
		Swimming_Belt,
		TV,
		Pump,
		Wood,
		Rubber_Dinghy,
		Grill,
		Dog,
		Tourists,
		Business_Men,
		Ammunition,
		Diving_Teacher,
		Workers,
		Washing_Machine,
		Oven,
		Cement_Mixer,
		Green_Pills,
		Car_Batteries,
		Furniture,
		Marmory_Plate,
		Electro_Car,
		Cleaning_Machine,
		Motobike,
		Violin_Case,
		Quad,
		Fuel,
		Oil,
		Chemicals,
		Refrigerator,
		Air_Condition,
		White_Package,
		Generator,
		Motobike_Engine,
		Waterski_Engine,
		Car_Engine,
		Diesel_Engine,
		Boat_Engine,
		Black_Suitcase,
		Explosives,
		Gearbox,
		Billard_Table,
		Piano,
		Solar_Collector
	}
	
	public enum PlaceRegister
	{
		None = 0,
		Hangar_Airplane_Spot_1,
		Hangar_Airplane_Spot_2,
		Hangar_Airplane_Spot_3,
		MissionTower,
		FuelTank,
		SafeHouse,
		LandingArea,
		Island_01,
		Island_02,
		Island_03,
		Island_04,
		Island_05,
		Island_06,
		Island_07,
		Island_08,
		Island_09,
		Island_10,
		Island_11,
		Island_12
	}
	
    public static int MAX_UPGRADES = 3;
	public static int UPGRADE_FUEL_TANK = 0;
	public static int UPGRADE_ENGINE = 1;
	public static int UPGRADE_SPEED = 2;

    public static int MAX_UPGRADE_LEVEL = 3;

    public static int MAX_AIRPLANES = 3;

	public static int MAX_ISLANDS = 12;
	public static int MAX_ISLANDS_PER_WORLD = 4;
	
	public static bool PLAYER_OUTSIDE_AIRPLANE = true;

	public static int MAX_PROFILES = 5;
	public static int MAX_SAVEGAMES = 5;

	public static string DEFAULT_PROFILE_TITLE = "CLICK TO CREATE A PROFILE AND PLAY";
	public static string DEFAULT_SAVEDGAME_TITLE = "NO SAVE DATA";
		
	public static string DEFAULT_MISSION_DATA_VALUE = "0|0"; // CURRENT_MISSION|IS_PACKAGE_TAKE

	#endregion
	
	#region Airplanes Static Variables
	
	public static string AIRPLANE_NAME_JABIRU = "STORK";
	public static string AIRPLANE_NAME_CESSNA = "CHASSNY";
	public static string AIRPLANE_NAME_BONANZA = "ANONZA";

	#endregion
	
    #region Accented Characters
    public static string ACCENTED_CHARACTERS = "àèìòùÀÈÌÒÙáéíóúýÁÉÍÓÚÝâêîôûÂÊÎÔÛãñõÃÑÕäëïöüÿÄËÏÖÜŸçÇßØøÅåÆæœ";
    #endregion


    #region Items Static Variables
    public static string PACKAGE_LOCALIZATION_PREFIX = "ID_ORDER_";

	#endregion
	
	#region Static Variables

	public static string[] SCENE_NAMES = {"StartScene", "LoadScene", "WorldScene01", "WorldScene02", "WorldScene03"};

    public static Game_States currentGameState = Game_States.None;
    public static string MONEY_UNIT = "$";
    public static bool GAME_IS_PAUSED = false;
    public static float DEFAULT_TIME_SCALE = 1f;
    public static float TIME_TO_TOGGLE_WHEELS_IN_OUT = 2f;
    public static int MAX_MISSIONS_ACCEPTED = 1;
    public static int MAX_MISSIONS_AVAILABLE = 3;
    public static int CHANCE_OF_GETTING_ILLEGAL_MISSIONS = 8;
    public static float FUEL_LITRE_PRICE = 3f;
    public static bool IS_NEW_GAME = false;

    #region Illegal Missions

    public static float TIME_TO_CHECK_PUNISHMENT = 15f;
    public static int ILLEGAL_MISSION_CHANCE_OF_GETTING_CAUGHT = 30;
    public static int ILLEGAL_MISSION_CHANCE_OF_NOT_GETTING_PAID = 30;
    public static float PUNISHMENT_MONEY = 300f;

    #endregion

    public static float[] AIRPLANE_PRICES = { 0, 87750, 100500 };

    public static AirplaneControl.AirplaneType lastAirplaneUsed = AirplaneControl.AirplaneType.Jabiru;
	public static string currentWorld = SCENE_NAMES[(int)SceneNamesList.WorldScene01];
	public static bool FREEZE_PLAYER = true;
	public static PlaceRegister lastPlaceActive = PlaceRegister.None;
	

    public static float volume_Music = 1f;
    public static float volume_SFX = 1f;
    public static float mouse_Sensitivity = 0.5f;

    public static int currentResolutionIndex = 0;

    public static string previousWorld = string.Empty;
	public static bool isDestroyed = false;

    #endregion

    #region Profile Static Variables

	public static string[] profiles = new string[MAX_PROFILES];
	public static int currentProfileId = -1;

    #endregion

    #region SaveGame Static Variables

    public static int currentSaveSlot = 0; 
	public static int lastSaveSlot = 0;
	public static string[] savedGames = new string[MAX_SAVEGAMES];
	public static int[] jabiruUpgradeLevels = new int[MAX_UPGRADES];
	public static int[] cessnaUpgradeLevels = new int[MAX_UPGRADES];
	public static int[] bonanzaUpgradeLevels = new int[MAX_UPGRADES];
	public static float lastPlayerMoney = 0f;
	public static int[] unlockedAirplanes = new int[MAX_AIRPLANES];
	public static IslandManager.IslandRegistered lastIsland = IslandManager.IslandRegistered.Island03;
	public static AirplaneControl.AirplaneType _lastAirplaneUsed = AirplaneControl.AirplaneType.Jabiru;
	public static float[] airplaneFuelLevels = new float[MAX_AIRPLANES];
	public static float lastFuelTankLevel = 0f;
	public static string playerName = "Pilot_01";
	public static string lastSaveDate = "01/01/2014 00:00";
	/// <summary>
	/// Sized to the number of Packages values, including None.
	/// </summary>
	public static int[] lastMissionsAvaiable = new int[Enum.GetValues(typeof(Packages)).Length];
	public static int[] missionsCompleted = new int[Enum.GetValues(typeof(Packages)).Length];
	public static string[] currentMissionsIds = new string[MAX_MISSIONS_ACCEPTED];
    public static int currentMissionInfo = -1;
    public static bool currentMissionPackageTaken = false;
	
	#region End Game Saved Variables
	
	/// <summary>
	/// Preset save strings in the same 21-field layout SaveGame writes.
	/// </summary>
	public static string[] endgameData = {"3|3|3|0|0|0|0|0|0|1500|1|1|0|2|1|51.32901|170|0|1000|FULL GAME|12/9/2014 4:35:40 PM"
                                         , "3|3|3|0|0|0|0|0|0|2200|1|1|0|6|2|51.32901|150.2945|0|1000|FULL GAME|12/9/2014 4:46:58 PM"
                                         , "3|3|3|3|3|3|0|0|0|10000|1|1|1|0|1|51.32901|140.6356|269.6547|1000|FULL GAME|12/10/2014 5:31:35 PM"
                                         , "NO SAVE DATA", "NO SAVE DATA"};
	
	public static int[] endgameCurrentMissions = {58, -1, 105, -1, -1};
	
	public static bool[] endgameCurrentPackages = {false, false, false, false, false};
	
	#endregion
	
	#endregion
	
	#region World Transition Settings
	public static bool onWorldTransition = false;
	public TransitionInfo[] transitions;
	public Transform[] worldsTransitionPivots = new Transform[4];
	#endregion
	
	#region Public Variables
	public IslandManager[] islandList = new IslandManager[MAX_ISLANDS];

    public int[] currentUnlockedAirplanes = new int[MAX_AIRPLANES];

	public Transform currentLiftoffPlace;
	public float heightOffset = 1.6f;
	public float minHeightToLand = 30f;
	public float waterLevelCompensation = 50f;
	public IslandManager currentIsland;
	public InGame_HUD ingameHud;
	
    public TutorialController tutorialController;
	public GameObject EXPLOSION_PARTICLE_1;
	public InteractFuelTank fuelTank;

    public InteractHangar hangar;

    public InteractTower tower;

	public WorldTraveller worldTraveller;

    public Character_Base hero;
	
	public static GettingInAirplane PlayerGotInAirplane;
	public static GettingOutAirplane PlayerGotOutAirplane;

    public ScreenFade fade;

	public KGFMapSystem miniMap;

	private string saveGameData = string.Empty;

	private Vector2 world_1_min_max_x = new Vector2(-7400f, 8767f);
	private Vector2 world_1_min_max_y = new Vector2(-8286f, 7907f);
	private Vector2 world_2_min_max_x = new Vector2(-9000f, 6000f);
	private Vector2 world_2_min_max_y = new Vector2(-9000f, 4500f);
	private Vector2 world_3_min_max_x = new Vector2(-8850f, 8850f);
	private Vector2 world_3_min_max_y = new Vector2(-8000f, 8000f);

    #region Audio Management

    public SoundManager soundManager;
    public AudioClip sfx_ambientFlight_1st;
	public AudioClip sfx_ambientFlight_3rd;
    public AudioClip sfx_ambientGround;
    public AudioClip sfx_button;
    public AudioClip sfx_enteringPlane;
    public AudioClip sfx_hangarUnlock;
    public AudioClip sfx_steps;
	public AudioClip sfx_busted;
    public AudioClip sfx_getOrder;
    public AudioClip sfx_deliverOrder;

	public AudioSource audioSource_Ambient;
    #endregion

    #region World Management
	
    public delegate void GettingInAirplane(AirplaneControl _airplane);

    public delegate void GettingOutAirplane(AirplaneControl _airplane);
	
	public AudioClip sfx_explosion; 

	#endregion
    #endregion

    #region Game Methods

    void OnEnable()
    {
		// The handlers are kept on static events, so they are removed again in OnDisable to avoid
		// calls into a destroyed controller after a scene change.
		PlayerGotOutAirplane += new GettingOutAirplane(SetPlayerOutAirplane);
        PlayerGotInAirplane += new GettingInAirplane(SetPlayerInAirplane);
    }

    void OnDisable()
    {
		PlayerGotOutAirplane -= new GettingOutAirplane(SetPlayerOutAirplane);
        PlayerGotInAirplane -= new GettingInAirplane(SetPlayerInAirplane);
    }

    void Awake()
	{
		// Language is read before any localized string is built, since GetPackageName depends on
		// LocalizedString.
		selectedLanguage = (LocalizedStringsList.Lang)DataControl.LoadLanguage();
		LocalizedString = new LocalizedStringsList(selectedLanguage);
		// On the start scene, tutorial and transition state left over from a previous session is
		// cleared.
		if(Application.loadedLevelName == SCENE_NAMES[(int)SceneNamesList.StartScene])
		{
			TutorialController.TUTORIAL_DONE = false;
			onWorldTransition = false;
			previousWorld = string.Empty;
		}

        SetCurrentGameState();
    }

	public static string GetPackageName(int packageId)
    {
        // The localization key is ID_ORDER_ plus the upper-cased enum name, for example Sea_Maps
        // gives ID_ORDER_SEA_MAPS. Enum.Parse throws when no matching ID exists.
        string packageKey = ((Packages)packageId).ToString().ToUpper();
        packageKey = packageKey.Insert(0, PACKAGE_LOCALIZATION_PREFIX);
		return LocalizedString[(LocalizedStringsList.ID)Enum.Parse(typeof(LocalizedStringsList.ID), packageKey)];
    }

    public static string GetPackageName(Packages package)
    {
        return GetPackageName((int)package);
    }

	
	public static void SetCurrentGameState() 
	{
		if (Application.loadedLevelName == SCENE_NAMES[(int)SceneNamesList.StartScene]) 
		{
			currentGameState = Game_States.Start;
		} 
		else if (Application.loadedLevelName == SCENE_NAMES[(int)SceneNamesList.LoadScene]) 
		{
			currentGameState = Game_States.Loading;
		} 
		else if (Application.loadedLevelName == SCENE_NAMES[(int)SceneNamesList.WorldScene01]) 
		{
			currentGameState = Game_States.Gameplay;
		} 
		else if (Application.loadedLevelName == SCENE_NAMES[(int)SceneNamesList.WorldScene02]) 
		{
			currentGameState = Game_States.Gameplay;		
		} 
		else if (Application.loadedLevelName == SCENE_NAMES[(int)SceneNamesList.WorldScene03]) 
		{
			currentGameState = Game_States.Gameplay;
		} 
	}

	void Start()
    {
		if (deletePlayerPrefs) 
		{
			PlayerPrefs.DeleteAll();
		}
        GAME_IS_PAUSED = false;
		TogglePlayerFreeze(true);
        currentResolutionIndex = GetCurrentResolutionIndex();
		StartCoroutine("CoStart");
	}
	
	public IEnumerator CoStart()
	{
		// Waits one frame so other objects finish their own Start before scene state is
		// configured.
		yield return null;
		if(Application.loadedLevelName != SCENE_NAMES[(int)SceneNamesList.StartScene])
		{
			
			// On a transition the world is the scene just loaded. Otherwise the world is derived
			// from the saved island through GetCurrentWorld.
			if(onWorldTransition){
				currentWorld = Application.loadedLevelName;
			}else{
				if(string.IsNullOrEmpty(currentWorld)){
					currentWorld = Application.loadedLevelName;
				}
				fade.FadeScreen(false);
				currentWorld = GetCurrentWorld();
			}
			Screen.showCursor = false;
			
			lastSaveSlot = currentSaveSlot;
			
			worldTraveller.canTravel = true;
			ConfigureAll();
			
			if(!onWorldTransition)
			{
				// Raising the out-of-airplane event with null resets the walking state without
				// changing lastAirplaneUsed.
				if(PlayerGotOutAirplane != null)
	                PlayerGotOutAirplane(null);
				SetPlayerReady(currentIsland);
				if(lastAirplaneUsed != AirplaneControl.AirplaneType.None){
					// AirplaneType values are 1-based against the hangar array, so Jabiru maps to
					// slot 0. None falls back to the first hangar airplane.
					currentIsland.ConfigureIslandLand(hangar.airplanesInHangar[((int)lastAirplaneUsed) - 1]);
				}else{
					currentIsland.ConfigureIslandLand(hangar.airplanesInHangar[0]);
				}
			}else{
				if(TransitionSettings.Instance.TransitionAirplane != AirplaneControl.AirplaneType.None)
				{
					currentWorld = Application.loadedLevelName;
					currentLiftoffPlace = GetTransitionPivot();
					AirplaneControl currentTransitionAirplane = hangar.airplanesInHangar[((int)TransitionSettings.Instance.TransitionAirplane) - 1];
					SetAirplaneReadyAfterTransition(currentTransitionAirplane);
				}
			}
			tower.ConfigureMissions();
            SetPlayerCurrentMission(currentMissionInfo);
			tutorialController.CallCoStart();
			// A new game gets its starting fuel and money, then is written to the slot immediately
			// so the slot holds real data.
			if(IS_NEW_GAME)
			{
				GetInitialBonus();
				CallSaveGame();
				SaveGame();
            }
		}
		else
		{
			Screen.showCursor = true;
		}
		
		// Cleared on every scene, including the start scene, so the bonus is granted only once.
		IS_NEW_GAME = false;
	}
	
    private Transform GetTransitionPivot()
    {
        // WORLD 1 SETTINGS

        if (currentWorld == SCENE_NAMES[(int)SceneNamesList.WorldScene01])
        {
			if (previousWorld == SCENE_NAMES[(int)SceneNamesList.WorldScene02])
            {
				TransitionInfo transitionInfoWorld1 = GetTransitionByType(TransitionInfo.TransitionType.World01_x_World02);
				TransitionInfo transitionInfoWorld2 = GetTransitionByType(TransitionInfo.TransitionType.World02_x_World01);
				float value = TransitionSettings.Instance.TransitionAirplaneLastPositionInWorld.x;
				bool invert = false;
				
				// A negative minimum means the source edge lies on the negative side of the axis.
				// Here the absolute position is used and the mapping is inverted, so the entry
				// point lines up with the exit point; otherwise the position is clamped into the
				// source range first.
				if(transitionInfoWorld2.transitionArea_Min < 0)
				{
					invert = true;
					value = Mathf.Abs(value);
				}else{
					if(TransitionSettings.Instance.TransitionAirplaneLastPositionInWorld.x < transitionInfoWorld2.transitionArea_Min || 
					   TransitionSettings.Instance.TransitionAirplaneLastPositionInWorld.x > transitionInfoWorld2.transitionArea_Max)
					{
						value = Mathf.Clamp(TransitionSettings.Instance.TransitionAirplaneLastPositionInWorld.x, transitionInfoWorld2.transitionArea_Min, transitionInfoWorld2.transitionArea_Max);
					}				
				}
				
				float percent = GetPercentBetweenCertainValues(transitionInfoWorld2.transitionArea_Min, transitionInfoWorld2.transitionArea_Max, value);
				
				worldTraveller.worldBoundaryUp.position = new Vector3(Mathf.Clamp(GetValueFromPercent(transitionInfoWorld1.transitionArea_Min, transitionInfoWorld1.transitionArea_Max, percent, invert), transitionInfoWorld1.transitionArea_Min, transitionInfoWorld1.transitionArea_Max), 
				                                                  worldTraveller.worldBoundaryUp.position.y, worldTraveller.worldBoundaryUp.position.z);

				return worldTraveller.worldBoundaryUp;
            }

        } else if (currentWorld == SCENE_NAMES[(int)SceneNamesList.WorldScene02]) // WORLD 2 SETTINGS
        {

			if (previousWorld == SCENE_NAMES[(int)SceneNamesList.WorldScene01])
            {
				TransitionInfo transitionInfoWorld2 = GetTransitionByType(TransitionInfo.TransitionType.World02_x_World01);
                TransitionInfo transitionInfoWorld1 = GetTransitionByType(TransitionInfo.TransitionType.World01_x_World02);

                float value = TransitionSettings.Instance.TransitionAirplaneLastPositionInWorld.x;
				bool invert = false;

                if (transitionInfoWorld1.transitionArea_Min < 0)
                {
					invert = true;
					value = Mathf.Abs(value);
                }
                else
                {
                    if (TransitionSettings.Instance.TransitionAirplaneLastPositionInWorld.x < transitionInfoWorld1.transitionArea_Min ||
                       TransitionSettings.Instance.TransitionAirplaneLastPositionInWorld.x > transitionInfoWorld1.transitionArea_Max)
                    {
                        value = Mathf.Clamp(TransitionSettings.Instance.TransitionAirplaneLastPositionInWorld.x, transitionInfoWorld1.transitionArea_Min, transitionInfoWorld1.transitionArea_Max);
                    }
                }

                float percent = GetPercentBetweenCertainValues(transitionInfoWorld1.transitionArea_Min, transitionInfoWorld1.transitionArea_Max, value);

                worldTraveller.worldBoundaryDown.position = new Vector3(Mathf.Clamp(GetValueFromPercent(transitionInfoWorld2.transitionArea_Min, transitionInfoWorld2.transitionArea_Max, percent, invert), transitionInfoWorld2.transitionArea_Min, transitionInfoWorld2.transitionArea_Max),
                                                                    worldTraveller.worldBoundaryDown.position.y, worldTraveller.worldBoundaryDown.position.z);

				return worldTraveller.worldBoundaryDown;
            
            } else if (previousWorld == SCENE_NAMES[(int)SceneNamesList.WorldScene03])
            {
                TransitionInfo transitionInfoWorld2 = GetTransitionByType(TransitionInfo.TransitionType.World02_x_World03);
                TransitionInfo transitionInfoWorld3 = GetTransitionByType(TransitionInfo.TransitionType.World03_x_World02);

                // The world 2 and world 3 border runs along world z, which
                // TransitionAirplaneLastPositionInWorld stores in its y component; the airplane's
                // x and z are packed into a Vector2 when saving for a transition.
                float value = TransitionSettings.Instance.TransitionAirplaneLastPositionInWorld.y;
                bool invert = true;

                if (transitionInfoWorld3.transitionArea_Min < 0)
                {	
                    invert = false;
                    value = Mathf.Abs(value);
                }
                else
                {
                    if (TransitionSettings.Instance.TransitionAirplaneLastPositionInWorld.y < transitionInfoWorld3.transitionArea_Min ||
                       TransitionSettings.Instance.TransitionAirplaneLastPositionInWorld.y > transitionInfoWorld3.transitionArea_Max)
                    {
                        value = Mathf.Clamp(TransitionSettings.Instance.TransitionAirplaneLastPositionInWorld.y, transitionInfoWorld3.transitionArea_Min, transitionInfoWorld3.transitionArea_Max);
                    }
                }

                float percent = GetPercentBetweenCertainValues(transitionInfoWorld3.transitionArea_Min, transitionInfoWorld3.transitionArea_Max, value);

                // The left and right pivots are moved along z while the up and down pivots are
                // moved along x, matching the axis each border runs along.
                worldTraveller.worldBoundaryLeft.position = new Vector3(worldTraveller.worldBoundaryLeft.position.x, worldTraveller.worldBoundaryLeft.position.y,
                                                                    Mathf.Clamp(GetValueFromPercent(transitionInfoWorld2.transitionArea_Min, transitionInfoWorld2.transitionArea_Max, percent, invert), transitionInfoWorld2.transitionArea_Min, transitionInfoWorld2.transitionArea_Max));



                return worldTraveller.worldBoundaryLeft;            
            }

        } else if (currentWorld == SCENE_NAMES[(int)SceneNamesList.WorldScene03]) // WORLD 3 SETTINGS
        {
			if (previousWorld == SCENE_NAMES[(int)SceneNamesList.WorldScene02])
            {
                TransitionInfo transitionInfoWorld3 = GetTransitionByType(TransitionInfo.TransitionType.World03_x_World02);
                TransitionInfo transitionInfoWorld2 = GetTransitionByType(TransitionInfo.TransitionType.World02_x_World03);

                float value = TransitionSettings.Instance.TransitionAirplaneLastPositionInWorld.y;
                bool invert = true;

                if (transitionInfoWorld2.transitionArea_Min < 0)
                {
                    invert = false;
                    // For the world 3 entry from world 2, a negative source range is shifted by
                    // its maximum after taking the absolute value, unlike the other three borders.
                    value = Mathf.Abs(value) + transitionInfoWorld2.transitionArea_Max;
                }
                else
                {
                    if (TransitionSettings.Instance.TransitionAirplaneLastPositionInWorld.y < transitionInfoWorld2.transitionArea_Min ||
                       TransitionSettings.Instance.TransitionAirplaneLastPositionInWorld.y > transitionInfoWorld2.transitionArea_Max)
                    {
                        value = Mathf.Clamp(TransitionSettings.Instance.TransitionAirplaneLastPositionInWorld.y, transitionInfoWorld2.transitionArea_Min, transitionInfoWorld2.transitionArea_Max);
                    }
                }

                float percent = GetPercentBetweenCertainValues(transitionInfoWorld2.transitionArea_Min, transitionInfoWorld2.transitionArea_Max, value);

                worldTraveller.worldBoundaryRight.position = new Vector3(worldTraveller.worldBoundaryRight.position.x, worldTraveller.worldBoundaryRight.position.y,
                                                                  Mathf.Clamp(GetValueFromPercent(transitionInfoWorld3.transitionArea_Min, transitionInfoWorld3.transitionArea_Max, percent, invert),transitionInfoWorld3.transitionArea_Min, transitionInfoWorld3.transitionArea_Max));
			
				return worldTraveller.worldBoundaryRight;
            }
		}

		// This fallback is used for any world pair that has no mapping above, such as a direct
		// world 1 to world 3 hop or an unset previousWorld.
		return worldTraveller.worldBoundaryUp;
    }
	
	private TransitionInfo GetTransitionByType(TransitionInfo.TransitionType transitionType){
		TransitionInfo result = null;
		
		foreach(TransitionInfo transitionInfo in transitions){
			
			// The first entry is kept as a fallback, so a missing transition type silently returns
			// transitions[0]; the result is null only when the array is empty.
			if(result == null)
				result = transitionInfo;

			if(transitionInfo.transitionType == transitionType){
				return transitionInfo;
			}
		}
		
		return result;
	}
	
	
	
	private float GetPercentBetweenCertainValues(float minValue, float maxValue, float currentValue)
	{
		// Maps currentValue onto 0..100 using (current + min) / (max + min), clamped. Example: min
		// 0, max 4000, current 1000 gives 25. When max + min is zero the division yields infinity
		// or NaN before the clamp.
		return Mathf.Clamp( (100f * (currentValue + minValue)) / (maxValue + minValue), 0, 100f);
	}
	
	private float GetValueFromPercent(float minValue, float maxValue, float percent)
	{
		return GetValueFromPercent(minValue, maxValue, percent, false);
	}
	
	private float GetValueFromPercent(float minValue, float maxValue, float percent, bool invert)
	{
		float result = 0;
		
		if (invert) 
		{
			// With invert the percent is applied directly: 25 percent of (max + min) 4000 gives
			// 1000. Without invert the position is mirrored: (100 - 25) / 100 * 4000 gives 3000.
			result = (percent / 100f) * (maxValue + minValue);
		}else{
			result = ( (100f - percent) / 100f) * (maxValue + minValue);
		}
		
		return result;
	}

    void SetPlayerOutAirplane(AirplaneControl _airplane)
    {
        PLAYER_OUTSIDE_AIRPLANE = true;
		ingameHud.playerHudWindow.SetActive(true);
        if (_airplane != null)
        {
            lastAirplaneUsed = _airplane.airplaneType;
        }
    }

    void SetPlayerInAirplane(AirplaneControl _airplane)
    {
        PLAYER_OUTSIDE_AIRPLANE = false;
        lastAirplaneUsed = _airplane.airplaneType;
        hero.m_camera.enabled = false;
		ingameHud.playerHudWindow.SetActive(false);
    }

    public static float ConvertMeterToFoot(float _meters)
    {
        return _meters * 3.28084f;
    }

    public void SetAirplaneReady(AirplaneControl _airplane)
    {
        StartCoroutine(CoSetAirplaneReady(_airplane));
    }

    public IEnumerator CoSetAirplaneReady(AirplaneControl _airplane)
    {
		fade.FadeScreen(true);
		soundManager.PlaySound(sfx_enteringPlane, false);
		yield return new WaitForSeconds(sfx_enteringPlane.length + 0.1f);


		// The fade and sound have already played before this check, so an early exit leaves the
		// screen faded to black.
		if (_airplane == null || currentLiftoffPlace == null)
			yield break;

        if (PlayerGotInAirplane != null)
            PlayerGotInAirplane(_airplane);
        // The airplane is lifted by heightOffset so it does not spawn intersecting the spawn
        // pivot.
        _airplane.transform.position = currentLiftoffPlace.position + Vector3.up * heightOffset;
        _airplane.transform.rotation = currentLiftoffPlace.rotation;

        _airplane.SetAirplane();

        hero.currentAirplane = _airplane;

        hero.gameObject.SetActive(false);
		//Fade in
		StartCoroutine(WaitToFade(1.0f, false));
		StartCoroutine("FirstFlightTutorial");
    }
	
	public void SetAirplaneReadyAfterTransition(AirplaneControl _airplane)
    {
        StartCoroutine("CoSetAirplaneReadyAfterTransition", _airplane);
    }

    private IEnumerator CoSetAirplaneReadyAfterTransition(AirplaneControl _airplane)
    {
		fade.SetScreenNormal();
        yield return null;

        _airplane.transform.position = currentLiftoffPlace.position + Vector3.up * heightOffset;
        _airplane.transform.rotation = currentLiftoffPlace.rotation;

		_airplane.camTPS.transform.rotation = Quaternion.LookRotation(_airplane.transform.forward);
		float camDistance = 20f;
		_airplane.camTPS.transform.position = _airplane.transform.position + (Vector3.up * camDistance) - (_airplane.transform.forward * 5); 

        if (PlayerGotInAirplane != null)
            PlayerGotInAirplane(_airplane);

		// Stops the airplane's own startup routine so it cannot overwrite the in-flight state
		// restored below.
		_airplane.StopCoroutine("CoStart");

		_airplane.AllowLiftOff();

		_airplane.triggeredIsland = null;
		_airplane.isLanding = false;
		isDestroyed = false;

		if(_airplane.airplaneType == AirplaneControl.AirplaneType.Bonanza)
		{
			_airplane.wheelsOut = TransitionSettings.Instance.TransitionAirplaneBonanzaWheelsOn;
        }

		_airplane.engineStarted = TransitionSettings.Instance.TransitionAirplaneEngineOn;
		
		_airplane.airplaneMovement.motorforce = TransitionSettings.Instance.TransitionAirplanePower;
		
		_airplane.isGrounded = false;
		_airplane.onHangar = false;

		_airplane.GetComponent<Rigidbody>().isKinematic = false;
		_airplane.GetComponent<Rigidbody>().velocity = TransitionSettings.Instance.TransitionAirplaneVelocity;

		_airplane.playerControllingThis = true;

		_airplane.isBalacingWeight = false;
        _airplane.fpsCollider.SetActive(false);


		_airplane.currentFuel = TransitionSettings.Instance.TransitionAirplaneFuel;
		                                               
		for (int i= 0; i < hangar.airplanesInHangar.Length;i++)
		{
			switch (hangar.airplanesInHangar[i].airplaneType) {
			case AirplaneControl.AirplaneType.Jabiru:
				hangar.airplanesInHangar[i].m_upgrades[UPGRADE_FUEL_TANK].upgradeLevel = (AirplaneUpgrades.UpgradeLevel)TransitionSettings.Instance.TransitionAirplaneJabiruUpgradeLevels[UPGRADE_FUEL_TANK];
				hangar.airplanesInHangar[i].m_upgrades[UPGRADE_ENGINE].upgradeLevel = (AirplaneUpgrades.UpgradeLevel)TransitionSettings.Instance.TransitionAirplaneJabiruUpgradeLevels[UPGRADE_ENGINE];
				hangar.airplanesInHangar[i].m_upgrades[UPGRADE_SPEED].upgradeLevel = (AirplaneUpgrades.UpgradeLevel)TransitionSettings.Instance.TransitionAirplaneJabiruUpgradeLevels[UPGRADE_SPEED];
				break;
				case AirplaneControl.AirplaneType.Cessna:
					hangar.airplanesInHangar[i].m_upgrades[UPGRADE_FUEL_TANK].upgradeLevel = (AirplaneUpgrades.UpgradeLevel)TransitionSettings.Instance.TransitionAirplaneCessnaUpgradeLevels[UPGRADE_FUEL_TANK];
					hangar.airplanesInHangar[i].m_upgrades[UPGRADE_ENGINE].upgradeLevel = (AirplaneUpgrades.UpgradeLevel)TransitionSettings.Instance.TransitionAirplaneCessnaUpgradeLevels[UPGRADE_ENGINE];
					hangar.airplanesInHangar[i].m_upgrades[UPGRADE_SPEED].upgradeLevel = (AirplaneUpgrades.UpgradeLevel)TransitionSettings.Instance.TransitionAirplaneCessnaUpgradeLevels[UPGRADE_SPEED];
					break;
				case AirplaneControl.AirplaneType.Bonanza:
					hangar.airplanesInHangar[i].m_upgrades[UPGRADE_FUEL_TANK].upgradeLevel = (AirplaneUpgrades.UpgradeLevel)TransitionSettings.Instance.TransitionAirplaneBonanzaUpgradeLevels[UPGRADE_FUEL_TANK];
					hangar.airplanesInHangar[i].m_upgrades[UPGRADE_ENGINE].upgradeLevel = (AirplaneUpgrades.UpgradeLevel)TransitionSettings.Instance.TransitionAirplaneBonanzaUpgradeLevels[UPGRADE_ENGINE];
					hangar.airplanesInHangar[i].m_upgrades[UPGRADE_SPEED].upgradeLevel = (AirplaneUpgrades.UpgradeLevel)TransitionSettings.Instance.TransitionAirplaneBonanzaUpgradeLevels[UPGRADE_SPEED];
					break;
				default:
					break;
			}
        }
        _airplane.SetUpgrades();
		
		// This assigns the array held by TransitionSettings rather than copying it, so both refer
		// to the same array afterwards.
		currentUnlockedAirplanes = TransitionSettings.Instance.TransitionAirplaneUnlockedAirplanes;
		// The tower's offers are rebuilt for the airplanes carried over, so a mission that needs one
		// of them is found below.
		tower.ConfigureMissions();
					
		miniMap.gameObject.SetActive(true);
		miniMap.SetTarget(_airplane.gameObject);

		// Camera code 1 selects the third-person view, 2 the hood view, and anything else the
		// first-person view.
		switch (TransitionSettings.Instance.TransitionAirplaneCamera) 
		{
			case 1:
				_airplane.SetCameraTPS();
				break;
			case 2:
				_airplane.SetHoodCamera();
				break;
			default:
				_airplane.SetCameraFPS();
				break;
		}

		InteractMission mission = tower.GetMission(TransitionSettings.Instance.TransitionPlayerMission);

		if (mission != null) 
		{
			mission.packageWasTaken = TransitionSettings.Instance.TransitionPlayerMissionPackageTaken;
			hero.currentMissions.Clear();
			hero.currentMissions.Add(mission);
		}
		hero.money = TransitionSettings.Instance.TransitionPlayerMoney;


		hero.currentAirplane = _airplane;
		hero.gameObject.SetActive(false);

		ingameHud.ClearMissionMap();
		ingameHud.ConfigureMapIcons();
		FREEZE_PLAYER = false;

		// Transition data is dismissed and the flag cleared only after everything has been
		// restored; CoStart relies on onWorldTransition being set while this runs.
		TransitionSettings.Instance.Dismiss();
		onWorldTransition = false;
	}
	
    IEnumerator FirstFlightTutorial()
	{
		yield return new WaitForSeconds(1f);
		if(!TutorialController.TUTORIAL_DONE)
		{
			// Boarding an airplane at tutorial step 12 moves the tutorial on.
			if(TutorialController.currentStep == 12)
            {
                if (TutorialController.TutorialNextStep != null)
					TutorialController.TutorialNextStep();
			}
		}
	}

	public void SetPlayerReady(IslandManager island)
    {
        StartCoroutine(CoSetPlayerReady(island));
    }

    public IEnumerator CoSetPlayerReady(IslandManager island)
    {
		fade.FadeScreen(true);
		yield return new WaitForSeconds(1f);
		// A null island falls back to the saved island and then to the base island. The hero is
		// moved only when the saved island is found; the base-island path keeps the hero's current
		// position.
		if (island == null)
        {
            island = GetIsland(lastIsland);
        }

        if (island != null)
        {
            hero.transform.position = island.playerSpawnPivot.position;
        }
        else
        {
            island = GetBaseIsland();
        }
		
		island.TriggerAllInteractions(true);
	
		hero.m_camera.enabled = true;

        if (PlayerGotOutAirplane != null)
            PlayerGotOutAirplane(hero.currentAirplane);
		
		hero.currentAirplane = null;
        hero.gameObject.SetActive(true);
		
		soundManager.PlaySoundFromAudioSource(audioSource_Ambient, sfx_ambientGround, true);
		
		StartCoroutine(WaitToFade(1.0f, false));
		// Control is handed back only after the fade-in delay, so the player cannot move while the
		// screen is still black.
		yield return new WaitForSeconds(1f);
        TogglePlayerFreeze(false);
	}
	
	IEnumerator WaitToFade(float timeToWait, bool fadeToBlack)
	{
		yield return new WaitForSeconds(timeToWait);
		if(fade) fade.FadeScreen(fadeToBlack);
	}
	
    public int GetCurrentResolutionIndex()
    {
		for (int resolutionIdx = 0; resolutionIdx < Screen.resolutions.Length; resolutionIdx++) 
		{
			if(Screen.resolutions[resolutionIdx].Equals(Screen.currentResolution))
			{
				return resolutionIdx;
			}
		}
		return 0;
	}

    public void UnlockAirplane(AirplaneControl.AirplaneType _airplane)
    {
        // The enum value is 1-based; Jabiru at 1 maps to slot 0. Passing None would index -1.
        currentUnlockedAirplanes[(int)_airplane - 1] = 1;
    }

    public void LockAirplane(AirplaneControl.AirplaneType _airplane)
    {
        currentUnlockedAirplanes[(int)_airplane - 1] = 0;
    }

    public void GetInitialBonus()
    {
        // The first airplane starts with half the capacity given by its fuel-tank upgrade bonus.
        hangar.airplanesInHangar[0].currentFuel = hangar.airplanesInHangar[0].m_upgrades[UPGRADE_FUEL_TANK].GetUpgradeBonus() / 2f;
        hero.money = 800;
    }

    public List<IslandManager.IslandRegistered> GetIslandsAvailable()
    {
        List<IslandManager.IslandRegistered> islands = new List<IslandManager.IslandRegistered>();

        islands.Add(IslandManager.IslandRegistered.Island03);
        islands.Add(IslandManager.IslandRegistered.Island05);
        islands.Add(IslandManager.IslandRegistered.Island08);
        islands.Add(IslandManager.IslandRegistered.Island09);

        // Index 1 is the second airplane and index 2 the third; each unlock adds that airplane's
        // four islands. The island groups match GetCurrentWorld's world split.
        if (currentUnlockedAirplanes[1] == 1)
        {
            islands.Add(IslandManager.IslandRegistered.Island04);
            islands.Add(IslandManager.IslandRegistered.Island07);
            islands.Add(IslandManager.IslandRegistered.Island10);
            islands.Add(IslandManager.IslandRegistered.Island11);
        }

        if (currentUnlockedAirplanes[2] == 1)
        {
            islands.Add(IslandManager.IslandRegistered.Island01);
            islands.Add(IslandManager.IslandRegistered.Island02);
            islands.Add(IslandManager.IslandRegistered.Island06);
            islands.Add(IslandManager.IslandRegistered.Island12);
        }

        return islands;
    }
	
	public string GetCurrentWorld()
	{
		string result = SCENE_NAMES[(int)SceneNamesList.WorldScene01];
		
		// Islands outside these groups fall back to the first world scene.
		switch (lastIsland) 
		{
		case IslandManager.IslandRegistered.Island03:
		case IslandManager.IslandRegistered.Island05:
		case IslandManager.IslandRegistered.Island08:
		case IslandManager.IslandRegistered.Island09:
			result = SCENE_NAMES[(int)SceneNamesList.WorldScene01];
			break;
		case IslandManager.IslandRegistered.Island04:
		case IslandManager.IslandRegistered.Island07:
		case IslandManager.IslandRegistered.Island10:
		case IslandManager.IslandRegistered.Island11:
			result = SCENE_NAMES[(int)SceneNamesList.WorldScene02];
			break;
		case IslandManager.IslandRegistered.Island01:
		case IslandManager.IslandRegistered.Island02:
		case IslandManager.IslandRegistered.Island06:
		case IslandManager.IslandRegistered.Island12:
			result = SCENE_NAMES[(int)SceneNamesList.WorldScene03];
			break;
		}
		
		return result;
	}

    public void SaveOptions()
    {
        DataControl.SaveOptions();
    }

    public void LoadOptions()
    {
        DataControl.LoadOptions();
    }

    public void TogglePlayerFreeze(bool freeze)
	{
		MainControl.FREEZE_PLAYER = freeze;
		
		if(hero != null)
			hero.GetComponent<CharacterMotor>().canControl = !freeze;
	}


	public void SetPlayerCurrentMission(int missionInfo) 
	{

		hero.currentMissions.Clear();

		// A negative id means no mission. If the tower does not yet know the mission, it is
		// unlocked once and looked up again.
		if (missionInfo < 0 || tower == null)
			return;
		
		InteractMission mission = tower.GetMission(missionInfo);

		if (mission == null) 
		{
			tower.UnlockMission(missionInfo);
			mission = tower.GetMission(missionInfo);
		}
		if (mission == null)
			return;

		hero.currentMissions.Add(mission);
        // Only the first mission gets the package flag, matching MAX_MISSIONS_ACCEPTED of 1.
        hero.currentMissions[0].packageWasTaken = currentMissionPackageTaken;
	}
	
	public void AddPlayerMoney(float amount)
	{
		ingameHud.missionInfo_CashInfo.SetMessage("+" + MONEY_UNIT + amount.ToString("00.00"), MessageHelper.ColorType.Positive);
		hero.money += amount;
	}
	
	public void RemovePlayerMoney(float amount)
	{
		// Money never goes below zero; when funds fall short only the remaining balance is shown
		// as spent.
		if(hero.money >= amount)
		{
            ingameHud.missionInfo_CashInfo.SetMessage("-" + MONEY_UNIT + amount.ToString("00.00"), MessageHelper.ColorType.Negative);
			hero.money -= amount;
		}else{
			if(hero.money > 0){
                ingameHud.missionInfo_CashInfo.SetMessage("-" + MONEY_UNIT + hero.money.ToString("00.00"), MessageHelper.ColorType.Negative);
				hero.money = 0; 
			}else{
                ingameHud.missionInfo_CashInfo.SetMessage(MONEY_UNIT + "00.00", MessageHelper.ColorType.Negative); 
			}
		}
		
		hero.money = Mathf.Clamp(hero.money, 0, Mathf.Infinity);
	}
	
	public bool IslandBelongsToThisWorld(IslandManager.IslandRegistered island)
    {
        foreach (IslandManager _island in islandList)
        {
            if (_island.island == island)
            {
                return true;
            }
        }

        return false;
    }

    public void ConfigureAll()
    {
        if (islandList.Length > 0)
        {
            for (int i = 0; i < islandList.Length; i++)
            {
                if (islandList[i] != null)
                {
                    islandList[i].fpsColliders.SetActive(false);
                }
            }
        }

		hangar.airplanesInHangar[0].m_upgrades[UPGRADE_FUEL_TANK].upgradeLevel = (AirplaneUpgrades.UpgradeLevel)jabiruUpgradeLevels[UPGRADE_FUEL_TANK];
        hangar.airplanesInHangar[0].m_upgrades[UPGRADE_ENGINE].upgradeLevel = (AirplaneUpgrades.UpgradeLevel)jabiruUpgradeLevels[UPGRADE_ENGINE];
        hangar.airplanesInHangar[0].m_upgrades[UPGRADE_SPEED].upgradeLevel = (AirplaneUpgrades.UpgradeLevel)jabiruUpgradeLevels[UPGRADE_SPEED];

        hangar.airplanesInHangar[1].m_upgrades[UPGRADE_FUEL_TANK].upgradeLevel = (AirplaneUpgrades.UpgradeLevel)cessnaUpgradeLevels[UPGRADE_FUEL_TANK];
		hangar.airplanesInHangar[1].m_upgrades[UPGRADE_ENGINE].upgradeLevel = (AirplaneUpgrades.UpgradeLevel)cessnaUpgradeLevels[UPGRADE_ENGINE];
        hangar.airplanesInHangar[1].m_upgrades[UPGRADE_SPEED].upgradeLevel = (AirplaneUpgrades.UpgradeLevel)cessnaUpgradeLevels[UPGRADE_SPEED];

		hangar.airplanesInHangar[2].m_upgrades[UPGRADE_FUEL_TANK].upgradeLevel = (AirplaneUpgrades.UpgradeLevel)bonanzaUpgradeLevels[UPGRADE_FUEL_TANK];
        hangar.airplanesInHangar[2].m_upgrades[UPGRADE_ENGINE].upgradeLevel = (AirplaneUpgrades.UpgradeLevel)bonanzaUpgradeLevels[UPGRADE_ENGINE];
        hangar.airplanesInHangar[2].m_upgrades[UPGRADE_SPEED].upgradeLevel = (AirplaneUpgrades.UpgradeLevel)bonanzaUpgradeLevels[UPGRADE_SPEED];
		
		hero.money = lastPlayerMoney;

		if (currentProfileId >= 0 && currentProfileId < profiles.Length) {
			playerName = profiles [currentProfileId];
		}
		
		for (int j = 0; j < currentUnlockedAirplanes.Length; j++) {
			currentUnlockedAirplanes[j] = unlockedAirplanes[j];
		}
		// Slot 0 is forced on after copying, so even a save holding 0 for the first airplane still
		// gets it.
		currentUnlockedAirplanes[0] = 1; //Always unlocked	
		
		if(onWorldTransition)
        {
			// During a transition no island is current; the airplane is placed by
			// GetTransitionPivot instead of an island spawn.
			currentIsland = null;
		}
		else
		{
            currentIsland = GetIsland(lastIsland);
			
			if (currentIsland == null)
			{
				currentIsland = GetBaseIsland();
			}
		}
		
		if(currentIsland)
        {
			currentLiftoffPlace = currentIsland.playerSpawnPivot;
		}
		
        foreach (IslandManager _island in islandList)
        {
            // Unlike the earlier loop, this one does not skip null entries, so every islandList
            // slot must be assigned in the scene.
            _island.fpsColliders.SetActive(false);
            // Interactions are triggered with the transition flag, so islands start active only
            // when arriving in flight.
            _island.TriggerAllInteractions(onWorldTransition);
        }
		
		if (currentIsland != null) {
			// _lastAirplaneUsed comes from the save slot and is used as a 1-based index;
			// AirplaneType None (0) would index -1.
			currentIsland.ConfigureIslandLand (hangar.airplanesInHangar [(int)_lastAirplaneUsed - 1]);
		}
        
		for (int k = 0; k < MAX_AIRPLANES; k++) { 
			hangar.airplanesInHangar[k].currentFuel = airplaneFuelLevels[k];
		}

		fuelTank.currentFuelLevel = lastFuelTankLevel;
	}
	
	private void SetPlayerCurrentMissions(string[] missionsIds)
	{
		
		hero.currentMissions.Clear();
		
		for (int idx = 0; idx < missionsIds.Length; idx++)
		{
			int missionIdx = 0;
			
			// Unparseable ids fall back to 0, which is Packages.None. Every mission whose package
			// matches is added, so duplicates in allMissions are all taken.
			if(!Int32.TryParse(missionsIds[idx], out missionIdx)){
				missionIdx = 0;
			}
			
			foreach(InteractMission mission in tower.allMissions)
			{
				if((int) mission.package == missionIdx)
				{
					hero.currentMissions.Add(mission);
				}
			}
		}
	}
	
	private IslandManager GetRandomIsland()
	{
		// Tries up to 100 random slots and returns null if all of them hit empty entries.
		int chosenIslandIndex = UnityEngine.Random.Range(0, islandList.Length);
		int max_retries = 100;
		for (int i = 0; i < max_retries; i++) 
		{
			if(islandList[chosenIslandIndex] != null)return islandList[chosenIslandIndex];
			
			chosenIslandIndex = UnityEngine.Random.Range(0, islandList.Length);
		}
		
		return null;
	}

    public IslandManager GetBaseIsland()
    {
        foreach (IslandManager island in islandList)
        {
            if (island.islandSize == IslandManager.IslandSize.Base)
            {
				Debug.Log("Getting base " + island.island.ToString());
                return island;
            }
        }

        return null;
    }

    public IslandManager GetIsland(IslandManager.IslandRegistered _island)
    {
        foreach (IslandManager island in islandList)
        {
            if (island.island == _island)
            {
                return island;
            }
        }

        return null;
    }

    public void SetSaveSlot(int id)
    {
        currentSaveSlot = id;
    }

    public void InitializeProfiles()
    {
        profiles = DataControl.LoadProfiles();
    }

    public void CreateProfile(int profileID, string profileName)
    {
        if (profileID < 0 || profileID >= profiles.Length)
        {
            Debug.LogError("ERROR: INVALID PROFILE ID!");
        }
        else
        {
            currentProfileId = profileID;
            profiles[profileID] = profileName;
            DataControl.SaveProfile(profileID, profileName, true);
            LoadProfile(profileID);
        }
    }


    public void LoadProfile(int profileID)
    {
        if (profileID < 0 || profileID >= profiles.Length)
        {
            Debug.LogError("ERROR: INVALID PROFILE ID!");
        }
        else
        {
            currentProfileId = profileID;
            savedGames = DataControl.LoadGames(profileID);
        }
    }

    public void DeleteProfile(int profileID)
    {
        Debug.Log("Deleting profile " + profileID);
        if (profileID < 0 || profileID >= profiles.Length)
        {
            Debug.LogError("ERROR: INVALID PROFILE ID!");
        }
        else
        {
			profiles[profileID] = DEFAULT_PROFILE_TITLE;

			for (int i = 0; i < MAX_SAVEGAMES; i++) 
			{
                savedGames[i] = DEFAULT_SAVEDGAME_TITLE;
				// The tutorial reset runs once per save slot with the same arguments; its effect
				// does not depend on the loop.
				DataControl.SaveTutorialSettings(profileID, false);
            }
            DataControl.DeleteProfile(profileID);
        }
    }

    public void CallSaveGame() 
	{
        for (int i = 0; i < jabiruUpgradeLevels.Length; i++) 
		{
            jabiruUpgradeLevels[i] = (int)hangar.airplanesInHangar[0].m_upgrades[i].upgradeLevel;
        }
        for (int i = 0; i < cessnaUpgradeLevels.Length; i++) 
		{
            cessnaUpgradeLevels[i] = (int)hangar.airplanesInHangar[1].m_upgrades[i].upgradeLevel;
        }
        for (int i = 0; i < bonanzaUpgradeLevels.Length; i++) 
		{
            bonanzaUpgradeLevels[i] = (int)hangar.airplanesInHangar[2].m_upgrades[i].upgradeLevel;
        }
        lastPlayerMoney = hero.money;
		
        if (currentProfileId >= 0 && currentProfileId < profiles.Length) 
		{
			playerName = profiles[currentProfileId];
		}
		
        for (int i = 0; i < unlockedAirplanes.Length; i++) 
		{
            unlockedAirplanes[i] = currentUnlockedAirplanes[i];
        }
        
		// currentIsland must be non-null here; during a transition ConfigureAll sets it to null.
		lastIsland = currentIsland.island;
		_lastAirplaneUsed = lastAirplaneUsed;
		for (int i = 0; i < airplaneFuelLevels.Length; i++) 
		{
			airplaneFuelLevels[i] = hangar.airplanesInHangar[i].currentFuel;
		}
		lastFuelTankLevel = fuelTank.currentFuelLevel;
		// DateTime.ToString uses the current culture, so the stored date format varies by machine.
		lastSaveDate = DateTime.Now.ToString();
		
		if (hero.currentMissions.Count > 0) 
		{
			currentMissionInfo = (int) hero.currentMissions[0].package;
            currentMissionPackageTaken = hero.currentMissions[0].packageWasTaken;
		} 
		else 
		{
            currentMissionInfo = -1;
            currentMissionPackageTaken = false;
        }
    }

    public void SaveGameWithDataInfo(string dataInfo, int profileSlot, int saveSlot)
    {
        DataControl.SaveGame(profileSlot, saveSlot, dataInfo);
    }

	/// <summary>
	/// Field order must match the *Idx constants: nine upgrade levels, money, three unlock flags,
	/// island, airplane, three fuel levels, tank level, name, date, making 21 fields with no
	/// trailing '|'.
	/// </summary>
	public void SaveGame() 
	{
        string dataInfo = string.Empty;
        
		for (int i = 0; i < jabiruUpgradeLevels.Length; i++) {
            dataInfo += jabiruUpgradeLevels[i] + "|";
        }
        for (int i = 0; i < cessnaUpgradeLevels.Length; i++) {
            dataInfo += cessnaUpgradeLevels[i] + "|";
        }
        for (int i = 0; i < bonanzaUpgradeLevels.Length; i++) {
            dataInfo += bonanzaUpgradeLevels[i] + "|";
        }
        // Floats are written with the current culture. Where the decimal separator is a comma,
        // float.Parse in LoadGame must run under the same culture to read them back.
        dataInfo += lastPlayerMoney + "|";

        for (int i = 0; i < unlockedAirplanes.Length; i++) {
            dataInfo += unlockedAirplanes[i] + "|";
        }
        
		dataInfo += ((int)lastIsland).ToString() + "|";
		dataInfo += ((int)_lastAirplaneUsed).ToString() + "|";
		for (int i = 0; i < airplaneFuelLevels.Length; i++) {
			dataInfo += airplaneFuelLevels[i] + "|";
		}
		dataInfo += lastFuelTankLevel + "|";
		
		dataInfo += playerName + "|";
		dataInfo += lastSaveDate;
		
        DataControl.SaveGame(currentProfileId, currentSaveSlot, dataInfo);
        DataControl.SaveOptions();

		// Mission data lives in separate storage and is written only during gameplay, so saves
		// made from menus keep the previous mission entries.
		if (currentGameState == Game_States.Gameplay && tower != null) 
		{
			DataControl.SaveCurrentMission(currentMissionInfo, currentProfileId, currentSaveSlot);
            DataControl.SaveCurrentMissionPackage(currentProfileId, currentSaveSlot, currentMissionPackageTaken);
        }

		// Reloads the slot titles so menus show the save just written.
		savedGames = DataControl.LoadGames(currentProfileId);
	}

	public void SaveGameForTransition(AirplaneControl.AirplaneType airplane)
	{

		Debug.Log("Saving Game For Transition...");
        AirplaneControl currentPlayerAirplane = hangar.airplanesInHangar[(int)airplane - 1];
		
		TransitionSettings.Instance.TransitionAirplane = currentPlayerAirplane.airplaneType;
		
		TransitionSettings.Instance.TransitionAirplanePower = currentPlayerAirplane.airplaneMovement.motorforce;
		TransitionSettings.Instance.TransitionAirplaneVelocity = currentPlayerAirplane.GetComponent<Rigidbody>().velocity;
		TransitionSettings.Instance.TransitionAirplaneBonanzaWheelsOn = currentPlayerAirplane.wheelsOut;
		TransitionSettings.Instance.TransitionAirplaneEngineOn = currentPlayerAirplane.engineStarted;
		TransitionSettings.Instance.TransitionAirplaneCameraViewTPS = currentPlayerAirplane.onTPSView;
		TransitionSettings.Instance.TransitionAirplaneCamera = currentPlayerAirplane.currentCamera;
		
		TransitionSettings.Instance.TransitionAirplaneFuel = currentPlayerAirplane.currentFuel;
		
		TransitionSettings.Instance.TransitionAirplaneLastPositionInWorld = new Vector2(currentPlayerAirplane.transform.position.x, currentPlayerAirplane.transform.position.z);

		int[] jabiruUpgradeLevels = new int[MAX_UPGRADES];
		jabiruUpgradeLevels[UPGRADE_FUEL_TANK] = (int) hangar.airplanesInHangar[0].m_upgrades[UPGRADE_FUEL_TANK].upgradeLevel;
		jabiruUpgradeLevels[UPGRADE_ENGINE] = (int) hangar.airplanesInHangar[0].m_upgrades[UPGRADE_ENGINE].upgradeLevel;
		jabiruUpgradeLevels[UPGRADE_SPEED] = (int) hangar.airplanesInHangar[0].m_upgrades[UPGRADE_SPEED].upgradeLevel;
		TransitionSettings.Instance.TransitionAirplaneJabiruUpgradeLevels = jabiruUpgradeLevels;

		int[] cessnaUpgradeLevels = new int[MAX_UPGRADES];
		cessnaUpgradeLevels[UPGRADE_FUEL_TANK] = (int) hangar.airplanesInHangar[1].m_upgrades[UPGRADE_FUEL_TANK].upgradeLevel;
		cessnaUpgradeLevels[UPGRADE_ENGINE] = (int) hangar.airplanesInHangar[1].m_upgrades[UPGRADE_ENGINE].upgradeLevel;
		cessnaUpgradeLevels[UPGRADE_SPEED] = (int) hangar.airplanesInHangar[1].m_upgrades[UPGRADE_SPEED].upgradeLevel;
		TransitionSettings.Instance.TransitionAirplaneCessnaUpgradeLevels = cessnaUpgradeLevels;
		
		int[] bonanzaUpgradeLevels = new int[MAX_UPGRADES];
		bonanzaUpgradeLevels[UPGRADE_FUEL_TANK] = (int) hangar.airplanesInHangar[2].m_upgrades[UPGRADE_FUEL_TANK].upgradeLevel;
		bonanzaUpgradeLevels[UPGRADE_ENGINE] = (int) hangar.airplanesInHangar[2].m_upgrades[UPGRADE_ENGINE].upgradeLevel;
		bonanzaUpgradeLevels[UPGRADE_SPEED] = (int) hangar.airplanesInHangar[2].m_upgrades[UPGRADE_SPEED].upgradeLevel;
		TransitionSettings.Instance.TransitionAirplaneBonanzaUpgradeLevels = bonanzaUpgradeLevels;
		
		TransitionSettings.Instance.TransitionPlayerMission = hero.currentMissions.Count > 0 ? (int) hero.currentMissions[0].package : -1;
		TransitionSettings.Instance.TransitionPlayerMissionPackageTaken = hero.currentMissions.Count > 0 ? hero.currentMissions[0].packageWasTaken : false;
		TransitionSettings.Instance.TransitionPlayerMoney = hero.money;
		
		// Stores a reference, not a copy, so later unlocks in this scene also change the
		// transition data.
		TransitionSettings.Instance.TransitionAirplaneUnlockedAirplanes = currentUnlockedAirplanes;
		
		// Must be set last: CoStart in the next scene reads it to take the transition path instead
		// of spawning on an island.
		onWorldTransition = true;
	}
	
	public string[] GetDefaultMissionsIdsArray()
	{
		string[] result = new string[MAX_MISSIONS_ACCEPTED];
		for (int i = 0; i < result.Length; i++) 
		{
			result[i] = "0";
		}
		return result;
	}
	
	public string GetDefaultMissionsIds()
	{
		string result = string.Empty;
		for (int i = 0; i < MAX_MISSIONS_ACCEPTED; i++) 
		{
			result += "0" + (i == MAX_MISSIONS_ACCEPTED - 1 ? string.Empty : "|");
		}
		return result;
	}

    public void DeleteGame(int savedGameId)
    {
        savedGames[savedGameId] = DEFAULT_SAVEDGAME_TITLE;
        DataControl.SaveGame(currentProfileId, savedGameId, savedGames[savedGameId]);
		DataControl.SaveTutorialSettings(currentProfileId, false);
    }

    public void LoadGame()
    {
        saveGameData = DataControl.LoadGame(currentProfileId, currentSaveSlot);

		// An empty or placeholder slot is reset, which itself saves through ResetSaveGame, and
		// then parsed from default data.
		if (string.IsNullOrEmpty(saveGameData) || saveGameData == DEFAULT_SAVEDGAME_TITLE) 
		{
			Debug.Log("Error while loading game.");
			ResetSaveGame();
			saveGameData = GetDefaultSaveData();
		}
		
        for (int i = 0; i < jabiruUpgradeLevels.Length; i++)
        {
            jabiruUpgradeLevels[i] = int.Parse(saveGameData.Split('|')[i]);
        }
        for (int i = 0; i < cessnaUpgradeLevels.Length; i++)
        {
            cessnaUpgradeLevels[i] = int.Parse(saveGameData.Split('|')[cessnaUpgradeFuelLvlIdx + i]);
        }
        for (int i = 0; i < bonanzaUpgradeLevels.Length; i++)
        {
            bonanzaUpgradeLevels[i] = int.Parse(saveGameData.Split('|')[bonanzaUpgradeFuelLvlIdx + i]);
        }
        
        lastPlayerMoney = float.Parse(saveGameData.Split('|')[playerMoneyIdx]);

		for (int i = 0; i < unlockedAirplanes.Length; i++) {
			unlockedAirplanes [i] = int.Parse (saveGameData.Split ('|') [jabiruUnlockedIdx+i]);
		}
		
		lastIsland = (IslandManager.IslandRegistered) int.Parse(saveGameData.Split('|')[lastIslandIdx]);
		_lastAirplaneUsed = (AirplaneControl.AirplaneType)(int.Parse(saveGameData.Split('|')[lastAirplaneIdx]));
		for (int i = 0; i < airplaneFuelLevels.Length; i++) 
		{
			airplaneFuelLevels[i] = float.Parse(saveGameData.Split('|')[jabiruFuelLevelIdx + i]);
		}
		lastFuelTankLevel = float.Parse(saveGameData.Split('|')[fuelTankLevelIdx]);
		
		
		playerName = saveGameData.Split('|')[playerNameIdx];
		lastSaveDate = saveGameData.Split('|')[saveDateTimeIdx];
		
		currentWorld = GetCurrentWorld();
		
        currentMissionInfo = DataControl.LoadCurrentMission(currentProfileId, currentSaveSlot);
        currentMissionPackageTaken = DataControl.LoadCurrentMissionPackage(currentProfileId, currentSaveSlot);

        LoadOptions();
	}
	
	public void ResetSaveGame(){
        for (int i = 0; i < jabiruUpgradeLevels.Length; i++)
        {
            jabiruUpgradeLevels[i] = 0;
        }
        for (int i = 0; i < cessnaUpgradeLevels.Length; i++)
        {
            cessnaUpgradeLevels[i] = 0;
        }
        for (int i = 0; i < bonanzaUpgradeLevels.Length; i++)
        {
            bonanzaUpgradeLevels[i] = 0;
        }
        lastPlayerMoney = 0;

		for (int i = 0; i < unlockedAirplanes.Length; i++) 
		{
			if(i == 0)
			{
				unlockedAirplanes[i] = 1;
			}else{
				unlockedAirplanes[i] = 0;
			}
		}
		
		lastIsland = IslandManager.IslandRegistered.Island03;
		_lastAirplaneUsed = AirplaneControl.AirplaneType.Jabiru;

		for (int i = 0; i < airplaneFuelLevels.Length; i++) {
			airplaneFuelLevels[i] = 0;
		}
		lastFuelTankLevel = 1000f;
		
		playerName = string.IsNullOrEmpty(playerName) ? "Pilot_01" : playerName;
		
		// SaveGame runs before currentMissionInfo is cleared, so during gameplay it writes the old
		// mission, which is overwritten right after.
		SaveGame();
		
        currentMissionInfo = -1;
        DataControl.SaveCurrentMission(currentMissionInfo, currentProfileId, currentSaveSlot);
        DataControl.SaveCurrentMissionPackage(currentProfileId, currentSaveSlot, false);
		DataControl.SaveTutorialSettings(currentProfileId, false);
	}
	
    /// <summary>
    /// Resets the same static fields as ResetSaveGame but only builds the string and does not write
    /// it; it must produce the same field order as SaveGame.
    /// </summary>
    public string GetDefaultSaveData()
    {
        for (int i = 0; i < jabiruUpgradeLevels.Length; i++)
        {
            jabiruUpgradeLevels[i] = 0;
        }
        for (int i = 0; i < cessnaUpgradeLevels.Length; i++)
        {
            cessnaUpgradeLevels[i] = 0;
        }
        for (int i = 0; i < bonanzaUpgradeLevels.Length; i++)
        {
            bonanzaUpgradeLevels[i] = 0;
        }
        lastPlayerMoney = 0;

		for (int i = 0; i < unlockedAirplanes.Length; i++)
		{
			if(i == 0)
			{
				unlockedAirplanes[i] = 1;
			}else{
				unlockedAirplanes[i] = 0;
			}
		}
		
		lastIsland = IslandManager.IslandRegistered.Island03;
		_lastAirplaneUsed = AirplaneControl.AirplaneType.Jabiru;

		for  (int i = 0; i < airplaneFuelLevels.Length; i++) 
		{
			airplaneFuelLevels[i] = 0;
		}
		
		lastFuelTankLevel = 1000f;
		
		playerName = string.IsNullOrEmpty(playerName) ? "Pilot_01" : playerName;
		
		string dataInfo = string.Empty;
		
		for (int i = 0; i < jabiruUpgradeLevels.Length; i++) {
            dataInfo += jabiruUpgradeLevels[i] + "|";
        }
        for (int i = 0; i < cessnaUpgradeLevels.Length; i++) {
            dataInfo += cessnaUpgradeLevels[i] + "|";
        }
        for (int i = 0; i < bonanzaUpgradeLevels.Length; i++) {
            dataInfo += bonanzaUpgradeLevels[i] + "|";
        }
        dataInfo += lastPlayerMoney + "|";

        for (int i = 0; i < unlockedAirplanes.Length; i++) {
            dataInfo += unlockedAirplanes[i] + "|";
        }
        
		dataInfo += ((int)lastIsland).ToString() + "|";
		dataInfo += ((int)_lastAirplaneUsed).ToString() + "|";
		for (int i = 0; i < airplaneFuelLevels.Length; i++) {
			dataInfo += airplaneFuelLevels[i] + "|";
		}
		dataInfo += lastFuelTankLevel + "|";
		
		dataInfo += playerName + "|";
		// The date is left unchanged, so defaults carry whatever lastSaveDate already holds.
		dataInfo += lastSaveDate;
		currentMissionInfo = -1;

		return dataInfo;
    }
	
	#endregion
}
