using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Player.Builder;
using ID = LocalizedStringsList.ID;
using Isl = IslandManager.IslandRegistered;
using Size = IslandManager.IslandSize;
using Pkg = MainControl.Packages;
using Plane = AirplaneControl.AirplaneType;
using Scene = MainControl.SceneNamesList;

namespace Player
{
	/// <summary>
	/// The three island worlds, as their scene files would hold them. The data below is the scenes'
	/// inspector values; the README lists it.
	/// </summary>
	public static class WorldScenes
	{
		public class IslandData { public Isl island; public Size size; public float x, z; }
		public class MissionData { public Pkg package; public bool illegal; public Isl origin, place; public float reward; public Plane airplane; }

		/// <summary>
		/// Every island and interaction area is placed at this height, and the world boundary
		/// markers at EdgeHeight.
		/// </summary>
		public const float GroundHeight = 60f;
		public const float EdgeHeight = 300f;

		/// <summary>
		/// There is one row per world, indexed like Build's world argument. Each world's first
		/// island sits at the origin. World 0 alone has a Big island, so only it gets the
		/// three-spot hangar.
		/// </summary>
		public static readonly IslandData[][] Islands =
		{
			new[] { I(Isl.Island03, Size.Big, 0, 0), I(Isl.Island05, Size.Base, 3000, 2000), I(Isl.Island08, Size.Small, -4000, -3000), I(Isl.Island09, Size.Landmark, 5000, -5000) },
			new[] { I(Isl.Island04, Size.Base, 0, 0), I(Isl.Island07, Size.Small, -5000, 2000), I(Isl.Island10, Size.Small, 3000, -4000), I(Isl.Island11, Size.Landmark, -2000, -6000) },
			new[] { I(Isl.Island01, Size.Base, 0, 0), I(Isl.Island02, Size.Small, 4000, 3000), I(Isl.Island06, Size.Small, -4000, -2000), I(Isl.Island12, Size.Landmark, 2000, -5000) },
		};

		/// <summary>
		/// Each row lists the tower missions of one world. The Passenger row repeats in worlds 0
		/// and 1, and the Gearbox row in worlds 1 and 2, since each links islands of two worlds.
		/// Only these two ask for a specific airplane.
		/// </summary>
		public static readonly MissionData[][] Missions =
		{
			new[] { M(Pkg.Letters, false, Isl.Island05, Isl.Island08, 250), M(Pkg.Medicine, false, Isl.Island08, Isl.Island05, 300),
				M(Pkg.Souvenirs, false, Isl.Island09, Isl.Island08, 200), M(Pkg.Green_Pills, true, Isl.Island08, Isl.Island05, 650),
				M(Pkg.Passenger, false, Isl.Island05, Isl.Island04, 1500, Plane.Cessna) },
			new[] { M(Pkg.Coffee, false, Isl.Island04, Isl.Island07, 400), M(Pkg.Laptop, false, Isl.Island07, Isl.Island10, 450),
				M(Pkg.Wine, false, Isl.Island10, Isl.Island04, 350), M(Pkg.Black_Suitcase, true, Isl.Island07, Isl.Island04, 900),
				M(Pkg.Passenger, false, Isl.Island05, Isl.Island04, 1500, Plane.Cessna), M(Pkg.Gearbox, false, Isl.Island10, Isl.Island02, 2500, Plane.Bonanza) },
			new[] { M(Pkg.Piano, false, Isl.Island02, Isl.Island06, 700), M(Pkg.Tourists, false, Isl.Island06, Isl.Island02, 650),
				M(Pkg.Digital_Camera, false, Isl.Island02, Isl.Island12, 550), M(Pkg.Explosives, true, Isl.Island02, Isl.Island06, 1200),
				M(Pkg.Gearbox, false, Isl.Island10, Isl.Island02, 2500, Plane.Bonanza) },
		};

		/// <summary>Each world's edges from MainControl's world_N_min_max values: left, right, down, up.</summary>
		public static readonly float[][] Edges =
		{
			new[] { -7400f, 8767f, -8286f, 7907f },
			new[] { -9000f, 6000f, -9000f, 4500f },
			new[] { -8850f, 8850f, -8000f, 8000f },
		};

		/// <summary>Bonus values and prices of levels 0 to 3: fuel tank, engine, speed, per airplane.</summary>
		public static readonly float[][][] UpgradeBonus =
		{
			new[] { new[] { 100f, 130, 160, 200 }, new[] { 100f, 110, 120, 130 }, new[] { 180f, 200, 220, 240 } },
			new[] { new[] { 200f, 250, 300, 350 }, new[] { 150f, 165, 180, 200 }, new[] { 220f, 240, 260, 280 } },
			new[] { new[] { 300f, 360, 420, 500 }, new[] { 200f, 220, 240, 260 }, new[] { 260f, 280, 300, 320 } },
		};

