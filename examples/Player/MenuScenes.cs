/*
 * Builds the three scenes that come before the world, using Builder calls in place of a scene
 * file. Each build makes the scene's controller component and fills its fields with the objects it
 * needs. BuildStart is the largest: a side menu of buttons, six panels registered through Panel so
 * the screen listing can report them, profile and save slots, an options page, help pages,
 * credits, a quit confirmation and a popup. Each button stores a target and a method name, and
 * Session.Click calls that method by name. The slot loops write into hud.profileButtons and
 * hud.savedGameButtons by index, so those arrays must already hold MainControl.MAX_PROFILES and
 * MainControl.MAX_SAVEGAMES entries.
 */
using UnityEngine;
using static Player.Builder;
using ID = LocalizedStringsList.ID;

namespace Player
{
	/// <summary>The scenes before the world: the logos, the loading screen and the start menu.</summary>
	public static class MenuScenes
	{
		/// <summary>
		/// Session's scene loader compares a requested name with this to choose BuildLogos; the
		/// other scene names come from MainControl.SCENE_NAMES.
		/// </summary>
		public const string Logos = "Logos";

		public static void BuildLogos()
		{
			ScreenFade fade = Fade();
			LogosInitializer logos = Add<LogosInitializer>("LogosInitializer");
			logos.fade = fade;
			// The logos are text meshes with placeholder text, and the array holds their
			// GameObjects rather than the meshes.
			logos.logos = new[] { Text("Logo01", null, "STUDIO LOGO").gameObject, Text("Logo02", null, "ENGINE LOGO").gameObject };
		}

		public static void BuildLoading()
		{
			LoadingManager loading = Add<LoadingManager>("LoadingManager");
			loading.fade = Fade();
		}

