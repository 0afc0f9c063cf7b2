/*
 * Drives the main menu: it switches between six panels held in menu_panels, shows profiles and
 * saved games from MainControl's static lists, edits options, and runs one shared popup. Start
 * loads the options and launches CoStart, which fades in, hides every panel, shows the profile
 * panel and auto-loads profile 0 when one is stored there. Button handlers change static
 * MainControl state and then restart UpdateInterface or UpdateOptionsInterface, which wait a frame
 * before redrawing. The popup records its situation in currentPopUpSituation so PopUpOk and
 * PopUpCancel know which action to confirm. Starting a game sets a flag and fades to black, and
 * the ScreenFade completion event then loads the loading scene.
 */
using UnityEngine;
using System.Collections;

public class HUD_Controller : MonoBehaviour {
	
	/// <summary>
	/// Indices into menu_panels; ChangePanel takes one of these, so the array needs an entry at
	/// each of 0 to 5.
	/// </summary>
	public const int PANEL_ID_PROFILES = 0;
	public const int PANEL_ID_LOADGAME = 1;
	public const int PANEL_ID_OPTIONS =  2;
	public const int PANEL_ID_HELP =     3;
	public const int PANEL_ID_CREDITS =  4;
	public const int PANEL_ID_QUIT =     5;
	
	public MainControl mainControl;
	
	/// <summary>
	/// Panels are switched on one at a time by ChangePanel; CoStart deactivates all of them first,
	/// so every slot must be assigned.
	/// </summary>
	public GameObject[] menu_panels = new GameObject[6];
	
	/// <summary>
	/// lastPanel is the panel ChangePanel turns off on the next switch, and returnPanel is the one
	/// before it, which BackToPreviousPanel turns back on; only one step of history is kept.
	/// </summary>
	public GameObject currentPanel;
	public GameObject lastPanel;
	private GameObject returnPanel;
	
	//Profile Management Panel
	public ProfileButtons[] profileButtons = new ProfileButtons[MainControl.MAX_PROFILES];
	/// <summary>
	/// -1 means no profile is selected; UpdateInterface then shows loadGameBTN_Blocker, and
	/// ConfirmProfileDelete does nothing.
	/// </summary>
	public int currentProfileSlot = -1;
	
	//Load Game Panel
	public GameObject loadGameBTN_Blocker;
	public SavedGameButtons[] savedGameButtons = new SavedGameButtons[MainControl.MAX_SAVEGAMES];
	/// <summary>
	/// -1 means no saved game is selected, which makes ConfirmSavedGameDelete return without
	/// deleting.
	/// </summary>
	public int currentSavedGameSlot = -1;
	
	//HELP
	public int currentHelpPage;
	public GameObject[] helpPages = new GameObject[1];
	public tk2dTextMesh txt_currentAndMaxHelpPage;
	
	//POPUP
	public GameObject popUpScreen;
	public tk2dTextMesh popUpTitle;
	public tk2dTextMesh popUpMessage;
	
	/// <summary>
	/// Indexed by the PopUpButtons values, so Group_Ok must sit at index 0 and Group_Ok_Cancel at
	/// index 1.
	/// </summary>
	public GameObject[] popUpButtonGroups = new GameObject[2];
	public enum PopUpButtons
	{
		Group_Ok = 0,
		Group_Ok_Cancel = 1
	};
	public enum PopUpSituations
	{
		None,
		Profile_Name_Error,
		Profile_Delete_Confirmation,
		Profile_Creation_Confirmation,
		SavedGame_Delete_Confirmation
	};
	/// <summary>
	/// Set only by SetPopUp and read by PopUpOk and PopUpCancel to decide what their buttons
	/// confirm or cancel.
	/// </summary>
	public PopUpSituations currentPopUpSituation;
	
	//OPTIONS
	public tk2dTextMesh txtLanguage;
	public int currentLanguageIdx;
	public tk2dTextMesh txtResolution;
	public tk2dTextMesh txtQuality;
	public tk2dUIScrollbar musicVolumeScroll;
	public tk2dUIScrollbar sfxVolumeScroll;
	public tk2dUIScrollbar mouseSensitivityScroll;
	
	public AudioSource bgm_MainMenu;
	