		/// <summary>
		/// Indexed [airplane][upgrade][level] like UpgradeBonus, and level 0 always costs 0. For
		/// example, row 1, engine, level 2 costs 3500 for a bonus of 180.
		/// </summary>
		public static readonly float[][][] UpgradePrice =
		{
			new[] { new[] { 0f, 300, 600, 1000 }, new[] { 0f, 400, 800, 1200 }, new[] { 0f, 500, 900, 1400 } },
			new[] { new[] { 0f, 1500, 2500, 4000 }, new[] { 0f, 2000, 3500, 5000 }, new[] { 0f, 2500, 4000, 6000 } },
			new[] { new[] { 0f, 3000, 5000, 8000 }, new[] { 0f, 4000, 6000, 9000 }, new[] { 0f, 5000, 7000, 10000 } },
		};

		static IslandData I(Isl island, Size size, float x, float z) { return new IslandData { island = island, size = size, x = x, z = z }; }
		static MissionData M(Pkg p, bool illegal, Isl origin, Isl place, float reward, Plane plane = Plane.None)
		{
			return new MissionData { package = p, illegal = illegal, origin = origin, place = place, reward = reward, airplane = plane };
		}

		public static void Build(int world)
		{
			MainControl main = Add<MainControl>("MainControl");
			// The in-game HUD lives on the MainControl object.
			InGame_HUD hud = main.gameObject.AddComponent<InGame_HUD>();
			main.ingameHud = hud;
			hud.mainControl = main;
			main.soundManager = Add<SoundManager>("SoundManager");
			main.audioSource_Ambient = Audio(main.soundManager.gameObject);
			main.sfx_ambientFlight_1st = new AudioClip("ambientFlight1st", 10f);
			main.sfx_ambientFlight_3rd = new AudioClip("ambientFlight3rd", 10f);
			main.sfx_ambientGround = new AudioClip("ambientGround", 10f);
			main.sfx_button = clickSound;
			main.sfx_enteringPlane = new AudioClip("enteringPlane", 1f);
			main.sfx_hangarUnlock = new AudioClip("hangarUnlock", 1f);
			main.sfx_steps = new AudioClip("steps", 1.5f);
			main.sfx_busted = new AudioClip("busted", 1f);
			main.sfx_getOrder = new AudioClip("getOrder", 0.5f);
			main.sfx_deliverOrder = new AudioClip("deliverOrder", 0.5f);
			main.sfx_explosion = new AudioClip("explosion", 2f);
			main.EXPLOSION_PARTICLE_1 = Obj("Explosion");
			main.fade = Fade();

			MinimapInitializer minimap = Add<MinimapInitializer>("Minimap");
			main.miniMap = minimap.gameObject.AddComponent<KGFMapSystem>();

			// Every world gets the same four transitions, each over an area from 0 to 4000.
			main.transitions = new[]
			{
				Transition(TransitionInfo.TransitionType.World01_x_World02), Transition(TransitionInfo.TransitionType.World02_x_World01),
				Transition(TransitionInfo.TransitionType.World02_x_World03), Transition(TransitionInfo.TransitionType.World03_x_World02)
			};
			main.worldTraveller = Traveller(world);

			Character_Base hero = Hero(main, hud);
			main.hero = hero;

			main.tower = Add<InteractTower>("Tower");
			main.tower.mainControl = main;
			main.tower.inGameHud = hud;
			// One mission object per row, under the tower and named after its package. Package
			// names don't repeat within a world.
			foreach (MissionData m in Missions[world])
			{
				InteractMission mission = Add<InteractMission>("Mission_" + m.package, main.tower.transform);
				mission.mainControl = main;
				mission.package = m.package;
				mission.origin = m.origin;
				mission.place = m.place;
				mission.missionReward = m.reward;
				mission.missionType = m.illegal ? InteractMission.MissionType.Illegal : InteractMission.MissionType.Legal;
				mission.specificAirplane = m.airplane;
				// Every mission starts available.
				mission.missionAvailable = true;
				main.tower.allMissions.Add(mission);
			}
			main.fuelTank = Add<InteractFuelTank>("FuelTank");
			main.fuelTank.inGameHud = hud;
			main.hangar = Add<InteractHangar>("Hangar");
			main.hangar.inGameHud = hud;
			main.hangar.mainControl = main;

			UpgradeManager upgrades = Add<UpgradeManager>("UpgradeManager");
			// Types are cast from a + 1, so slot 0 holds type value 1. Airplane reads its table
			// row as type - 1.
			for (int a = 0; a < MainControl.MAX_AIRPLANES; a++)
				main.hangar.airplanesInHangar[a] = Airplane((Plane)(a + 1), main, upgrades);

			// Island order follows the world's row in Islands.
			main.islandList = Islands[world].Select(d => Island(d, main)).ToArray();
			Hud(main, hud);
			main.tutorialController = Tutorial(main, hud);
		}

		static TransitionInfo Transition(TransitionInfo.TransitionType type)
		{
			return new TransitionInfo { transitionType = type, transitionArea_Min = 0f, transitionArea_Max = 4000f };
		}

