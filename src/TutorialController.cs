/*
 * Runs an in-game tutorial as a numbered sequence of steps held in the static currentStep.
 * DoTutorialStep shows the message for the current step and then hands over to WaitForPlayerAction
 * or WaitForScreenClose, which wait, increment currentStep and start DoTutorialStep again, so the
 * steps form a chain of coroutines. Other code advances the action steps by invoking the static
 * TutorialNextStep delegate, which this component subscribes to while enabled. SkipTutorial ends
 * the chain at any point, marks the tutorial done for the current profile and saves.
 */
using UnityEngine;
using System.Collections;

public class TutorialController : MonoBehaviour
{
	public MainControl mainControl;
	
	public GameObject tutorialScreen;
	public tk2dTextMesh tutorialMessage;
	
	public GameObject tutorialSkipBTN;
	
	/// <summary>
	/// Static, so it keeps its value across scenes; CoStart reloads it for the current profile.
	/// </summary>
	public static bool TUTORIAL_DONE = false;
	
	private void OnEnable()
	{
		TutorialNextStep += new TutorialController.NextStep(EnableNextStep);
	}
	
	private void OnDisable()
	{
		TutorialNextStep -= new TutorialController.NextStep(EnableNextStep);	
	}
	
	public void CallCoStart()
	{
		// Unity's bool check on mainControl also treats a destroyed object as missing; without an
		// island the steps could not run.
		if(!mainControl || mainControl.currentIsland == null)
		{
			return;
		}
		
		StartCoroutine("CoStart");
	}
	
	IEnumerator CoStart()
	{
		yield return null;
		
		TUTORIAL_DONE = DataControl.LoadTutorialSettings(MainControl.currentProfileId);
		
		// currentStep is static, so it survives from an earlier run: a value above 13 resumes at
		// step 11 and anything else restarts at 1, e.g. 15 becomes 11 and 0 becomes 1.
		if(currentStep > 13)
		{
			currentStep = 11;
		}
		else
		{
			currentStep = 1;
		}
		
		if(!TUTORIAL_DONE)
		{
			yield return new WaitForSeconds( 2f );
			mainControl.TogglePlayerFreeze(false);
			mainControl.fade.SetScreenNormal();
			StartCoroutine("DoTutorialStep");
		}
		else if(mainControl.currentIsland != null)
		{
			SkipTutorial();
		}
	}
	