	public ScreenFade fade;
	/// <summary>
	/// Gates LoadGameAfterFade: the fade-in from CoStart also raises the fade event, and only
	/// StartNewGame sets this flag, so only its fade leads to a scene load.
	/// </summary>
	private bool loadAfterFade = false;
	
	private void OnEnable()
	{
		// Subscribed while enabled and removed in OnDisable, so the static event stops calling
		// this menu once it is disabled.
		ScreenFade._FadeDone += LoadGameAfterFade;
	}
	
	private void OnDisable()
	{
		ScreenFade._FadeDone -= LoadGameAfterFade;
	}
	
	// Use this for initialization
	void Start () {
		// Options are loaded before the sliders and the music volume read MainControl's static
		// values; otherwise they would show values from before the load.
		mainControl.LoadOptions();
		musicVolumeScroll.Value = MainControl.volume_Music;
		sfxVolumeScroll.Value = MainControl.volume_SFX;
		bgm_MainMenu.volume = MainControl.volume_Music;
		// The rest of setup runs in a coroutine so it can wait one frame after starting the fade.
		StartCoroutine("CoStart");
	}
	
	public IEnumerator CoStart()
	{
		fade.FadeScreen( false );
		yield return null;
		
		// German and Portuguese get their own label; any other language shows the English label.
		txtLanguage.text = MainControl.LocalizedString[MainControl.selectedLanguage == LocalizedStringsList.Lang.German ? LocalizedStringsList.ID.ID_LANGUAGE_GERMAN : MainControl.selectedLanguage == LocalizedStringsList.Lang.Portuguese ? LocalizedStringsList.ID.ID_LANGUAGE_PORTUGUESE : LocalizedStringsList.ID.ID_LANGUAGE_ENGLISH];
		txtLanguage.Commit();
		
		for(int i = 0; i < menu_panels.Length; i++)
		{
			menu_panels[i].SetActive(false);
		}
		
		currentProfileSlot = -1;
		currentSavedGameSlot = -1;
		
		SetPopUp(PopUpSituations.None);
		currentPopUpSituation = PopUpSituations.None;
		
		// ChangePanel deactivates lastPanel, so it must hold a panel before the first call;
		// pointing it at the profile panel itself leaves that panel active and makes it the return
		// target.
		lastPanel = menu_panels[PANEL_ID_PROFILES];
		ChangePanel(PANEL_ID_PROFILES);
		
		mainControl.InitializeProfiles();
		
		// Slot 0 holding the default title means no profile is stored there; otherwise that
		// profile is selected automatically.
		if(MainControl.profiles[0] != MainControl.DEFAULT_PROFILE_TITLE)
		{
			LoadProfile(0);
		}
		
		StartCoroutine( UpdateInterface() );
		StartCoroutine( UpdateOptionsInterface() );
	}
	
	void LoadGameAfterFade( bool fadeToBlack )
	{
		if( loadAfterFade == false )
		{
			return;
		}
		
		// Loads the loading scene and hands the first world to LoadingManager as the next level.
		LoadingManager.nextLevel = MainControl.SCENE_NAMES[(int)MainControl.SceneNamesList.WorldScene01];
		Application.LoadLevel( MainControl.SCENE_NAMES[(int)MainControl.SceneNamesList.LoadScene] );
	}
	
	public void CallProfiles(){
		ChangePanel(PANEL_ID_PROFILES);
	}
	
	public void CallLoadGame(){
		ChangePanel(PANEL_ID_LOADGAME);
	}
	
	public void CallOptions(){
		ChangePanel(PANEL_ID_OPTIONS);
	}
	
	public void CallHelp(){
		ChangePanel(PANEL_ID_HELP);
		// The counter is 1-based, e.g. currentHelpPage 0 with 3 pages shows "1/3".
		txt_currentAndMaxHelpPage.text = (currentHelpPage + 1).ToString() +"/"+ helpPages.Length.ToString();
	}
	
	public void CallCredits(){
		ChangePanel(PANEL_ID_CREDITS);
	}
	
	public void CallQuit(){
		ChangePanel(PANEL_ID_QUIT);
	}
	
