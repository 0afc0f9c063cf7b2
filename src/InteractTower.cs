/*
 * Maintains a tower's mission pool. allMissions is the full set, and availableMissions is the
 * subset the player can be offered. ConfigureMissions rebuilds the available list from the
 * unlocked airplanes, while the Lock and Unlock methods edit the list and each mission's
 * missionAvailable flag one by one. The GetMission and GetRandomMission methods search only
 * availableMissions. Action answers Tower interaction events by storing the place, pausing the
 * game and showing the mission menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class InteractTower : MonoBehaviour {

	public MainControl mainControl;

    public InGame_HUD inGameHud;

	public List<InteractMission> allMissions       = new List<InteractMission>();
	public List<InteractMission> availableMissions = new List<InteractMission>();

    #region EVENT HANDLES
    void OnEnable()
    {
        InteractionManager.PlayerInteracted += Action;
    }

    void OnDisable()
    {
        InteractionManager.PlayerInteracted -= Action;
    }
    #endregion

    #region INIT
    void Start()
    {
        ConfigureMissions();
    }
    #endregion

    //VERIFICA SE O PLAYER POSSUI OS AVIOES NECESSARIOS PARA ACESSAR UMA MISSION
    public void ConfigureMissions() {

        // The list is rebuilt from scratch each time. missionAvailable flags are not touched here.
        availableMissions.Clear();

        foreach (InteractMission mission in allMissions) {

            // The required airplane type is checked against unlock slots 0, 1 and 2 for Jabiru,
            // Cessna and Bonanza. A value of None fits any player.
            if (mission.specificAirplane == AirplaneControl.AirplaneType.None ||
                (mission.specificAirplane == AirplaneControl.AirplaneType.Jabiru && mainControl.currentUnlockedAirplanes[0] == 1) ||
                (mission.specificAirplane == AirplaneControl.AirplaneType.Cessna && mainControl.currentUnlockedAirplanes[1] == 1) ||
                (mission.specificAirplane == AirplaneControl.AirplaneType.Bonanza && mainControl.currentUnlockedAirplanes[2] == 1)) {

                // A mission whose package is None is skipped even when its airplane requirement is
                // met.
                if(mission.package != MainControl.Packages.None) {
                    availableMissions.Add(mission);
                }
            }
        }
    }

    public void LockAllMissions() {

        for (int i = 0; i < allMissions.Count; i++) {
            allMissions[i].missionAvailable = false;
        }

        availableMissions.Clear();
    }

    public void LockMission(InteractMission _mission) {

        // If the available list is empty, the method returns before clearing missionAvailable, so
        // the mission's flag keeps its old value.
        if (availableMissions.Count <= 0)
            return;
        if (availableMissions.Contains(_mission)) {
            availableMissions.Remove(_mission);
        }

        _mission.missionAvailable = false;
    }

    public void UnlockAllMissions() {

        if (allMissions.Count <= 0)
            return;

        availableMissions.Clear();

        foreach (InteractMission _mission in allMissions) {
            availableMissions.Add(_mission);
            _mission.missionAvailable = true;
        }
    }

    /// <summary>
    /// A mission already in the list returns early, and its missionAvailable flag is not set again.
    /// </summary>
    public void UnlockMission(InteractMission _mission) {
        if (availableMissions.Contains(_mission))
            return;
        else
            availableMissions.Add(_mission);

        _mission.missionAvailable = true;
    }

    public void UnlockMission(int packageId) {

        foreach (InteractMission _mission in allMissions) {

            // Only the first match not already in the list is added. The break stops the loop
            // there, so one call unlocks at most one mission.
            if((int)_mission.package == packageId) {
                if(!availableMissions.Contains(_mission)) {
                    availableMissions.Add(_mission);
                    _mission.missionAvailable = true;
                    break;
                }
            }
        }
    }

    public InteractMission GetMission(MainControl.Packages package) {
        // Returns the first available mission with that package, or null if none matches.
        foreach (InteractMission _mission in availableMissions) {
            if (_mission.package == package)
                return _mission;
        }
        return null;
    }

    public InteractMission GetMission(int packageId)
    {
        foreach (InteractMission _mission in availableMissions)
        {
            if ((int)_mission.package == packageId)
                return _mission;
        }
        return null;
    }

	public InteractMission GetRandomMission() {

		if(availableMissions.Count <= 0) {
			Debug.Log ("NO MISSIONS AVAILABLE!");
			return null;
		}
		
		int chanceToGet       = 0;
		InteractMission mission = null;
		
		// Rejection sampling: pick a random index, roll 0–99, and accept if the roll is at most
		// that mission's chance. A chance of 50 accepts rolls 0–50, which is 51 of 100. A chance
		// of 0 accepts only a roll of 0.
		while (mission == null)  {
			
			int random = Random.Range(0, availableMissions.Count);
			
			chanceToGet = Random.Range(0, 100);
			
			if(chanceToGet <= availableMissions[random].chanceToGetMission) {
				mission = availableMissions[random];
			}	
		}

        return mission;
	}

	public InteractMission GetRandomMission(bool isLegalMission) {

		if(availableMissions.Count <= 0) {
			Debug.Log ("NO MISSIONS AVAILABLE!");
			return null;
		}

		InteractMission.MissionType wantedType = isLegalMission ? InteractMission.MissionType.Legal : InteractMission.MissionType.Illegal;
		// This existence check runs first so that the retry loops below always have a matching
		// mission to land on.
		if(!availableMissions.Exists(m => m.missionType == wantedType)) {
			Debug.Log ("NO MISSIONS AVAILABLE!");
			return null;
		}

		int random = Random.Range(0, availableMissions.Count);

		if(isLegalMission) {
			// Indices are drawn uniformly until one of the wanted type comes up.
			// chanceToGetMission plays no part in this overload.
			while(availableMissions[random].missionType != InteractMission.MissionType.Legal) {
				random = Random.Range(0, availableMissions.Count);
			}
		} else {
			while(availableMissions[random].missionType != InteractMission.MissionType.Illegal) {
				random = Random.Range(0, availableMissions.Count);
			}
		}

		return availableMissions[random];

	}

	#region EVENT HANDLES
	public void Action(InteractionManager.InteractType _interaction, MainControl.PlaceRegister _place) {
		
		if(_interaction != InteractionManager.InteractType.Tower)
			return;
		
        // The place is stored in the static lastPlaceActive before the HUD pauses and opens the
        // mission menu.
        MainControl.lastPlaceActive = _place;

        inGameHud.PauseOrUnpauseGame(true);
        inGameHud.SetPopUp(InGame_HUD.InGamePopUpSituations.Mission_Menu);
	}
	#endregion
}