	IEnumerator DoTutorialStep()
	{
		string message = string.Empty;
		
		// Step numbers don't match message ids one to one, e.g. step 4 shows ID_TUTORIAL_05. Steps
		// ending in WaitForPlayerAction need a TutorialNextStep call from elsewhere; those ending
		// in WaitForScreenClose advance when the message is closed.
		switch( currentStep )
		{
		case 1 :
			mainControl.ingameHud.PauseOrUnpauseGame(true);
			mainControl.currentIsland.TriggerAllInteractions(false);
			message = MainControl.LocalizedString[LocalizedStringsList.ID.ID_TUTORIAL_01];
			message = message.Replace("{0}", MainControl.playerName);
			ShowTutorialMessage(message);
			yield return StartCoroutine("WaitForScreenClose");
			break;
		case 2 :
			message = MainControl.LocalizedString[LocalizedStringsList.ID.ID_TUTORIAL_02];
			ShowTutorialMessage(message);
			mainControl.currentIsland.missionTower.gameObject.SetActive(true);
			yield return StartCoroutine("WaitForPlayerAction");
			break;
		case 3 :
			message = MainControl.LocalizedString[LocalizedStringsList.ID.ID_TUTORIAL_03];
			ShowTutorialMessage(message);
			yield return StartCoroutine("WaitForPlayerAction");
			break;
		case 4 :
			message = MainControl.LocalizedString[LocalizedStringsList.ID.ID_TUTORIAL_05];
			ShowTutorialMessage(message);
			yield return StartCoroutine("WaitForPlayerAction");
			break;
		case 5 :
			message = MainControl.LocalizedString[LocalizedStringsList.ID.ID_TUTORIAL_06];
			ShowTutorialMessage(message);
			yield return StartCoroutine("WaitForScreenClose");
			break;
		case 6 :
			message = MainControl.LocalizedString[LocalizedStringsList.ID.ID_TUTORIAL_06_PART_2];
			ShowTutorialMessage(message);
			yield return StartCoroutine("WaitForPlayerAction");
			break;
		case 7 :
			message = MainControl.LocalizedString[LocalizedStringsList.ID.ID_TUTORIAL_07];
			ShowTutorialMessage(message);
			yield return StartCoroutine("WaitForPlayerAction");
			break;
		case 8 :
			message = MainControl.LocalizedString[LocalizedStringsList.ID.ID_TUTORIAL_08];
			ShowTutorialMessage(message);
			mainControl.currentIsland.missionTower.gameObject.SetActive(false);
			mainControl.currentIsland.fuelTank.gameObject.SetActive(true);
			mainControl.ingameHud.missionMap_CloseBTN.SetActive(true);
			yield return StartCoroutine("WaitForPlayerAction");
			break;
		case 9 :
			message = MainControl.LocalizedString[LocalizedStringsList.ID.ID_TUTORIAL_09];
			ShowTutorialMessage(message);
			yield return StartCoroutine("WaitForPlayerAction");
			break;
		case 10 :
			message = MainControl.LocalizedString[LocalizedStringsList.ID.ID_TUTORIAL_10];
			ShowTutorialMessage(message);
			yield return StartCoroutine("WaitForPlayerAction");
			break;
		case 11 :
			message = MainControl.LocalizedString[LocalizedStringsList.ID.ID_TUTORIAL_11];
			ShowTutorialMessage(message);
			mainControl.currentIsland.fuelTank.gameObject.SetActive(false);
			mainControl.currentIsland.island_Hangar_1.gameObject.SetActive(true);
			yield return StartCoroutine("WaitForPlayerAction");
			break;
		case 12 :
			message = MainControl.LocalizedString[LocalizedStringsList.ID.ID_TUTORIAL_12];
			ShowTutorialMessage(message);
			yield return StartCoroutine("WaitForPlayerAction");
			break;
		case 13 :
			yield return new WaitForSeconds( 4f );
			message = MainControl.LocalizedString[LocalizedStringsList.ID.ID_TUTORIAL_13];
			ShowTutorialMessage(message);
			yield return StartCoroutine("WaitForScreenClose");
			break;
		case 14 :
			message = MainControl.LocalizedString[LocalizedStringsList.ID.ID_TUTORIAL_14];
			ShowTutorialMessage(message);
			yield return StartCoroutine("WaitForScreenClose");
			break;
		case 15 :
			mainControl.ingameHud.CallPauseMenu();
			mainControl.ingameHud.CallHelp();
			yield return StartCoroutine("WaitForScreenClose");
			break;
		case 16 :
			// Shows no message and only waits for the next TutorialNextStep call.
			yield return StartCoroutine("WaitForPlayerAction");
			break;
		case 17 :
			message = MainControl.LocalizedString[LocalizedStringsList.ID.ID_TUTORIAL_15];
			ShowTutorialMessage(message);
			yield return StartCoroutine("WaitForPlayerAction");
			break;
		case 18 :
			yield return new WaitForSeconds( 2f );
			message = MainControl.LocalizedString[LocalizedStringsList.ID.ID_TUTORIAL_16];
			ShowTutorialMessage(message);	
			// If the player does not act within six seconds, ForceMapAfterTime advances this step
			// and opens the map itself.
			StartCoroutine("ForceMapAfterTime");
			yield return StartCoroutine("WaitForPlayerAction");
			break;
		case 19 :
			// Stopped here so the forced map does not open after the player has already moved on.
			StopCoroutine("ForceMapAfterTime");
			message = MainControl.LocalizedString[LocalizedStringsList.ID.ID_TUTORIAL_17];
			ShowTutorialMessage(message);
			yield return new WaitForSeconds( 2f );
			message = MainControl.LocalizedString[LocalizedStringsList.ID.ID_TUTORIAL_18];
			ShowTutorialMessage(message);
			yield return StartCoroutine("WaitForScreenClose");
			break;
		case 20 :
			message = MainControl.LocalizedString[LocalizedStringsList.ID.ID_TUTORIAL_19];
			ShowTutorialMessage(message);
			// Last step: shows the final message and, once the player has closed it, finishes the
			// tutorial through SkipTutorial.
			while(tutorialScreen.activeSelf)
				yield return null;
			SkipTutorial();
			break;
		}
		
		yield return null;
	}
	
	IEnumerator WaitForPlayerAction()
	{
		// Checks once per frame until EnableNextStep sets the flag, then clears it so that one
		// call advances exactly one step.
		while(!nextStepEnabled)
		{
			yield return null;
		}
		
		nextStepEnabled = false;
		currentStep++;
		StartCoroutine("DoTutorialStep");
	}
	