		public static void BuildStart()
		{
			MainControl main = Add<MainControl>("MainControl");
			// MainControl and the HUD are separate root objects; the HUD reaches the control only
			// through this field.
			HUD_Controller hud = Add<HUD_Controller>("HUD");
			hud.mainControl = main;
			hud.fade = Fade();
			hud.bgm_MainMenu = Audio(hud.gameObject);
			Transform root = hud.transform;

			// The side menu, always shown.
			GameObject menu = Obj("Menu", root);
			Button("Btn_Profiles", menu.transform, hud, "CallProfiles", ID.ID_START_PROFILES);
			// Blocker adds an active child named "Btn_LoadGameBlocker" under the load button, and
			// Session.Click refuses a button with an active child whose name ends in Blocker, so
			// the load button starts blocked until the HUD hides this cover.
			hud.loadGameBTN_Blocker = Blocker("Btn_LoadGame", Button("Btn_LoadGame", menu.transform, hud, "CallLoadGame", ID.ID_START_LOADGAME));
			Button("Btn_Options", menu.transform, hud, "CallOptions", ID.ID_START_OPTIONS);
			Button("Btn_Help", menu.transform, hud, "CallHelp", ID.ID_START_HELP);
			Button("Btn_Credits", menu.transform, hud, "CallCredits", ID.ID_START_CREDITS_TITLE);
			Button("Btn_Quit", menu.transform, hud, "CallQuit", ID.ID_START_QUIT);

			GameObject profiles = Panel("ProfilesPanel", root);
			GameObject loadGame = Panel("LoadGamePanel", root);
			GameObject options = Panel("OptionsPanel", root);
			GameObject help = Panel("HelpPanel", root);
			GameObject credits = Panel("CreditsPanel", root);
			GameObject quit = Panel("QuitPanel", root);
			// The panels are listed in the same order as the side menu's buttons: profiles, load
			// game, options, help, credits, quit.
			hud.menu_panels = new[] { profiles, loadGame, options, help, credits, quit };

			for (int i = 0; i < MainControl.MAX_PROFILES; i++)
				hud.profileButtons[i] = ProfileSlot(i, profiles.transform, hud, main);
			for (int i = 0; i < MainControl.MAX_SAVEGAMES; i++)
				hud.savedGameButtons[i] = SavedGameSlot(i, loadGame.transform, hud, main);

			Button("Btn_Language", options.transform, hud, "ChangeLanguage", ID.ID_START_LANGUAGE);
			hud.txtLanguage = Text("txtLanguage", options.transform);
			Label("Label_Resolution", options.transform, ID.ID_START_OPTION_RESOLUTION);
			// These arrow buttons pass no label ID, so they get no child label.
			Button("Btn_ResolutionDown", options.transform, hud, "ResolutionDecrease");
			hud.txtResolution = Text("txtResolution", options.transform);
			Button("Btn_ResolutionUp", options.transform, hud, "ResolutionIncrease");
			Label("Label_Quality", options.transform, ID.ID_START_OPTION_QUALITY);
			Button("Btn_QualityDown", options.transform, hud, "QualityDecrease");
			hud.txtQuality = Text("txtQuality", options.transform);
			Button("Btn_QualityUp", options.transform, hud, "QualityIncrease");
			Label("Label_Music", options.transform, ID.ID_START_OPTION_MUSIC);
			// Slider records a change binding, so Session.Slide sets the bar's value and then
			// sends SetMusicVolume to the HUD.
			hud.musicVolumeScroll = Slider("Slider_Music", options.transform, hud, "SetMusicVolume");
			Label("Label_SFX", options.transform, ID.ID_START_OPTION_SFX);
			hud.sfxVolumeScroll = Slider("Slider_SFX", options.transform, hud, "SetSFXVolume");
			Label("Label_Mouse", options.transform, ID.ID_START_OPTION_MOUSE_SENSITIVITY);
			hud.mouseSensitivityScroll = Slider("Slider_Mouse", options.transform, hud, "SetMouseSensitivity");

			Label("Label_HelpTitle", help.transform, ID.ID_START_HELP_TITLE);
			hud.helpPages = HelpPages(help.transform);
			hud.txt_currentAndMaxHelpPage = Text("txt_currentAndMaxHelpPage", help.transform);
			Button("Btn_HelpUp", help.transform, hud, "HelpPageUp");
			Button("Btn_HelpDown", help.transform, hud, "HelpPageDown");
			Button("Btn_HelpBack", help.transform, hud, "BackToPreviousPanel", ID.ID_BTN_CLOSE);

			Label("Label_Credits", credits.transform, ID.ID_START_CREDITS_TEXT);
			Label("Label_CreditsThanks", credits.transform, ID.ID_CREDITS_THANKS_TO);
			Button("Btn_CreditsBack", credits.transform, hud, "BackToPreviousPanel", ID.ID_BTN_CLOSE);

			Label("Label_QuitConfirmation", quit.transform, ID.ID_START_QUIT_CONFIRMATION);
			Button("Btn_QuitYes", quit.transform, hud, "QuitGame", ID.ID_BTN_YES);
			Button("Btn_QuitNo", quit.transform, hud, "BackToPreviousPanel", ID.ID_BTN_NO);

			hud.popUpScreen = Panel("PopUp", root);
			hud.popUpTitle = Text("popUpTitle", hud.popUpScreen.transform);
			hud.popUpMessage = Text("popUpMessage", hud.popUpScreen.transform);
			// Both groups name their confirm button "OK"; Session.Find returns the active one, so
			// "click OK" reaches whichever group the popup is showing.
			hud.popUpButtonGroups = new[]
			{
				PopUpGroup("Group_Ok", hud.popUpScreen.transform, hud, "OK", ID.ID_BTN_OK),
				PopUpGroup("Group_Ok_Cancel", hud.popUpScreen.transform, hud, "OK", ID.ID_BTN_OK, "Cancel", ID.ID_BTN_CANCEL)
			};
		}

		/// <summary>Help pages: the first one shown, the others hidden until paged to.</summary>
		public static GameObject[] HelpPages(Transform parent)
		{
			// Each inner array is one page, and each ID becomes one label named after the enum
			// value.
			ID[][] lines =
			{
				new[] { ID.ID_START_HELP_STARTENGINES, ID.ID_START_HELP_ACCELERATE, ID.ID_START_HELP_BREAK, ID.ID_HELP_BREAKS },
				new[] { ID.ID_START_HELP_PITCHUP, ID.ID_START_HELP_PITCHDOWN, ID.ID_START_HELP_ROLLLEFT, ID.ID_START_HELP_ROLLRIGHT, ID.ID_START_HELP_YAWLEFT, ID.ID_START_HELP_YAWRIGHT },
				new[] { ID.ID_START_HELP_FIRSTPERSONVIEW, ID.ID_START_HELP_THIRDPERSONVIEW, ID.ID_START_HELP_HOODVIEW, ID.ID_HELP_LANDING_GEAR, ID.ID_START_HELP_MAP, ID.ID_START_HELP_LAND, ID.ID_START_HELP_PAUSEGAMEMENU }
			};
			GameObject[] pages = new GameObject[lines.Length];
			for (int p = 0; p < lines.Length; p++)
			{
				// Only the first page starts active: p = 0 gives "HelpPage01" shown, while
				// "HelpPage02" and "HelpPage03" start hidden.
				pages[p] = Obj("HelpPage0" + (p + 1), parent, p == 0);
				foreach (ID id in lines[p]) Label(id.ToString(), pages[p].transform, id);
			}
			return pages;
		}

