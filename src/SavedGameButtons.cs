/*
 * Drives one saved-game button. It shows the slot label, profile name and save date, and shows
 * delete and load buttons only when the slot exists. Loading an existing slot saves options, loads
 * the game and fades the screen. The fade-done event, subscribed only while the button is enabled,
 * then opens the loading scene if this button started the fade. An empty slot starts a new game
 * instead.
 */
using UnityEngine;

public class SavedGameButtons : MonoBehaviour
{
	public int m_slot;
	public int profile_Slot;

	public tk2dTextMesh txt_ProfileName;
	public tk2dTextMesh txt_SavedGameSlot;
	public tk2dTextMesh txt_SavedDate;

	public GameObject datePanel;
	public GameObject deleteButton;
	public GameObject loadButton;
	public GameObject defaultText;
	public bool exists;

	public HUD_Controller hudController;
	public MainControl mainControl;

	public Color defaultColor;
	public Color existingColor;
	public tk2dBaseSprite buttonBG_Sprite;

	public ButtonHelper m_button;

	/// <summary>
	/// Only LoadThisGame sets this, so fade-done events from fades started elsewhere are ignored.
	/// </summary>
	private bool loadAfterFade=false;


	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps an inactive button from handling fade
	/// events.
	/// </summary>
	void OnEnable()
	{
		ScreenFade._FadeDone += LoadGameAfterFade;
	}
	void OnDisable()
	{
		ScreenFade._FadeDone-= LoadGameAfterFade;
	}


	public void ConfigureButton () 
	{

		if(profile_Slot < 0) exists = false;

		defaultText.GetComponent<LocalizedText>().shouldRefresh = true;

		txt_SavedGameSlot.text = "0" + (m_slot+1).ToString();
		txt_SavedGameSlot.Commit();

		txt_ProfileName.gameObject.SetActive(exists);
		if(exists)
		{
			txt_ProfileName.text = MainControl.profiles[profile_Slot];
			// The date is the field at saveDateTimeIdx after splitting this slot's record on '|'.
			txt_SavedDate.text = MainControl.savedGames[m_slot].Split('|')[MainControl.saveDateTimeIdx];
		}
		else
		{
			txt_ProfileName.text = string.Empty;
			txt_SavedDate.text = string.Empty;
		}

		txt_ProfileName.Commit();
		
		txt_SavedDate.Commit();
		datePanel.SetActive(exists);
		deleteButton.SetActive(exists);
		loadButton.SetActive(exists);
		defaultText.SetActive(!exists);




		buttonBG_Sprite.color = (exists) ? existingColor : defaultColor;
	}
	
	public void LoadThisGame()
	{
		m_button.PlaySound();
		mainControl.SaveOptions();
		// This runs before the branch, so the HUD gets the profile and slot on both the load path
		// and the new-game path.
		hudController.LoadGame(profile_Slot, m_slot);
		
		if(exists)
		{
			MainControl.IS_NEW_GAME = false;
			mainControl.LoadGame();
			
			loadAfterFade = true;
			hudController.fade.FadeScreen(true);

		}
		else
		{
			hudController.StartNewGame();
		}
	}
	
	void LoadGameAfterFade(bool fadeToBlack)
	{
		if(!loadAfterFade)return;


		LoadingManager.nextLevel = MainControl.currentWorld;
		
		
		// The target world is passed on through LoadingManager.nextLevel, and then the loading scene
		// is loaded.
		Application.LoadLevel(MainControl.SCENE_NAMES[(int)MainControl.SceneNamesList.LoadScene]);
		
	}
	
	public void DeleteThisGame()
	{
		m_button.PlaySound();
		hudController.LoadGame(profile_Slot, m_slot);
		hudController.SetPopUp(HUD_Controller.PopUpSituations.SavedGame_Delete_Confirmation);
	}

	/// <summary>
	/// Replaces every '/' with a space, then every '.' with '/'. For example, "1.2.3/4" becomes
	/// "1/2/3 4".
	/// </summary>
	string FormatDateToSavedGameButton(string str)
	{
		string formattedDate = str.Replace("/", " ");
		formattedDate = formattedDate.Replace('.', '/');
		return formattedDate;
	}
}
