/*
 * Switches an island between flight and ground states. ConfigureIslandFlight turns off the walking
 * colliders and hides every interaction trigger. ConfigureIslandLand turns them back on and places
 * the hangar airplanes at their pivots. On a Big island all airplanes are placed. On other sizes
 * only the landed airplane is placed, and the rest are moved away and barred from lifting off.
 * Both paths refresh the gates and the tower's missions first, then set
 * MainControl.currentLiftoffPlace from the airplane's pivot. The gate methods tie each gate and
 * hangar trigger to the unlock slots in MainControl.currentUnlockedAirplanes.
 */
using UnityEngine;

public class IslandManager : MonoBehaviour {

	public MainControl mainControl;

	public IslandRegistered island;

    public GameObject fpsColliders;

    public Transform playerSpawnPivot;

	public IslandSize islandSize;

	public InteractionManager missionTower;
	public InteractionManager island_Hangar_1;
	public InteractionManager island_Hangar_2;
	public InteractionManager island_Hangar_3;
	public InteractionManager fuelTank;
	public InteractionManager miniHangar;

	/// <summary>
	/// There is one gate per airplane after the first. Gate i pairs with unlock slot i+1.
	/// </summary>
	public GameObject[] hangarGates = new GameObject[MainControl.MAX_AIRPLANES-1];

	/// <summary>
	/// Pivot index equals the airplane type value minus one, as used when setting
	/// currentLiftoffPlace.
	/// </summary>
	public Transform[] hangarModelPivots = new Transform[MainControl.MAX_AIRPLANES];

	public void ConfigureIslandFlight(AirplaneControl _airplane) {

        fpsColliders.SetActive(false);

		ConfigureGates ();

		// The gate and mission refresh runs before the null check, so it happens even when no
		// airplane is given.
		mainControl.tower.ConfigureMissions ();

		if (_airplane == null)
			return;

		if (islandSize == IslandSize.Big) {

			// The loop length comes from hangarModelPivots, and the same index is used on the
			// hangar's airplane array.
			for(int i = 0; i < hangarModelPivots.Length; i++) {
				mainControl.hangar.airplanesInHangar[i].transform.position = hangarModelPivots[i].position;
                mainControl.hangar.airplanesInHangar[i].transform.rotation = hangarModelPivots[i].rotation;
			}
		}

		if (islandSize != IslandSize.Big) {
				
			// Points the single mini-hangar trigger at the spot matching the airplane, so
			// InteractHangar later picks the same airplane slot. Other types leave the place
			// unchanged.
			switch(_airplane.airplaneType) {
			
			case AirplaneControl.AirplaneType.Jabiru:
				miniHangar.interactionAreaPlace = MainControl.PlaceRegister.Hangar_Airplane_Spot_1;
				break;
				
			case AirplaneControl.AirplaneType.Cessna:
				miniHangar.interactionAreaPlace = MainControl.PlaceRegister.Hangar_Airplane_Spot_2;
				break;
				
			case AirplaneControl.AirplaneType.Bonanza:
				miniHangar.interactionAreaPlace = MainControl.PlaceRegister.Hangar_Airplane_Spot_3;
				break;
				
			}
		}

		// Subtracting one maps the type value to a pivot index. For example, a type value of 2
		// selects pivot 1.
		mainControl.currentLiftoffPlace = hangarModelPivots [(int)(_airplane.airplaneType - 1)];

		// In flight every interaction trigger is hidden, even those ConfigureGates just turned on.
		if (island_Hangar_1 != null)
			island_Hangar_1.gameObject.SetActive (false);
		if (island_Hangar_2 != null)
			island_Hangar_2.gameObject.SetActive (false);
		if (island_Hangar_3 != null)
			island_Hangar_3.gameObject.SetActive (false);
		if (missionTower != null)
			missionTower.gameObject.SetActive (false);
		if (miniHangar != null)
			miniHangar.gameObject.SetActive (false);
		if (fuelTank != null)
			fuelTank.gameObject.SetActive (false);
	}