	public void ChangePanel( int panelId ){
		// Saving the outgoing panel before switching is what lets BackToPreviousPanel go back;
		// calling this with the panel already open turns it off and on again and makes it its own
		// return target.
		returnPanel = lastPanel;
		lastPanel.SetActive( false );
		currentPanel = menu_panels[panelId];
		currentPanel.SetActive(true);
		lastPanel = currentPanel;
	}
	
	public void LoadProfile( int profileId )
	{
		currentProfileSlot = profileId;
		// The static id is set as well, so code that reads MainControl.currentProfileId, such as
		// TutorialController, sees the same profile.
		MainControl.currentProfileId = profileId;
		mainControl.LoadProfile(profileId);
		StartCoroutine( UpdateInterface() );
	}
	
	public void ConfirmProfileDelete()
	{
		if( currentProfileSlot < 0 )
		{
			return;
		}
		
		mainControl.DeleteProfile( currentProfileSlot );
		currentProfileSlot = -1;
		// Profiles are re-read after the delete so UpdateInterface draws the slot as empty.
		mainControl.InitializeProfiles();
		StartCoroutine( UpdateInterface() );
	}
	
	public void StartNewGame()
	{
		// Save data is cleared before the game is flagged as new; the scene load happens later, in
		// LoadGameAfterFade, once the fade to black finishes.
		mainControl.ResetSaveGame();
		MainControl.IS_NEW_GAME = true;
		loadAfterFade = true;
		fade.FadeScreen(true);
	}
	
	public void LoadGame( int profileId, int savedGameId )
	{
		// Only records the chosen profile and save slot and redraws; no scene is loaded here.
		currentProfileSlot = profileId;
		currentSavedGameSlot = savedGameId;
		MainControl.currentSaveSlot = savedGameId;
		StartCoroutine( UpdateInterface() );
	}
	
	public void ConfirmSavedGameDelete()
	{
		if( currentSavedGameSlot < 0 )
		{
			return;
		}
		
		mainControl.DeleteGame( currentSavedGameSlot );
		currentSavedGameSlot = -1;
		// Profiles are re-read and the current profile reloaded so MainControl.savedGames reflects
		// the delete before the buttons are redrawn.
		mainControl.InitializeProfiles();
		mainControl.LoadProfile(currentProfileSlot);
		StartCoroutine( UpdateInterface() );
	}
	
	public void QuitGame()
	{
		Application.Quit();	
	}
	
	public void BackToPreviousPanel()
	{
		currentPanel.SetActive( false );
		// returnPanel is not updated here, so a second call shows the same panel again.
		returnPanel.SetActive( true );
		currentPanel = returnPanel;
		lastPanel = returnPanel;
	}
	
	public IEnumerator UpdateInterface()
	{
		// Waits one frame so that state changed by the caller in this frame is in place before the
		// buttons read it.
		yield return null;
		
		// The blocker covers the load game button while no profile is selected.
		loadGameBTN_Blocker.SetActive(currentProfileSlot < 0);
		
		for(int i = 0; i < profileButtons.Length; i++)
		{
			// A slot exists when its stored title differs from the default title; empty slots get
			// an empty name.
			profileButtons[i].exists = MainControl.profiles[i] != MainControl.DEFAULT_PROFILE_TITLE;
			if(profileButtons[i].exists == true)
			{
				profileButtons[i].m_CurrentName = MainControl.profiles[i];
			}
			else
			{
				profileButtons[i].m_CurrentName = string.Empty;	
			}
			profileButtons[i].ConfigureButton();
		}
		
		for(int i = 0; i < savedGameButtons.Length; i++)
		{
			// Every saved-game button is told the current profile slot, which is -1 when none is
			// selected.
			savedGameButtons[i].profile_Slot = currentProfileSlot;
			savedGameButtons[i].exists = MainControl.savedGames[i] != MainControl.DEFAULT_SAVEDGAME_TITLE;
			savedGameButtons[i].ConfigureButton();
		}
	}
	
	public IEnumerator UpdateOptionsInterface()
	{
		yield return null;
		
		Debug.Log("updating options interface");
		txtResolution.text = Screen.width.ToString() +" x "+ Screen.height.ToString();
		txtResolution.Commit();
		
		txtQuality.text = GetQualityNameLocalization(QualitySettings.names[QualitySettings.GetQualityLevel()]);
		txtQuality.Commit();
		
		musicVolumeScroll.Value = MainControl.volume_Music;
		sfxVolumeScroll.Value = MainControl.volume_SFX;
	}
	
