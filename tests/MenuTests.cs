/*
 * Plays the start menu from a fresh Play past the logos and checks profiles, saved games, options,
 * help and quitting through the screen text, the loaded scene and what DataControl reads back.
 * Tests that need a restart hand the same PlayerPrefs file to a new Play, so anything that must
 * reach the next start has to be written to that file. SaveWorld builds one full saved game whose
 * fields the loading and deleting tests look for.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start menu's jobs, played through the Player's scenes.</summary>
public class MenuTests
{
	[Fact]
	public void CreatingAProfileStoresItAndStartsANewGameInSlotOneInWorldOne()
	{
		Play play = new Play().ToMenu().Do("press Return");
		Assert.DoesNotContain("popUpTitle", play.Screen());
		play.NewGame("Ana");
		Assert.Equal("WorldScene01", Application.loadedLevelName);
		// The other four profile slots keep the default title, so filtering it out leaves only the
		// new name.
		Assert.Equal(new[] { "Ana" }, DataControl.LoadProfiles().Where(p => p != MainControl.DEFAULT_PROFILE_TITLE));
		Assert.EndsWith("|Ana|" + MainControl.lastSaveDate, DataControl.LoadGame(0, 0));
		Assert.Equal(IslandManager.IslandRegistered.Island03, Play.Get<MainControl>("MainControl").currentIsland.island);
		Assert.True(Play.Shown("PlayerHud"));
		Play.NoErrors();
	}

	/// <summary>
	/// Both the empty string and the placeholder text count as invalid. After the same steps that
	/// start a game for a real name, the invalid-name popup is up, the scene is still StartScene,
	/// and every profile slot keeps the default title.
	/// </summary>
	[Theory]
	[InlineData("")]
	[InlineData("CLICK TO CREATE A PROFILE AND PLAY")]
	public void AnEmptyOrPlaceholderNameGivesTheInvalidNamePopupAndNoGame(string name)
	{
		Play play = new Play().ToMenu().Do("click Profile01_Button", "type Profile01_Input " + name, "press Return", "click OK", "wait 2");
		Assert.Equal(HUD_Controller.PopUpSituations.Profile_Name_Error, Play.Get<HUD_Controller>("HUD").currentPopUpSituation);
		Assert.Contains("popUpTitle: INVALID NAME", play.Screen());
		Assert.Equal("StartScene", Application.loadedLevelName);
		Assert.All(DataControl.LoadProfiles(), p => Assert.Equal(MainControl.DEFAULT_PROFILE_TITLE, p));
	}

	/// <summary>A saved game with money, upgrades, fuel, a second airplane, island and mission.</summary>
	static string SaveWorld(Play play)
	{
		// Skips the tutorial, then sets one value of each kind directly on MainControl and saves,
		// so the loading test can check that each one came back. It returns the prefs path so a
		// new Play can read the save.
		play.NewGame("Ana").Do("click Btn_SkipTutorial", "wait 3");
		MainControl main = Play.Get<MainControl>("MainControl");
		main.hero.money = 4321;
		main.hangar.airplanesInHangar[0].m_upgrades[MainControl.UPGRADE_ENGINE].upgradeLevel = AirplaneUpgrades.UpgradeLevel.Level_2;
		main.hangar.airplanesInHangar[0].currentFuel = 77;
		// Unlocking the Cessna makes the unlocked list {1, 1, 0}, as checked after loading.
		main.UnlockAirplane(AirplaneControl.AirplaneType.Cessna);
		main.currentIsland = main.GetIsland(IslandManager.IslandRegistered.Island08);
		main.hero.currentMissions.Add(main.tower.GetMission(MainControl.Packages.Medicine));
		main.ingameHud.CallSaveGame();
		play.Do("click OK");
		return play.prefsFile;
	}

	[Fact]
	public void LoadingAGameBringsBackItsIslandMoneyUpgradesFuelAirplanesAndMission()
	{
		string prefs = SaveWorld(new Play());
		// A new Play given the saved prefs file stands for a fresh start of the program that reads
		// an existing save.
		Play play = new Play(prefs).ToMenu();
		play.Do("click Btn_LoadGame");
		string screen = play.Screen();
		Assert.Contains("SavedGame01_Name: Ana", screen);
		Assert.Contains("SavedGame01_Date: ", screen);
		Assert.Contains("SavedGame02_NoData: No save data", screen);
		play.Do("click SavedGame01_Load", "wait 4");
		MainControl main = Play.Get<MainControl>("MainControl");
		Assert.Equal("WorldScene01", Application.loadedLevelName);
		Assert.Equal(IslandManager.IslandRegistered.Island08, main.currentIsland.island);
		Assert.Equal(4321, main.hero.money);
		Assert.Equal(AirplaneUpgrades.UpgradeLevel.Level_2, main.hangar.airplanesInHangar[0].m_upgrades[MainControl.UPGRADE_ENGINE].upgradeLevel);
		Assert.Equal(77, main.hangar.airplanesInHangar[0].currentFuel);
		Assert.Equal(new[] { 1, 1, 0 }, main.currentUnlockedAirplanes);
		Assert.Equal(MainControl.Packages.Medicine, Assert.Single(main.hero.currentMissions).package);
		Play.NoErrors();
	}

	[Fact]
	public void DeletingAProfileAsksFirst_CancelKeepsIt_OkDeletesItAndItsGames()
	{
		string prefs = SaveWorld(new Play());
		Play play = new Play(prefs).ToMenu().Do("click Profile01_Delete");
		Assert.Contains("popUpTitle: DELETING PROFILE", play.Screen());
		play.Do("click Cancel");
		Assert.Equal("Ana", DataControl.LoadProfiles()[0]);
		Assert.False(Play.Shown("PopUp"));
		play.Do("click Profile01_Delete", "click OK");
		// OK on the delete popup resets both the profile slot and its first saved game to their
		// default titles.
		Assert.Equal(MainControl.DEFAULT_PROFILE_TITLE, DataControl.LoadProfiles()[0]);
		Assert.Equal(MainControl.DEFAULT_SAVEDGAME_TITLE, DataControl.LoadGame(0, 0));
		Assert.Contains("Profile01_Default: Click to create a profile and play", play.Screen());
	}

	[Fact]
	public void DeletingASavedGameAsksFirst_CancelKeepsIt_OkDeletesIt()
	{
		string prefs = SaveWorld(new Play());
		Play play = new Play(prefs).ToMenu().Do("click Btn_LoadGame", "click SavedGame01_Delete");
		Assert.Contains("popUpTitle: DELETING SAVED GAME", play.Screen());
		play.Do("click Cancel");
		Assert.NotEqual(MainControl.DEFAULT_SAVEDGAME_TITLE, DataControl.LoadGame(0, 0));
		play.Do("click SavedGame01_Delete", "click OK");
		Assert.Equal(MainControl.DEFAULT_SAVEDGAME_TITLE, DataControl.LoadGame(0, 0));
		Assert.Contains("SavedGame01_NoData: No save data", play.Screen());
		Assert.Equal("Ana", DataControl.LoadProfiles()[0]);
	}

	[Fact]
	public void LanguageCyclesEnglishGermanPortuguese_EveryTextFollows_AndTheNextStartKeepsIt()
	{
		// Help and Options are opened first so that, after one Language press switches to German,
		// the help panel's title can be checked too. A second press moves on to Portuguese. A
		// third press, after a restart with the same prefs file, wraps back to English.
		Play play = new Play().ToMenu().Do("click Btn_Help", "click Btn_Options", "click Btn_Language");
		Assert.Contains("Btn_Options_Label: Optionen", play.Screen());
		Assert.Contains("txtLanguage: Deutsch", play.Screen());
		play.Do("click Btn_Help");
		Assert.Contains("Label_HelpTitle: Steuerung", play.Screen());
		play.Do("click Btn_Options", "click Btn_Language");
		Assert.Contains("Btn_Options_Label: Opções", play.Screen());
		string prefs = play.prefsFile;
		play = new Play(prefs).ToMenu();
		Assert.Contains("Btn_Profiles_Label: Perfis", play.Screen());
		play.Do("click Btn_Options", "click Btn_Language");
		Assert.Contains("Btn_Options_Label: Options", play.Screen());
	}

	[Fact]
	public void ResolutionAndQualityStepAndWrapAtBothEnds()
	{
		Play play = new Play().ToMenu().Do("click Btn_Options");
		// Index 4 shows 1280 x 720 at start. One step down reaches 1920 x 1080, and two steps up
		// from there give 1280 x 720 and then 1280 x 800.
		Assert.Equal(4, MainControl.currentResolutionIndex);
		play.Do("click Btn_ResolutionDown");
		Assert.Equal("1920 x 1080", Play.Text("txtResolution"));
		play.Do("click Btn_ResolutionUp");
		Assert.Equal("1280 x 720", Play.Text("txtResolution"));
		play.Do("click Btn_ResolutionUp");
		Assert.Equal("1280 x 800", Play.Text("txtResolution"));
		Assert.Equal("Good", Play.Text("txtQuality"));
		// Quality goes from Good two steps up to Fantastic. A third step up wraps to Fastest, and
		// one step down wraps back to Fantastic. The restart below must show the last resolution
		// and quality.
		play.Do("click Btn_QualityUp", "click Btn_QualityUp");
		Assert.Equal("Fantastic", Play.Text("txtQuality"));
		play.Do("click Btn_QualityUp");
		Assert.Equal("Fastest", Play.Text("txtQuality"));
		play.Do("click Btn_QualityDown");
		Assert.Equal("Fantastic", Play.Text("txtQuality"));
		play = new Play(play.prefsFile).ToMenu();
		Assert.Equal("1280 x 800", Play.Text("txtResolution"));
		Assert.Equal("Fantastic", Play.Text("txtQuality"));
	}

	[Fact]
	public void SlidersSetTheVolumesAndSensitivity_KeptWhenAGameStartsAndReadOnTheNextStart()
	{
		Play play = new Play().ToMenu().Do("click Btn_Options", "slide Slider_Music 0.3", "slide Slider_SFX 0.6", "slide Slider_Mouse 0.2");
		Assert.Equal(0.3f, Play.Get<HUD_Controller>("HUD").bgm_MainMenu.volume);
		// Starting a game here is what must keep the slider values. The new Play then reads them
		// from the prefs file into MainControl's statics and the music slider.
		play.Do("click Btn_Profiles", "click Profile01_Button", "type Profile01_Input Ana", "press Return", "click OK", "wait 5");
		play = new Play(play.prefsFile).ToMenu();
		Assert.Equal(0.3f, MainControl.volume_Music);
		Assert.Equal(0.6f, MainControl.volume_SFX);
		Assert.Equal(0.2f, MainControl.mouse_Sensitivity);
		Assert.Equal(0.3f, Play.Get<tk2dUIScrollbar>("Slider_Music").Value);
	}

	[Fact]
	public void HelpPagesStepBothWaysAndWrap_BackReturnsToThePanelBefore()
	{
		// Help is opened from Credits so that Back can be checked to return there. Down from page
		// 1 wraps to 3/3, then Up goes from 3 to 1 and from 1 to 2.
		Play play = new Play().ToMenu().Do("click Btn_Credits", "click Btn_Help");
		Assert.Equal("1/3", Play.Text("txt_currentAndMaxHelpPage"));
		play.Do("click Btn_HelpDown");
		Assert.Equal("3/3", Play.Text("txt_currentAndMaxHelpPage"));
		Assert.True(Play.Shown("HelpPage03"));
		Assert.False(Play.Shown("HelpPage01"));
		play.Do("click Btn_HelpUp");
		Assert.Equal("1/3", Play.Text("txt_currentAndMaxHelpPage"));
		play.Do("click Btn_HelpUp");
		Assert.Equal("2/3", Play.Text("txt_currentAndMaxHelpPage"));
		play.Do("click Btn_HelpBack");
		Assert.Contains("open: CreditsPanel", play.Screen());
		Assert.Contains("Label_Credits: Made by", play.Screen());
	}

	[Fact]
	public void QuitAsksThenQuits()
	{
		Play play = new Play().ToMenu().Do("click Btn_Quit");
		Assert.Contains("Label_QuitConfirmation: Do you really want to quit?", play.Screen());
		// Refusing the quit sets no quit request and returns to the profiles panel.
		play.Do("click Btn_QuitNo");
		Assert.False(Application.quitRequested);
		Assert.Contains("open: ProfilesPanel", play.Screen());
		play.Do("click Btn_Quit", "click Btn_QuitYes");
		Assert.True(Application.quitRequested);
	}
}
