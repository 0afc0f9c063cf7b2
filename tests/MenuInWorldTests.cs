/*
 * Drives the in-world menus through typed commands on a fresh Play that has already skipped the
 * tutorial, then checks the game state, the saved records and the printed screen. Each test builds
 * its own Play, so the statics, the prefs file and the scenes start anew. Saves are read back with
 * DataControl.LoadGame, whose second index follows the slot picked: SaveSlot01 is 0 and SaveSlot03
 * is 2.
 */
using UnityEngine;
using Xunit;

/// <summary>The pause menu, the save menu and the maps, played through the Player's scenes.</summary>
public class MenuInWorldTests
{
	[Fact]
	public void EscapePauses_ThePauseMenuOffersOptionsHelpMissionLogSaveAndQuitBehindAConfirmation()
	{
		Play play = new Play().InWorld().Do("press Escape");
		// Pausing sets the flag and also freezes game time, so the menu clicks below run with
		// timeScale at 0.
		Assert.True(MainControl.GAME_IS_PAUSED);
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("PauseMenu, PauseDefault", play.Screen());
		play.Do("click Btn_PauseOptions");
		Assert.Equal("1280 x 720", Play.Text("txtResolution"));
		play.Do("click Btn_OptionsBack", "click Btn_PauseHelp");
		Assert.Equal("1/3", Play.Text("txt_currentAndMaxHelpPage"));
		play.Do("click Btn_HelpBack", "click Btn_MissionLog");
		Assert.True(Play.Shown("NoMissionPanel"));
		Play.Main.hero.money = 999;
		// The pause menu's save writes to the slot in play, which is the first one made by
		// NewGame, so the 999 set just before shows up in slot 0.
		play.Do("click Btn_MissionLogBack", "click Btn_PauseSave", "click OK");
		Assert.Contains("|999|", DataControl.LoadGame(0, 0));
		play.Do("click Btn_Resume");
		Assert.False(MainControl.GAME_IS_PAUSED);
		Assert.False(Play.Shown("PauseMenu"));
		play.Do("press Escape", "click Btn_QuitToMenu", "click Btn_QuitNo");
		Assert.Contains("PauseMenu, PauseDefault", play.Screen());
		play.Do("click Btn_QuitToMenu", "click Btn_QuitYes", "wait 2");
		Assert.Equal("StartScene", Application.loadedLevelName);
		Play.NoErrors();
	}

	[Fact]
	public void TheSaveMenuSavesToThePickedSlot_AUsedSlotAsksBeforeItIsOverwritten()
	{
		Play play = new Play().InWorld().Do("enter Island03_Tower", "click MapIcon_Island05", "click Btn_Accept", "click OK");
		Assert.Contains("SaveSlot01_Name: Ana", play.Screen());
		Assert.Contains("SaveSlot03_NoData: No save data", play.Screen());
		// Slot 3 was empty, so saving there closes the menu at once with no overwrite question.
		play.Do("click SaveSlot03", "click Btn_SaveGame");
		Assert.False(Play.Shown("SaveMenu"));
		Assert.EndsWith(MainControl.lastSaveDate, DataControl.LoadGame(0, 2));
		Play.Main.hero.money = 4444;
		Play.Main.ingameHud.CallSaveGameMenu();
		play.Do("click SaveSlot01", "click Btn_SaveGame");
		Assert.Contains("popUpTitle: OVERWRITE SAVED GAME", play.Screen());
		play.Do("click No");
		Assert.True(Play.Shown("SaveMenu"));
		Assert.DoesNotContain("|4444|", DataControl.LoadGame(0, 0));
		play.Do("click SaveSlot01", "click Btn_SaveGame", "click Yes");
		Assert.Contains("|4444|", DataControl.LoadGame(0, 0));
		Assert.False(Play.Shown("SaveMenu"));
	}

	[Fact]
	public void ARefusedOverwriteLeavesTheSlotBeingPlayed()
	{
		// After this save the game in play is slot 3. The refused overwrite below must not move it
		// to slot 1, so the later pause-menu save with 4444 lands in index 2 and slot 0 keeps its
		// older record.
		Play play = new Play().InWorld().Do("enter Island03_Tower", "click MapIcon_Island05", "click Btn_Accept", "click OK", "click SaveSlot03", "click Btn_SaveGame");
		Play.Main.ingameHud.CallSaveGameMenu();
		play.Do("click SaveSlot01", "click Btn_SaveGame", "click No", "click Btn_SaveMenuClose");
		Play.Main.hero.money = 4444;
		play.Do("press Escape", "click Btn_PauseSave", "click OK");
		Assert.DoesNotContain("|4444|", DataControl.LoadGame(0, 0));
		Assert.Contains("|4444|", DataControl.LoadGame(0, 2));
	}

	[Fact]
	public void TheFullMapShowsLandmarksAndWhereYouAre_ThenTheMissionsMarkers_AndTheMinimapFollowsInFlight()
	{
		Play play = new Play().InWorld().Do("press M");
		Assert.True(Play.Shown("MissionMap"));
		Assert.True(Play.Get<KGFMapIcon>("MapIcon_Island09").visible);
		Assert.True(Play.Shown("MapIcon_Island09_TowerIcon"));
		Assert.True(Play.Shown("MapIcon_Island03_YouAreHere"));
		Assert.False(Play.Get<KGFMapIcon>("MapIcon_Island05").visible);
		play.Do("press M");
		Assert.False(Play.Shown("MissionMap"));
		// Accepting a Letters mission switches the map from landmarks to the mission's pick-up on
		// Island05 and delivery on Island08, and hides the Island09 icon shown before.
		Play.Main.hero.currentMissions.Add(Play.Main.tower.GetMission(MainControl.Packages.Letters));
		play.Do("press M");
		Assert.True(Play.Shown("MapIcon_Island05_PickUpHere"));
		Assert.True(Play.Get<KGFMapIcon>("MapIcon_Island05").visible);
		Assert.True(Play.Shown("MapIcon_Island08_DeliveryHere"));
		Assert.False(Play.Get<KGFMapIcon>("MapIcon_Island09").visible);
		play.Do("press M", "enter Island03_Hangar01", "click Btn_Fly", "wait 4");
		AirplaneControl jabiru = Play.Plane("Jabiru");
		Assert.True(Play.Main.miniMap.gameObject.activeSelf);
		Assert.Same(jabiru.gameObject, Play.Main.miniMap.target);
		Assert.True(jabiru.minimapIcon.visible);
		// Pausing in flight hides the minimap that followed the Jabiru.
		play.Do("press Escape");
		Assert.False(Play.Main.miniMap.gameObject.activeSelf);
		Play.NoErrors();
	}
}