	public void ConfigureIslandLand(AirplaneControl _airplane) {

        fpsColliders.SetActive(true);

        ConfigureGates ();

        mainControl.tower.ConfigureMissions ();

        if (_airplane == null)
            return;

        if (islandSize == IslandSize.Big) {
			
			for(int i = 0; i < hangarModelPivots.Length; i++) {

				// Every hangar airplane on a Big island is allowed to lift off.
				mainControl.hangar.airplanesInHangar[i].AllowLiftOff();

                // Only the pivot's yaw is copied. Pitch and roll are set to zero.
                mainControl.hangar.airplanesInHangar[i].transform.rotation = Quaternion.Euler(0, 
				                                                               hangarModelPivots[i].rotation.eulerAngles.y,
				                                                               0);
				
				mainControl.hangar.airplanesInHangar[i].transform.position = hangarModelPivots[i].position;
			}

		} else if (islandSize != IslandSize.Big) {
				
			// On any other island only the landed airplane is placed at its pivot. The others are
			// moved far off-map and blocked from lifting off.
			for(int i = 0; i < mainControl.hangar.airplanesInHangar.Length; i++) {
				// The matched airplane is reached through its type value minus one rather than i,
				// which is the same slot when the array is ordered by type.
				if(mainControl.hangar.airplanesInHangar[i].airplaneType == _airplane.airplaneType) {
					mainControl.hangar.airplanesInHangar[(int) _airplane.airplaneType - 1].transform.rotation = Quaternion.Euler(0, 
					                                                                                              hangarModelPivots[(int) _airplane.airplaneType - 1].rotation.eulerAngles.y,
					                                                                                              0);
					mainControl.hangar.airplanesInHangar[(int) _airplane.airplaneType - 1].transform.position = hangarModelPivots[(int) _airplane.airplaneType - 1].position;
				} else { 
					// Airplanes other than the landed one are moved far out of the playable area
					// and blocked from taking off.
					mainControl.hangar.airplanesInHangar[i].transform.position = new Vector3(-10000, 10000, -10000);
					mainControl.hangar.airplanesInHangar[i].DenyLiftOff();
				}
			}
				
			switch(_airplane.airplaneType) {
				
			case AirplaneControl.AirplaneType.Jabiru:
				miniHangar.interactionAreaPlace = MainControl.PlaceRegister.Hangar_Airplane_Spot_1;
				break;
				
			case AirplaneControl.AirplaneType.Cessna:
				miniHangar.interactionAreaPlace = MainControl.PlaceRegister.Hangar_Airplane_Spot_2;
				break;
				
			case AirplaneControl.AirplaneType.Bonanza:
				miniHangar.interactionAreaPlace = MainControl.PlaceRegister.Hangar_Airplane_Spot_3;
				break;
			}
		}

		mainControl.currentLiftoffPlace = hangarModelPivots [(int)(_airplane.airplaneType - 1)];

        // Until TutorialController.TUTORIAL_DONE is set, every trigger is hidden. The hangar
        // triggers that ConfigureGates turned on earlier stay on only after the tutorial is done.
        if (TutorialController.TUTORIAL_DONE) {
            if (missionTower != null) {
                // On a Small island the tower appears only while the hero has at least one current
                // mission. On every other size it is always shown.
                if (islandSize == IslandSize.Small) {
                    if (mainControl.hero.currentMissions.Count > 0)
                        missionTower.gameObject.SetActive(true);
                    else
                        missionTower.gameObject.SetActive(false);
                } else {
                    missionTower.gameObject.SetActive(true);
                }
            }
            if (miniHangar != null)
                miniHangar.gameObject.SetActive(true);
            if (fuelTank != null)
                fuelTank.gameObject.SetActive(true);

        } else {
            TriggerAllInteractions(false);
        }
	}