	public string GetQualityNameLocalization( string _name )
	{
		// Unity quality names are upper-cased so the match ignores case, e.g. "Good" becomes
		// "GOOD" and maps to ID_QUALITY_GOOD; a name outside these six yields an empty string.
		_name = _name.ToUpper();
		
		string textToReturn = string.Empty;
		switch(_name)
		{
		case "FASTEST" :
			textToReturn = MainControl.LocalizedString[LocalizedStringsList.ID.ID_QUALITY_FASTEST];
			break;
		case "FAST" :
			textToReturn = MainControl.LocalizedString[LocalizedStringsList.ID.ID_QUALITY_FAST];
			break;
		case "SIMPLE" :
			textToReturn = MainControl.LocalizedString[LocalizedStringsList.ID.ID_QUALITY_SIMPLE];
			break;
		case "GOOD" :
			textToReturn = MainControl.LocalizedString[LocalizedStringsList.ID.ID_QUALITY_GOOD];
			break;
		case "BEAUTIFUL" :
			
			textToReturn = MainControl.LocalizedString[LocalizedStringsList.ID.ID_QUALITY_BEAUTIFUL];
			break;
		case "FANTASTIC" :
			textToReturn = MainControl.LocalizedString[LocalizedStringsList.ID.ID_QUALITY_FANTASTIC];
			break;
		}
		return textToReturn;
	}
	