		static WorldTraveller Traveller(int world)
		{
			WorldTraveller t = Add<WorldTraveller>("WorldTraveller");
			float[] e = Edges[world];
			// With Unity's yaw, 90 faces +x, 270 faces -x, 0 faces +z and 180 faces -z, so each
			// marker faces into the world from its edge.
			t.worldBoundaryLeft = At("WorldBoundaryLeft", t.transform, e[0], EdgeHeight, 0, 90).transform;
			t.worldBoundaryRight = At("WorldBoundaryRight", t.transform, e[1], EdgeHeight, 0, 270).transform;
			t.worldBoundaryDown = At("WorldBoundaryDown", t.transform, 0, EdgeHeight, e[2], 0).transform;
			t.worldBoundaryUp = At("WorldBoundaryUp", t.transform, 0, EdgeHeight, e[3], 180).transform;
			t.distanceToChangeWorld = 500f;
			// Worlds link as 0 up to 1, 1 down to 0, 1 left to 2 and 2 right to 1, so each exit
			// has its way back.
			if (world == 0) { t.exitUp = true; t.nextWorldUp = Scene.WorldScene02; }
			if (world == 1)
			{
				t.exitDown = true; t.nextWorldDown = Scene.WorldScene01;
				t.exitLeft = true; t.nextWorldLeft = Scene.WorldScene03;
			}
			if (world == 2) { t.exitRight = true; t.nextWorldRight = Scene.WorldScene02; }
			return t;
		}

		static Character_Base Hero(MainControl main, InGame_HUD hud)
		{
			GameObject go = Obj("Hero");
			go.layer = LayerMask.NameToLayer("Hero");
			go.AddComponent<Collider>();
			go.AddComponent<CharacterMotor>();
			Character_Base hero = go.AddComponent<Character_Base>();
			hero.mainControl = main;
			hero.audioSource_Steps = Audio(go);
			// The camera is the hero's child, and the HUD's playerCamera is its mouse look.
			GameObject cam = Obj("HeroCamera", go.transform);
			hero.m_camera = cam.AddComponent<Camera>();
			hero.m_mouseLook = cam.AddComponent<NewMouseLook>();
			hud.playerCamera = hero.m_mouseLook;
			return hero;
		}

		static AirplaneControl Airplane(Plane type, MainControl main, UpgradeManager upgrades)
		{
			GameObject go = Obj(type.ToString());
			go.AddComponent<Collider>();
			Rigidbody body = go.AddComponent<Rigidbody>();
			body.mass = 50f;
			AirplaneControl a = go.AddComponent<AirplaneControl>();
			// Control is not added here. The wheel and surface lines below need it on the object
			// once AirplaneControl is added.
			Control c = go.GetComponent<Control>();
			a.mainControl = main;
			a.airplaneType = type;
			a.airplane = go.transform;
			a.fuelConsumption = 0.05f;
			a.groundPivot = Obj(type + "_GroundPivot", go.transform).transform;
			a.fpsCollider = Obj(type + "_FpsCollider", go.transform);
			a.minimapIcon = Add<KGFMapIcon>(type + "_MinimapIcon", go.transform);
			a.engineaudiosource = Audio(go);
			a.engineaudiosourcestarting = Audio(go);
			// The cockpit camera is a child and moves with the plane. The outside camera has no
			// parent and follows through SmoothFollowCS.
			GameObject fps = Obj(type + "_CockpitCamera", go.transform);
			a.firstPersonCam = fps.AddComponent<Camera>();
			a.firstPersonCamlis = fps.AddComponent<AudioListener>();
			a.filterinterior = fps.AddComponent<AudioLowPassFilter>();
			a.camFPS = fps.AddComponent<NewMouseLook>();
			a.camFPS.center = true;
			GameObject tps = Obj(type + "_OutsideCamera");
			a.thirdPersonCam = tps.AddComponent<Camera>();
			a.thirdPersonCamlis = tps.AddComponent<AudioListener>();
			a.camTPS = tps.AddComponent<SmoothFollowCS>();
			a.camTPS.target = go.transform;
			a.hoodCam = Add<Camera>(type + "_HoodCamera", go.transform);
			// Only the Bonanza gets a wheel animator and a wheel-weight object, which starts
			// hidden.
			if (type == Plane.Bonanza)
			{
				a.wheelAnimator = go.AddComponent<Animator>();
				a.wheelWeightCompensation = Obj(type + "_WheelWeight", go.transform, false);
			}
			c.frontWheel = Wheel(type + "_FrontWheel", go.transform);
			c.backWheelLeft = Wheel(type + "_BackWheelLeft", go.transform);
			c.backWheelRight = Wheel(type + "_BackWheelRight", go.transform);
			c.tailr = Obj(type + "_Elevator", go.transform);
			// The elevator's hinge is added to the object, while the ailerons are kept as their
			// HingeJoint components.
			c.tailr.AddComponent<HingeJoint>();
			c.lemeob = Obj(type + "_Rudder", go.transform);
			c.ailer = Add<HingeJoint>(type + "_AileronRight", go.transform);
			c.ailel = Add<HingeJoint>(type + "_AileronLeft", go.transform);
			c.propeler = Obj(type + "_Propeller", go.transform);
			c.bussola = Obj(type + "_Compass", go.transform);
			// Only the right aileron moves with input, from mouse X. The elevator takes mouse Y
			// and the rudder the keyboard.
			Surface(a, c.ailer.transform, AirplaneExteriorMovements.PartType.Aileron, AirplaneExteriorMovements.InputType.InputMouseX);
			Surface(a, c.tailr.transform, AirplaneExteriorMovements.PartType.Elevator, AirplaneExteriorMovements.InputType.InputMouseY);
			Surface(a, c.lemeob.transform, AirplaneExteriorMovements.PartType.Rudder, AirplaneExteriorMovements.InputType.InputKeyboard);
			go.AddComponent<AirplaneHealth>().m_airplane = a;

			// Row of the upgrade tables: type value 1 reads row 0.
			int t = (int)type - 1;
			AirplaneUpgrades[] list = new AirplaneUpgrades[MainControl.MAX_UPGRADES];
			for (int u = 0; u < MainControl.MAX_UPGRADES; u++)
			{
				// Upgrade types count from 1 while u counts from 0. u picks the fuel tank, engine
				// or speed row of the tables. Each upgrade holds all four levels' bonuses and
				// prices.
				AirplaneUpgrades up = Add<AirplaneUpgrades>(type + "_Upgrade_" + (AirplaneUpgrades.UpgradeType)(u + 1), upgrades.transform);
				up.airplaneType = type;
				up.upgradeType = (AirplaneUpgrades.UpgradeType)(u + 1);
				up.bonusValue = UpgradeBonus[t][u];
				up.upgradePrice = UpgradePrice[t][u];
				list[u] = up;
			}
			// The same array goes to the airplane and to the manager's field for its type.
			a.m_upgrades = list;
			if (type == Plane.Jabiru) upgrades.upgradesJabiru = list;
			if (type == Plane.Cessna) upgrades.upgradesCessna = list;
			if (type == Plane.Bonanza) upgrades.upgradesBonanza = list;
			return a;
		}