	/// <summary>
	/// Turning on still keeps the hangar 2 and 3 triggers off unless unlock slots 1 and 2 equal 1.
	/// Turning off hides everything.
	/// </summary>
	public void TriggerAllInteractions(bool triggerOn) {
		if (island_Hangar_1 != null)
			island_Hangar_1.gameObject.SetActive (triggerOn);
		if (island_Hangar_2 != null)
			island_Hangar_2.gameObject.SetActive (triggerOn && mainControl.currentUnlockedAirplanes [1] == 1);
		if (island_Hangar_3 != null)
			island_Hangar_3.gameObject.SetActive (triggerOn && mainControl.currentUnlockedAirplanes [2] == 1);
		if (missionTower != null) {
            if (triggerOn) {
                if (islandSize == IslandSize.Small) {
                    if (mainControl.hero.currentMissions.Count > 0)
                        missionTower.gameObject.SetActive(true);
                    else
                        missionTower.gameObject.SetActive(false);
                } else {
                    missionTower.gameObject.SetActive(true);
                }
            } else {
                missionTower.gameObject.SetActive(false);
            }
		}
		if (miniHangar != null)
			miniHangar.gameObject.SetActive (triggerOn);
		if (fuelTank != null)
			fuelTank.gameObject.SetActive (triggerOn);
	}

	public void ConfigureGates() {
		
		// A gate is active, and so blocks the way, while its airplane is locked. For example,
		// currentUnlockedAirplanes[1] = 0 leaves hangarGates[0] on.
		for(int i = 0; i < hangarGates.Length; i++) {
			if(hangarGates[i] != null)
				hangarGates[i].SetActive(mainControl.currentUnlockedAirplanes[i+1] != 1);
		}
		
		// Hangar 1 is always enabled, and hangars 2 and 3 follow unlock slots 1 and 2.
		if (island_Hangar_1 != null)
			island_Hangar_1.gameObject.SetActive (true);
		if (island_Hangar_2 != null)
			island_Hangar_2.gameObject.SetActive (mainControl.currentUnlockedAirplanes [1] == 1);
		if (island_Hangar_3 != null)
			island_Hangar_3.gameObject.SetActive (mainControl.currentUnlockedAirplanes [2] == 1);
	}

	/// <summary>
	/// Ignores unlock state: every gate is shut and every hangar trigger is off, or the reverse,
	/// depending on isOpen.
	/// </summary>
	public void ConfigureGates(bool isOpen) {
		
		for(int i = 0; i < hangarGates.Length; i++) {
			if(hangarGates[i] != null)
				hangarGates[i].SetActive(!isOpen);
		}

		if (island_Hangar_1 != null)
			island_Hangar_1.gameObject.SetActive (isOpen);
		if (island_Hangar_2 != null)
			island_Hangar_2.gameObject.SetActive(isOpen);
		if (island_Hangar_3 != null)
			island_Hangar_3.gameObject.SetActive(isOpen);
	}

	public enum IslandRegistered {
		Island01 = 0,
        Island02 = 1,
		Island03 = 2,
		Island04 = 3,
        Island05 = 4,
        Island06 = 5,
        Island07 = 6,
        Island08 = 7,
        Island09 = 8,
        Island10 = 9,
        Island11 = 10,
        Island12 = 11
	}

    /// <summary>
    /// Values outside the twelve listed cases return an empty string.
    /// </summary>
    public static string GetIslandName(IslandRegistered island)
    {

        switch(island)
        {

            case IslandRegistered.Island01:
                return "Pono Island";

            case IslandRegistered.Island02:
                return "Oha Island";

            case IslandRegistered.Island03:
                return "Makuahine Island";

            case IslandRegistered.Island04:
                return "Laki Maika'i Island";

            case IslandRegistered.Island05:
                return "Nani Island";

            case IslandRegistered.Island06:
                return "Ola Island";

            case IslandRegistered.Island07:
                return "Kanaka Island";

            case IslandRegistered.Island08:
                return "Keiki Island";

            case IslandRegistered.Island09:
                return "Pu'uwai Island";

            case IslandRegistered.Island10:
                return "Kaimana Island";

            case IslandRegistered.Island11:
                return "Kula Island";

            case IslandRegistered.Island12:
                return "Honua Island";


            default:
                return string.Empty;
        }
    }

    public static string GetIslandName(int island) {
        // The int is cast without a range check, so an unlisted number gives the empty-string
        // default.
        return GetIslandName((IslandRegistered)island);
    }

	public enum IslandSize {
		Big = 0,
		Small = 1,
		Base = 2,
		Landmark = 3
	}
}