		static ProfileButtons ProfileSlot(int i, Transform parent, HUD_Controller hud, MainControl main)
		{
			// Slot index 0 gives the name "Profile01", and every child object takes this prefix.
			string n = "Profile0" + (i + 1);
			GameObject slot = Obj(n, parent);
			ProfileButtons p = slot.AddComponent<ProfileButtons>();
			p.m_slot = i;
			p.hudController = hud;
			p.mainControl = main;
			p.buttonBG_Sprite = slot.AddComponent<tk2dSprite>();
			// The slot's buttons call methods on the slot's ProfileButtons component, not on the
			// HUD.
			p.m_button = Button(n + "_Button", slot.transform, p, "LoadThisProfile");
			p.txt_Slot = Text(n + "_Slot", slot.transform);
			p.txt_Name = Text(n + "_Name", slot.transform);
			p.defaultText = Label(n + "_Default", slot.transform, ID.ID_PROFILEBTN_PROFILENOTCREATED_DEFAULT);
			p.txtInput = Add<tk2dUITextInput>(n + "_Input", slot.transform);
			// Typing into this input through Session.TypeText sends SetTextChanged to the slot
			// component.
			changeBindings[p.txtInput.gameObject] = (p, "SetTextChanged");
			// Session.TypeText clicks each button child of the input before it sets the text, so
			// InputClicked runs first.
			Button(n + "_InputClick", p.txtInput.transform, p, "InputClicked");
			p.typeInfoText = Label(n + "_TypeYourName", p.txtInput.transform, ID.ID_PROFILEBTN_TYPEYOURNAME);
			p.saveButton = Button(n + "_Save", slot.transform, p, "SaveButtonRelease", ID.ID_START_PROFILEBTN_SAVE).gameObject;
			p.deleteButton = Button(n + "_Delete", slot.transform, p, "DeleteThisProfile").gameObject;
			// Grey marks an empty slot and white marks an existing profile.
			p.defaultColor = new Color(0.5f, 0.5f, 0.5f);
			p.existingColor = Color.white;
			return p;
		}

		static SavedGameButtons SavedGameSlot(int i, Transform parent, HUD_Controller hud, MainControl main)
		{
			string n = "SavedGame0" + (i + 1);
			GameObject slot = Obj(n, parent);
			SavedGameButtons s = slot.AddComponent<SavedGameButtons>();
			s.m_slot = i;
			s.hudController = hud;
			s.mainControl = main;
			s.buttonBG_Sprite = slot.AddComponent<tk2dSprite>();
			s.m_button = Button(n + "_Button", slot.transform, s, "LoadThisGame");
			s.txt_SavedGameSlot = Text(n + "_Slot", slot.transform);
			s.txt_ProfileName = Text(n + "_Name", slot.transform);
			s.datePanel = Obj(n + "_DatePanel", slot.transform);
			// The date text sits under datePanel, so hiding the panel also hides the date.
			s.txt_SavedDate = Text(n + "_Date", s.datePanel.transform);
			s.defaultText = Label(n + "_NoData", slot.transform, ID.ID_SAVEGAME_NOSAVEDATA);
			// The slot button and the Load button both call LoadThisGame.
			s.loadButton = Button(n + "_Load", slot.transform, s, "LoadThisGame", ID.ID_START_SAVEGAMEBTN_LOAD).gameObject;
			s.deleteButton = Button(n + "_Delete", slot.transform, s, "DeleteThisGame").gameObject;
			s.defaultColor = new Color(0.5f, 0.5f, 0.5f);
			s.existingColor = Color.white;
			return s;
		}
	}
}