		static WheelCollider Wheel(string name, Transform parent)
		{
			WheelCollider wheel = Add<WheelCollider>(name, parent);
			// Wheels start on the ground, and "ground O off" lifts them.
			wheel.isGrounded = true;
			return wheel;
		}

		static void Surface(AirplaneControl a, Transform part, AirplaneExteriorMovements.PartType type, AirplaneExteriorMovements.InputType input)
		{
			AirplaneExteriorMovements m = part.gameObject.AddComponent<AirplaneExteriorMovements>();
			m.m_airplane = a;
			m.partType = type;
			m.inputType = input;
			m.movement = 0;
			// Every surface starts at rest with sensibility 20.
			m.sensibility = 20;
		}

		static InteractionManager Area(string name, Transform parent, InteractionManager.InteractType type, MainControl.PlaceRegister place, float dx, float dz)
		{
			// Offsets are taken from the parent's world position, at GroundHeight. A tower 50
			// along x from an island at 3000, 2000 stands at 3050, 60, 2000.
			GameObject go = At(name, parent, parent.position.x + dx, GroundHeight, parent.position.z + dz);
			InteractionManager area = go.AddComponent<InteractionManager>();
			area.m_collider = go.AddComponent<Collider>();
			area.m_collider.isTrigger = true;
			area.interactType = type;
			area.interactionAreaPlace = place;
			return area;
		}

		static IslandManager Island(IslandData d, MainControl main)
		{
			string n = d.island.ToString();
			GameObject go = At(n, null, d.x, GroundHeight, d.z);
			IslandManager island = go.AddComponent<IslandManager>();
			island.mainControl = main;
			island.island = d.island;
			island.islandSize = d.size;
			island.fpsColliders = Obj(n + "_FpsColliders", go.transform);
			// The spawn point is the island's own position.
			island.playerSpawnPivot = At(n + "_PlayerSpawn", go.transform, d.x, GroundHeight, d.z).transform;
			for (int i = 0; i < MainControl.MAX_AIRPLANES; i++)
				island.hangarModelPivots[i] = At(n + "_HangarPivot0" + (i + 1), go.transform, d.x + 40 * i, GroundHeight, d.z + 100).transform;

			GameObject identifier = Obj(n + "_Area", go.transform);
			identifier.AddComponent<Collider>().isTrigger = true;
			identifier.AddComponent<IslandIdentifier>().island = island;
			GameObject runway = Obj(n + "_Runway", go.transform);
			runway.AddComponent<Collider>().isTrigger = true;
			runway.AddComponent<LiftOffPermissions>();

			island.missionTower = Area(n + "_Tower", go.transform, InteractionManager.InteractType.Tower, MainControl.PlaceRegister.MissionTower, 50, 0);
			// Landmark islands get no fuel tank and leave fuelTank unset.
			if (d.size != Size.Landmark)
				island.fuelTank = Area(n + "_FuelTank", go.transform, InteractionManager.InteractType.Fuel, MainControl.PlaceRegister.FuelTank, -50, 0);
			// Big islands get three hangar spots, gates for spots 2 and 3, and a hangar trigger.
			// The others get one mini hangar on spot 1 and an empty gate array.
			if (d.size == Size.Big)
			{
				island.island_Hangar_1 = Area(n + "_Hangar01", go.transform, InteractionManager.InteractType.Hangar, MainControl.PlaceRegister.Hangar_Airplane_Spot_1, 0, 80);
				island.island_Hangar_2 = Area(n + "_Hangar02", go.transform, InteractionManager.InteractType.Hangar, MainControl.PlaceRegister.Hangar_Airplane_Spot_2, 40, 80);
				island.island_Hangar_3 = Area(n + "_Hangar03", go.transform, InteractionManager.InteractType.Hangar, MainControl.PlaceRegister.Hangar_Airplane_Spot_3, 80, 80);
				island.hangarGates = new[] { Obj(n + "_Gate02", go.transform), Obj(n + "_Gate03", go.transform) };
				GameObject hangarArea = Obj(n + "_HangarArea", go.transform);
				hangarArea.AddComponent<Collider>().isTrigger = true;
				hangarArea.AddComponent<HangarTrigger>();
			}
			else
			{
				island.miniHangar = Area(n + "_MiniHangar", go.transform, InteractionManager.InteractType.Hangar, MainControl.PlaceRegister.Hangar_Airplane_Spot_1, 0, 80);
				island.hangarGates = new GameObject[0];
			}
			return island;
		}

