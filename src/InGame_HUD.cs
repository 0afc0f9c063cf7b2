/*
 * Drives the in-game interface by turning GameObjects on and off and writing tk2d text meshes: the
 * pause menu and its panels, the popups, the full mission map, the fuel tank, the hangar, the save
 * slots and the flight instruments. Start hands the work to CoStart, which closes every window one
 * frame later and only then lets Update run. Update handles Escape and M and refreshes the money
 * and airplane readouts each frame. Opening and closing the full map, fuel tank, hangar and save
 * menu goes through PauseOrUnpauseGame, which sets the static pause flag, time scale, cursor,
 * camera, sounds and minimap together. Mission state lives in mainControl.hero.currentMissions,
 * and only its first entry is ever read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGame_HUD : MonoBehaviour {

    #region Ids
    /// <summary>
    /// Panel ids index pause_Menu_panels, which holds five entries, so valid ids run from 0 to 4.
    /// ChangePanel uses them without a range check.
    /// </summary>
    public const int PANEL_ID_DEFAULT = 0;
    public const int PANEL_ID_QUIT = 1;
    public const int PANEL_ID_OPTIONS = 2;
    public const int PANEL_ID_HELP = 3;
    public const int PANEL_ID_MISSION_LOG = 4;

    /// <summary>
    /// Portrait indices address avatarPortraits, which is sized 12, so they cover 0 through 11.
    /// GetPortrait maps islands to these slots, and IDX_PORTRAIT_ILLEGAL is used for every illegal
    /// offer shown in OpenMissionInfo.
    /// </summary>
    public const int IDX_PORTRAIT_ILLEGAL = 0;
    public const int IDX_PORTRAIT_POLICE = 1;
    public const int IDX_PORTRAIT_ISLAND_OHA = 2;
    public const int IDX_PORTRAIT_ISLAND_OLA = 3;
    public const int IDX_PORTRAIT_ISLAND_KAIMANA = 4;
    public const int IDX_PORTRAIT_ISLAND_NANI = 5;
    public const int IDX_PORTRAIT_TUTORIAL = 6;
    public const int IDX_PORTRAIT_ISLAND_LAKIMAIKAL = 7;
    public const int IDX_PORTRAIT_ISLAND_PUUWAI = 8;
    public const int IDX_PORTRAIT_ISLAND_KEIKI = 9;
    public const int IDX_PORTRAIT_ISLAND_KANAKA = 10;
    public const int IDX_PORTRAIT_ISLAND_HONUA = 11;
    #endregion

    #region InspectorVariables
    //Region WindowsInspectors
    public MainControl mainControl;
    //Pause Menu Window
    public GameObject pauseMenuWindow;
    /// <summary>
    /// currentPanel is the panel shown now. lastPanel equals it after each switch and is the panel
    /// that ChangePanel hides next. returnPanel keeps the panel that was shown before the latest
    /// ChangePanel, so BackToPreviousPanel can step back one level.
    /// </summary>
    public GameObject currentPanel;
    public GameObject[] pause_Menu_panels = new GameObject[5];
    public GameObject lastPanel;
    private GameObject returnPanel;

    //Inside Airplane Hud Window
    public GameObject PANEL_IN_AIRPLANE_HUD;
    public tk2dTextMesh txt_InAirplane_EnginePower;
    public tk2dTextMesh txt_InAirplane_CurrentFuel;
    public tk2dTextMesh txt_InAirplane_CurrentSpeed;
    public tk2dTextMesh txt_InAirplane_CurrentHeight;
    public tk2dTextMesh txt_InAirplane_RangeLeft;
    public GameObject stallLight;
    public GameObject wheelsLight;
    public GameObject hudCompass;
    public GameObject hudBalance;
    public GameObject fullMapPlaneIcon_Rot;

    //Pop Ups
    public GameObject popUpScreen;
    public tk2dTextMesh popUpTitle;
    public tk2dTextMesh popUpMessage;
    /// <summary>
    /// Records which popup is open, so PopUpOk and PopUpCancel know what a button press means.
    /// SetPopUp sets it in every case, and None means no popup is up.
    /// </summary>
    public InGamePopUpSituations currentPopUpSituation = InGamePopUpSituations.None;
    /// <summary>
    /// Indexed by the PopUpButtons values 0 to 3. SetPopUp hides all four groups and then enables
    /// the single group that fits the situation.
    /// </summary>
    public GameObject[] popUpButtonGroups = new GameObject[4];

    //Fase Pause Content Control
    public GameObject pauseMenu_Blocker_Options;
    public GameObject pauseMenu_Blocker_MissionLog;
    public GameObject pauseMenu_Blocker_QuitToMenu;

    //Options panel
    public tk2dTextMesh txtResolution;
    public tk2dTextMesh txtQuality;
    public tk2dUIScrollbar musicVolumeScroll;
    public tk2dUIScrollbar sfxVolumeScroll;
    public tk2dUIScrollbar mouseSensitivityScroll;

    //HelpPanel
    public GameObject[] helpPages = new GameObject[1];
    public int currentHelpPage = 0;
    public tk2dTextMesh txt_currentAndMaxHelpPage;

    //Mission Log Panel
    public GameObject noMissionPanel;
    public GameObject missionLogPanel;
    public tk2dTextMesh missionLog_Package;
    public tk2dTextMesh missionLog_Origin;
    public tk2dTextMesh missionLog_Destination;
    public tk2dTextMesh missionLog_Classification;
    public tk2dTextMesh missionLog_Reward;
    public GameObject missionLog_CautionWarning;
    public GameObject missionLog_PackagePickedUp;

    //Mission Window    
    //Mission Map
    public GameObject missionMenuScreen;
    public GameObject missionFullMap;
    public GameObject missionMap_CloseBTN;
    public MapIconButton[] islandIcons = new MapIconButton[MainControl.MAX_ISLANDS];
    /// <summary>
    /// Scratch list that ConfigureMissionMap fills with fresh offers. It hands out one mission per
    /// available island icon and is cleared again before that method returns.
    /// </summary>
    private List<InteractMission> tempMissions = new List<InteractMission>();
    /// <summary>
    /// Holds the offer last opened in OpenMissionInfo. AcceptMission adds it to the hero's
    /// missions, and CloseMission and OpenFullMap reset it to null.
    /// </summary>
    private InteractMission temp_CurrentSelectedMission;
    //Mission Confirmation Popup
    public GameObject missionConfirmationPanel;
    public tk2dTextMesh missionInfo_PlayerName;
    public tk2dTextMesh missionInfo_Locations_PackageTaken;
    public tk2dTextMesh missionInfo_PlayerName_PackageTaken;
    public tk2dTextMesh missionInfo_MissionLocations;
    public tk2dTextMesh missionInfo_MissionPayment;
    public tk2dTextMesh missionInfo_MissionType;
    public GameObject missionInfo_BtnAccept_Blocker;
    public GameObject missionInfo_BtnClose_Blocker;
    public MessageHelper missionInfo_CashInfo;
    //Mission Complete Window
    public GameObject missionCompletePanel;
    public GameObject missionGetPackagePanel;
    //Others
    public GameObject youAreHereIcon;
    public Color missionColor_Illegal;
    public Color missionColor_Legal;
    /// <summary>
    /// These six values convert world X/Z positions into local map coordinates as position times
    /// map size times modifier, divided by scene size. With the defaults, X 5000 gives
    /// 5000*300*1.7/20000 = 127.5 and Z 5000 gives 5000*300*2.7/20000 = 202.5.
    /// </summary>
    public float maxSceneSizeX = 20000f;
    public float maxSceneSizeZ = 20000f;
    public float maxMapSizeX = 300f;
    public float maxMapSizeZ = 300f;
    public float mapSizeModifierX = 1.7f;
    public float mapSizeModifierZ = 2.7f;

    //Camera
    public MonoBehaviour playerCamera;

    //Fuel Tank Window
    public GameObject fuelTankWindow;
    /// <summary>
    /// Holds one object per airplane slot. UpdateFuelTankInterface turns entry n on whenever
    /// mainControl.currentUnlockedAirplanes[n] is not 1.
    /// </summary>
    public GameObject[] fuelTank_AirplaneButtons = new GameObject[MainControl.MAX_AIRPLANES];
    public GameObject fuelTank_RefillBtnBlocker;
    public Color fuelTank_defaultColor;
    public Color fuelTank_negativeColor;
    public tk2dTextMesh fuelTank_AirplaneName;
    public tk2dTextMesh fuelTank_CurrentFuel;
    public tk2dTextMesh fuelTank_RefillPrice;
    public tk2dTextMesh fuelTank_PlayerMoney;
    public tk2dTextMesh fuelTank_Total;
    /// <summary>
    /// The airplane that the fuel tank window reads from. Its integer value minus one indexes the
    /// hangar array, so a type other than None has to be set whenever the window refreshes or
    /// refills.
    /// </summary>
    public AirplaneControl.AirplaneType currentAirplaneSelected = AirplaneControl.AirplaneType.None;

    //Hangar Window
    public GameObject hangarWindow;
    public GameObject hangarContentCurrentAirplane;
    public GameObject hangarContentUpgrades;
    /// <summary>
    /// Indexed by MainControl.UPGRADE_FUEL_TANK, UPGRADE_ENGINE and UPGRADE_SPEED.
    /// UpdateHangarInterface turns an entry on when the next level costs more than the player's
    /// money, and also once that upgrade has reached MAX_UPGRADE_LEVEL.
    /// </summary>
    public GameObject[] hangarUpgradeButtons = new GameObject[MainControl.MAX_UPGRADES];
    public AirplaneControl hangarCurrentAirplaneSelected;
    public tk2dTextMesh hangarPlayerMoney;
    public tk2dTextMesh hangarAirplaneName;
    public tk2dTextMesh hangarCurrentAirplaneFuel;
    public tk2dTextMesh hangarCurrentAirplaneRange;
    public tk2dTextMesh hangarCurrentAirplaneSpeed;
    public tk2dTextMesh hangarCurrentAirplaneEngine;
    //Upgrades
    public tk2dTextMesh hangarUpgradeMaxFuel_Level;
    public tk2dTextMesh hangarUpgradeMaxFuel_Current;
    public tk2dTextMesh hangarUpgradeMaxFuel_Next;
    public tk2dTextMesh hangarUpgradeMaxFuel_Cost;

    public tk2dTextMesh hangarUpgradeEngine_Level;
    public tk2dTextMesh hangarUpgradeEngine_Current;
    public tk2dTextMesh hangarUpgradeEngine_Next;
    public tk2dTextMesh hangarUpgradeEngine_Cost;

    public tk2dTextMesh hangarUpgradeSpeed_Level;
    public tk2dTextMesh hangarUpgradeSpeed_Current;
    public tk2dTextMesh hangarUpgradeSpeed_Next;
    public tk2dTextMesh hangarUpgradeSpeed_Cost;

    public tk2dTextMesh hangarUpgradeAirplaneName;
    //New Airplane
    public GameObject hangerNewAirplaneWindow;
    public GameObject hangarNewAirplaneBuyBTNBlocker;
    public GameObject hangarNewAirplaneBTN;
    public tk2dTextMesh hangarNewAirplaneName;
    public tk2dTextMesh hangarNewAirplaneCost;
    public tk2dTextMesh hangarNewAirplaneFuel;
    public tk2dTextMesh hangarNewAirplaneRange;
    public tk2dTextMesh hangarNewAirplaneSpeed;
    public tk2dTextMesh hangarNewAirplaneEngine;
    //Others
    public Color hangarDefaultColor;
    public Color hangarNegativeColor;

    //Player Hud Window
    public GameObject playerHudWindow;
    public tk2dTextMesh playerHud_Money;
    public GameObject airplaneHud_LandingGearInfo;

    //Portraits
    public tk2dBaseSprite[] avatarPortraits = new tk2dBaseSprite[12];
    public tk2dBaseSprite avatarPortrait_MissionInfo;
    public tk2dBaseSprite avatarPortrait_MissionComplete;
    public tk2dBaseSprite avatarPortrait_MissionPackage;
    public tk2dBaseSprite avatarPortrait_MissionTutorial;

    //Mission Illegal Complete
    public GameObject missionIllegalMenuCaught;
    public GameObject missionIllegalMenuNotPaid;

    //SaveGame Window
    public GameObject saveMenuWindow;
    /// <summary>
    /// DoSaveGame indexes this array directly by MainControl.currentSaveSlot, while the other
    /// methods match buttons by m_slot. Position n therefore has to hold the button whose m_slot is
    /// n, or the overwrite check reads the wrong slot.
    /// </summary>
    public SaveSlotButtons[] saveSlotBtns = new SaveSlotButtons[MainControl.MAX_SAVEGAMES];
    #endregion

    #region Enums
    /// <summary>
    /// The values double as indices into popUpButtonGroups, so their order has to match the order
    /// of that array.
    /// </summary>
    public enum PopUpButtons
    {
        Group_Ok,
        Group_Ok_Cancel,
        Group_Yes_No,
        Group_Restart_Quit
    }

    /// <summary>
    /// Every value except None selects a text and button layout in SetPopUp. Some values also
    /// select a response in PopUpOk or PopUpCancel. Mission_Menu opens the mission map rather than
    /// the popup screen.
    /// </summary>
    public enum InGamePopUpSituations
    {
        None,
        Exiting_Game,
        Saving_Game,
        Saving_Game_After_Accept_Mission,
        Mission_Menu,
        Max_Missions_Reached,
        Canceling_Mission,
        AirplaneCrashed,
        Busted,
        BoundaryWarning,
        NotPaid,
        Paid,
        Save_Overwrite,
        AirplaneTravelWarning,
        AirplaneRange
    }
    #endregion

    #region MainFunctions
    /// <summary>
    /// Gates Update. It is false from Start until CoStart has finished resetting the interface one
    /// frame later, so no key is handled while the windows are only partly reset.
    /// </summary>
    private bool updateEnabled = false;

    void Start()
    {
        updateEnabled = false;
        // This runs on every call, including the calls that Update makes on Escape or M. Each of
        // those calls also turns the hero to a yaw of 45 degrees.
        mainControl.hero.transform.rotation = Quaternion.Euler(0, 45, 0);
        // The coroutine is started by name. The reset itself happens in CoStart after a one-frame
        // wait.
        StartCoroutine("CoStart");
    }

    public IEnumerator CoStart()
    {
        // Waits one frame, then puts every window into its closed state in the order below.
        yield return null;
        PauseOrUnpauseGame(false);
        foreach (GameObject objs in pause_Menu_panels)
            objs.SetActive(false);
        SetPopUp(InGamePopUpSituations.None);
        currentPopUpSituation = InGamePopUpSituations.None;
        // lastPanel has to reference a panel before ChangePanel runs, because ChangePanel
        // deactivates lastPanel first and then stores it as returnPanel.
        lastPanel = pause_Menu_panels[PANEL_ID_DEFAULT];
        ChangePanel(PANEL_ID_DEFAULT);
        pauseMenuWindow.SetActive(false);
        missionMenuScreen.SetActive(false);
        missionIllegalMenuCaught.SetActive(false);
        missionIllegalMenuNotPaid.SetActive(false);
        missionCompletePanel.SetActive(false);
        // CloseFuelTankMenu and CloseHangarMenu each call PauseOrUnpauseGame(false) again. After
        // these lines the game is unpaused, whatever state it was in before.
        CloseFuelTankMenu();
        CloseHangarMenu();
        missionFullMap.SetActive(false);
        
        // When the player is inside an airplane, the PauseOrUnpauseGame(false) call above has
        // already activated and sized the minimap. This resize applies only while the minimap is
        // active, and the block below then sets its visibility.
        if(mainControl.miniMap.gameObject.activeSelf)
            mainControl.miniMap.SetMinimapSize(GetMapSize());

		//Disable upper right mini-map when player is outside the airplane.
		if (MainControl.PLAYER_OUTSIDE_AIRPLANE) {
			mainControl.miniMap.gameObject.SetActive(false);
		} else {
			mainControl.miniMap.gameObject.SetActive(true);
		}

        // The flight instrument panel is shown only while the player is inside an airplane.
        SetInsideAirplaneHud(!MainControl.PLAYER_OUTSIDE_AIRPLANE);
        SetAirplaneVolumes(true);
        // Update handles input from this point on.
        updateEnabled = true;
    }

    void Update()
    {
        if (!updateEnabled)
            return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // During the tutorial, Escape only toggles the pause menu. At step 8 it instead closes
            // the mission map, and CloseMissionMap also advances the tutorial at that step. The
            // return skips the rest of Update for that frame.
            if (!TutorialController.TUTORIAL_DONE)
            {
                switch (TutorialController.currentStep)
                {
                    case 8:
                        CloseMissionMap();
                        break;
                    default:
                        if (pauseMenuWindow.activeInHierarchy)
                            ResumeGame();
                        else
                            CallPauseMenu();
                        break;
                }
                return;
            }
            else
            {
                // When the mission menu, fuel tank or hangar is open, or a fade is visible, Escape
                // calls Start. CoStart then closes all of these windows on the next frame and
                // keeps updateEnabled false in between.
                if (IsOnInGameHud())
                {
                    Start();
                }
                else
                {
                    // An open full map is closed first. The return keeps the same key press from
                    // also opening the pause menu.
                    if (missionFullMap.activeSelf)
                    {
                        CloseFullMap();
                        return;
                    }          
                    
                    if (MainControl.GAME_IS_PAUSED)
                        ResumeGame();
                    else
                        CallPauseMenu();
                    
                }
            } 
        }

        //Full Map Control
        if (Input.GetKeyDown(KeyCode.M))
        {
            // After the tutorial, M toggles the full map. It opens the map only when no mission,
            // fuel or hangar window or fade is up and the pause menu is hidden. When such a window
            // is open, closing the map goes through Start, which resets everything.
            if (TutorialController.TUTORIAL_DONE)
            {
                if (missionFullMap.activeSelf)
                {
                    CloseFullMap();
                    if (IsOnInGameHud())
                    {
                        Start();
                    }
                }
                else
                {
                    if (!IsOnInGameHud() && !pauseMenuWindow.activeSelf)
						OpenFullMap();
                }
            }
            else
            {
                // During the tutorial, M is ignored except at step 18. At that step it advances
                // the tutorial and opens the map.
                switch (TutorialController.currentStep)
                {
                    case 18:
                        if (TutorialController.TutorialNextStep != null)
                            TutorialController.TutorialNextStep();

                        OpenFullMap();
                        break;
                }
            }
        }

        //Player Money Hud and Airplane Information
        if (mainControl && mainControl.hero)
            playerHud_Money.text = MainControl.MONEY_UNIT + mainControl.hero.money.ToString("00.00");

        // Money is printed with the format 00.00, so 5.5 shows as 05.50. The readouts below depend
        // only on the hero having a currentAirplane, not on PLAYER_OUTSIDE_AIRPLANE.
        if (mainControl && mainControl.hero && mainControl.hero.currentAirplane)
        {
            //ENGINE POWER 
			float enginePowerPercentage = (mainControl.hero.currentAirplane.airplaneMovement.motorforce / mainControl.hero.currentAirplane.airplaneMovement.motormaxpower) * 100.0f;
            // Engine power is motorforce as a percentage of motormaxpower, clamped to 0..100 and
            // printed with two digits. A force of 750 out of 1000 gives 75.
            enginePowerPercentage = Mathf.Clamp(enginePowerPercentage, 0.0f, 100.0f);
            txt_InAirplane_EnginePower.text = enginePowerPercentage.ToString("00");

            //CURRENT FUEL
            txt_InAirplane_CurrentFuel.text = mainControl.hero.currentAirplane.currentFuel.ToString("00") + "/" + mainControl.hero.currentAirplane.maxFuel.ToString("00");

            //CURRENT SPEED
            float localModifier = 1f;
            // Each airplane type has a display factor that scales the raw speed. Types without a
            // case keep the factor 1.
            switch (mainControl.hero.currentAirplane.airplaneType)
            {
                case AirplaneControl.AirplaneType.Jabiru:
                    localModifier = 1.0f;
                    break;
                case AirplaneControl.AirplaneType.Cessna:
                    localModifier = 1.43f;
                    break;
                case AirplaneControl.AirplaneType.Bonanza:
                    localModifier = 1.35f;
                    break;
            }
            // Multiplying by 3.6 turns metres per second into kilometres per hour. The result is
            // capped at the speed upgrade's current bonus. For a Cessna at 50 this is 50*3.6*1.43
            // = 257.4, shown as 257 if the cap allows it.
            float speed = mainControl.hero.currentAirplane.airplaneMovement.speed * 3.6f * localModifier;
            speed = Mathf.Clamp(speed, 0.0f, mainControl.hero.currentAirplane.m_upgrades[MainControl.UPGRADE_SPEED].GetUpgradeBonus());
            txt_InAirplane_CurrentSpeed.text = speed.ToString("000");

            //HEIGHT
            txt_InAirplane_CurrentHeight.text = mainControl.hero.currentAirplane.airplaneMovement.altimeter.ToString("00.0");

            //FUEL RANGE LEFT
            float fuelRange = ((mainControl.hero.currentAirplane.airplaneMovement.KMPH_Limit * mainControl.hero.currentAirplane.currentFuel) / ((mainControl.hero.currentAirplane.fuelConsumption/((int)mainControl.hero.currentAirplane.m_upgrades[MainControl.UPGRADE_ENGINE].upgradeLevel + 1)) * 60 * 60));
            // Range is KMPH_Limit times the current fuel, divided by the hourly consumption. The
            // consumption is first divided by the engine upgrade level plus one, and the plus one
            // keeps the divisor nonzero at level 0. With a limit of 200, fuel of 50, consumption
            // of 0.01 and engine level 1: 0.01/2*3600 = 18, and 200*50/18 = 555.6. The clamp only
            // removes negative results.
            fuelRange = Mathf.Clamp(fuelRange, 0.0f, Mathf.Infinity);
            txt_InAirplane_RangeLeft.text = fuelRange.ToString("000.0");

            //WHEELS
            if (mainControl.hero.currentAirplane.airplaneType == AirplaneControl.AirplaneType.Bonanza)
            {
                // Only the Bonanza uses the wheels state: its light follows wheelsOut, while every
                // other type keeps the wheels light on. SetActive is called only when the state
                // actually changes.
                if (mainControl.hero.currentAirplane.wheelsOut && !wheelsLight.activeSelf)
                {
                    wheelsLight.SetActive(true);
                }
                else if (!mainControl.hero.currentAirplane.wheelsOut && wheelsLight.activeSelf)
                {
                    wheelsLight.SetActive(false);
                }
            }
            else
            {
                if (!wheelsLight.activeSelf)
                    wheelsLight.SetActive(true);
            }

            //STALL
            if (mainControl.hero.currentAirplane.airplaneMovement.stallalert && !stallLight.activeSelf)
            {
                // The stall light mirrors stallalert and is switched only when that value changes.
                stallLight.SetActive(true);
            }
            else if (!mainControl.hero.currentAirplane.airplaneMovement.stallalert && stallLight.activeSelf)
            {
                stallLight.SetActive(false);
            }
            // The balance indicator copies the airplane's roll, its Z euler angle, while keeping
            // its own X and Y angles.
            Vector3 bal = hudBalance.transform.rotation.eulerAngles;
            bal.z = mainControl.hero.currentAirplane.transform.rotation.eulerAngles.z;
            hudBalance.transform.rotation = Quaternion.Euler(bal);
        }
    }

    /// <summary>
    /// Returns true while the mission menu, fuel tank or hangar is open, or while the fade sprite
    /// has any alpha above zero. Update uses this to send Escape to Start and to keep M from
    /// opening the map.
    /// </summary>
    public bool IsOnInGameHud()
    {
        if (missionMenuScreen.activeSelf ||
            fuelTankWindow.activeSelf ||
            hangarWindow.activeSelf ||
            mainControl.fade.m_sprite.color.a > 0.0f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Pauses first, then rebuilds the icon states from the hero's missions. With no mission, the
    /// map is cleared so that only landmark icons stay visible.
    /// </summary>
    public void OpenFullMap()
    {
        PauseOrUnpauseGame(true);

        temp_CurrentSelectedMission = null;
        if (mainControl.hero.currentMissions.Count <= 0)
            ClearMissionMap();

        ConfigureMapIcons();

        // Outside an airplane the you-are-here marker is hidden. Inside one it is placed using the
        // world-to-map scaling from the map size fields. Both branches turn the plane icon around
        // Z by the airplane's Y rotation negated, so a heading of 90 gives -90.
        if (MainControl.PLAYER_OUTSIDE_AIRPLANE)
        {
            youAreHereIcon.SetActive(false);
            //Configure Player Icon Direction
            if (fullMapPlaneIcon_Rot && mainControl.hero.currentAirplane)
                fullMapPlaneIcon_Rot.transform.rotation = Quaternion.Euler(fullMapPlaneIcon_Rot.transform.rotation.eulerAngles.x, fullMapPlaneIcon_Rot.transform.rotation.eulerAngles.y, mainControl.hero.currentAirplane.transform.rotation.eulerAngles.y * -1);
        }
        else
        {
            youAreHereIcon.SetActive(true);
            if (mainControl.hero.currentAirplane)
                youAreHereIcon.transform.localPosition = new Vector3(mainControl.hero.currentAirplane.transform.position.x * maxMapSizeX * mapSizeModifierX / maxSceneSizeX, mainControl.hero.currentAirplane.transform.position.z * maxMapSizeZ * mapSizeModifierZ / maxSceneSizeZ, youAreHereIcon.transform.localPosition.z);

            //Configure Player Icon Direction
            if (fullMapPlaneIcon_Rot && mainControl.hero.currentAirplane)
                fullMapPlaneIcon_Rot.transform.rotation = Quaternion.Euler(fullMapPlaneIcon_Rot.transform.rotation.eulerAngles.x, fullMapPlaneIcon_Rot.transform.rotation.eulerAngles.y, mainControl.hero.currentAirplane.transform.rotation.eulerAngles.y * -1);
        }

        //Enable map
        missionFullMap.SetActive(true);
        //Enable permanent icons
        foreach (MapIconButton mapIco in islandIcons)
        {
            // Landmark islands get their tower marker and icon shown again, but only when no
            // mission is active. An island for which GetIsland returns null is skipped.
            if (mainControl.GetIsland(mapIco.m_island) != null && mainControl.GetIsland(mapIco.m_island).islandSize == IslandManager.IslandSize.Landmark && mainControl.hero.currentMissions.Count <= 0)
            {
                if (mapIco.islandMarker_TowerIcon != null)
                {
                    mapIco.islandMarker_TowerIcon.SetActive(true);
                }
                mapIco.m_mapIcon.SetVisibility(true);
            }
        }
    }

    /// <summary>
    /// Closes both the mission menu and the map, so closing the map from the mission menu leaves
    /// neither open. It then refreshes the icons and unpauses.
    /// </summary>
    public void CloseFullMap()
    {
        missionMenuScreen.SetActive(false);
        missionFullMap.SetActive(false);
        ConfigureMapIcons();
        PauseOrUnpauseGame(false);
    }

    public void SetInsideAirplaneHud(bool setOn)
    {
        PANEL_IN_AIRPLANE_HUD.SetActive(setOn);
    }

    #endregion

    #region PauseMenuHandler
    /// <summary>
    /// Hides lastPanel, stores it in returnPanel, shows the requested panel and makes it lastPanel.
    /// Going from default (0) to options (2) sets returnPanel to panel 0 and shows panel 2.
    /// Changing to the panel already shown hides it, shows it again and sets returnPanel to that
    /// same panel.
    /// </summary>
    public void ChangePanel(int panelId)
    {
        returnPanel = lastPanel;
        lastPanel.SetActive(false);
        currentPanel = pause_Menu_panels[panelId]; currentPanel.SetActive(true);
        lastPanel = currentPanel;
    }

    /// <summary>
    /// Goes back only one step. returnPanel is not updated here, so a second call hides and shows
    /// the same panel again. lastPanel is set so that the next ChangePanel hides the correct panel.
    /// </summary>
    public void BackToPreviousPanel()
    {
        currentPanel.SetActive(false);
        returnPanel.SetActive(true);
        currentPanel = returnPanel;
        lastPanel = returnPanel;
    }

    /// <summary>
    /// Central pause switch. Pausing silences footsteps, ambient sound and the hangar airplanes'
    /// engines, and clears the walking state. Unpausing restores those sounds to
    /// MainControl.volume_SFX. Both paths then set the static pause flag, cursor visibility, camera
    /// script and time scale.
    /// </summary>
    public void PauseOrUnpauseGame(bool _pause)
    {
        if (_pause)
        {
            mainControl.hero.audioSource_Steps.volume = 0;
            mainControl.audioSource_Ambient.volume = 0;
            SetAirplaneVolumes(false);
            mainControl.hero.isWalking = false;
        }
        else
        {
            mainControl.hero.audioSource_Steps.volume = MainControl.volume_SFX;
            mainControl.audioSource_Ambient.volume = MainControl.volume_SFX;
            SetAirplaneVolumes(true);
        }
        MainControl.GAME_IS_PAUSED = _pause;
        Screen.showCursor = MainControl.GAME_IS_PAUSED;
        playerCamera.enabled = !MainControl.GAME_IS_PAUSED;
        // The minimap stays hidden outside an airplane. Inside one it is shown only while
        // unpaused, and whenever it ends up active it is resized for the screen height.
        if (MainControl.PLAYER_OUTSIDE_AIRPLANE)
            mainControl.miniMap.gameObject.SetActive(false);
        else
            mainControl.miniMap.gameObject.SetActive(!_pause);
        if (mainControl.miniMap.gameObject.activeSelf)
            mainControl.miniMap.SetMinimapSize(GetMapSize());
        // At a time scale of 0, Time.deltaTime is 0 and WaitForSeconds does not advance.
        // CheckPunishment's timer and the GameOver delay therefore stand still while the game is
        // paused.
        Time.timeScale = (MainControl.GAME_IS_PAUSED) ? 0.0f : MainControl.DEFAULT_TIME_SCALE;
    }

    /// <summary>
    /// Picks a minimap size from the screen height. The thresholds are tested from largest to
    /// smallest without else, so the last one the height fits wins. A height of 1080 gives 0.18,
    /// and 1000 gives 0.16 because it passes 1050 and 1024 but fails 960. A height of 800 gives
    /// 0.21, and 720 or less gives 0.23.
    /// </summary>
    public static float GetMapSize()
    {
        float toReturn = 0.18f;
        if (Screen.height <= 1050)
            toReturn = 0.15f;
        if (Screen.height <= 1024)
            toReturn = 0.16f;
        if (Screen.height <= 960)
            toReturn = 0.17f;
        if (Screen.height <= 900)
            toReturn = 0.18f;
        if (Screen.height <= 864)
            toReturn = 0.21f;
        if (Screen.height <= 768)
            toReturn = 0.22f;
        if (Screen.height <= 720)
            toReturn = 0.23f;
        return toReturn;
    }

    public void CallPauseMenu()
    {
        // During the tutorial, the options and mission log entries are covered by their blockers.
        // The quit-to-menu blocker is always cleared.
        pauseMenu_Blocker_Options.SetActive(!TutorialController.TUTORIAL_DONE);
        pauseMenu_Blocker_MissionLog.SetActive(!TutorialController.TUTORIAL_DONE);
        pauseMenu_Blocker_QuitToMenu.SetActive(false);

        // The flight HUD is hidden before pausing. ResumeGame shows it again if the player is
        // inside an airplane.
        SetInsideAirplaneHud(false);
        PauseOrUnpauseGame(true);

        pauseMenuWindow.SetActive(true);
        ChangePanel(PANEL_ID_DEFAULT);
    }

    public void ResumeGame()
    {
        // Resuming the game is what advances tutorial step 16.
        if(!TutorialController.TUTORIAL_DONE)
            switch (TutorialController.currentStep)
            {
                case 16:
                    if (TutorialController.TutorialNextStep != null)
                        TutorialController.TutorialNextStep();
                    break;
            }

        SetInsideAirplaneHud(!MainControl.PLAYER_OUTSIDE_AIRPLANE);

        // After the tutorial, resuming always unpauses. During the tutorial, the game stays paused
        // if the tutorial screen, full map, fuel tank or hangar is still open underneath the pause
        // menu.
        if (TutorialController.TUTORIAL_DONE)
            PauseOrUnpauseGame(false);
        else
            PauseOrUnpauseGame(mainControl.tutorialController.tutorialScreen.activeSelf || missionFullMap.activeSelf || fuelTankWindow.activeSelf || hangarWindow.activeSelf);
        pauseMenuWindow.SetActive(false);
    }
    //OPTIONS
    public void CallOptions()
    {
        ChangePanel(PANEL_ID_OPTIONS);
        // UpdateOptionsInterface fills the options texts one frame later.
        StartCoroutine(UpdateOptionsInterface());
    }
    //HELP
    public void CallHelp()
    {
        ChangePanel(PANEL_ID_HELP);
        // The page counter is one-based, so page index 0 of 4 pages reads 1/4. The page objects
        // themselves are left unchanged.
        txt_currentAndMaxHelpPage.text = (currentHelpPage + 1).ToString() + "/" + helpPages.Length.ToString();
    }
    //CALL_MISSION_LOG
    public void CallMissionLog()
    {
        ChangePanel(PANEL_ID_MISSION_LOG);
        ConfigureMissionLog();
    }
    //SAVE_GAME
    public void CallSaveGame()
    {
        // Pauses before asking. The Saving_Game branches of PopUpOk and PopUpCancel both unpause
        // again.
        PauseOrUnpauseGame(true);
        SetPopUp(InGamePopUpSituations.Saving_Game);
    }
    //CONFIRM_SAVE
    private void ConfirmSaveGame()
    {
        // Shared by PopUpOk for Saving_Game and Save_Overwrite, and by DoSaveGame for empty slots.
        mainControl.CallSaveGame();
        mainControl.SaveGame();
    }
    //DEFAULT
    public void CallDefaultContent()
    {
        ChangePanel(PANEL_ID_DEFAULT);
    }
    //QUIT TO MENU
    public void QuitToMenu()
    {
        ChangePanel(PANEL_ID_QUIT);
    }

    public void ConfirmQuit()
    {
        // Options are saved before leaving. The loading scene is loaded with
        // LoadingManager.nextLevel set to the start scene's name from SCENE_NAMES.
        mainControl.SaveOptions();
        LoadingManager.nextLevel = MainControl.SCENE_NAMES[(int)MainControl.SceneNamesList.StartScene];
        Application.LoadLevel(MainControl.SCENE_NAMES[(int)MainControl.SceneNamesList.LoadScene]);
    }

    public void CallGameOver()
    {
        StartCoroutine("GameOver");
    }
    private IEnumerator GameOver()
    {
        // The three seconds are scaled time, so a pause during the wait delays the crash popup.
        yield return new WaitForSeconds(3.0f);
        PauseOrUnpauseGame(true);
        SetPopUp(InGamePopUpSituations.AirplaneCrashed);
    }
    #endregion

    #region PopUpHandlers
    /// <summary>
    /// Each visible-popup case writes a localized title and message, commits them, hides all button
    /// groups, enables one group and records the situation. Busted and NotPaid also play the busted
    /// sound and pause, and several other cases pause as well. After the switch, both texts are
    /// upper-cased whatever the situation.
    /// </summary>
    public void SetPopUp(InGamePopUpSituations situation)
    {
        switch (situation)
        {
            case InGamePopUpSituations.Exiting_Game:
                popUpScreen.SetActive(true);
                popUpTitle.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_POPUP_TITLE_EXITINGGAME];
                popUpTitle.Commit();
                popUpMessage.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_QUIT_TO_MENU_CONFIRMATION];
                popUpMessage.Commit();

                foreach (GameObject popups in popUpButtonGroups)
                    popups.SetActive(false);
                popUpButtonGroups[(int)PopUpButtons.Group_Ok_Cancel].SetActive(true);
                currentPopUpSituation = InGamePopUpSituations.Exiting_Game;
                break;
            case InGamePopUpSituations.Saving_Game:
                popUpScreen.SetActive(true);
                popUpTitle.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_POPUP_TITLE_SAVINGGAME];
                popUpTitle.Commit();
                popUpMessage.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_POPUP_CONTENT_SAVEGAMECONFIRMATION];
                popUpMessage.Commit();

                foreach (GameObject popups in popUpButtonGroups)
                    popups.SetActive(false);
                popUpButtonGroups[(int)PopUpButtons.Group_Ok_Cancel].SetActive(true);
                currentPopUpSituation = InGamePopUpSituations.Saving_Game;
                break;
            case InGamePopUpSituations.Saving_Game_After_Accept_Mission:
                popUpScreen.SetActive(true);
                popUpTitle.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_POPUP_TITLE_SAVINGGAME];
                popUpTitle.Commit();
                popUpMessage.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_POPUP_CONTENT_SAVEGAMECONFIRMATION];
                popUpMessage.Commit();

                foreach (GameObject popups in popUpButtonGroups)
                    popups.SetActive(false);
                popUpButtonGroups[(int)PopUpButtons.Group_Ok_Cancel].SetActive(true);
                currentPopUpSituation = InGamePopUpSituations.Saving_Game_After_Accept_Mission;
                break;
            // Unlike the other cases, this opens the mission menu and map instead of the popup
            // screen, and leaves the popup texts and buttons untouched.
            case InGamePopUpSituations.Mission_Menu:
                missionMenuScreen.SetActive(true);
                ConfigureMissionMap();
                currentPopUpSituation = InGamePopUpSituations.Mission_Menu;
                break;
            case InGamePopUpSituations.Max_Missions_Reached:
                popUpScreen.SetActive(true);
                popUpTitle.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_POPUP_TITLE_WARNING];
                popUpTitle.Commit();
                popUpMessage.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_POPUP_CONTENT_CANTGETMOREMISSIONS];
                popUpMessage.Commit();

                foreach (GameObject popups in popUpButtonGroups)
                    popups.SetActive(false);
                popUpButtonGroups[(int)PopUpButtons.Group_Ok].SetActive(true);
                currentPopUpSituation = InGamePopUpSituations.Max_Missions_Reached;
                break;
            case InGamePopUpSituations.Canceling_Mission:
                popUpScreen.SetActive(true);
                popUpTitle.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_POPUP_TITLE_CANCELINGMISSION];
                popUpTitle.Commit();
                popUpMessage.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_POPUP_CONTENT_CANCELINGMISSIONCONFIRMATION];
                popUpMessage.Commit();

                foreach (GameObject popups in popUpButtonGroups)
                    popups.SetActive(false);
                popUpButtonGroups[(int)PopUpButtons.Group_Yes_No].SetActive(true);
                currentPopUpSituation = InGamePopUpSituations.Canceling_Mission;
                break;
            case InGamePopUpSituations.AirplaneCrashed:
                popUpScreen.SetActive(true);
                popUpTitle.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_GAMEOVER_TITLE];
                popUpTitle.Commit();
                popUpMessage.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_GAMEOVER_CONTENT];
                popUpMessage.Commit();

                foreach (GameObject popups in popUpButtonGroups)
                    popups.SetActive(false);
                popUpButtonGroups[(int)PopUpButtons.Group_Restart_Quit].SetActive(true);
                currentPopUpSituation = InGamePopUpSituations.AirplaneCrashed;
                break;
            // Busted and NotPaid share the busted sound. Both pause before showing a single Ok
            // button.
            case InGamePopUpSituations.Busted:
                mainControl.soundManager.PlaySound(mainControl.sfx_busted, false);
                PauseOrUnpauseGame(true);
                popUpScreen.SetActive(true);
                popUpTitle.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_BUSTED_TITLE];
                popUpTitle.Commit();
                popUpMessage.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_BUSTED_CONTENT];
                popUpMessage.Commit();

                foreach (GameObject popups in popUpButtonGroups)
                    popups.SetActive(false);
                popUpButtonGroups[(int)PopUpButtons.Group_Ok].SetActive(true);
                currentPopUpSituation = InGamePopUpSituations.Busted;
                break;
            case InGamePopUpSituations.NotPaid:
                mainControl.soundManager.PlaySound(mainControl.sfx_busted, false);
                PauseOrUnpauseGame(true);
                popUpScreen.SetActive(true);
                popUpTitle.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_NOT_PAID_TITLE];
                popUpTitle.Commit();
                popUpMessage.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_NOT_PAID_CONTENT];
                popUpMessage.Commit();

                foreach (GameObject popups in popUpButtonGroups)
                    popups.SetActive(false);
                popUpButtonGroups[(int)PopUpButtons.Group_Ok].SetActive(true);
                currentPopUpSituation = InGamePopUpSituations.NotPaid;
                break;
            // The completion popup has an empty title and a single Ok button.
            case InGamePopUpSituations.Paid:
                PauseOrUnpauseGame(true);
                popUpScreen.SetActive(true);
                popUpTitle.text = string.Empty;
                popUpTitle.Commit();
                popUpMessage.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_Mission_MissionCompleted];
                popUpMessage.Commit();

                foreach (GameObject popups in popUpButtonGroups)
                    popups.SetActive(false);
                popUpButtonGroups[(int)PopUpButtons.Group_Ok].SetActive(true);
                currentPopUpSituation = InGamePopUpSituations.Paid;
                break;
            case InGamePopUpSituations.BoundaryWarning:
                PauseOrUnpauseGame(true);
                popUpScreen.SetActive(true);
                popUpTitle.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_BOUNDARY_TITLE];
                popUpTitle.Commit();
                popUpMessage.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_BOUNDARY_CONTENT];
                popUpMessage.Commit();

                foreach (GameObject popups in popUpButtonGroups)
                    popups.SetActive(false);
                popUpButtonGroups[(int)PopUpButtons.Group_Ok].SetActive(true);
                currentPopUpSituation = InGamePopUpSituations.BoundaryWarning;
                break;
            case InGamePopUpSituations.Save_Overwrite:
                //overwrite old save
                PauseOrUnpauseGame(true);
                popUpScreen.SetActive(true);
                popUpTitle.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_TITLE_OVERWRITESAVEDGAME];
                popUpTitle.Commit();
                popUpMessage.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_CONTENT_OVERWRITESAVEDGAME];
                popUpMessage.Commit();

                foreach (GameObject popups in popUpButtonGroups)
                    popups.SetActive(false);
                popUpButtonGroups[(int)PopUpButtons.Group_Yes_No].SetActive(true);
                currentPopUpSituation = InGamePopUpSituations.Save_Overwrite;
                break;
            // Clears the texts and buttons, resets the situation and hides the popup screen.
            // Because default sits here, any value without its own case closes the popup. The
            // cases written after it still match by value, since case order does not affect
            // matching in a C# switch.
            case InGamePopUpSituations.None:
            default:
                popUpTitle.text = string.Empty; popUpTitle.Commit();
                popUpMessage.text = string.Empty; popUpMessage.Commit();

                foreach (GameObject popups in popUpButtonGroups)
                    popups.SetActive(false);
                currentPopUpSituation = InGamePopUpSituations.None;
                popUpScreen.SetActive(false);
                break;
            case InGamePopUpSituations.AirplaneTravelWarning:
                PauseOrUnpauseGame(true);
                popUpScreen.SetActive(true);
                popUpTitle.text = string.Empty;
                popUpTitle.Commit();
                popUpMessage.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_AIRPLANE_NO_REACH];
                popUpMessage.Commit();

                foreach (GameObject popups in popUpButtonGroups)
                    popups.SetActive(false);
                popUpButtonGroups[(int)PopUpButtons.Group_Ok].SetActive(true);
                currentPopUpSituation = InGamePopUpSituations.AirplaneTravelWarning;
                break;
            case InGamePopUpSituations.AirplaneRange:
                PauseOrUnpauseGame(true);
                popUpScreen.SetActive(true);
                popUpTitle.text = string.Empty;
                popUpTitle.Commit();
                popUpMessage.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_AIRPLANE_REACH_WARNING];
                popUpMessage.Commit();

                foreach (GameObject popups in popUpButtonGroups)
                    popups.SetActive(false);
                popUpButtonGroups[(int)PopUpButtons.Group_Ok].SetActive(true);
                currentPopUpSituation = InGamePopUpSituations.AirplaneRange;
                break;
        }
		// Runs for every situation, including None, after Commit has already been called on both
		// meshes.
		popUpTitle.text = popUpTitle.text.ToUpper ();
		popUpMessage.text = popUpMessage.text.ToUpper ();
    }

    /// <summary>
    /// Acts on the recorded situation and then always closes the popup through SetPopUp(None).
    /// Situations without a case, as well as Canceling_Mission and AirplaneRange, only close the
    /// popup and leave the pause state as it was.
    /// </summary>
    public void PopUpOk()
    {
        switch (currentPopUpSituation)
        {
            case InGamePopUpSituations.Exiting_Game:
                ConfirmQuit();
                break;
            // The save is written and play resumes.
            case InGamePopUpSituations.Saving_Game:
                ConfirmSaveGame();
                PauseOrUnpauseGame(false);
                break;
            // After a mission is accepted, Ok hides the map and the mission menu and opens the
            // save slot menu, which keeps the game paused.
            case InGamePopUpSituations.Saving_Game_After_Accept_Mission:
                missionFullMap.SetActive(false);
                missionMenuScreen.SetActive(false);
                CallSaveGameMenu();
                break;
            case InGamePopUpSituations.Canceling_Mission:
                break;
            case InGamePopUpSituations.BoundaryWarning:
                PauseOrUnpauseGame(false);
                break;
            // Busted reloads the save that CheckPunishment writes just before showing this popup,
            // and travels to MainControl.currentWorld through the loading scene.
            case InGamePopUpSituations.Busted:
                mainControl.LoadGame();
                LoadingManager.nextLevel = MainControl.currentWorld;
                Application.LoadLevel(MainControl.SCENE_NAMES[(int)MainControl.SceneNamesList.LoadScene]);
                break;
            case InGamePopUpSituations.AirplaneCrashed:
                mainControl.LoadGame();
                // After a crash the world that holds the restored save's island is reloaded.
                LoadingManager.nextLevel = mainControl.GetCurrentWorld();

                Application.LoadLevel(MainControl.SCENE_NAMES[(int)MainControl.SceneNamesList.LoadScene]);

                break;
            // Overwrite confirmed: the game is saved, this slot becomes the one restored on close,
            // and the save menu closes.
            case InGamePopUpSituations.Save_Overwrite:
                ConfirmSaveGame();
                MainControl.lastSaveSlot = MainControl.currentSaveSlot;
                CloseSaveGameMenu();
                break;
            case InGamePopUpSituations.AirplaneTravelWarning:
                PauseOrUnpauseGame(false);
                break;
            case InGamePopUpSituations.AirplaneRange:
                //unlocked new airplane
                break;
        }
        SetPopUp(InGamePopUpSituations.None);
    }

    /// <summary>
    /// Like PopUpOk, this ends with SetPopUp(None). That call hides only the popup screen, so
    /// windows opened in a case, such as the save menu or the mission menu, stay up.
    /// </summary>
    public void PopUpCancel()
    {
        switch (currentPopUpSituation)
        {
            case InGamePopUpSituations.Saving_Game:
                PauseOrUnpauseGame(false);
                break;
            // On the crash popup, the cancel button leaves for the start menu through ConfirmQuit.
            case InGamePopUpSituations.AirplaneCrashed:
                ConfirmQuit();
                break;
            case InGamePopUpSituations.Saving_Game_After_Accept_Mission:
                // Declining the save after accepting a mission reopens the mission menu when that
                // mission starts on the current island, so the package can be picked up there. The
                // SetPopUp(None) that follows resets currentPopUpSituation from Mission_Menu to
                // None but leaves the menu open.
                if (mainControl && mainControl.hero && mainControl.hero.currentMissions.Count > 0 && mainControl.hero.currentMissions[0] != null && mainControl.hero.currentMissions[0].origin == mainControl.currentIsland.island)
                    SetPopUp(InGamePopUpSituations.Mission_Menu);
                break;
            case InGamePopUpSituations.Save_Overwrite:
                // After declining an overwrite the save menu is shown again so another slot can be
                // picked; the slot being played stays as it was.
                CallSaveGameMenu();
                break;
        }
        SetPopUp(InGamePopUpSituations.None);
    }
    #endregion

    #region Options
    //Resolution
    public void ResolutionIncrease()
    {
        // Cycles through Screen.resolutions from index 4 to the last entry. Stepping past the end
        // goes back to 4, and ResolutionDecrease below 4 wraps to the end. With 10 resolutions,
        // increasing at 9 gives 4 and decreasing at 4 gives 9. The new size is always applied
        // fullscreen.
        if (MainControl.currentResolutionIndex < Screen.resolutions.Length - 1)
        {
            MainControl.currentResolutionIndex++;
        }
        else
        {
            MainControl.currentResolutionIndex = 4;
        }
        Screen.SetResolution(Screen.resolutions[MainControl.currentResolutionIndex].width, Screen.resolutions[MainControl.currentResolutionIndex].height, true);
        // UpdateOptionsInterface reads Screen.width and height a frame later, after the resolution
        // change has taken effect.
        StartCoroutine(UpdateOptionsInterface());
    }

    public void ResolutionDecrease()
    {
        if (MainControl.currentResolutionIndex > 4)
        {
            MainControl.currentResolutionIndex--;
        }
        else
        {
            MainControl.currentResolutionIndex = Screen.resolutions.Length - 1;
        }

        Screen.SetResolution(Screen.resolutions[MainControl.currentResolutionIndex].width, Screen.resolutions[MainControl.currentResolutionIndex].height, true);
        StartCoroutine(UpdateOptionsInterface());
    }

    //Quality
    public void QualityIncrease()
    {
        // Quality wraps in both directions across the project's named levels.
        if (QualitySettings.GetQualityLevel() < QualitySettings.names.Length - 1)
            QualitySettings.IncreaseLevel();
        else
            QualitySettings.SetQualityLevel(0);
        StartCoroutine(UpdateOptionsInterface());
    }
    public void QualityDecrease()
    {
        if (QualitySettings.GetQualityLevel() > 0)
            QualitySettings.DecreaseLevel();
        else
            QualitySettings.SetQualityLevel(QualitySettings.names.Length - 1);
        StartCoroutine(UpdateOptionsInterface());
    }

    public void SetMusicVolume()
    {
        // Stores the slider value in MainControl.volume_Music. No audio source is touched here.
        MainControl.volume_Music = musicVolumeScroll.Value;
    }
    public void SetSFXVolume()
    {
        // Stores the slider value only. Live sources receive it the next time PauseOrUnpauseGame
        // or SetAirplaneVolumes writes volumes.
        MainControl.volume_SFX = sfxVolumeScroll.Value;
    }
    public void SetMouseSensitivity()
    {
        // The slider's 0..1 value is scaled to 0..30 and clamped to at least 0.5. A value of 0.5
        // gives 15, and 0.01 gives 0.3, which becomes 0.5. The unscaled slider value is what gets
        // stored.
        float max = 30f;
        float currentSensitivity = Mathf.Clamp(mouseSensitivityScroll.Value * max, 0.5f, max);
        MainControl.mouse_Sensitivity = mouseSensitivityScroll.Value;
        mainControl.hero.m_mouseLook.sensitivityX = currentSensitivity;
        mainControl.hero.m_mouseLook.sensitivityY = currentSensitivity;
    }

    /// <summary>
    /// Sets both engine sources of every airplane in the hangar either to volume_SFX or to zero.
    /// Null entries and a missing hangar are skipped.
    /// </summary>
    public void SetAirplaneVolumes(bool setEnabled)
    {
        if (mainControl && mainControl.hangar)
        {
            foreach (AirplaneControl airplane in mainControl.hangar.airplanesInHangar)
            {
                if (airplane != null)
                {
                    if (setEnabled)
                    {
                        airplane.engineaudiosource.volume = MainControl.volume_SFX;
                        airplane.engineaudiosourcestarting.volume = MainControl.volume_SFX;
                    } else
                    {
                        airplane.engineaudiosource.volume = 0;
                        airplane.engineaudiosourcestarting.volume = 0;
                    }
                }
            }
        }
    }

    public IEnumerator UpdateOptionsInterface()
    {
        // Waits one frame, so the labels show the resolution and quality that have actually been
        // applied.
        yield return null;

        txtResolution.text = Screen.width.ToString() + " x " + Screen.height.ToString();
        txtResolution.Commit();
        // The quality label is the localized form of the current level's name.
        txtQuality.text = GetQualityNameLocalization(QualitySettings.names[QualitySettings.GetQualityLevel()]);
        txtQuality.Commit();
        musicVolumeScroll.Value = MainControl.volume_Music;
        sfxVolumeScroll.Value = MainControl.volume_SFX;
        mouseSensitivityScroll.Value = MainControl.mouse_Sensitivity;
    }
    /// <summary>
    /// Matches Unity's built-in quality level names without regard to case, by upper-casing the
    /// input first. Any other name returns an empty string.
    /// </summary>
    public string GetQualityNameLocalization(string _name)
    {
        _name = _name.ToUpper();
        string toReturn = string.Empty;
        switch (_name)
        {
            case "FASTEST":
                toReturn = MainControl.LocalizedString[LocalizedStringsList.ID.ID_QUALITY_FASTEST];
                break;
            case "FAST":
                toReturn = MainControl.LocalizedString[LocalizedStringsList.ID.ID_QUALITY_FAST];
                break;
            case "SIMPLE":
                toReturn = MainControl.LocalizedString[LocalizedStringsList.ID.ID_QUALITY_SIMPLE];
                break;
            case "GOOD":
                toReturn = MainControl.LocalizedString[LocalizedStringsList.ID.ID_QUALITY_GOOD];
                break;
            case "BEAUTIFUL":
                toReturn = MainControl.LocalizedString[LocalizedStringsList.ID.ID_QUALITY_BEAUTIFUL];
                break;
            case "FANTASTIC":
                toReturn = MainControl.LocalizedString[LocalizedStringsList.ID.ID_QUALITY_FANTASTIC];
                break;
        }
        return toReturn;
    }
    #endregion

    #region HelpPanel
    public void HelpPageUp()
    {
        // Hides the current page and advances, wrapping to page 0 after the last one. It then
        // shows the new page and rewrites the one-based counter. With 3 pages, index 2 goes to 0
        // and the counter reads 1/3.
        helpPages[currentHelpPage].SetActive(false);
        if (currentHelpPage < helpPages.Length - 1)
        {
            currentHelpPage++;
        }
        else
        {
            currentHelpPage = 0;
        }
        helpPages[currentHelpPage].SetActive(true);
        txt_currentAndMaxHelpPage.text = (currentHelpPage + 1).ToString() + "/" + helpPages.Length.ToString();
    }
    public void HelpPageDown()
    {
        // Mirrors HelpPageUp: from index 0 it wraps to the last page.
        helpPages[currentHelpPage].SetActive(false);
        if (currentHelpPage > 0)
        {
            currentHelpPage--;
        }
        else
        {
            currentHelpPage = helpPages.Length - 1;
        }
        helpPages[currentHelpPage].SetActive(true);
        txt_currentAndMaxHelpPage.text = (currentHelpPage + 1).ToString() + "/" + helpPages.Length.ToString();
    }
    #endregion

    #region MissionLog
    public void ConfigureMissionLog()
    {
        // Only the hero's first mission is shown. With no hero, no mission or a null first entry,
        // the no-mission panel is shown instead.
        if (mainControl && mainControl.hero)
        {
            if (mainControl.hero.currentMissions.Count > 0 && mainControl.hero.currentMissions[0] != null)
            {
                noMissionPanel.SetActive(false);
                missionLogPanel.SetActive(true);

                missionLog_Package.text = MainControl.GetPackageName(mainControl.hero.currentMissions[0].package).ToUpper();
                missionLog_Origin.text = IslandManager.GetIslandName(mainControl.hero.currentMissions[0].origin).ToUpper();
                missionLog_Destination.text = IslandManager.GetIslandName(mainControl.hero.currentMissions[0].place).ToUpper();
                // Illegal missions get the illegal label in red plus the caution marker. The
                // picked-up marker follows packageWasTaken.
                missionLog_Classification.text = (mainControl.hero.currentMissions[0].missionType == InteractMission.MissionType.Illegal) ? MainControl.LocalizedString[LocalizedStringsList.ID.ID_INGAME_MISSIONS_INFO_ILEGAL] : MainControl.LocalizedString[LocalizedStringsList.ID.ID_INGAME_MISSIONS_INFO_LEGAL];
                missionLog_Classification.color = (mainControl.hero.currentMissions[0].missionType == InteractMission.MissionType.Illegal) ? Color.red : Color.white;
                missionLog_CautionWarning.SetActive(mainControl.hero.currentMissions[0].missionType == InteractMission.MissionType.Illegal);
                missionLog_PackagePickedUp.SetActive(mainControl.hero.currentMissions[0].packageWasTaken);
                missionLog_Reward.text = MainControl.MONEY_UNIT + mainControl.hero.currentMissions[0].missionReward.ToString("00.00");
            }
            else
            {
                noMissionPanel.SetActive(true);
                missionLogPanel.SetActive(false);
            }
        }
        else
        {
            noMissionPanel.SetActive(true);
            missionLogPanel.SetActive(false);
        }
    }
    #endregion

    #region MapMissions

    /// <summary>
    /// ConfigureMissionMap calls this when the hero is at the destination with the package. It
    /// expects at least one entry in hero.currentMissions and resolves the first one.
    /// </summary>
    public void DeliverMission()
    {
        // The delivery ends the mission, and with it the police check of an illegal package.
        StopCoroutine("CheckPunishment");
        // StopCoroutine with a name stops only coroutines started by that name, which matches the
        // StartCoroutine("CheckPunishment") call. The flag is cleared here because the stopped
        // loop never reaches its own reset.
        isCheckingPunishment = false;
        missionMenuScreen.SetActive(true);
        mainControl.soundManager.PlaySound(mainControl.sfx_deliverOrder, false);
        missionFullMap.SetActive(false);

        //Checks if the mission is illegal
        if (mainControl.hero.currentMissions[0].missionType == InteractMission.MissionType.Illegal)
        {
            // Random.Range with integer bounds returns 0 to 99. With a caught chance of 10 and a
            // not-paid chance of 15, rolls of 0..10 mean caught, 11..25 mean not paid, and 26..99
            // pay out. Legal missions skip the roll entirely.
            int chance = UnityEngine.Random.Range(0, 100);

            //Caught with package
            if(chance <= MainControl.ILLEGAL_MISSION_CHANCE_OF_GETTING_CAUGHT)
            {                
                // Caught: the mission is dropped, and the fine is taken only if the player can
                // cover all of it. ConfigureMissionMap then runs with no mission, so it lays out
                // new offers instead of calling back into this method.
                mainControl.hero.currentMissions.Clear();

                if (mainControl.hero.money >= MainControl.PUNISHMENT_MONEY)
                    mainControl.RemovePlayerMoney(MainControl.PUNISHMENT_MONEY);

                CallIllegalMessageCaught();
                ClearMissionMap();
                ConfigureMissionMap();
                return;

            }//Contractor did not pay
            else if (chance > MainControl.ILLEGAL_MISSION_CHANCE_OF_GETTING_CAUGHT && chance <= (MainControl.ILLEGAL_MISSION_CHANCE_OF_NOT_GETTING_PAID + MainControl.ILLEGAL_MISSION_CHANCE_OF_GETTING_CAUGHT))
            {
                // Not paid: the mission is dropped with no reward and no fine.
                mainControl.hero.currentMissions.Clear();
                CallIllegalMessageNotPaid();
                ClearMissionMap();
                ConfigureMissionMap();
                return;
            }
        }

        //Complete mission
        mainControl.AddPlayerMoney(mainControl.hero.currentMissions[0].missionReward);
        // The reward and destination are read from the first mission before the list is cleared.
        // The static mission markers are then reset, with -1 for the mission info, and the current
        // island's mission tower is hidden.
        mainControl.hero.currentMissions[0].packageWasTaken = false;
        CallMissionCompleteMessage(mainControl.hero.currentMissions[0].place);
        mainControl.hero.currentMissions.Clear();
        MainControl.currentMissionInfo = -1;
        MainControl.currentMissionPackageTaken = false;
        ClearMissionMap();
        mainControl.currentIsland.missionTower.gameObject.SetActive(false);
    }
    /// <summary>
    /// Closing the map advances tutorial steps 8 and 19. The method resets the popup situation,
    /// hides the menu and map, and unpauses.
    /// </summary>
    public void CloseMissionMap()
    {
		if (!TutorialController.TUTORIAL_DONE)
        {
			switch (TutorialController.currentStep)
			{
			case 8:
				if (TutorialController.TutorialNextStep != null)
					TutorialController.TutorialNextStep ();
				break;
			case 19:
				if (TutorialController.TutorialNextStep != null)
					TutorialController.TutorialNextStep ();
				break;
			}
		}
        missionFullMap.SetActive(false);
        currentPopUpSituation = InGamePopUpSituations.None;
        missionMenuScreen.SetActive(false);
        PauseOrUnpauseGame(false);
        
    }

    /// <summary>
    /// Adds the offer selected in OpenMissionInfo, with no mission count check here. Remaining
    /// MissionAvailable icons are reset, and the icons are rebuilt around the new mission's origin
    /// and destination. Outside the tutorial, a save prompt follows.
    /// </summary>
    public void AcceptMission()
    {
        mainControl.soundManager.PlaySound(mainControl.sfx_getOrder, false);

        if (!TutorialController.TUTORIAL_DONE)
        {
            switch (TutorialController.currentStep)
            {
                case 7:
                    if (TutorialController.TutorialNextStep != null)
                        TutorialController.TutorialNextStep();
                    break;
            }
        }
        mainControl.hero.currentMissions.Add(temp_CurrentSelectedMission);
        ClearMissionMap_MissionAvailable();
        ConfigureMapIcons();
        missionConfirmationPanel.SetActive(false);
        if (TutorialController.TUTORIAL_DONE)
            SetPopUp(InGamePopUpSituations.Saving_Game_After_Accept_Mission);
    }

    private bool isCheckingPunishment = false;
    /// <summary>
    /// The flag keeps a second start from running a parallel loop. It is cleared on the busted exit
    /// and when the mission is delivered.
    /// </summary>
    private IEnumerator CheckPunishment()
    {
        //Checks if it's already running
        if (isCheckingPunishment)
            yield break;
        //Locks it to run only this instance 
        isCheckingPunishment = true;
        //create the base timerTime for the Punishment Sequence 
        float timerTime = 0f;
        // Checks once per interval. The timer grows by Time.deltaTime each frame, and once it
        // passes TIME_TO_CHECK_PUNISHMENT a roll of 0..99 at or below the caught chance busts the
        // player. Any other roll resets the timer. With a 30 second interval and a caught chance
        // of 10, each check has an 11 in 100 chance.
        while (true)
        {
            if (timerTime > MainControl.TIME_TO_CHECK_PUNISHMENT)
            {
                //Sees if the punishment will brake the current mission
                int willGetCaught = UnityEngine.Random.Range(0, 100);
                if (willGetCaught <= MainControl.ILLEGAL_MISSION_CHANCE_OF_GETTING_CAUGHT)
                {
                    mainControl.hero.currentMissions.Clear();
                    // If the fine is affordable, it is subtracted directly from hero.money.
                    // Otherwise money is set to 0, lastIsland is set to Island03, and currentWorld
                    // is recomputed from GetCurrentWorld before the save.
                    if (mainControl.hero.money >= MainControl.PUNISHMENT_MONEY)
                    {
                        mainControl.hero.money -= MainControl.PUNISHMENT_MONEY;
                    }
                    else
                    {
                        mainControl.hero.money = 0;
                        MainControl.lastIsland = IslandManager.IslandRegistered.Island03;
                        MainControl.currentWorld = mainControl.GetCurrentWorld();
                        MainControl.previousWorld = string.Empty;
                    }
                    // The game is saved before the Busted popup appears, so the LoadGame in
                    // PopUpOk restores exactly this state.
                    mainControl.CallSaveGame();
                    mainControl.SaveGame();

                    SetPopUp(InGamePopUpSituations.Busted);
                    isCheckingPunishment = false;
                    yield break;
                }

                //Reset timerTime
                timerTime = 0f;
            }
            else
                timerTime += Time.deltaTime;            

            yield return null;
        }
    }

    /// <summary>
    /// Cancels the confirmation panel and drops the selected offer. Tutorial steps 3, 4 and 6
    /// advance here.
    /// </summary>
    public void CloseMission()
    {
        if (!TutorialController.TUTORIAL_DONE)
        {
            switch (TutorialController.currentStep)
            {
				case 3:
					if (TutorialController.TutorialNextStep != null)
						TutorialController.TutorialNextStep ();
					break;
				case 4:
					if (TutorialController.TutorialNextStep != null)
						TutorialController.TutorialNextStep ();
					break;
				case 6:
					if (TutorialController.TutorialNextStep != null)
						TutorialController.TutorialNextStep ();
					break;
            }
        }
        temp_CurrentSelectedMission = null;
        ConfigureMapIcons();
        missionConfirmationPanel.SetActive(false);
    }

    /// <summary>
    /// Both mission result panels and the map close, and the save slot menu opens, which keeps the
    /// game paused.
    /// </summary>
    public void CloseMissionCompleteAndPackage()
    {
        missionCompletePanel.SetActive(false);
        missionGetPackagePanel.SetActive(false);
        missionMenuScreen.SetActive(false);
        missionFullMap.SetActive(false);
        CallSaveGameMenu();
    }

    /// <summary>
    /// Fills the confirmation panel for the clicked icon's mission and stores that mission for
    /// AcceptMission. During the tutorial the Accept button is blocked, except at step 7 for a
    /// legal mission.
    /// </summary>
    public void OpenMissionInfo(MapIconButton mapIconBtn)
    {
        missionInfo_BtnClose_Blocker.SetActive(false);
        if (!TutorialController.TUTORIAL_DONE)
        {
            missionInfo_BtnAccept_Blocker.SetActive(true);
            switch (TutorialController.currentStep)
            {
                case 7:
                    if (mapIconBtn.m_mission.missionType == InteractMission.MissionType.Legal)
                    {
                        missionInfo_BtnAccept_Blocker.SetActive(false);
                    }
                    break;
            }
        }
        else
        {
            missionInfo_BtnAccept_Blocker.SetActive(false);
        }

        temp_CurrentSelectedMission = mapIconBtn.m_mission;

        missionInfo_PlayerName.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_Mission_HelloPlayer] + " " + MainControl.playerName + "!";

        // Placeholders are filled with Replace: {0} is the destination island, {1} the package and
        // {2} the origin island. The whole text is then upper-cased.
        string locationsText = MainControl.LocalizedString[LocalizedStringsList.ID.ID_Mission_IslandsInfo];
        locationsText = locationsText.Replace("{0}",IslandManager.GetIslandName(mapIconBtn.m_mission.place));
        locationsText = locationsText.Replace("{1}",MainControl.GetPackageName(mapIconBtn.m_mission.package));
        locationsText = locationsText.Replace("{2}",IslandManager.GetIslandName(mapIconBtn.m_mission.origin));

        missionInfo_MissionLocations.text = locationsText.ToUpper() ;
        missionInfo_MissionLocations.Commit();

        missionInfo_MissionPayment.text = MainControl.MONEY_UNIT + mapIconBtn.m_mission.missionReward.ToString("00.00");

        missionInfo_MissionType.text = (mapIconBtn.m_mission.missionType == InteractMission.MissionType.Illegal) ? MainControl.LocalizedString[LocalizedStringsList.ID.ID_INGAME_MISSIONS_INFO_ILEGAL] : MainControl.LocalizedString[LocalizedStringsList.ID.ID_INGAME_MISSIONS_INFO_LEGAL];
        missionInfo_MissionType.color = (mapIconBtn.m_mission.missionType == InteractMission.MissionType.Illegal) ? Color.red : Color.white;

        //Update portrait
        if (mapIconBtn.m_mission.missionType == InteractMission.MissionType.Illegal)
        {
            // Illegal offers show the fixed illegal portrait. Legal offers use the destination's
            // portrait from GetPortrait, which returns null for islands it does not list.
            avatarPortrait_MissionInfo.SetSprite(avatarPortraits[IDX_PORTRAIT_ILLEGAL].spriteId);
        }
        else
        {
            avatarPortrait_MissionInfo.SetSprite(GetPortrait(mapIconBtn.m_mission.place).spriteId);
        }

        //wait for ok
        missionConfirmationPanel.SetActive(true);
    }

    /// <summary>
    /// Opens the mission map for the current island and decides what happens there from the hero's
    /// first mission: deliver, hand over the package, or, with no mission, lay out new offers. The
    /// close button is available only after the tutorial.
    /// </summary>
    public void ConfigureMissionMap()
    {
        missionFullMap.SetActive(true);
        missionMap_CloseBTN.SetActive(TutorialController.TUTORIAL_DONE);
        ConfigureMapIcons();

        if (mainControl.hero.currentMissions.Count > 0 && mainControl.hero.currentMissions[0] != null)
        {
            // At the destination without the package, the method returns early and skips the
            // marker and the final icon refresh. With the package, DeliverMission resolves the
            // mission. DeliverMission may call back into this method, but only after clearing the
            // missions, so that inner call takes the no-mission branch.
            if (mainControl.currentIsland.island == mainControl.hero.currentMissions[0].place)
            {
                if (!mainControl.hero.currentMissions[0].packageWasTaken)
                    return;

                DeliverMission();
            }
            else if (mainControl.currentIsland.island == mainControl.hero.currentMissions[0].origin)
            {
                // The package is handed over only once at the origin: the panel is shown and both
                // packageWasTaken and the static flag are set. A second visit returns early.
                if (mainControl.hero.currentMissions[0].packageWasTaken)
                    return;

                //Get Here
                missionInfo_PlayerName_PackageTaken.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_Mission_HelloPlayer] + " " + MainControl.playerName + "!";
                string locationsText = MainControl.LocalizedString[LocalizedStringsList.ID.ID_Mission_PackageTakenInfo];
                locationsText = locationsText.Replace("{0}", MainControl.GetPackageName(mainControl.hero.currentMissions[0].package).ToUpper());
                locationsText = locationsText.Replace("{1}", IslandManager.GetIslandName(mainControl.hero.currentMissions[0].place).ToUpper());

                missionInfo_Locations_PackageTaken.text = locationsText;
                missionGetPackagePanel.SetActive(true);

                mainControl.hero.currentMissions[0].packageWasTaken = true;

                MainControl.currentMissionPackageTaken = true;

                // While an illegal package is carried, the police may bust the player.
                if (mainControl.hero.currentMissions[0].missionType == InteractMission.MissionType.Illegal)
                    StartCoroutine("CheckPunishment");

                //Update portrait
                avatarPortrait_MissionPackage.SetSprite(GetPortrait(mainControl.hero.currentMissions[0].origin).spriteId);
            }
        }
        else
        {
            // With no mission, the offers are rebuilt from scratch.
            ClearMissionMap();

            if (TutorialController.TUTORIAL_DONE)
            {
                tempMissions.Clear();
                // Draws MAX_MISSIONS_AVAILABLE offers. A roll below
                // CHANCE_OF_GETTING_ILLEGAL_MISSIONS asks the tower for GetRandomMission(false),
                // and any other roll asks for GetRandomMission(true).
                for (int n = 0; n < MainControl.MAX_MISSIONS_AVAILABLE; n++)
                {
                    //Gets random chance
                    int chance = UnityEngine.Random.Range(0, 100);
                    if (chance < MainControl.CHANCE_OF_GETTING_ILLEGAL_MISSIONS)
                    {
                        tempMissions.Add(mainControl.tower.GetRandomMission(false));
                    }
                    else
                    {
                        tempMissions.Add(mainControl.tower.GetRandomMission(true));
                    }
                }

                //Adds random missions to a random location
                foreach (IslandManager island in mainControl.islandList)
                {
                    // Offers go to non-landmark islands in islandList order, one per matching
                    // icon. Every such icon is set to MissionAvailable, but once tempMissions runs
                    // out, later icons keep whatever m_mission they already held.
                    if (island.islandSize != IslandManager.IslandSize.Landmark)
                    {
                        foreach (MapIconButton mapIco in islandIcons)
                        {
                            if (mapIco.m_island == island.island)
                            {
                                mapIco.currentState = MapIconButton.IslandStates.MissionAvailable;
                                mapIco.ConfigureButton();
                                if (tempMissions.Count > 0)
                                {
                                    mapIco.m_mission = tempMissions[0];
                                    tempMissions.Remove(tempMissions[0]);
                                }
                            }
                        }
                    }
                }
                tempMissions.Clear();
            }
            else
            {
                // During the tutorial, step 2 advances here and the offers are fixed in kind.
                // Every offer except the last uses GetRandomMission(true), and the last uses
                // GetRandomMission(false). With 3 offers this gives true, true, false.
                if (TutorialController.TutorialNextStep != null && TutorialController.currentStep == 2)
                {
                    TutorialController.TutorialNextStep();
                }
                for (int n = 0; n < MainControl.MAX_MISSIONS_AVAILABLE; n++)
                {
                    if (n < MainControl.MAX_MISSIONS_AVAILABLE - 1)
                        tempMissions.Add(mainControl.tower.GetRandomMission(true));
                    else
                        tempMissions.Add(mainControl.tower.GetRandomMission(false));

                }

                //Adds random missions to a random location
                foreach (IslandManager island in mainControl.islandList)
                {
                    // Offers are spread over the islands the same way as after the tutorial.
                    if (island.islandSize != IslandManager.IslandSize.Landmark)
                    {
                        foreach (MapIconButton mapIco in islandIcons)
                        {
                            if (mapIco.m_island == island.island)
                            {
                                mapIco.currentState = MapIconButton.IslandStates.MissionAvailable;
                                mapIco.ConfigureButton();
                                if (tempMissions.Count > 0)
                                {
                                    mapIco.m_mission = tempMissions[0];
                                    tempMissions.Remove(tempMissions[0]);
                                }
                            }
                        }
                    }
                }
                tempMissions.Clear();
            }
        }

        // Placement uses the same scaling as OpenFullMap. Inside an airplane, this branch requires
        // hero.currentAirplane to be set.
        if (MainControl.PLAYER_OUTSIDE_AIRPLANE)
            youAreHereIcon.SetActive(false);
        else
        {
            youAreHereIcon.SetActive(true);
            youAreHereIcon.transform.localPosition = new Vector3(mainControl.hero.currentAirplane.transform.position.x * maxMapSizeX * mapSizeModifierX / maxSceneSizeX, mainControl.hero.currentAirplane.transform.position.z * maxMapSizeZ * mapSizeModifierZ / maxSceneSizeZ, youAreHereIcon.transform.localPosition.z);
        }

        ConfigureMapIcons();
    }

    /// <summary>
    /// Rebuilds every icon's visibility and state. With a mission, the origin icon is visible as
    /// PickUpHere until the package is taken, then hidden with state None. The destination icon is
    /// DeliverHere and becomes visible only once the package is taken. All other icons are hidden
    /// with their state left as is. With no mission, landmark icons are shown. ConfigureButton runs
    /// last for each icon, so it sees the final state.
    /// </summary>
    public void ConfigureMapIcons()
    {
        foreach (MapIconButton mapIco in islandIcons)
        {
            mapIco.m_mapIcon.SetVisibility(false);

            if(mainControl.hero.currentMissions.Count > 0)
            {
                mapIco.m_mapIcon.SetVisibility(false);

                if (mapIco.m_island == mainControl.hero.currentMissions[0].origin)
                {
                    if (!mainControl.hero.currentMissions[0].packageWasTaken)
                    {
                        mapIco.m_mapIcon.SetVisibility(true);
                        mapIco.currentState = MapIconButton.IslandStates.PickUpHere;
                    }
                    else
                    {
                        mapIco.currentState = MapIconButton.IslandStates.None;
                    }
                }
                else if (mapIco.m_island == mainControl.hero.currentMissions[0].place)
                {
                    if (mainControl.hero.currentMissions[0].packageWasTaken)
                    {
                        mapIco.m_mapIcon.SetVisibility(true);
                    }
                    mapIco.currentState = MapIconButton.IslandStates.DeliverHere;
                }
            }
            else if (mainControl.GetIsland(mapIco.m_island) != null && mainControl.GetIsland(mapIco.m_island).islandSize == IslandManager.IslandSize.Landmark)
            {               
                mapIco.m_mapIcon.SetVisibility(true);
            }

            mapIco.ConfigureButton();
        }
    }
    /// <summary>
    /// Resets every icon to None and hidden, then shows landmark icons again when there is no
    /// active mission.
    /// </summary>
    public void ClearMissionMap()
    {
        foreach (MapIconButton mapIco in islandIcons)
        {
            mapIco.currentState = MapIconButton.IslandStates.None;
            mapIco.m_mapIcon.SetVisibility(false);
            mapIco.ConfigureButton();

            if (mainControl.hero.currentMissions.Count <= 0 && mainControl.GetIsland(mapIco.m_island) != null && mainControl.GetIsland(mapIco.m_island).islandSize == IslandManager.IslandSize.Landmark)
            {
                mapIco.m_mapIcon.SetVisibility(true);
            }
        }
    }
    /// <summary>
    /// Withdraws unaccepted offers only. Icons in other states keep their state but are still
    /// reconfigured.
    /// </summary>
    public void ClearMissionMap_MissionAvailable()
    {
        foreach (MapIconButton mapIco in islandIcons)
        {
            if (mapIco.currentState == MapIconButton.IslandStates.MissionAvailable)
                mapIco.currentState = MapIconButton.IslandStates.None;
            mapIco.ConfigureButton();
        }
    }

    /// <summary>
    /// Maps a registered island to its portrait sprite. Islands without a case, such as Island03,
    /// return null.
    /// </summary>
    public tk2dBaseSprite GetPortrait(IslandManager.IslandRegistered isl)
    {
        switch (isl)
        {
            case IslandManager.IslandRegistered.Island02:
                return avatarPortraits[IDX_PORTRAIT_ISLAND_OHA];
            case IslandManager.IslandRegistered.Island04:
                return avatarPortraits[IDX_PORTRAIT_ISLAND_LAKIMAIKAL];
            case IslandManager.IslandRegistered.Island05:
                return avatarPortraits[IDX_PORTRAIT_ISLAND_NANI];
            case IslandManager.IslandRegistered.Island06:
                return avatarPortraits[IDX_PORTRAIT_ISLAND_OLA];
            case IslandManager.IslandRegistered.Island07:
                return avatarPortraits[IDX_PORTRAIT_ISLAND_KANAKA];
            case IslandManager.IslandRegistered.Island08:
                return avatarPortraits[IDX_PORTRAIT_ISLAND_KEIKI];
            case IslandManager.IslandRegistered.Island09:
                return avatarPortraits[IDX_PORTRAIT_ISLAND_PUUWAI];
            case IslandManager.IslandRegistered.Island10:
                return avatarPortraits[IDX_PORTRAIT_ISLAND_KAIMANA];
            case IslandManager.IslandRegistered.Island12:
                return avatarPortraits[IDX_PORTRAIT_ISLAND_HONUA];
            default:
                {
                    return null;
                }
        }
    }
    #endregion

    #region MissionMessages
    public void CallIllegalMessageCaught()
    {
        missionIllegalMenuCaught.SetActive(true);
    }
    public void CallIllegalMessageNotPaid()
    {
        missionIllegalMenuNotPaid.SetActive(true);
    }
    public void CallMissionCompleteMessage(IslandManager.IslandRegistered isl)
    {
        // The portrait follows the island passed in, as mapped by GetPortrait.
        avatarPortrait_MissionComplete.SetSprite(GetPortrait(isl).spriteId);

        missionCompletePanel.SetActive(true);
    }
    /// <summary>
    /// All three result messages close the same way: the menu, map and message are hidden, and the
    /// save slot menu opens while the game stays paused.
    /// </summary>
    public void CloseIllegalMessageCaught()
    {
        missionMenuScreen.SetActive(false);
        missionFullMap.SetActive(false);
        missionIllegalMenuCaught.SetActive(false);
        CallSaveGameMenu();
    }
    public void CloseIllegalMessageNotPaid()
    {
        missionMenuScreen.SetActive(false);
        missionFullMap.SetActive(false);
        missionIllegalMenuNotPaid.SetActive(false);
        CallSaveGameMenu();
    }
    public void CloseMissionCompleteMessage()
    {
        missionMenuScreen.SetActive(false);
        missionFullMap.SetActive(false);
        missionCompletePanel.SetActive(false);
        CallSaveGameMenu();
    }
    #endregion

    #region Fuel Tank

    /// <summary>
    /// Tutorial step 9 advances here. Every hangar airplane runs SetUpgrades before the window
    /// reads fuel values. The game then pauses and the Jabiru is preselected, and the texts appear
    /// one frame later.
    /// </summary>
    public void CallFuelTankMenu()
    {
        if(!TutorialController.TUTORIAL_DONE)
            switch(TutorialController.currentStep)
            {
                case 9:
                    if (TutorialController.TutorialNextStep != null)
                        TutorialController.TutorialNextStep();
                    break;
            }
        foreach(AirplaneControl airplane in mainControl.hangar.airplanesInHangar)
        {
            airplane.SetUpgrades();
        }
        PauseOrUnpauseGame(true);
        SelectAirplaneToRefill(AirplaneControl.AirplaneType.Jabiru);
        fuelTankWindow.SetActive(true);
    }

    public void CloseFuelTankMenu()
    {
        // After this reset to None, the tank readouts cannot be refreshed until another airplane
        // is selected.
        currentAirplaneSelected = AirplaneControl.AirplaneType.None;
        PauseOrUnpauseGame(false);
        fuelTankWindow.SetActive(false);
    }

    public void SelectAirplaneToRefill(AirplaneControl.AirplaneType _airplane)
    {
        currentAirplaneSelected = _airplane;
        StartCoroutine("UpdateFuelTankInterface");
    }

    /// <summary>
    /// Tutorial step 10 advances here. The price is the missing litres times FUEL_LITRE_PRICE, so a
    /// max of 80, current fuel of 30 and price of 1.5 give 75. This method does not compare the
    /// price with the player's money. The refill blocker set in UpdateFuelTankInterface covers the
    /// button when the price is above the money or is zero.
    /// </summary>
    public void RefillAirplane()
    {
        if (!TutorialController.TUTORIAL_DONE)
            switch (TutorialController.currentStep)
            {
                case 10:
                    if (TutorialController.TutorialNextStep != null)
                        TutorialController.TutorialNextStep();
                    break;
            }
        //Calculate Price First
        float totalPrice = (mainControl.hangar.airplanesInHangar[(int)currentAirplaneSelected - 1].maxFuel - mainControl.hangar.airplanesInHangar[(int)currentAirplaneSelected - 1].currentFuel) * MainControl.FUEL_LITRE_PRICE;
        
        //pay now
        mainControl.RemovePlayerMoney(totalPrice);

        //Update Fuel
        mainControl.hangar.airplanesInHangar[(int)currentAirplaneSelected - 1].currentFuel = mainControl.hangar.airplanesInHangar[(int)currentAirplaneSelected - 1].maxFuel;

        //Update interface
        StartCoroutine("UpdateFuelTankInterface");
    }

    /// <summary>
    /// The one-frame wait lets CallFuelTankMenu activate the window before the texts are written.
    /// The selected airplane sits at its type value minus one in airplanesInHangar.
    /// </summary>
    private IEnumerator UpdateFuelTankInterface()
    {
        //Update Texts
        yield return null;
        fuelTank_AirplaneName.text = AirplaneControl.GetAirplaneName(currentAirplaneSelected);
        fuelTank_AirplaneName.Commit();
        fuelTank_CurrentFuel.text = mainControl.hangar.airplanesInHangar[(int)currentAirplaneSelected - 1].currentFuel.ToString("00.0") + "/" + mainControl.hangar.airplanesInHangar[(int)currentAirplaneSelected - 1].maxFuel.ToString("00.0") + " L.";
        fuelTank_CurrentFuel.Commit();

        float priceToPay = (mainControl.hangar.airplanesInHangar[(int)currentAirplaneSelected - 1].maxFuel - mainControl.hangar.airplanesInHangar[(int)currentAirplaneSelected - 1].currentFuel) * MainControl.FUEL_LITRE_PRICE;
        fuelTank_PlayerMoney.text = MainControl.MONEY_UNIT + mainControl.hero.money.ToString("00.00");
        fuelTank_PlayerMoney.Commit();
        fuelTank_RefillPrice.text = MainControl.MONEY_UNIT + priceToPay.ToString("00.00");
        fuelTank_RefillPrice.Commit();

        // The total switches to the negative colour when the refill costs more than the player
        // has.
        fuelTank_Total.color = (priceToPay > mainControl.hero.money) ? fuelTank_negativeColor : fuelTank_defaultColor;
        fuelTank_Total.text = MainControl.MONEY_UNIT + priceToPay.ToString("00.00");
        fuelTank_Total.Commit();

        fuelTank_RefillBtnBlocker.SetActive(priceToPay > mainControl.hero.money || priceToPay == 0);

        for (int n = 0; n < fuelTank_AirplaneButtons.Length; n++)
        {
            fuelTank_AirplaneButtons[n].SetActive(mainControl.currentUnlockedAirplanes[n] != 1);
        }
    }


    #endregion

    #region Hangar

    /// <summary>
    /// A null airplane is ignored before pausing. Otherwise tutorial step 11 advances, the airplane
    /// becomes the hangar selection, and the window opens on its current-airplane page.
    /// </summary>
    public void CallHangarMenu(AirplaneControl _airplane)
    {
        if (!_airplane)
            return;

        PauseOrUnpauseGame(true);

        if (!TutorialController.TUTORIAL_DONE)
            switch (TutorialController.currentStep)
            {
                case 11:
                    if (TutorialController.TutorialNextStep != null)
                        TutorialController.TutorialNextStep();
                    break;
            }
        hangarCurrentAirplaneSelected = _airplane;
        hangarWindow.SetActive(true);
        hangarContentCurrentAirplane.SetActive(true);
        hangarContentUpgrades.SetActive(false);
        hangerNewAirplaneWindow.SetActive(false);
        StartCoroutine("UpdateHangarInterface");
    }
    public void CloseHangarMenu()
    {
        // Clearing the selection makes UpdateHangarInterface return at once, so no stale airplane
        // is written afterwards.
        hangarCurrentAirplaneSelected = null;
        hangarWindow.SetActive(false);
        hangarContentCurrentAirplane.SetActive(false);
        hangarContentUpgrades.SetActive(false);
        hangerNewAirplaneWindow.SetActive(false);
        PauseOrUnpauseGame(false);
    }

    public void CallUpgradeWindow()
    {
        hangarContentCurrentAirplane.SetActive(false);
        hangarContentUpgrades.SetActive(true);
        hangerNewAirplaneWindow.SetActive(false);
        hangarCurrentAirplaneSelected.SetUpgrades();
        StartCoroutine("UpdateHangarInterface");
    }

    public void CallAirplanePurchaseWindow()
    {
        hangerNewAirplaneWindow.SetActive(true);
        hangarContentCurrentAirplane.SetActive(false);
        hangarContentUpgrades.SetActive(false);
        StartCoroutine("UpdateHangarInterface");
    }

    /// <summary>
    /// There is no yield return here, so StartCoroutine runs this to completion immediately. It
    /// returns at once when nothing is selected.
    /// </summary>
    private IEnumerator UpdateHangarInterface()
    {
        if (!hangarCurrentAirplaneSelected)
            yield break;

        //Set Texts
        hangarAirplaneName.text = AirplaneControl.GetAirplaneName(hangarCurrentAirplaneSelected.airplaneType);
        hangarAirplaneName.Commit();

        hangarPlayerMoney.text = MainControl.MONEY_UNIT + mainControl.hero.money.ToString("00.00");
        hangarPlayerMoney.Commit();

        hangarCurrentAirplaneFuel.text = hangarCurrentAirplaneSelected.currentFuel.ToString("00.0") + "/" + hangarCurrentAirplaneSelected.maxFuel.ToString("00.0") + " l";
        hangarCurrentAirplaneFuel.Commit();

        // Uses the same range formula as the flight HUD, printed here without the clamp.
        hangarCurrentAirplaneRange.text = (((hangarCurrentAirplaneSelected.airplaneMovement.KMPH_Limit * hangarCurrentAirplaneSelected.currentFuel)) / ((hangarCurrentAirplaneSelected.fuelConsumption / ((int)hangarCurrentAirplaneSelected.m_upgrades[MainControl.UPGRADE_ENGINE].upgradeLevel + 1)) * 60 * 60)).ToString("000.0") + " Km Left";
        hangarCurrentAirplaneRange.Commit();

        hangarCurrentAirplaneSpeed.text = hangarCurrentAirplaneSelected.airplaneMovement.KMPH_Limit.ToString() + " Mp/h";
        hangarCurrentAirplaneSpeed.Commit();

        hangarCurrentAirplaneEngine.text = hangarCurrentAirplaneSelected.m_upgrades[MainControl.UPGRADE_ENGINE].GetUpgradeBonus().ToString() + " hp";
        hangarCurrentAirplaneEngine.Commit();

        // Each upgrade shows its level, its current bonus, the next level's bonus or MAX, and the
        // price of level+1 from upgradePrice. At fuel level 1 the cost shown is upgradePrice[2].
        // At MAX_UPGRADE_LEVEL the cost reads -- and the button object is forced on.
        int fuelUpgLevel = (int)hangarCurrentAirplaneSelected.m_upgrades[MainControl.UPGRADE_FUEL_TANK].upgradeLevel;
        hangarUpgradeMaxFuel_Level.text = "Level:" + fuelUpgLevel.ToString();
        hangarUpgradeMaxFuel_Level.Commit();
        hangarUpgradeMaxFuel_Current.text = hangarCurrentAirplaneSelected.maxFuel.ToString() + " l";
        hangarUpgradeMaxFuel_Current.Commit();
        hangarUpgradeMaxFuel_Next.text = (fuelUpgLevel == MainControl.MAX_UPGRADE_LEVEL) ? "MAX" : hangarCurrentAirplaneSelected.m_upgrades[MainControl.UPGRADE_FUEL_TANK].GetUpgradeBonus(fuelUpgLevel + 1).ToString();
        hangarUpgradeMaxFuel_Next.Commit();
        float fuelUpgPrice = 0;
        if (fuelUpgLevel < MainControl.MAX_UPGRADE_LEVEL)
        {
            fuelUpgPrice = hangarCurrentAirplaneSelected.m_upgrades[MainControl.UPGRADE_FUEL_TANK].upgradePrice[fuelUpgLevel + 1];
            hangarUpgradeButtons[MainControl.UPGRADE_FUEL_TANK].SetActive(fuelUpgPrice > mainControl.hero.money);
        }
        else
        {
            hangarUpgradeButtons[MainControl.UPGRADE_FUEL_TANK].SetActive(true);
        }
        hangarUpgradeMaxFuel_Cost.text = (fuelUpgLevel == MainControl.MAX_UPGRADE_LEVEL) ? "--" : MainControl.MONEY_UNIT + fuelUpgPrice.ToString();
        hangarUpgradeMaxFuel_Cost.Commit();

        int engineUpgLevel = (int)hangarCurrentAirplaneSelected.m_upgrades[MainControl.UPGRADE_ENGINE].upgradeLevel;
        hangarUpgradeEngine_Level.text = "Level:" + engineUpgLevel.ToString();
        hangarUpgradeEngine_Level.Commit();
        hangarUpgradeEngine_Current.text = hangarCurrentAirplaneSelected.m_upgrades[MainControl.UPGRADE_ENGINE].GetUpgradeBonus().ToString() + " hp";
        hangarUpgradeEngine_Current.Commit();
        hangarUpgradeEngine_Next.text = (engineUpgLevel == MainControl.MAX_UPGRADE_LEVEL) ? "MAX" : hangarCurrentAirplaneSelected.m_upgrades[MainControl.UPGRADE_ENGINE].GetUpgradeBonus(engineUpgLevel + 1).ToString();
        hangarUpgradeEngine_Next.Commit();

        float engineUpgPrice = 0;
        if (engineUpgLevel < MainControl.MAX_UPGRADE_LEVEL)
        {
            engineUpgPrice = hangarCurrentAirplaneSelected.m_upgrades[MainControl.UPGRADE_ENGINE].upgradePrice[engineUpgLevel + 1];
            hangarUpgradeButtons[MainControl.UPGRADE_ENGINE].SetActive(engineUpgPrice > mainControl.hero.money);
        }
        else
        {
            hangarUpgradeButtons[MainControl.UPGRADE_ENGINE].SetActive(true);
        }
        hangarUpgradeEngine_Cost.text = (engineUpgLevel == MainControl.MAX_UPGRADE_LEVEL) ? "--" : MainControl.MONEY_UNIT + engineUpgPrice.ToString();
        hangarUpgradeEngine_Cost.Commit();

        hangarUpgradeAirplaneName.text = AirplaneControl.GetAirplaneName(hangarCurrentAirplaneSelected.airplaneType);

        int speedUpgLevel = (int)hangarCurrentAirplaneSelected.m_upgrades[MainControl.UPGRADE_SPEED].upgradeLevel;
        hangarUpgradeSpeed_Level.text = "Level:" + speedUpgLevel.ToString();
        hangarUpgradeSpeed_Level.Commit();
        hangarUpgradeSpeed_Current.text = hangarCurrentAirplaneSelected.m_upgrades[MainControl.UPGRADE_SPEED].GetUpgradeBonus().ToString() + " Mp/h";
        hangarUpgradeSpeed_Current.Commit();
        hangarUpgradeSpeed_Next.text = (speedUpgLevel == MainControl.MAX_UPGRADE_LEVEL) ? "MAX" : hangarCurrentAirplaneSelected.m_upgrades[MainControl.UPGRADE_SPEED].GetUpgradeBonus(speedUpgLevel + 1).ToString();
        hangarUpgradeSpeed_Next.Commit();
        
        float speedUpgPrice = 0;
        if (speedUpgLevel < MainControl.MAX_UPGRADE_LEVEL)
        {
            speedUpgPrice = hangarCurrentAirplaneSelected.m_upgrades[MainControl.UPGRADE_SPEED].upgradePrice[speedUpgLevel + 1];
            hangarUpgradeButtons[MainControl.UPGRADE_SPEED].SetActive(speedUpgPrice > mainControl.hero.money);
        }
        else
        {
            hangarUpgradeButtons[MainControl.UPGRADE_SPEED].SetActive(true);
        }
        hangarUpgradeSpeed_Cost.text = (speedUpgLevel == MainControl.MAX_UPGRADE_LEVEL) ? "--" : MainControl.MONEY_UNIT + speedUpgPrice.ToString();
        hangarUpgradeSpeed_Cost.Commit();

        //All Upgrades Maxed
        bool allUpgradesAtMaximum = true;
        // The next airplane is offered only when every upgrade of this one is at Level_3 or above.
        foreach (AirplaneUpgrades upgs in hangarCurrentAirplaneSelected.m_upgrades)
        {
            if (upgs.upgradeLevel < AirplaneUpgrades.UpgradeLevel.Level_3)
            {
                allUpgradesAtMaximum = false;
                break;
            }
        }

        // The selected type's integer value indexes currentUnlockedAirplanes. The button shows
        // only when that flag is not 1 and the type is below MAX_AIRPLANES.
        if (allUpgradesAtMaximum && (int)hangarCurrentAirplaneSelected.airplaneType < MainControl.MAX_AIRPLANES && mainControl.currentUnlockedAirplanes[(int)hangarCurrentAirplaneSelected.airplaneType] != 1)
        {
            hangarNewAirplaneBTN.SetActive(true);
        }
        else
        {
            hangarNewAirplaneBTN.SetActive(false);
        }

        //Update new Airplane Window
        if ((int)hangarCurrentAirplaneSelected.airplaneType >= mainControl.hangar.airplanesInHangar.Length)
            yield break;
        // airplanesInHangar holds each airplane at its type value minus one, so indexing with the
        // selected type's own value gives the next airplane. The guard above stops this at the end
        // of the array.
        AirplaneControl newAirplane = mainControl.hangar.airplanesInHangar[(int)hangarCurrentAirplaneSelected.airplaneType];

        hangarNewAirplaneBuyBTNBlocker.SetActive(MainControl.AIRPLANE_PRICES[(int)newAirplane.airplaneType - 1] > mainControl.hero.money);
        hangarNewAirplaneName.text = AirplaneControl.GetAirplaneName(newAirplane.airplaneType);
        hangarNewAirplaneName.Commit();
        hangarNewAirplaneCost.text = MainControl.MONEY_UNIT + MainControl.AIRPLANE_PRICES[(int)newAirplane.airplaneType - 1].ToString("00.00");
        hangarNewAirplaneCost.Commit();
        hangarNewAirplaneFuel.text = newAirplane.m_upgrades[MainControl.UPGRADE_FUEL_TANK].GetUpgradeBonus(AirplaneUpgrades.UpgradeLevel.NoUpgrade).ToString("00.0") + " l";
        hangarNewAirplaneFuel.Commit();
        // The new airplane's range uses its base speed and base fuel over its base consumption,
        // with no engine divisor.
        hangarNewAirplaneRange.text = ((newAirplane.m_upgrades[MainControl.UPGRADE_SPEED].GetUpgradeBonus(AirplaneUpgrades.UpgradeLevel.NoUpgrade) * newAirplane.m_upgrades[MainControl.UPGRADE_FUEL_TANK].GetUpgradeBonus(AirplaneUpgrades.UpgradeLevel.NoUpgrade)) / (newAirplane.fuelConsumption * 60 * 60)).ToString("000.0") + " Km";
        hangarNewAirplaneRange.Commit();
        hangarNewAirplaneSpeed.text = newAirplane.m_upgrades[MainControl.UPGRADE_SPEED].GetUpgradeBonus(AirplaneUpgrades.UpgradeLevel.NoUpgrade).ToString() + " Mp/h";
        hangarNewAirplaneSpeed.Commit();
        hangarNewAirplaneEngine.text = newAirplane.m_upgrades[MainControl.UPGRADE_ENGINE].GetUpgradeBonus(AirplaneUpgrades.UpgradeLevel.NoUpgrade).ToString() + " hp";
        hangarNewAirplaneEngine.Commit();
    }

    public void UpgradeAttributeFuel()
    {
        // The upgrade is levelled first, then the player is charged the price that GetUpgradePrice
        // reports after the level-up. SetUpgrades applies the new level before the refresh. No
        // money check happens here; the upgrade button objects that UpdateHangarInterface sets go
        // on when the next level is unaffordable.
        hangarCurrentAirplaneSelected.m_upgrades[MainControl.UPGRADE_FUEL_TANK].LevelUp();
        mainControl.RemovePlayerMoney(hangarCurrentAirplaneSelected.m_upgrades[MainControl.UPGRADE_FUEL_TANK].GetUpgradePrice());
        hangarCurrentAirplaneSelected.SetUpgrades();
        StartCoroutine("UpdateHangarInterface");
    }

    public void UpgradeAttributeEngine()
    {
        // Same sequence as UpgradeAttributeFuel, applied to the engine upgrade.
        hangarCurrentAirplaneSelected.m_upgrades[MainControl.UPGRADE_ENGINE].LevelUp();
        mainControl.RemovePlayerMoney(hangarCurrentAirplaneSelected.m_upgrades[MainControl.UPGRADE_ENGINE].GetUpgradePrice());
        hangarCurrentAirplaneSelected.SetUpgrades();
        StartCoroutine("UpdateHangarInterface");
    }

    public void UpgradeAttributeSpeed()
    {
        // Same sequence as UpgradeAttributeFuel, applied to the speed upgrade.
        hangarCurrentAirplaneSelected.m_upgrades[MainControl.UPGRADE_SPEED].LevelUp();
        mainControl.RemovePlayerMoney(hangarCurrentAirplaneSelected.m_upgrades[MainControl.UPGRADE_SPEED].GetUpgradePrice());
        hangarCurrentAirplaneSelected.SetUpgrades();
        StartCoroutine("UpdateHangarInterface");
    }

    public void FlyWithThisAirplane()
    {
        if (!hangarCurrentAirplaneSelected)
            return;
        
        // Hands the selected airplane to MainControl as the one to fly and lets the current
        // island, if any, set up its flight. Closing the hangar then unpauses.
        mainControl.SetAirplaneReady(hangarCurrentAirplaneSelected);
        if(mainControl.currentIsland)
            mainControl.currentIsland.ConfigureIslandFlight(hangarCurrentAirplaneSelected);
        CloseHangarMenu();
    }

    public void BuyThisAirplane()
    {
        // Unlocks the type after the selected one (enum value plus one) and charges
        // AIRPLANE_PRICES at the selected type's value. It fills the new airplane's tank and
        // rebuilds the island gates and tower missions. The hangar pages are hidden and the
        // AirplaneRange popup is shown, and the refresh then rewrites the hangar texts.
        if ((int)hangarCurrentAirplaneSelected.airplaneType >= MainControl.MAX_AIRPLANES)
            return;

        mainControl.UnlockAirplane(hangarCurrentAirplaneSelected.airplaneType + 1);
        mainControl.RemovePlayerMoney(MainControl.AIRPLANE_PRICES[(int)hangarCurrentAirplaneSelected.airplaneType]);
        mainControl.hangar.airplanesInHangar[(int)hangarCurrentAirplaneSelected.airplaneType].currentFuel = mainControl.hangar.airplanesInHangar[(int)hangarCurrentAirplaneSelected.airplaneType].maxFuel;
        mainControl.currentIsland.ConfigureGates();
        mainControl.tower.ConfigureMissions();
        hangarContentCurrentAirplane.SetActive(false);
        hangarContentUpgrades.SetActive(false);
        hangerNewAirplaneWindow.SetActive(false);
        SetPopUp(InGamePopUpSituations.AirplaneRange);
        mainControl.soundManager.PlaySound(mainControl.sfx_hangarUnlock, false);
        StartCoroutine("UpdateHangarInterface");
    }

    #endregion

    #region player HUD

    public void ToggleLandingGearHud(bool toggleOn)
    {
        // Does nothing when the landing gear info object is not assigned.
        if (airplaneHud_LandingGearInfo)
        {
            airplaneHud_LandingGearInfo.SetActive(toggleOn);
        }
    }

    #endregion
    
    #region SaveGame
    public void CallSaveGameMenu()
    {
        PauseOrUnpauseGame(true);
        Screen.showCursor = true;
        saveMenuWindow.SetActive(true);
        // Each slot gets the current profile. Its exists flag is true when its stored title
        // differs from DEFAULT_SAVEDGAME_TITLE, and the slot whose m_slot equals currentSaveSlot
        // is highlighted.
        for (int n = 0; n < saveSlotBtns.Length; n++)
        {
            saveSlotBtns[n].profile_Slot = MainControl.currentProfileId;
            saveSlotBtns[n].exists = MainControl.savedGames[n] != MainControl.DEFAULT_SAVEDGAME_TITLE;
            saveSlotBtns[n].ConfigureButton();
            if (saveSlotBtns[n].m_slot == MainControl.currentSaveSlot)
            {
                saveSlotBtns[n].m_button.SetSpriteSelected();
            }
            else
            {
                saveSlotBtns[n].m_button.SetSpriteDefault();
            }
        }
    }

    public void CloseSaveGameMenu()
    {
        Screen.showCursor = false;
        // Restores currentSaveSlot from lastSaveSlot, so a slot that was only picked with
        // SetSaveSlot and never saved to is forgotten. After a save, the two values already match.
        MainControl.currentSaveSlot = MainControl.lastSaveSlot;
        saveMenuWindow.SetActive(false);
        PauseOrUnpauseGame(false);
    }

    public void DoSaveGame()
    {
        // An occupied slot asks for confirmation through Save_Overwrite. An empty slot is written
        // at once and becomes lastSaveSlot.
        if (saveSlotBtns[MainControl.currentSaveSlot].exists)
        {
            SetPopUp(InGamePopUpSituations.Save_Overwrite);
        }
        else
        {                       
            ConfirmSaveGame();
            MainControl.lastSaveSlot = MainControl.currentSaveSlot;
            CloseSaveGameMenu();
        }
    }

    public void SetSaveSlot(int id)
    {
        // MainControl.SetSaveSlot decides the new currentSaveSlot, and the highlight then follows
        // it by m_slot.
        mainControl.SetSaveSlot(id);
        for (int n = 0; n < saveSlotBtns.Length; n++)
        {
            if (saveSlotBtns[n].m_slot == MainControl.currentSaveSlot)
            {
                saveSlotBtns[n].m_button.SetSpriteSelected();
            }
            else
            {
                saveSlotBtns[n].m_button.SetSpriteDefault();
            }
        }
    }
    #endregion
    
}
