/*
 * Shows one save-slot button. It always shows the two-digit slot label. When a saved game exists
 * for a valid profile, it also shows that profile's name and the save date, read from the saved
 * game's record split on '|'. Selecting the slot passes its index to the in-game HUD.
 */
using UnityEngine;

public class SaveSlotButtons : MonoBehaviour {

	public int m_slot;
	public int profile_Slot;
	public tk2dTextMesh txt_ProfileName;
	public tk2dTextMesh txt_SavedGameSlot;
	public tk2dTextMesh txt_SavedDate;
	public GameObject datePanel;
	public GameObject defaultText;
	public bool exists;
	public MainControl mainControl;

	public Color defaultColor;
	public Color existingColor;
	public tk2dBaseSprite buttonBG_Sprite;

	public ButtonHelper m_button;

	public void SelectSlot(){

		mainControl.ingameHud.SetSaveSlot (m_slot);
	}
	
	
	public void ConfigureButton () 
	{
		// A negative profile_Slot means no owning profile, so the slot is shown as empty whatever
		// exists held before.
		if(profile_Slot < 0) exists = false;

		defaultText.GetComponent<LocalizedText>().shouldRefresh = true;


		// The "0" prefix is always added, so slot 0 shows "01" but slot 9 would show "010".
		txt_SavedGameSlot.text = "0" + (m_slot+1).ToString();
		txt_SavedGameSlot.Commit();

		txt_ProfileName.gameObject.SetActive(exists);
		if(exists)
		{
			txt_ProfileName.text = MainControl.profiles[profile_Slot];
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
		defaultText.SetActive(!exists);



		buttonBG_Sprite.color = (exists) ? existingColor : defaultColor;
	}
}