	IEnumerator WaitForScreenClose()
	{
		while(tutorialScreen.activeSelf == true)
		{
			yield return null;
		}
		
		currentStep++;
		StartCoroutine("DoTutorialStep");
	}
	
	IEnumerator ForceMapAfterTime()
	{
		yield return new WaitForSeconds( 6f );
		
		// Acts only if the tutorial is still on step 18; invoking the delegate calls
		// EnableNextStep on each subscribed controller.
		if(currentStep == 18)
		{
			if (TutorialNextStep != null)
			{
				TutorialNextStep();
			}
			mainControl.ingameHud.OpenFullMap();
		}
	}
	
	/// <summary>
	/// The values match step numbers 3 and 4 of DoTutorialStep.
	/// </summary>
	public enum TutorialStepId
	{
		MISSIONS = 3,
		MISSION_ACCEPT = 4
	}
	
	public delegate void NextStep();
	/// <summary>
	/// Static, so code elsewhere can advance the tutorial without a reference to this component; it
	/// is null while nobody is subscribed.
	/// </summary>
	static public NextStep TutorialNextStep;
	
	void EnableNextStep()
	{
		nextStepEnabled = true;
	}
	
	private bool nextStepEnabled = false;
	static public int currentStep;
	
	public void ShowTutorialMessage( string message )
	{
		tutorialSkipBTN.SetActive(true);
		
		// Every message pauses the game; CloseTutorialMessage unpauses only for some steps.
		mainControl.ingameHud.PauseOrUnpauseGame(true);
		
		if( !tutorialScreen.activeSelf )
		{
			tutorialScreen.SetActive( true );
		}
		
		tutorialMessage.text = message;
		tutorialMessage.Commit();
	}
	
	public void CloseTutorialMessage()
	{
		// Steps 2, 9, 11, 17, 18 and 20 unpause on close; other steps leave the pause as it is.
		switch( currentStep )
		{
		case 2 :
			mainControl.ingameHud.PauseOrUnpauseGame(false);
			break;
		case 9 :
			mainControl.ingameHud.PauseOrUnpauseGame(false);
			break;
		case 11 :
			// Outside the in-game HUD, the first hangar airplane is filled and half a tank is
			// charged, e.g. maxFuel 100 costs 50 times FUEL_LITRE_PRICE.
			if(mainControl.ingameHud.IsOnInGameHud() == false)
			{
				mainControl.hangar.airplanesInHangar[0].currentFuel = mainControl.hangar.airplanesInHangar[0].maxFuel;
				mainControl.RemovePlayerMoney(MainControl.FUEL_LITRE_PRICE * (mainControl.hangar.airplanesInHangar[0].maxFuel / 2f));
				mainControl.ingameHud.PauseOrUnpauseGame(false);
			}
			break;
		case 17 :
			mainControl.ingameHud.PauseOrUnpauseGame(false);
			break;
		case 18 :
			mainControl.ingameHud.PauseOrUnpauseGame(false);
			break;
		case 20 :
			mainControl.ingameHud.PauseOrUnpauseGame(false);
			break;
		}
		tutorialSkipBTN.SetActive(false);
		tutorialScreen.SetActive(false);
	}
	
	public void SkipTutorial()
	{
		// Stops the step chain, including the coroutine that calls this at step 20.
		StopAllCoroutines();
		tutorialSkipBTN.SetActive(false);
		// Island interactions are turned back on only when the player is outside the airplane.
		if(MainControl.PLAYER_OUTSIDE_AIRPLANE == true)
		{
			mainControl.currentIsland.TriggerAllInteractions(true);
		}
		else
		{
			mainControl.currentIsland.TriggerAllInteractions(false);
		}
		tutorialScreen.SetActive(false);		
		mainControl.ingameHud.StartCoroutine("CoStart");
		if(mainControl.ingameHud.IsOnInGameHud() == false)
		{
			mainControl.ingameHud.PauseOrUnpauseGame(false);
		}
		// A player who skips at step 10 or earlier on a first run gets the first airplane
		// refuelled for free.
		if(currentStep <= 10 && TUTORIAL_DONE == false)
		{
			mainControl.hangar.airplanesInHangar[0].currentFuel = mainControl.hangar.airplanesInHangar[0].maxFuel;
		}
		// The done flag is saved for the profile before the game itself is saved.
		TUTORIAL_DONE = true;
		DataControl.SaveTutorialSettings(MainControl.currentProfileId, true );
		mainControl.CallSaveGame();
		mainControl.SaveGame();
	}
}