	public void ChangeLanguage()
	{
		// Cycles English, German, Portuguese, then back to English. The label is looked up before
		// LocalizedString is rebuilt, so it comes from the table of the language being left.
		switch(MainControl.selectedLanguage)
		{
		case LocalizedStringsList.Lang.English :
			MainControl.selectedLanguage = LocalizedStringsList.Lang.German;
			txtLanguage.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_LANGUAGE_GERMAN];
			txtLanguage.Commit();
			break;
		case LocalizedStringsList.Lang.German :
			MainControl.selectedLanguage = LocalizedStringsList.Lang.Portuguese;
			txtLanguage.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_LANGUAGE_PORTUGUESE];
			txtLanguage.Commit();
			break;
		case LocalizedStringsList.Lang.Portuguese :
			MainControl.selectedLanguage = LocalizedStringsList.Lang.English;
			txtLanguage.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_LANGUAGE_ENGLISH];
			txtLanguage.Commit();
			break;
		}
		// The table is rebuilt for the new language and saved, and every LocalizedText in the
		// scene is flagged to redraw itself.
		MainControl.LocalizedString = new LocalizedStringsList( MainControl.selectedLanguage );
		DataControl.SaveLanguage(MainControl.selectedLanguage);
		LocalizedText[] objs = (LocalizedText[])FindObjectsOfType(typeof(LocalizedText));
		foreach(LocalizedText obj in objs)
		{
			obj.shouldRefresh = true;
		}
		StartCoroutine( UpdateInterface() );
		StartCoroutine( UpdateOptionsInterface() );
	}
	
	public void ResolutionIncrease()
	{
		// Steps up through Screen.resolutions and wraps to index 4 after the last entry, e.g. with
		// 8 resolutions index 7 goes to 4; the result is applied full screen.
		if(MainControl.currentResolutionIndex < Screen.resolutions.Length - 1)
		{
			MainControl.currentResolutionIndex++;
		}
		else
		{
			MainControl.currentResolutionIndex = 4;
		}
		Screen.SetResolution( Screen.resolutions[ MainControl.currentResolutionIndex ].width, Screen.resolutions[ MainControl.currentResolutionIndex ].height, true );
		StartCoroutine( UpdateOptionsInterface() );
	}
	
	public void ResolutionDecrease()
	{
		// Steps down to index 4 at the lowest, then wraps to the last entry, e.g. with 8
		// resolutions index 4 goes to 7.
		if(MainControl.currentResolutionIndex > 4)
		{
			MainControl.currentResolutionIndex--;
		}
		else
		{
			MainControl.currentResolutionIndex = Screen.resolutions.Length - 1;
		}
		Screen.SetResolution( Screen.resolutions[ MainControl.currentResolutionIndex ].width, Screen.resolutions[ MainControl.currentResolutionIndex ].height, true );
		StartCoroutine( UpdateOptionsInterface() );
	}
	
	public void QualityIncrease()
	{
		// Wraps from the highest quality level back to level 0.
		if(QualitySettings.GetQualityLevel() < QualitySettings.names.Length - 1)
		{
			QualitySettings.IncreaseLevel();
		}
		else
		{
			QualitySettings.SetQualityLevel( 0 );
		}
		
		StartCoroutine( UpdateOptionsInterface() );
	}
	
	public void QualityDecrease()
	{
		// Wraps from level 0 to the highest level.
		if(QualitySettings.GetQualityLevel() > 0)
			QualitySettings.DecreaseLevel();
		else
			QualitySettings.SetQualityLevel(QualitySettings.names.Length - 1);
		
		StartCoroutine( UpdateOptionsInterface() );
	}
	
	public void SetMusicVolume()
	{
		// Music volume is applied to the menu music at once; the SFX and sensitivity handlers
		// below only store their values.
		bgm_MainMenu.volume = musicVolumeScroll.Value;
		MainControl.volume_Music = musicVolumeScroll.Value;
	}
	
	public void SetSFXVolume()
	{
		MainControl.volume_SFX	= sfxVolumeScroll.Value;
	}
	
	public void SetMouseSensitivity()
	{
		MainControl.mouse_Sensitivity = mouseSensitivityScroll.Value;
	}
	
	public void HelpPageUp()
	{
		// Hides the current page, moves one page forward with a wrap to page 0, then shows the new
		// page and updates the counter, e.g. index 2 of 3 pages wraps to 0 and shows "1/3".
		helpPages[currentHelpPage].SetActive( false );
		
		if(currentHelpPage < helpPages.Length - 1)
		{
			currentHelpPage++;
		}
		else
		{
			currentHelpPage = 0;
		}
		
		helpPages[currentHelpPage].SetActive( true );
		txt_currentAndMaxHelpPage.text = (currentHelpPage + 1).ToString() + "/" + helpPages.Length.ToString();
	}
	
	public void HelpPageDown()
	{
		// Mirror of HelpPageUp, wrapping from the first page to the last.
		helpPages[currentHelpPage].SetActive( false );
		
		if(currentHelpPage > 0)
		{
			currentHelpPage--;
		}
		else
		{
			currentHelpPage = helpPages.Length - 1;
		}
		
		helpPages[currentHelpPage].SetActive( true );
		txt_currentAndMaxHelpPage.text = (currentHelpPage + 1).ToString() +"/"+ helpPages.Length.ToString();
	}
	
	public void SetPopUp( PopUpSituations situation )
	{
		// The screen is shown first and hidden again only in the default case, so passing None
		// closes the popup.
		popUpScreen.SetActive( true );
		switch( situation )
		{
		case PopUpSituations.Profile_Delete_Confirmation : 
			popUpTitle.text = MainControl.LocalizedString[ LocalizedStringsList.ID.ID_POPUP_TITLE_DELETINGPROFILE ];
			popUpTitle.Commit();
			popUpMessage.text = MainControl.LocalizedString[ LocalizedStringsList.ID.ID_POPUP_CONTENT_DELETINGPROFILECONFIRMATION ];
			popUpMessage.Commit();
			// All button groups are hidden before one is shown, so exactly one group is visible
			// for each situation.
			foreach( GameObject obj in popUpButtonGroups )
			{
				obj.SetActive( false );
			}
			popUpButtonGroups[ (int) PopUpButtons.Group_Ok_Cancel].SetActive(true);
			currentPopUpSituation = PopUpSituations.Profile_Delete_Confirmation;
			break;
		case PopUpSituations.Profile_Name_Error :
			popUpTitle.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_POPUP_TITLE_INVALIDPROFILENAME];
			popUpTitle.Commit();
			popUpMessage.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_POPUP_CONTENT_INVALIDNAME];
			popUpMessage.Commit();
			foreach( GameObject obj in popUpButtonGroups )
			{
				obj.SetActive( false );
			}
			popUpButtonGroups[ (int) PopUpButtons.Group_Ok].SetActive(true);
			currentPopUpSituation = PopUpSituations.Profile_Name_Error;
			break;
		case PopUpSituations.SavedGame_Delete_Confirmation :
			popUpTitle.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_POPUP_TITLE_DELETINGGAME];
			popUpTitle.Commit();
			popUpMessage.text = MainControl.LocalizedString[LocalizedStringsList.ID.ID_POPUP_CONTENT_DELETINGGAMECONFIRMATION];
			popUpMessage.Commit();
			foreach( GameObject obj in popUpButtonGroups )
			{
				obj.SetActive( false );
			}
			popUpButtonGroups[(int) PopUpButtons.Group_Ok_Cancel ].SetActive(true);
			currentPopUpSituation = PopUpSituations.SavedGame_Delete_Confirmation;
			break;
		case PopUpSituations.Profile_Creation_Confirmation :
			popUpTitle.text = MainControl.LocalizedString[ LocalizedStringsList.ID.ID_POPUP_TITLE_CREATINGPROFILE ];
			popUpTitle.Commit();
			popUpMessage.text = MainControl.LocalizedString[ LocalizedStringsList.ID.ID_POPUP_CONTENT_SAVEPROFILECONFIRMATION ];
			popUpMessage.Commit();
			foreach( GameObject obj in popUpButtonGroups )
			{
				obj.SetActive( false );
			}
			popUpButtonGroups[ (int) PopUpButtons.Group_Ok_Cancel].SetActive(true);
			currentPopUpSituation = PopUpSituations.Profile_Creation_Confirmation;
			break;
		// None, or any value not handled above, clears both texts and hides the popup.
		default :
			popUpTitle.text = string.Empty;
			popUpTitle.Commit();
			popUpMessage.text = string.Empty;
			popUpMessage.Commit();
			foreach( GameObject obj in popUpButtonGroups )
			{
				obj.SetActive( false );
			}
			currentPopUpSituation = PopUpSituations.None;
			popUpScreen.SetActive( false );
			break;
		}
		
		// Upper-casing runs after every case, including the cleared one.
		popUpTitle.text = popUpTitle.text.ToUpper();
		popUpMessage.text = popUpMessage.text.ToUpper();
	}
	
	public void PopUpOk()
	{
		switch( currentPopUpSituation )
		{
		case PopUpSituations.Profile_Delete_Confirmation :
			ConfirmProfileDelete();
			break;
		case PopUpSituations.SavedGame_Delete_Confirmation :
			ConfirmSavedGameDelete();
			break;
		case PopUpSituations.Profile_Creation_Confirmation :
			// The check below reads currentPopUpSituation after SetProfileName, so it returns
			// early only if that call has switched the situation to Profile_Name_Error.
			profileButtons[currentProfileSlot].SetProfileName();
			// An invalid name leaves its error popup up and starts no game.
			if( currentPopUpSituation == PopUpSituations.Profile_Name_Error )
			{
				return;
			}
			// After a valid name, saved game slot 0 is marked as not existing and then loaded, so
			// the new profile starts in that slot.
			savedGameButtons[0].exists = false;
			savedGameButtons[0].LoadThisGame();
			break;
		}
		// Every path closes the popup here, except the invalid-name return above.
		SetPopUp( PopUpSituations.None );
	}
	
	public void PopUpCancel()
	{
		switch( currentPopUpSituation )
		{
		case PopUpSituations.Profile_Creation_Confirmation :
			// Cancelling profile creation puts focus back on that profile's name field.
			profileButtons[ currentProfileSlot].txtInput.SetFocus(true);
			break;
		}
		
		SetPopUp( PopUpSituations.None );
	}
	
	public string RemoveSpecialCharacters( string _name )
	{
		// Keeps only ASCII letters, digits, spaces and the characters in
		// MainControl.ACCENTED_CHARACTERS, e.g. "Ann_1!" becomes "Ann1".
		return System.Text.RegularExpressions.Regex.Replace(_name, "[^a-zA-Z0-9 " + MainControl.ACCENTED_CHARACTERS + " ]", string.Empty);
	}
};
