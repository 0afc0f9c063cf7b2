using System.Collections;
using UnityEngine;

/// <summary>
/// One profile slot. When exists is true it shows the stored name and the delete button; otherwise
/// it shows the text input and the save button.
/// </summary>
public class ProfileButtons : MonoBehaviour
{
	public int m_slot;

	public tk2dTextMesh txt_Name;
	public tk2dTextMesh txt_Slot;
	public tk2dUITextInput txtInput;

	public GameObject deleteButton;
	public GameObject saveButton;
	public GameObject defaultText;
	public GameObject typeInfoText;


	public bool exists;
	public bool textChanged = false;

	public string m_CurrentName = string.Empty;

	public HUD_Controller hudController;
	public MainControl mainControl;

	private bool isSaveButtonClicked = false;


	public Color defaultColor;
	public Color existingColor;

	public tk2dBaseSprite buttonBG_Sprite;

	public ButtonHelper m_button;

	private bool isBlinkingText;

	public void ConfigureButton()
	{
		// we update the text of the info we need to type something in the profile slot
		defaultText.GetComponent<LocalizedText>().shouldRefresh = true;
		typeInfoText.GetComponent<LocalizedText>().shouldRefresh = true;

		// refresh the input text of the current text input focus
		txtInput.Text = string.Empty;

		// set the slot number
		txt_Slot.text = "0" + (m_slot+1).ToString();
		txt_Slot.Commit();

		txt_Name.gameObject.SetActive(exists);
		txt_Name.text = m_CurrentName;
		txt_Name.Commit();

		defaultText.SetActive(!exists);
		txtInput.gameObject.SetActive(!exists);

		deleteButton.SetActive(exists);
		// The save button appears only for an empty slot whose input currently has focus.
		saveButton.SetActive(!exists && txtInput.IsFocus);

		buttonBG_Sprite.color = (exists) ? existingColor : defaultColor;

	}

	public void SetTextChanged()
	{
		textChanged = true;
		if(IsValidName(txtInput.Text))
		{
			saveButton.SetActive(true);
		}
	}

	public void InputClicked()
	{
		m_button.PlaySound();
		defaultText.SetActive(false);
		hudController.currentProfileSlot = m_slot;
	}

	public void SetProfileName()
	{
		// Nothing happens unless the text changed. The flag is cleared first, so a second call
		// with no new typing does nothing.
		if(!textChanged)return;

		textChanged = false;
		saveButton.SetActive(false);
		isSaveButtonClicked = false;

		// no menu whatsoever has these names only if attempted to do that
		if(IsValidName(txtInput.Text))
		{
			mainControl.CreateProfile(m_slot, txtInput.Text);
			hudController.LoadProfile(m_slot);
			m_CurrentName = txtInput.Text;
			exists = true;
		}
		else
		{
			exists = false;
			m_CurrentName = string.Empty;
			hudController.SetPopUp(HUD_Controller.PopUpSituations.Profile_Name_Error);
		}

		ConfigureButton();

	}

	private void CallProfileSavingConfirmation()
	{

		// remove special characters characters in the text
		txtInput.Text = hudController.RemoveSpecialCharacters(txtInput.Text);
		txt_Name.text = hudController.RemoveSpecialCharacters(txt_Name.text);
		
		hudController.SetPopUp(HUD_Controller.PopUpSituations.Profile_Creation_Confirmation);
	}

	private void SaveButtonClicked()
	{
		txtInput.SetFocus(true);
		isSaveButtonClicked = true;
	}

	private void SaveButtonRelease()
	{
		m_button.PlaySound();

		txtInput.SetFocus(true);
		isSaveButtonClicked = false;

		CallProfileSavingConfirmation();
	}

	void LateUpdate()
	{

		// in order to save the profile the text input should be clicked in order to change focus and call LostFocus event and finish the input
		// but if the user clicks in the save button, another click would be needed to focus and save the profile
		// therefore two bools were used in order to workaround this
		if(Input.GetMouseButtonDown(0))
		{
			// Every new press clears the flag. It survives only when the save button's own handler
			// sets it again, and only then is the input not reset on release.
			isSaveButtonClicked =false;
		}

		// if the user moves the pointer out of the editable text box, all the data should be cancelled if it was not confirmed
		// to make it simple, we are checking if the MouseUp is not over any text input, if it is not, it should configure the button as default 
		if(Input.GetMouseButtonUp(0) && !txtInput.IsFocus && !isSaveButtonClicked && hudController.currentPopUpSituation != HUD_Controller.PopUpSituations.Profile_Creation_Confirmation)
		{
			// we need to empty the text because if not, the SetProfileName() will be called again and it will create a void profile
			txtInput.Text = string.Empty;
			if(defaultText.activeSelf == false)
			{
				ConfigureButton();
			}
		}

	
		// if the user hit the Enter key in this empty slot's input, shows the window to confirm the profile creation
		if((Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return)) && !exists && txtInput.IsFocus)
		{
			isSaveButtonClicked = true;
			CallProfileSavingConfirmation();
		}


		// let's type!
		if(!exists && string.IsNullOrEmpty(txtInput.Text) && txtInput.IsFocus )
		{
			// This is started every frame while the condition holds. The isBlinkingText guard
			// makes extra starts exit at once, so only one blink cycle runs at a time.
			StartCoroutine("BlinkText");

		}
		else
		{
			typeInfoText.SetActive(false);
			StopCoroutine("BlinkText");
			isBlinkingText = false;

		}



	}
	/// <summary>
	/// One cycle hides the hint for 0.85 s and then shows it for 0.85 s, 1.7 s in all. It then
	/// clears the guard so the next frame can start another cycle.
	/// </summary>
	IEnumerator BlinkText()
	{
		if(isBlinkingText)yield break;
		
		isBlinkingText = true;
		typeInfoText.SetActive(false);
		yield return new WaitForSeconds(0.85f);
		typeInfoText.SetActive(true);
		yield return new WaitForSeconds(0.85f);
		isBlinkingText =false;
	}

	public void DeleteThisProfile()
	{
		m_button.PlaySound();
		// The profile is loaded before the pop-up so that the confirmation acts on this slot.
		hudController.LoadProfile(m_slot);
		hudController.SetPopUp(HUD_Controller.PopUpSituations.Profile_Delete_Confirmation);
	}

	public void LoadThisProfile()
	{
		hudController.LoadProfile(m_slot);

		if(exists)
		{
			hudController.CallLoadGame();
		}
		else
		{
			// An empty slot has nothing to load, so focus moves to the input for typing a new
			// name.
			txtInput.SetFocus(true);
		}
	}




	public bool IsValidName(string _name)
	{
		// Null, empty and either default title are rejected, so a profile can never be created
		// under a placeholder title.
		if (_name == MainControl.DEFAULT_PROFILE_TITLE || _name == MainControl.DEFAULT_SAVEDGAME_TITLE || string.IsNullOrEmpty(_name))
		{
			return false;
		}
		else
		{
			return true;
		}
	}


}