		static TutorialController Tutorial(MainControl main, InGame_HUD hud)
		{
			TutorialController t = Add<TutorialController>("TutorialController");
			t.mainControl = main;
			// The tutorial window and its skip button both start hidden. The skip button sits at
			// the root, outside the window.
			t.tutorialScreen = Panel("TutorialScreen", null, false);
			t.tutorialMessage = Text("tutorialMessage", t.tutorialScreen.transform);
			Button("Btn_TutorialClose", t.tutorialScreen.transform, t, "CloseTutorialMessage", ID.ID_BTN_OK);
			hud.avatarPortrait_MissionTutorial = Add<tk2dSprite>("avatarPortrait_MissionTutorial", t.tutorialScreen.transform);
			t.tutorialSkipBTN = Button("Btn_SkipTutorial", null, t, "SkipTutorial", ID.ID_SKIP_TUTORIAL).gameObject;
			t.tutorialSkipBTN.SetActive(false);
			return t;
		}

		static void Hud(MainControl main, InGame_HUD hud)
		{
			Transform root = Obj("InGameUI").transform;
			hud.playerHudWindow = Panel("PlayerHud", root);
			// Of the windows built here, only the player HUD starts shown.
			hud.PANEL_IN_AIRPLANE_HUD = Panel("AirplaneHud", root, false);
			hud.missionInfo_CashInfo = Add<MessageHelper>("CashInfo", root);
			hud.missionInfo_CashInfo.m_text = Text("CashInfoText", hud.missionInfo_CashInfo.transform);
			hud.missionInfo_CashInfo.positiveColor = new Color(0, 1, 0);
			hud.missionInfo_CashInfo.negativeColor = new Color(1, 0, 0);
			hud.missionInfo_CashInfo.normalColor = Color.white;
			hud.missionColor_Legal = new Color(0, 0.6f, 1);
			hud.missionColor_Illegal = Color.red;
			hud.fuelTank_defaultColor = Color.white;
			hud.fuelTank_negativeColor = Color.red;
			hud.hangarDefaultColor = Color.white;
			hud.hangarNegativeColor = Color.red;

			// Pause menu.
			hud.pauseMenuWindow = Panel("PauseMenu", root, false);
			Label("Label_GamePaused", hud.pauseMenuWindow.transform, ID.ID_INGAME_PAUSE_GAMEPAUSED);
			GameObject pDefault = Panel("PauseDefault", hud.pauseMenuWindow.transform);
			GameObject pQuit = Panel("PauseQuit", hud.pauseMenuWindow.transform);
			GameObject pOptions = Panel("PauseOptions", hud.pauseMenuWindow.transform);
			GameObject pHelp = Panel("PauseHelp", hud.pauseMenuWindow.transform);
			GameObject pLog = Panel("PauseMissionLog", hud.pauseMenuWindow.transform);
			// These sub-panels are active themselves, so they show as soon as the hidden pause
			// window does.
			hud.pause_Menu_panels = new[] { pDefault, pQuit, pOptions, pHelp, pLog };
			Button("Btn_Resume", pDefault.transform, hud, "ResumeGame", ID.ID_RESUME);
			hud.pauseMenu_Blocker_Options = Blocker("Btn_PauseOptions", Button("Btn_PauseOptions", pDefault.transform, hud, "CallOptions", ID.ID_START_OPTIONS));
			Button("Btn_PauseHelp", pDefault.transform, hud, "CallHelp", ID.ID_START_HELP);
			hud.pauseMenu_Blocker_MissionLog = Blocker("Btn_MissionLog", Button("Btn_MissionLog", pDefault.transform, hud, "CallMissionLog", ID.ID_START_MISSION_LOG));
			Button("Btn_PauseSave", pDefault.transform, hud, "CallSaveGame", ID.ID_START_PROFILEBTN_SAVE);
			hud.pauseMenu_Blocker_QuitToMenu = Blocker("Btn_QuitToMenu", Button("Btn_QuitToMenu", pDefault.transform, hud, "QuitToMenu", ID.ID_INGAME_PAUSE_QUITTOMENU));
			Label("Label_QuitConfirmation", pQuit.transform, ID.ID_INGAME_PAUSE_QUIT_CONFIRMATION);
			Button("Btn_QuitYes", pQuit.transform, hud, "ConfirmQuit", ID.ID_BTN_YES);
			Button("Btn_QuitNo", pQuit.transform, hud, "CallDefaultContent", ID.ID_BTN_NO);
			// The pause options carry only buttons and sliders. Fill puts any txtResolution and
			// txtQuality fields here.
			Button("Btn_ResolutionDown", pOptions.transform, hud, "ResolutionDecrease");
			Button("Btn_ResolutionUp", pOptions.transform, hud, "ResolutionIncrease");
			Button("Btn_QualityDown", pOptions.transform, hud, "QualityDecrease");
			Button("Btn_QualityUp", pOptions.transform, hud, "QualityIncrease");
			hud.musicVolumeScroll = Slider("Slider_Music", pOptions.transform, hud, "SetMusicVolume");
			hud.sfxVolumeScroll = Slider("Slider_SFX", pOptions.transform, hud, "SetSFXVolume");
			hud.mouseSensitivityScroll = Slider("Slider_Mouse", pOptions.transform, hud, "SetMouseSensitivity");
			Button("Btn_OptionsBack", pOptions.transform, hud, "CallDefaultContent", ID.ID_BTN_CLOSE);
			// The world's own help pages, built the same way as the start menu's.
			hud.helpPages = MenuScenes.HelpPages(pHelp.transform);
			Button("Btn_HelpUp", pHelp.transform, hud, "HelpPageUp");
			Button("Btn_HelpDown", pHelp.transform, hud, "HelpPageDown");
			Button("Btn_HelpBack", pHelp.transform, hud, "CallDefaultContent", ID.ID_BTN_CLOSE);
			hud.noMissionPanel = Panel("NoMissionPanel", pLog.transform);
			Label("Label_NoMissions", hud.noMissionPanel.transform, ID.ID_YOU_DONT_HAVE_MISSIONS);
			hud.missionLogPanel = Panel("MissionLogPanel", pLog.transform);
			Button("Btn_MissionLogBack", pLog.transform, hud, "CallDefaultContent", ID.ID_BTN_CLOSE);

			// Popups.
			hud.popUpScreen = Panel("PopUp", root, false);
			hud.popUpTitle = Text("popUpTitle", hud.popUpScreen.transform);
			hud.popUpMessage = Text("popUpMessage", hud.popUpScreen.transform);
			Transform popUp = hud.popUpScreen.transform;
			hud.popUpButtonGroups = new[]
			{
				PopUpGroup("Group_Ok", popUp, hud, "OK", ID.ID_BTN_OK),
				PopUpGroup("Group_Ok_Cancel", popUp, hud, "OK", ID.ID_BTN_OK, "Cancel", ID.ID_BTN_CANCEL),
				PopUpGroup("Group_Yes_No", popUp, hud, "Yes", ID.ID_BTN_YES, "No", ID.ID_BTN_NO),
				PopUpGroup("Group_Restart_Quit", popUp, hud, "Restart", ID.ID_100, "Quit", ID.ID_BTN_QUIT)
			};

			// Mission map and mission windows.
			hud.missionFullMap = Panel("MissionMap", root, false);
			hud.missionMap_CloseBTN = Button("Btn_MissionMapClose", hud.missionFullMap.transform, hud, "CloseMissionMap", ID.ID_BTN_CLOSE).gameObject;
			// There is one icon per island value from 0 to MAX_ISLANDS - 1, including islands of
			// other worlds.
			for (int i = 0; i < MainControl.MAX_ISLANDS; i++)
				hud.islandIcons[i] = MapIcon((Isl)i, hud.missionFullMap.transform, main, hud);
			hud.missionMenuScreen = Panel("MissionMenu", root, false);
			Transform menu = hud.missionMenuScreen.transform;
			hud.missionConfirmationPanel = Panel("MissionInfo", menu, false);
			hud.missionInfo_BtnAccept_Blocker = Blocker("Btn_Accept", Button("Btn_Accept", hud.missionConfirmationPanel.transform, hud, "AcceptMission", ID.ID_BTN_ACCEPT));
			hud.missionInfo_BtnClose_Blocker = Blocker("Btn_MissionInfoClose", Button("Btn_MissionInfoClose", hud.missionConfirmationPanel.transform, hud, "CloseMission", ID.ID_BTN_CLOSE));
			hud.missionCompletePanel = Panel("MissionComplete", menu, false);
			Label("Label_MissionCompleted", hud.missionCompletePanel.transform, ID.ID_Mission_MissionCompleted);
			Button("Btn_MissionCompleteOk", hud.missionCompletePanel.transform, hud, "CloseMissionCompleteMessage", ID.ID_BTN_OK);
			hud.missionGetPackagePanel = Panel("MissionGetPackage", menu, false);
			Button("Btn_PackageOk", hud.missionGetPackagePanel.transform, hud, "CloseMissionCompleteAndPackage", ID.ID_BTN_OK);
			hud.missionIllegalMenuCaught = Panel("MissionCaught", menu, false);
			Label("Label_Caught", hud.missionIllegalMenuCaught.transform, ID.ID_BUSTED_CONTENT);
			Button("Btn_CaughtOk", hud.missionIllegalMenuCaught.transform, hud, "CloseIllegalMessageCaught", ID.ID_BTN_OK);
			hud.missionIllegalMenuNotPaid = Panel("MissionNotPaid", menu, false);
			Label("Label_NotPaid", hud.missionIllegalMenuNotPaid.transform, ID.ID_NOT_PAID_CONTENT);
			Button("Btn_NotPaidOk", hud.missionIllegalMenuNotPaid.transform, hud, "CloseIllegalMessageNotPaid", ID.ID_BTN_OK);
			// The portraits' parent starts hidden. Portrait i shows sprite i and is named with two
			// digits, from "Portrait00" on.
			Transform portraits = Obj("Portraits", root, false).transform;
			for (int i = 0; i < hud.avatarPortraits.Length; i++)
			{
				hud.avatarPortraits[i] = Add<tk2dSprite>("Portrait" + i.ToString("00"), portraits);
				hud.avatarPortraits[i].spriteId = i;
			}

			// Fuel tank window.
			hud.fuelTankWindow = Panel("FuelTankWindow", root, false);
			Label("Label_FuelTank", hud.fuelTankWindow.transform, ID.ID_FUELTANK_TITLE);
			for (int i = 0; i < MainControl.MAX_AIRPLANES; i++)
			{
				Plane type = (Plane)(i + 1);
				// Built by hand rather than with Button: the click goes to this airplane's own
				// selector, and no click sound is set. The HUD keeps the lock blocker, not the
				// button.
				GameObject go = Obj("Btn_Fuel" + type, hud.fuelTankWindow.transform);
				AirplaneFuelRefillButton select = go.AddComponent<AirplaneFuelRefillButton>();
				select.inGameHud = hud;
				select.m_type = type;
				ButtonHelper b = go.AddComponent<ButtonHelper>();
				b.m_sprite = go.AddComponent<tk2dSprite>();
				b.methodInvoker = select;
				b.methodToInvoke = "SelectThisAirplane";
				hud.fuelTank_AirplaneButtons[i] = Blocker("Btn_Fuel" + type + "_Lock", b);
			}
			hud.fuelTank_RefillBtnBlocker = Blocker("Btn_Refill", Button("Btn_Refill", hud.fuelTankWindow.transform, hud, "RefillAirplane", ID.ID_FUELTANK_REFILLBTN));
			Button("Btn_FuelTankClose", hud.fuelTankWindow.transform, hud, "CloseFuelTankMenu", ID.ID_BTN_CLOSE);

			// Hangar window.
			hud.hangarWindow = Panel("HangarWindow", root, false);
			Label("Label_Hangar", hud.hangarWindow.transform, ID.ID_HANGAR_TITLE);
			Button("Btn_HangarClose", hud.hangarWindow.transform, hud, "CloseHangarMenu", ID.ID_BTN_CLOSE);
			hud.hangarContentCurrentAirplane = Panel("HangarAirplane", hud.hangarWindow.transform);
			Button("Btn_Fly", hud.hangarContentCurrentAirplane.transform, hud, "FlyWithThisAirplane", ID.ID_HANGAR_BTNFLY);
			Button("Btn_Upgrade", hud.hangarContentCurrentAirplane.transform, hud, "CallUpgradeWindow", ID.ID_HANGAR_BTNUPGRADE);
			hud.hangarNewAirplaneBTN = Button("Btn_NewAirplane", hud.hangarContentCurrentAirplane.transform, hud, "CallAirplanePurchaseWindow", ID.ID_HANGAR_BTNNEWAIRPLANE).gameObject;
			hud.hangarContentUpgrades = Panel("HangarUpgrades", hud.hangarWindow.transform);
			// Indexed by MainControl's upgrade constants. Each entry is the blocker, not the
			// button.
			hud.hangarUpgradeButtons[MainControl.UPGRADE_FUEL_TANK] = Blocker("Btn_UpgradeFuel", Button("Btn_UpgradeFuel", hud.hangarContentUpgrades.transform, hud, "UpgradeAttributeFuel", ID.ID_HANGAR_BTNUPGRADE));
			hud.hangarUpgradeButtons[MainControl.UPGRADE_ENGINE] = Blocker("Btn_UpgradeEngine", Button("Btn_UpgradeEngine", hud.hangarContentUpgrades.transform, hud, "UpgradeAttributeEngine", ID.ID_HANGAR_BTNUPGRADE));
			hud.hangarUpgradeButtons[MainControl.UPGRADE_SPEED] = Blocker("Btn_UpgradeSpeed", Button("Btn_UpgradeSpeed", hud.hangarContentUpgrades.transform, hud, "UpgradeAttributeSpeed", ID.ID_HANGAR_BTNUPGRADE));
			Button("Btn_UpgradesFly", hud.hangarContentUpgrades.transform, hud, "FlyWithThisAirplane", ID.ID_HANGAR_BTNFLY);
			hud.hangerNewAirplaneWindow = Panel("HangarNewAirplane", hud.hangarWindow.transform);
			hud.hangarNewAirplaneBuyBTNBlocker = Blocker("Btn_BuyAirplane", Button("Btn_BuyAirplane", hud.hangerNewAirplaneWindow.transform, hud, "BuyThisAirplane", ID.ID_HANGAR_BUYNOW));

			// Save menu.
			hud.saveMenuWindow = Panel("SaveMenu", root, false);
			Label("Label_SelectSlot", hud.saveMenuWindow.transform, ID.ID_SAVEGAME_SELECTSLOT);
			for (int i = 0; i < MainControl.MAX_SAVEGAMES; i++)
				hud.saveSlotBtns[i] = SaveSlot(i, hud.saveMenuWindow.transform, main);
			Button("Btn_SaveGame", hud.saveMenuWindow.transform, hud, "DoSaveGame", ID.ID_START_PROFILEBTN_SAVE);
			Button("Btn_SaveMenuClose", hud.saveMenuWindow.transform, hud, "CloseSaveGameMenu", ID.ID_BTN_CLOSE);

			// This runs last, so it only creates objects for HUD fields still empty. The first
			// matching prefix wins, so longer ones such as "missionInfo_Locations_PackageTaken" or
			// "hangarUpgrade" come before "missionInfo_" and "hangar". Unmatched fields go under
			// root.
			Fill(hud, root,
				("txt_InAirplane_", hud.PANEL_IN_AIRPLANE_HUD.transform), ("stallLight", hud.PANEL_IN_AIRPLANE_HUD.transform),
				("wheelsLight", hud.PANEL_IN_AIRPLANE_HUD.transform), ("hud", hud.PANEL_IN_AIRPLANE_HUD.transform),
				("airplaneHud_", hud.PANEL_IN_AIRPLANE_HUD.transform), ("fullMapPlaneIcon_Rot", hud.missionFullMap.transform),
				("youAreHereIcon", hud.missionFullMap.transform), ("txtResolution", pOptions.transform), ("txtQuality", pOptions.transform),
				("txt_currentAndMaxHelpPage", pHelp.transform), ("missionLog_", hud.missionLogPanel.transform),
				("missionInfo_Locations_PackageTaken", hud.missionGetPackagePanel.transform), ("missionInfo_PlayerName_PackageTaken", hud.missionGetPackagePanel.transform),
				("missionInfo_", hud.missionConfirmationPanel.transform), ("avatarPortrait_MissionInfo", hud.missionConfirmationPanel.transform),
				("avatarPortrait_MissionComplete", hud.missionCompletePanel.transform), ("avatarPortrait_MissionPackage", hud.missionGetPackagePanel.transform),
				("fuelTank_", hud.fuelTankWindow.transform), ("hangarUpgrade", hud.hangarContentUpgrades.transform),
				("hangarNewAirplane", hud.hangerNewAirplaneWindow.transform), ("hangarCurrentAirplane", hud.hangarContentCurrentAirplane.transform),
				("hangar", hud.hangarWindow.transform), ("playerHud_", hud.playerHudWindow.transform));
		}

