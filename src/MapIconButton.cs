/*
 * A map marker for one island. ConfigureButton shows or hides its child markers from currentState
 * and the player's position. OpenMissionInfo opens the HUD's mission panel for this button only
 * when a mission is available, and lets the tutorial block or advance that. currentState,
 * m_mission and m_island are public fields that this component does not assign.
 */
using UnityEngine;

public class MapIconButton : MonoBehaviour
{
	public GameObject islandMarker_Circle;
	public tk2dSprite islandMarker_MissionAvailable;
	public GameObject islandMarker_DeliveryHere;
	public GameObject islandMarker_PickPackageHere;
	public GameObject islandMarker_YouAreHere;
	public GameObject islandMarker_TowerIcon;
	public KGFMapIcon m_mapIcon;
	public IslandManager.IslandRegistered m_island;

	public MainControl mainControl;
	public InGame_HUD ingameHud;

	public InteractMission m_mission;
	public enum IslandStates { None, MissionAvailable, DeliverHere, PickUpHere }
	public IslandStates currentState = IslandStates.None;

	public void ConfigureButton()
	{
		if (MainControl.PLAYER_OUTSIDE_AIRPLANE)
		{
			// "You are here" shows only when the player is outside the airplane and the current
			// island is this button's island.
			islandMarker_YouAreHere.SetActive(mainControl.currentIsland.island == m_island);
		}
		else
		{
			islandMarker_YouAreHere.SetActive(false);
		}

		// The tower icon is optional. When it is present this method always hides it.
		if (islandMarker_TowerIcon)
		{
			islandMarker_TowerIcon.SetActive(false);
		}

		// Each known state turns on the circle and exactly one of the three markers. None, or any
		// other value, hides all four.
		switch (currentState)
		{
			case IslandStates.MissionAvailable:
				islandMarker_Circle.SetActive(true);
				islandMarker_MissionAvailable.gameObject.SetActive(true);
				// With no mission the marker keeps its current color. Any type other than Illegal
				// gets the legal color.
				if (m_mission != null)
				{
					islandMarker_MissionAvailable.color = m_mission.missionType == InteractMission.MissionType.Illegal ? ingameHud.missionColor_Illegal : ingameHud.missionColor_Legal;											
				}
				islandMarker_DeliveryHere.SetActive(false);
				islandMarker_PickPackageHere.SetActive(false);
				break;
			case IslandStates.DeliverHere:
				islandMarker_Circle.SetActive(true);
				islandMarker_MissionAvailable.gameObject.SetActive(false);
				islandMarker_DeliveryHere.SetActive(true);
				islandMarker_PickPackageHere.SetActive(false);
				break;
			case IslandStates.PickUpHere:
				islandMarker_Circle.SetActive(true);
				islandMarker_MissionAvailable.gameObject.SetActive(false);
				islandMarker_DeliveryHere.SetActive(false);
				islandMarker_PickPackageHere.SetActive(true);
				break;
			default:
				islandMarker_Circle.SetActive(false);
				islandMarker_MissionAvailable.gameObject.SetActive(false);
				islandMarker_DeliveryHere.SetActive(false);
				islandMarker_PickPackageHere.SetActive(false);
				break;
		}
	}

	public void OpenMissionInfo()
	{
		if (currentState != IslandStates.MissionAvailable)
		{
			return;
		}

		// During the tutorial only the MISSIONS and MISSION_ACCEPT steps step in. At any other
		// step the panel opens as usual.
		if (!TutorialController.TUTORIAL_DONE)
		{
			switch ((TutorialController.TutorialStepId)TutorialController.currentStep)
			{
				case TutorialController.TutorialStepId.MISSIONS:
					// At the MISSIONS step an illegal mission shows the wrong-option message and
					// the panel stays closed. A legal one shows the next hint and the panel opens.
					if (m_mission.missionType == InteractMission.MissionType.Illegal)
					{
						mainControl.tutorialController.ShowTutorialMessage(MainControl.LocalizedString[LocalizedStringsList.ID.ID_TUTORIAL_03_WRONG_OPTION]);						
						return;
					}
					else
					{
						if (m_mission.missionType == InteractMission.MissionType.Legal)
						{
							mainControl.tutorialController.ShowTutorialMessage(MainControl.LocalizedString[LocalizedStringsList.ID.ID_TUTORIAL_04]);							
						}
					}
					break;
				case TutorialController.TutorialStepId.MISSION_ACCEPT:
					// The MISSION_ACCEPT step is the reverse: a legal mission is refused, and an
					// illegal one raises TutorialNextStep, if anything listens to it, and the
					// panel opens.
					if (m_mission.missionType == InteractMission.MissionType.Legal)
					{
						mainControl.tutorialController.ShowTutorialMessage(MainControl.LocalizedString[LocalizedStringsList.ID.ID_TUTORIAL_05_WRONG_OPTION]);											
						return;
					}
					else
					{
						if (m_mission.missionType == InteractMission.MissionType.Illegal)
						{
							if (TutorialController.TutorialNextStep != null)
							{
								TutorialController.TutorialNextStep();
							}
						}
					}
					break;
			}
		}
		
		ingameHud.OpenMissionInfo(this);
	}
}
