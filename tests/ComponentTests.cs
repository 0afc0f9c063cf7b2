/*
 * Checks the game's small components one at a time. Each test starts a fresh Play, then either
 * builds bare GameObjects carrying only the components under test or loads a world or menu scene.
 * It drives them with scripted commands, direct Engine calls such as Trigger and Frame, or plain
 * method calls. It then asserts on fields, shown texts, colours, captured console output or the
 * engine's error list. The stored-data test reopens its prefs file in a second Play to read back
 * what the first one wrote.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Isl = IslandManager.IslandRegistered;

/// <summary>A cloud's side of DistanceDetection's messages.</summary>
public class CloudProbe : MonoBehaviour
{
	/// <summary>
	/// Set and cleared only by the two messages below, so its value after a trigger shows which
	/// message, if any, arrived.
	/// </summary>
	public bool inRange;
	void InPlayerRange() { inRange = true; }
	void OutOfPlayerRange() { inRange = false; }
}

/// <summary>The trigger and message components, the tools and small panels, and the stored data.</summary>
public class ComponentTests
{
	[Fact]
	public void IslandHangarAndLiftOffTriggersTellTheAirplaneWhereItIs()
	{
		Play play = new Play().InWorld();
		AirplaneControl cessna = Play.Plane("Cessna");
		play.Do("enter Island05_Area with Cessna");
		Assert.Equal(Isl.Island05, cessna.triggeredIsland.island);
		play.Do("enter Island03_HangarArea with Cessna");
		Assert.True(cessna.onHangar);
		Assert.True(Play.Get<HangarTrigger>("Island03_HangarArea").onHangar);
		play.Do("leave Island03_HangarArea with Cessna");
		Assert.False(cessna.onHangar);
		// Leaving the hangar still leaves the body constrained; only the runway contact below
		// releases every constraint.
		Assert.NotEqual(RigidbodyConstraints.None, cessna.rigidbody.constraints);
		// The runway is entered through a direct Engine.Trigger call on the object found in the
		// player's loaded scene, with the airplane's GameObject as the one entering.
		Engine.Trigger(Player.Session.Find("Island03_Runway"), cessna.gameObject, true);
		Assert.Equal(RigidbodyConstraints.None, cessna.rigidbody.constraints);
	}

	[Fact]
	public void DistanceDetectionTellsTaggedObjectsTheyAreInOrOutOfRange()
	{
		// The Play is built only for its effect on the engine; this test creates every object
		// itself and reports each contact directly.
		new Play();
		GameObject player = new GameObject("PlayerRange");
		player.AddComponent<Collider>().isTrigger = true;
		player.AddComponent<DistanceDetection>();
		GameObject cloud = new GameObject("Cloud") { tag = "Clouds" };
		cloud.AddComponent<Collider>();
		CloudProbe probe = cloud.AddComponent<CloudProbe>();
		// The bird carries the same probe but not the Clouds tag, so its flag staying false shows
		// that untagged objects get no message.
		GameObject bird = new GameObject("Bird");
		bird.AddComponent<Collider>();
		CloudProbe other = bird.AddComponent<CloudProbe>();
		Engine.Trigger(player, cloud, true);
		Engine.Trigger(player, bird, true);
		Assert.True(probe.inRange);
		Assert.False(other.inRange);
		// Leaving the player's trigger sends the out-of-range message and clears the cloud's flag
		// again.
		Engine.Trigger(player, cloud, false);
		Assert.False(probe.inRange);
	}

	[Fact]
	public void AirplaneHealthDestroysAnAirplaneThatHitsTooFast()
	{
		Play play = new Play().InWorld();
		AirplaneControl cessna = Play.Plane("Cessna");
		play.Do("velocity Cessna 0 -40 0", "frames 1", "collide Cessna");
		// Assert.True on the component uses Object's bool conversion, which turns false once the
		// object is destroyed; a 40 units/s fall survives the hit.
		Assert.True(cessna);
		// The impact has already slowed the body when the collision is reported.
		play.Do("velocity Cessna 0 -60 0", "frames 1", "velocity Cessna 0 0 0", "collide Cessna");
		// A 60 units/s fall destroys the airplane, so the limit lies between 40 and 60.
		Assert.False(cessna);
	}

	[Fact]
	public void FixJointFreesTheBodyOnceItsJointIsGone()
	{
		Play play = new Play();
		GameObject part = new GameObject("Part");
		Rigidbody body = part.AddComponent<Rigidbody>();
		body.constraints = RigidbodyConstraints.FreezeAll;
		FixedJoint joint = part.AddComponent<FixedJoint>();
		part.AddComponent<FixJoint>();
		// While the FixedJoint exists, three frames leave the body frozen.
		play.Do("frames 3");
		Assert.Equal(RigidbodyConstraints.FreezeAll, body.constraints);
		UnityEngine.Object.Destroy(joint);
		// Two frames after the joint is destroyed, the body is free and FixJoint has removed
		// itself, as the two asserts check.
		play.Do("frames 2");
		Assert.Equal(RigidbodyConstraints.None, body.constraints);
		Assert.Null(part.GetComponent<FixJoint>());
	}

	[Fact]
	public void AerodinamicsPushAgainstVerticalSpeedAndSetDragBySpeed()
	{
		Play play = new Play();
		GameObject wing = new GameObject("Wing");
		Rigidbody body = wing.AddComponent<Rigidbody>();
		body.velocity = new Vector3(0, -10, 50);
		wing.AddComponent<Aerodinamic>().aeroforce = 5;
		GameObject glider = new GameObject("Glider");
		Rigidbody gliderBody = glider.AddComponent<Rigidbody>();
		gliderBody.velocity = new Vector3(0, 0, 100);
		glider.AddComponent<AerodinamicVariable>();
		// One frame is 0.02 s. In it, the wing's fall slows from 10 to 9 units/s with aeroforce 5
		// while its forward 50 is untouched, and the glider at 100 units/s gets a drag of 1.
		play.Do("frames 1");
		Assert.Equal(-9f, body.velocity.y, 3);
		Assert.Equal(50f, body.velocity.z, 3);
		Assert.Equal(1f, gliderBody.drag, 3);
	}

	[Fact]
	public void KbiLogsItsClampedValueOnL()
	{
		Play play = new Play();
		KBI kbi = new GameObject("KBI").AddComponent<KBI>();
		kbi.min = -5;
		kbi.max = 5;
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		// Debug.Log writes to the console in this engine, so the log is captured by redirecting
		// Console.Out. The finally block restores it even if the play throws.
		Console.SetOut(log);
		try { play.Do("frames 1", "press L"); }
		finally { Console.SetOut(console); }
		// The single logged line is -5, the value clamped into the range -5 to 5.
		Assert.Equal("-5", log.ToString().Trim());
	}

	[Fact]
	public void MoneyMessagesFadeInHoldAndFadeOut()
	{
		Play play = new Play().InWorld();
		Play.Main.AddPlayerMoney(10);
		tk2dTextMesh text = Play.Get<tk2dTextMesh>("CashInfoText");
		// Ten units show as +$10.00, with a sign and two decimals, and the text starts partly
		// transparent.
		Assert.Equal("+$10.00", text.text);
		Assert.True(text.color.a < 1);
		play.Do("wait 1.5");
		Assert.True(text.color.a >= 1);
		Assert.Equal(1f, text.color.g);
		// After 7 s in all, the message has faded out and its text is cleared.
		play.Do("wait 5.5");
		Assert.Equal(string.Empty, text.text);
	}

	[Fact]
	public void LocalizedTextShowsItsString_AnUnsetIndexLogsOnce()
	{
		Play play = new Play().ToMenu();
		tk2dTextMesh ok = new GameObject("Ok").AddComponent<tk2dTextMesh>();
		ok.gameObject.AddComponent<LocalizedText>().referenceIndex = (int)LocalizedStringsList.ID.ID_BTN_CANCEL;
		new GameObject("Unset").AddComponent<LocalizedText>();
		// Three frames give both components their start and updates; the unset one still logs
		// exactly one error, not one per frame.
		play.Do("frames 3");
		Assert.Equal("Cancel", ok.text);
		Assert.Single(UnityEngine.Debug.errors);
	}

	[Fact]
	public void TheHeroPlaysStepsWhileWalking()
	{
		Play play = new Play().InWorld();
		AudioSource steps = Play.Main.hero.audioSource_Steps;
		// Two frames at Vertical 1 start the hero's step sound with the sfx_steps clip; two frames
		// at 0 stop it.
		play.Do("axis Vertical 1", "frames 2");
		Assert.True(steps.isPlaying);
		Assert.Same(Play.Main.sfx_steps, steps.clip);
		play.Do("axis Vertical 0", "frames 2");
		Assert.False(steps.isPlaying);
	}

	[Fact]
	public void TheRudderFollowsTheKeys()
	{
		// Boards the Jabiru from the hangar. Holding A sets the rudder's movement to -1, and D
		// sets it to +1.
		Play play = new Play().InWorld().Do("enter Island03_Hangar01", "click Btn_Fly", "wait 3", "hold A", "frames 2");
		Assert.Equal(-1, Play.Get<AirplaneExteriorMovements>("Jabiru_Rudder").movement);
		play.Do("release A", "hold D", "frames 2");
		Assert.Equal(1, Play.Get<AirplaneExteriorMovements>("Jabiru_Rudder").movement);
		// With no key held for 1 s, the rudder swings back to a yaw of 0 degrees, checked to one
		// decimal.
		play.Do("release D", "wait 1");
		Assert.Equal(0f, Play.Get<Transform>("Jabiru_Rudder").localRotation.eulerAngles.y, 1);
	}

	[Fact]
	public void MissionMakerMakesOneMissionForEachPackage()
	{
		new Play();
		// Package names come from the localized strings, so a language is loaded before the maker
		// runs.
		MainControl.LocalizedString = new LocalizedStringsList(LocalizedStringsList.Lang.English);
		GameObject go = new GameObject("Maker");
		MissionMakerEditor maker = go.AddComponent<MissionMakerEditor>();
		maker.execute = true;
		Engine.Frame();
		MainControl.Packages[] made = Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).GetComponent<InteractMission>().package).ToArray();
		// Skip(1) leaves out the enum's first value, so the maker's children must be every other
		// package, one each, in enum order.
		Assert.Equal(Enum.GetValues(typeof(MainControl.Packages)).Cast<MainControl.Packages>().Skip(1), made);
		Assert.All(made, p => Assert.NotEmpty(MainControl.GetPackageName(p)));
	}

	[Fact]
	public void MissionButtonAndMissionInfoShowAMissionsTexts_AClickedButtonShowsItselfSelected()
	{
		new Play();
		InteractMission mission = new GameObject("Mission").AddComponent<InteractMission>();
		mission.package = MainControl.Packages.Sea_Maps;
		mission.missionReward = 5;
		MissionButton button = new GameObject("MissionButton").AddComponent<MissionButton>();
		button.m_Mission = mission;
		button.btnBg = button.gameObject.AddComponent<tk2dSprite>();
		button.missionName = new GameObject("Name").AddComponent<tk2dTextMesh>();
		button.missionReward = new GameObject("Reward").AddComponent<tk2dTextMesh>();
		button.selectedColor = Color.red;
		// The button shows the package's enum name, and shows the reward 5 as $05.00, padded to
		// two digits with two decimals.
		button.ConfigureMissionButton();
		Assert.Equal("Sea_Maps", button.missionName.text);
		Assert.Equal("$05.00", button.missionReward.text);
		button.SelectThisMission();
		Assert.Equal(Color.red, button.btnBg.color);

		MissionInfo info = new GameObject("MissionInfo").AddComponent<MissionInfo>();
		// The info panel reuses the button's two text meshes, so only destination and
		// classification are checked after ConfigureMissionInfo writes all four.
		info.packageName = button.missionName;
		info.packageReward = button.missionReward;
		info.packageDestination = new GameObject("Destination").AddComponent<tk2dTextMesh>();
		info.packageClassification = new GameObject("Classification").AddComponent<tk2dTextMesh>();
		info.ConfigureMissionInfo("Maps", "$10.00", "Oha Island", "Legal");
		Assert.Equal("Oha Island", info.packageDestination.text);
		Assert.Equal("Legal", info.packageClassification.text);
	}

	[Fact]
	public void AFuelButtonSelectsItsAirplaneInTheFuelWindow()
	{
		Play play = new Play().InWorld();
		Play.Main.UnlockAirplane(AirplaneControl.AirplaneType.Cessna);
		// The Cessna's button in the fuel tank window selects it in the HUD and fills in its name
		// and refill price.
		play.Do("enter Island03_FuelTank", "click Btn_FuelCessna");
		Assert.Equal(AirplaneControl.AirplaneType.Cessna, Play.Main.ingameHud.currentAirplaneSelected);
		Assert.Equal("CHASSNY", Play.Text("fuelTank_AirplaneName"));
		Assert.Equal("$600.00", Play.Text("fuelTank_RefillPrice"));
	}

	[Fact]
	public void TheCheatMenuChangesUpgradeLevelsHandlingAndMoney()
	{
		// The cheat menu is switched on with the set command on the boarded Jabiru. Its buttons
		// are then clicked by label, with the number choosing among buttons of the same label in
		// frame order.
		Play play = new Play().InWorld().Do("enter Island03_Hangar01", "click Btn_Fly", "wait 3", "set Jabiru AirplaneControl.cheatMenuOn true", "frames 1");
		AirplaneControl jabiru = Play.Plane("Jabiru");
		play.Do("gui + 1");
		// The first + raises the fuel tank to Level_1, which gives the Jabiru a maxFuel of 130.
		Assert.Equal(AirplaneUpgrades.UpgradeLevel.Level_1, jabiru.m_upgrades[MainControl.UPGRADE_FUEL_TANK].upgradeLevel);
		Assert.Equal(130, jabiru.maxFuel);
		// Two presses of the first - starting from Level_1 stop at NoUpgrade.
		play.Do("gui - 1", "gui - 1");
		Assert.Equal(AirplaneUpgrades.UpgradeLevel.NoUpgrade, jabiru.m_upgrades[MainControl.UPGRADE_FUEL_TANK].upgradeLevel);
		play.Do("gui >> 1");
		// The first >> raises rollFactor by one, from 70 to 71; the fourth + changes money, and
		// Default restores the roll factor.
		Assert.Equal(71, jabiru.airplaneMovement.rollFactor);
		play.Do("gui + 4");
		Assert.Equal(10800, Play.Main.hero.money);
		play.Do("gui Default");
		Assert.Equal(70, jabiru.airplaneMovement.rollFactor);
	}

	[Fact]
	public void StoredDataIsWrittenToThePrefsFileAndReadBackByTheNextRun()
	{
		Play play = new Play();
		// Profile 7 lies outside the five slots read back below, so it is refused and logs the
		// only error.
		DataControl.SaveProfile(2, "Bea", true);
		DataControl.SaveProfile(7, "Out", true);
		DataControl.SaveGame(2, 4, "a|b");
		DataControl.SaveCurrentMission(58, 2, 4);
		DataControl.SaveCurrentMissionPackage(2, 4, true);
		InteractMission mission = new GameObject("Mission").AddComponent<InteractMission>();
		mission.package = MainControl.Packages.Wine;
		mission.completedTimes = 3;
		DataControl.SaveMissions(new System.Collections.Generic.List<InteractMission> { mission }, 2, 4);
		DataControl.SaveLanguage(LocalizedStringsList.Lang.German);
		MainControl.volume_Music = 0.25f;
		DataControl.SaveOptions();
		DataControl.SaveTutorialSettings(2, true);
		Assert.Contains("INVALID PROFILE ID", UnityEngine.Debug.errors.Single());

		// A second Play on the same prefs file stands for the next run, so every value below is
		// read back from what the first one wrote.
		play = new Play(play.prefsFile);
		Assert.Equal(new[] { MainControl.DEFAULT_PROFILE_TITLE, MainControl.DEFAULT_PROFILE_TITLE, "Bea", MainControl.DEFAULT_PROFILE_TITLE, MainControl.DEFAULT_PROFILE_TITLE }, DataControl.LoadProfiles());
		Assert.Equal("a|b", DataControl.LoadGames(2)[4]);
		// Slots never written give the default titles, and an unset current mission gives -1.
		Assert.Equal(MainControl.DEFAULT_SAVEDGAME_TITLE, DataControl.LoadGame(2, 3));
		Assert.Equal(58, DataControl.LoadCurrentMission(2, 4));
		Assert.Equal(-1, DataControl.LoadCurrentMission(2, 3));
		Assert.True(DataControl.LoadCurrentMissionPackage(2, 4));
		// The mission is reset first, so the loaded values must come from the file: three
		// completions, and the mission no longer available.
		mission.completedTimes = 0;
		mission.missionAvailable = true;
		DataControl.LoadMissions(new System.Collections.Generic.List<InteractMission> { mission }, 2, 4);
		Assert.Equal(3, mission.completedTimes);
		Assert.False(mission.missionAvailable);
		Assert.Equal((int)LocalizedStringsList.Lang.German, DataControl.LoadLanguage());
		DataControl.LoadOptions();
		Assert.Equal(0.25f, MainControl.volume_Music);
		Assert.Equal(0.5f, MainControl.mouse_Sensitivity);
		// Tutorial settings are kept per profile: profile 2 was set, profile 1 was not.
		Assert.True(DataControl.LoadTutorialSettings(2));
		Assert.False(DataControl.LoadTutorialSettings(1));
		// Deleting profile 2 clears its name and its saved games.
		DataControl.DeleteProfile(2);
		Assert.Equal(MainControl.DEFAULT_PROFILE_TITLE, DataControl.LoadProfiles()[2]);
		Assert.Equal(MainControl.DEFAULT_SAVEDGAME_TITLE, DataControl.LoadGame(2, 4));
	}

	[Fact]
	public void EveryPackageHasANameInEachLanguage()
	{
		new Play();
		foreach (LocalizedStringsList.Lang lang in new[] { LocalizedStringsList.Lang.English, LocalizedStringsList.Lang.German, LocalizedStringsList.Lang.Portuguese })
		{
			MainControl.LocalizedString = new LocalizedStringsList(lang);
			// One line for each ID, then the empty text after the last line's LF.
			Assert.Equal(Enum.GetValues(typeof(LocalizedStringsList.ID)).Length + 1, MainControl.LocalizedString.Length);
			foreach (MainControl.Packages p in Enum.GetValues(typeof(MainControl.Packages)).Cast<MainControl.Packages>().Skip(1))
				Assert.False(string.IsNullOrWhiteSpace(MainControl.GetPackageName(p)), lang + " " + p);
		}
		// Loading all three languages logs no error.
		Assert.Empty(UnityEngine.Debug.errors);
		// A blank line keeps every later string at its own line's index.
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "LocalizedStrings", "Strings_FRA.txt");
		// A French file is written only for this check and deleted in the finally block. In it,
		// index 0 is Oui, index 1 is empty and index 2 is Non.
		File.WriteAllText(file, "Oui\n\nNon\n");
		try { Assert.Equal("Non", new LocalizedStringsList(LocalizedStringsList.Lang.French)[2]); }
		finally { File.Delete(file); }
	}
}