		static MapIconButton MapIcon(Isl island, Transform parent, MainControl main, InGame_HUD hud)
		{
			string n = "MapIcon_" + island;
			GameObject go = Obj(n, parent);
			MapIconButton icon = go.AddComponent<MapIconButton>();
			icon.m_island = island;
			icon.mainControl = main;
			icon.ingameHud = hud;
			icon.m_mapIcon = go.AddComponent<KGFMapIcon>();
			ButtonHelper b = go.AddComponent<ButtonHelper>();
			b.m_sprite = go.AddComponent<tk2dSprite>();
			b.methodInvoker = icon;
			b.methodToInvoke = "OpenMissionInfo";
			// The island name is set as plain text, not through a localized label.
			Text(n + "_Name", go.transform, IslandManager.GetIslandName(island));
			icon.islandMarker_Circle = Obj(n + "_Circle", go.transform);
			// Session.PrintScreen prints this sprite's colour.
			icon.islandMarker_MissionAvailable = Add<tk2dSprite>(n + "_MissionAvailable", go.transform);
			icon.islandMarker_DeliveryHere = Label(n + "_DeliveryHere", go.transform, ID.ID_Map_Delivery);
			icon.islandMarker_PickPackageHere = Label(n + "_PickUpHere", go.transform, ID.ID_116);
			icon.islandMarker_YouAreHere = Label(n + "_YouAreHere", go.transform, ID.ID_Map_YouAreHere);
			icon.islandMarker_TowerIcon = Obj(n + "_TowerIcon", go.transform);
			return icon;
		}

