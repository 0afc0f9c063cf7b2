/*
 * Plays the in-world jobs through a fresh Play per test, reading results from MainControl, the
 * statics and the screen: the tutorial, tower missions, deliveries, the police check, refuelling,
 * hangar upgrades and boarding. Accept puts a mission straight into the hero's list, and LandAt
 * moves an airplane over an island and lands it. Tests that depend on chance call
 * UnityEngine.Random.InitState with a fixed seed just before the step that draws, so each outcome
 * repeats.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Isl = IslandManager.IslandRegistered;

/// <summary>The world's jobs, played through the Player's scenes.</summary>
public class WorldTests
{
	[Fact]
	public void NewGameStartsOnTheBaseIslandWith800AndHalfATank_SavedAtOnce()
	{
		Play play = new Play().NewGame();
		MainControl main = Play.Main;
		Assert.Equal(800, main.hero.money);
		Assert.Equal(50, main.hangar.airplanesInHangar[0].currentFuel);
		// Pins the start of the first saved record, which is written as soon as the game starts,
		// before any save is asked for.
		Assert.StartsWith("0|0|0|0|0|0|0|0|0|800|1|0|0|2|1|50|0|0|1000|Ana|", DataControl.LoadGame(0, 0));
		Assert.Contains("tutorialMessage: Welcome, Ana!", play.Screen());
		Play.NoErrors();
	}

	[Fact]
	public void TheTutorialsTwentyStepsRunToTheEndAndAreStoredForTheProfile()
	{
		// Walks the tutorial by doing what each message asks, checking the step counter at points
		// along the way rather than after every step.
		Play play = new Play().NewGame();
		play.Do("click Btn_TutorialClose", "click Btn_TutorialClose", "enter Island03_Tower");
		Assert.Equal(3, TutorialController.currentStep);
		play.Do("click Btn_TutorialClose", "click MapIcon_Island03", "click Btn_TutorialClose", "click Btn_MissionInfoClose");
		Assert.Equal(4, TutorialController.currentStep);
		play.Do("click Btn_TutorialClose", "click MapIcon_Island08");
		Assert.Equal(5, TutorialController.currentStep);
		play.Do("click Btn_TutorialClose", "click Btn_TutorialClose", "click Btn_MissionInfoClose", "click Btn_TutorialClose", "click MapIcon_Island03", "click Btn_Accept");
		Assert.Equal(8, TutorialController.currentStep);
		Assert.Single(Play.Main.hero.currentMissions);
		play.Do("click Btn_TutorialClose", "click Btn_MissionMapClose", "click Btn_TutorialClose", "leave Island03_Tower", "enter Island03_FuelTank");
		Assert.Equal(10, TutorialController.currentStep);
		// The half-filled tank needs 50 litres at 3 each, so refilling takes money from 800 to
		// 650.
		play.Do("click Btn_TutorialClose", "click Btn_Refill");
		Assert.Equal(11, TutorialController.currentStep);
		Assert.Equal(650, Play.Main.hero.money);
		play.Do("click Btn_TutorialClose", "click Btn_FuelTankClose", "leave Island03_FuelTank", "enter Island03_Hangar01");
		Assert.Equal(12, TutorialController.currentStep);
		play.Do("click Btn_TutorialClose", "click Btn_Fly", "wait 8");
		Assert.Equal(13, TutorialController.currentStep);
		play.Do("click Btn_TutorialClose", "click Btn_TutorialClose", "wait 1");
		Assert.Equal(16, TutorialController.currentStep);
		Assert.True(Play.Shown("PauseHelp"));
		play.Do("press Escape", "click Btn_TutorialClose", "move Jabiru 0 120 0", "wait 3");
		Assert.Equal(18, TutorialController.currentStep);
		play.Do("click Btn_TutorialClose", "press M");
		Assert.Equal(19, TutorialController.currentStep);
		play.Do("click Btn_MissionMapClose", "wait 3");
		Assert.StartsWith("Fly to the pick-up island", Play.Text("tutorialMessage"));
		play.Do("click Btn_TutorialClose", "wait 1");
		Assert.Equal(20, TutorialController.currentStep);
		Assert.StartsWith("The tutorial is over", Play.Text("tutorialMessage"));
		Assert.True(Play.Shown("TutorialScreen"));
		// At step 20 the tutorial is not yet done. Only closing the last message sets
		// TUTORIAL_DONE and stores it for profile 0.
		Assert.False(TutorialController.TUTORIAL_DONE);
		play.Do("click Btn_TutorialClose");
		Assert.True(TutorialController.TUTORIAL_DONE);
		Assert.True(DataControl.LoadTutorialSettings(0));
		Play.NoErrors();
	}

	[Fact]
	public void TheTutorialRefusesTheWrongMissionChoices()
	{
		Play play = new Play().NewGame().Do("click Btn_TutorialClose", "click Btn_TutorialClose", "enter Island03_Tower", "click Btn_TutorialClose");
		// First the illegal mission on Island08 is refused and its info stays closed. Once the
		// legal one has been opened, Island05, another legal one, is refused with the counter
		// still at 4.
		play.Do("click MapIcon_Island08");
		Assert.Equal("That one is illegal. Open a legal mission first.", Play.Text("tutorialMessage"));
		Assert.False(Play.Shown("MissionInfo"));
		play.Do("click Btn_TutorialClose", "click MapIcon_Island03", "click Btn_TutorialClose", "click Btn_MissionInfoClose", "click Btn_TutorialClose", "click MapIcon_Island05");
		Assert.Equal("That one is legal. Open the illegal mission now.", Play.Text("tutorialMessage"));
		Assert.Equal(4, TutorialController.currentStep);
		Assert.False(Play.Shown("MissionInfo"));
	}

	[Fact]
	public void SkippingTheTutorialEndsIt_StoresIt_AndBeforeStepElevenFillsTheTank()
	{
		// Skipping here, before step 11 where the full tutorial refuels, leaves the first airplane
		// at 100 fuel instead of the 50 a new game starts with.
		Play play = new Play().NewGame().Do("click Btn_SkipTutorial", "wait 1");
		Assert.True(TutorialController.TUTORIAL_DONE);
		Assert.True(DataControl.LoadTutorialSettings(0));
		Assert.Equal(100, Play.Main.hangar.airplanesInHangar[0].currentFuel);
		Assert.False(Play.Shown("TutorialScreen"));
		Assert.True(Play.Shown("Island03_FuelTank"));
	}

	[Fact]
	public void TheTowerOffersJobsColouredByKind_OneOpensToItsText_AcceptingMakesItCurrentAndOffersToSave()
	{
		Play play = new Play().InWorld().Do("enter Island03_Tower");
		string screen = play.Screen();
		Assert.Contains("open: PlayerHud, MissionMap, MissionMenu", screen);
		MapIconButton icon = Play.Get<MapIconButton>("MapIcon_Island05");
		Assert.Equal(MapIconButton.IslandStates.MissionAvailable, icon.currentState);
		// The MissionAvailable sprite is red for an illegal mission and light blue otherwise, so
		// the expected colour comes from the mission picked.
		Assert.Equal(icon.m_mission.missionType == InteractMission.MissionType.Illegal ? Color.red : new Color(0, 0.6f, 1),
			Play.Get<tk2dSprite>("MapIcon_Island05_MissionAvailable").color);
		Assert.False(Play.Shown("MapIcon_Island09_MissionAvailable"));
		play.Do("click MapIcon_Island05");
		InteractMission m = icon.m_mission;
		Assert.Equal(("I need " + MainControl.GetPackageName(m.package) + " delivered to " + IslandManager.GetIslandName(m.place) + ". Pick it up on " + IslandManager.GetIslandName(m.origin) + ".").ToUpper(),
			Play.Text("missionInfo_MissionLocations"));
		// The reward is formatted with two decimal places after a dollar sign.
		Assert.Equal("$" + m.missionReward.ToString("00.00"), Play.Text("missionInfo_MissionPayment"));
		play.Do("click Btn_Accept");
		Assert.Same(m, Assert.Single(Play.Main.hero.currentMissions));
		// Accepting offers to save. Cancel declines, and the mission log then shows the package
		// and the origin in upper case.
		Assert.Contains("popUpTitle: SAVING GAME", play.Screen());
		play.Do("click Cancel", "click Btn_MissionMapClose", "press Escape", "click Btn_MissionLog");
		Assert.Equal(MainControl.GetPackageName(m.package).ToUpper(), Play.Text("missionLog_Package"));
		Assert.Equal(IslandManager.GetIslandName(m.origin).ToUpper(), Play.Text("missionLog_Origin"));
		Play.NoErrors();
	}

	/// <summary>
	/// Puts the tower's mission for a package straight into the hero's list, without going through
	/// the tower menus, and returns it so tests can check or change it.
	/// </summary>
	static InteractMission Accept(Play play, MainControl.Packages package)
	{
		InteractMission m = Play.Main.tower.GetMission(package);
		Play.Main.hero.currentMissions.Add(m);
		return m;
	}

	[Fact]
	public void APackageIsTakenAtItsOriginsTowerAndDeliveredAtItsDestinationForTheReward()
	{
		Play play = new Play().InWorld();
		InteractMission m = Accept(play, MainControl.Packages.Letters);
		// The Letters are picked up at the Island05 tower, which sets packageWasTaken, and
		// delivered at the Island08 tower. The delivery pays 250, taking money from 800 to 1050
		// and clearing the mission list.
		play.Do("enter Island03_Hangar01", "click Btn_Fly", "wait 3").LandAt("Jabiru", Isl.Island05).Do("enter Island05_Tower");
		Assert.True(m.packageWasTaken);
		Assert.Equal("Here are the LETTERS. Take them to KEIKI ISLAND.", Play.Text("missionInfo_Locations_PackageTaken"));
		play.Do("click Btn_PackageOk", "click Btn_SaveMenuClose", "leave Island05_Tower", "enter Island05_MiniHangar", "wait 3").LandAt("Jabiru", Isl.Island08).Do("enter Island08_Tower");
		Assert.Equal(1050, Play.Main.hero.money);
		Assert.Empty(Play.Main.hero.currentMissions);
		Assert.Contains("Label_MissionCompleted: Mission completed!", play.Screen());
		Play.NoErrors();
	}

	/// <summary>
	/// Each seed fixes the random draw on arrival, starting from 800. Seed 1 ends caught with money
	/// at 500, seed 5 ends unpaid with money still at 800, and seed 0 ends paid with 1450.
	/// </summary>
	[Theory]
	[InlineData(1, "MissionCaught", 500)]
	[InlineData(5, "MissionNotPaid", 800)]
	[InlineData(0, "MissionComplete", 1450)]
	public void AnIllegalDeliveryEndsCaughtAndFined_Unpaid_OrPaid(int seed, string panel, float money)
	{
		Play play = new Play().InWorld();
		// The package is marked as already taken, so entering the Island05 tower goes straight to
		// the delivery outcome.
		Accept(play, MainControl.Packages.Green_Pills).packageWasTaken = true;
		play.Do("enter Island03_Hangar01", "click Btn_Fly", "wait 3").LandAt("Jabiru", Isl.Island05);
		UnityEngine.Random.InitState(seed);
		play.Do("enter Island05_Tower");
		Assert.True(Play.Shown(panel));
		Assert.Equal(money, Play.Main.hero.money);
		Assert.Empty(Play.Main.hero.currentMissions);
	}

	[Fact]
	public void WhileAnIllegalPackageIsCarriedThePoliceCheckMayBustThePlayer_ADeliveryEndsTheCheck()
	{
		Play play = new Play().InWorld();
		Accept(play, MainControl.Packages.Green_Pills);
		play.Do("enter Island03_Hangar01", "click Btn_Fly", "wait 3").LandAt("Jabiru", Isl.Island08);
		// With seed 1, after picking up the illegal package at Island08, waiting 16 seconds brings
		// a police check that busts the player, leaving 500 and no mission. The second run
		// delivers the package, so no BUSTED popup shows in the 20 seconds that follow.
		UnityEngine.Random.InitState(1);
		play.Do("enter Island08_Tower", "click Btn_PackageOk", "click Btn_SaveMenuClose", "wait 16");
		Assert.Contains("popUpTitle: BUSTED!", play.Screen());
		Assert.Equal(500, Play.Main.hero.money);
		Assert.Empty(Play.Main.hero.currentMissions);

		play = new Play().InWorld();
		Accept(play, MainControl.Packages.Green_Pills);
		play.Do("enter Island03_Hangar01", "click Btn_Fly", "wait 3").LandAt("Jabiru", Isl.Island08);
		UnityEngine.Random.InitState(0);
		play.Do("enter Island08_Tower", "click Btn_PackageOk", "click Btn_SaveMenuClose", "leave Island08_Tower", "enter Island08_MiniHangar", "wait 3").LandAt("Jabiru", Isl.Island05);
		UnityEngine.Random.InitState(8);
		play.Do("enter Island05_Tower", "click Btn_MissionCompleteOk", "click Btn_SaveMenuClose", "wait 20");
		Assert.DoesNotContain("BUSTED", play.Screen());
	}

	[Fact]
	public void TheFuelTankRefillsTheChosenAirplaneForThreePerMissingLitre_BlockedWhenFullOrShortOfMoney()
	{
		Play play = new Play().InWorld();
		// With 40 of 100 litres, 60 are missing at 3 each, giving $180.00 and leaving 800 - 180 =
		// 620 after refilling. A full tank then blocks the refill button.
		Play.Main.hangar.airplanesInHangar[0].currentFuel = 40;
		play.Do("enter Island03_FuelTank");
		Assert.Equal("$180.00", Play.Text("fuelTank_RefillPrice"));
		Assert.True(Play.Shown("Btn_FuelCessna_LockBlocker"));
		play.Do("click Btn_Refill");
		Assert.Equal(620, Play.Main.hero.money);
		Assert.Equal(100, Play.Main.hangar.airplanesInHangar[0].currentFuel);
		Assert.True(Play.Shown("Btn_RefillBlocker"));
		// An empty tank needs 100 litres for $300.00, so money of 299 keeps the refill blocked and
		// 300 frees it. Clicking Btn_FuelJabiru again recomputes the blocker.
		Play.Main.hangar.airplanesInHangar[0].currentFuel = 0;
		Play.Main.hero.money = 299;
		play.Do("click Btn_FuelJabiru");
		Assert.Equal("$300.00", Play.Text("fuelTank_Total"));
		Assert.True(Play.Shown("Btn_RefillBlocker"));
		Play.Main.hero.money = 300;
		play.Do("click Btn_FuelJabiru");
		Assert.False(Play.Shown("Btn_RefillBlocker"));
	}

	[Fact]
	public void HangarUpgradesPayEachLevelUpToThree_ThenTheNextAirplaneCanBeBoughtAndFlown()
	{
		Play play = new Play().InWorld();
		Play.Main.hero.money = 100000;
		play.Do("enter Island03_Hangar01");
		Assert.Equal("100 hp", Play.Text("hangarCurrentAirplaneEngine"));
		Assert.False(Play.Shown("Btn_NewAirplane"));
		play.Do("click Btn_Upgrade", "click Btn_UpgradeEngine");
		// The first engine level costs 400, taking 100000 to 99600. After the third level the cost
		// reads -- and the button is blocked.
		Assert.Equal(99600, Play.Main.hero.money);
		Assert.Equal("110 hp", Play.Text("hangarUpgradeEngine_Current"));
		play.Do("click Btn_UpgradeEngine", "click Btn_UpgradeEngine");
		Assert.Equal("--", Play.Text("hangarUpgradeEngine_Cost"));
		Assert.True(Play.Shown("Btn_UpgradeEngineBlocker"));
		play.Do("click Btn_UpgradeFuel", "click Btn_UpgradeFuel", "click Btn_UpgradeFuel", "click Btn_UpgradeSpeed", "click Btn_UpgradeSpeed");
		play.Do("click Btn_HangarClose", "leave Island03_Hangar01", "enter Island03_Hangar01");
		// Two speed levels are not enough. The new-airplane button shows on re-entering the hangar
		// only after every upgrade has reached its third level.
		Assert.False(Play.Shown("Btn_NewAirplane"));
		play.Do("click Btn_Upgrade", "click Btn_UpgradeSpeed", "click Btn_HangarClose", "leave Island03_Hangar01", "enter Island03_Hangar01", "click Btn_NewAirplane", "click Btn_BuyAirplane");
		// The nine upgrades cost 7100 in all and the Cessna 87750. Buying it also sets index 1
		// unlocked, hides Island03_Gate02 and makes a Passenger mission available.
		Assert.Equal(100000 - 7100 - 87750, Play.Main.hero.money);
		Assert.Equal(1, Play.Main.currentUnlockedAirplanes[1]);
		Assert.False(Play.Shown("Island03_Gate02"));
		Assert.NotNull(Play.Main.tower.GetMission(MainControl.Packages.Passenger));
		play.Do("click OK", "click Btn_HangarClose", "leave Island03_Hangar01", "enter Island03_Hangar02", "click Btn_Fly", "wait 3");
		Assert.Same(Play.Plane("Cessna"), Play.Main.hero.currentAirplane);
		Play.NoErrors();
	}

	[Fact]
	public void OnASmallIslandTheHangarSpotBoardsDirectly()
	{
		Play play = new Play().InWorld().Do("enter Island03_Hangar01", "click Btn_Fly", "wait 3").LandAt("Jabiru", Isl.Island08);
		// Landed on Island08, the player is outside the airplane. The mini-hangar there boards the
		// Jabiru directly, with no hangar window.
		Assert.True(MainControl.PLAYER_OUTSIDE_AIRPLANE);
		play.Do("enter Island08_MiniHangar", "wait 3");
		Assert.False(Play.Shown("HangarWindow"));
		Assert.Same(Play.Plane("Jabiru"), Play.Main.hero.currentAirplane);
	}

	[Fact]
	public void OnABaseOrLandmarkIslandTheMiniHangarBoardsTheAirplaneThatLandedThere()
	{
		// The Cessna is flown from Island03's second hangar, landed on Island05 and then Island09,
		// and reboarded each time. The Jabiru, left behind, must never take control.
		Play play = new Play().Boarded(AirplaneControl.AirplaneType.Cessna);
		foreach (Isl island in new[] { Isl.Island05, Isl.Island09 })
		{
			play.LandAt("Cessna", island).Do("enter " + island + "_MiniHangar", "wait 3");
			Assert.Same(Play.Plane("Cessna"), Play.Main.hero.currentAirplane);
			Assert.True(Play.Plane("Cessna").playerControllingThis);
			Assert.False(Play.Plane("Jabiru").playerControllingThis);
		}
		Play.NoErrors();
	}
}