		static SaveSlotButtons SaveSlot(int i, Transform parent, MainControl main)
		{
			string n = "SaveSlot0" + (i + 1);
			GameObject go = Obj(n, parent);
			SaveSlotButtons s = go.AddComponent<SaveSlotButtons>();
			s.m_slot = i;
			s.mainControl = main;
			s.buttonBG_Sprite = go.AddComponent<tk2dSprite>();
			// Built by hand: the button reuses the slot's background sprite and has no click
			// sound.
			s.m_button = go.AddComponent<ButtonHelper>();
			s.m_button.m_sprite = s.buttonBG_Sprite;
			s.m_button.methodInvoker = s;
			s.m_button.methodToInvoke = "SelectSlot";
			s.txt_SavedGameSlot = Text(n + "_Slot", go.transform);
			s.txt_ProfileName = Text(n + "_Name", go.transform);
			s.datePanel = Obj(n + "_DatePanel", go.transform);
			s.txt_SavedDate = Text(n + "_Date", s.datePanel.transform);
			s.defaultText = Label(n + "_NoData", go.transform, ID.ID_SAVEGAME_NOSAVEDATA);
			s.defaultColor = new Color(0.5f, 0.5f, 0.5f);
			s.existingColor = Color.white;
			return s;
		}
	}
}
