/*
 * Plays whole flights through the Player's scripted commands: boarding from a hangar, starting the
 * engine and flying, landing, the Bonanza's gear, crashes with the game-over restart, and the
 * world's edges, where an airplane is warned, lost or carried into the next world. Boarded and
 * LandAt start or end a flight. Each test then reads the airplane's fields, HUD texts, the loaded
 * level or the stored game to check the outcome.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Isl = IslandManager.IslandRegistered;

/// <summary>Flying, crashing, the world's edges and travel, played through the Player's scenes.</summary>
public class FlightTests
{
	[Fact]
	public void BoardingThenEngineThrottleFuelHudCamerasAndControlSurfaces()
	{
		Play play = new Play().InWorld().Do("enter Island03_Hangar01", "click Btn_Fly", "frames 40");
		// After 40 frames (0.8 s), the boarding fade covers more than half the screen; 3 s later
		// it is gone, and the player flies the Jabiru from the first-person camera.
		Assert.True(Play.Main.fade.m_sprite.color.a > 0.5f);
		play.Do("wait 3");
		AirplaneControl jabiru = Play.Plane("Jabiru");
		Assert.Equal(0, Play.Main.fade.m_sprite.color.a);
		Assert.True(jabiru.playerControllingThis);
		Assert.True(jabiru.firstPersonCam.enabled);
		Assert.False(Play.Shown("Hero"));
		Assert.Contains("open: AirplaneHud", play.Screen());
		Assert.Same(jabiru.gameObject, Play.Main.miniMap.target);
		Assert.True(Play.Main.miniMap.gameObject.activeSelf);

		// Q starts the engine (a second Q below stops it), and holding W for 1 s opens the
		// throttle enough to move the airplane forward.
		play.Do("press Q", "hold W", "wait 1", "release W");
		Assert.True(jabiru.engineStarted);
		Assert.NotEqual("00", Play.Text("txt_InAirplane_EnginePower"));
		Assert.True(jabiru.rigidbody.velocity.z > 0);
		play.Do("wait 1");
		// The speed text is the speed in m/s times 3.6, printed as two digits after a leading 0:
		// 12.5 m/s gives 45, shown as 045.
		Assert.Equal("0" + (jabiru.rigidbody.velocity.magnitude * 3.6f).ToString("00"), Play.Text("txt_InAirplane_CurrentSpeed"));
		Assert.InRange(jabiru.currentFuel, 99.85f, 99.95f);
		play.Do("hold S", "wait 1.5", "release S");
		Assert.True(jabiru.airplaneMovement.motorforce <= 0);
		play.Do("press Q");
		Assert.False(jabiru.engineStarted);

		Assert.False(Play.Shown("stallLight"));
		// A sideways speed of 10 lights the stall warning, with the wheels light on as well.
		play.Do("velocity Jabiru 10 0 0", "frames 2");
		Assert.True(Play.Shown("stallLight"));
		Assert.True(Play.Shown("wheelsLight"));
		Assert.Equal((jabiru.airplaneMovement.altimeter).ToString("00.0"), Play.Text("txt_InAirplane_CurrentHeight"));

		// F2 picks camera 1, the third-person view; F3 picks the hood camera; F1 returns to camera
		// 0.
		play.Do("press F2");
		Assert.Equal(1, jabiru.currentCamera);
		Assert.True(jabiru.thirdPersonCam.enabled);
		play.Do("press F3");
		Assert.True(jabiru.hoodCam.enabled);
		play.Do("press F1");
		Assert.Equal(0, jabiru.currentCamera);
		Assert.True(jabiru.firstPersonCam.enabled);

		Quaternion before = Play.Get<Transform>("Jabiru_AileronRight").localRotation;
		// Half a second of mouse X tilts the right aileron.
		play.Do("axis Mouse X 1", "wait 0.5", "axis Mouse X 0");
		Assert.NotEqual(before.eulerAngles.x, Play.Get<Transform>("Jabiru_AileronRight").localRotation.eulerAngles.x);
		Play.NoErrors();
	}

	[Fact]
	public void FuelBurnsFasterWithEachEngineLevel_AndAnEmptyTankStopsTheEngineForGood()
	{
		Play play = new Play().Boarded();
		AirplaneControl jabiru = Play.Plane("Jabiru");
		// After one second of running, each following second is measured: 0.05 at engine level
		// zero, and three times that (0.15) at Level_2.
		play.Do("press Q", "hold W", "wait 1");
		float start = jabiru.currentFuel;
		play.Do("wait 1");
		float levelZero = start - jabiru.currentFuel;
		jabiru.m_upgrades[MainControl.UPGRADE_ENGINE].upgradeLevel = AirplaneUpgrades.UpgradeLevel.Level_2;
		start = jabiru.currentFuel;
		play.Do("wait 1");
		Assert.Equal(0.05f, levelZero, 3);
		Assert.Equal(3 * levelZero, start - jabiru.currentFuel, 3);
		// With 0.05 left, one second empties the tank to exactly 0. That stops the engine, and Q
		// can no longer restart it.
		jabiru.currentFuel = 0.05f;
		play.Do("wait 1", "release W");
		Assert.Equal(0, jabiru.currentFuel);
		Assert.False(jabiru.engineStarted);
		play.Do("press Q");
		Assert.False(jabiru.engineStarted);
	}

	[Fact]
	public void LandingNeedsTheWheelsOnTheGroundTheEngineOffAndLowSpeed()
	{
		Play play = new Play().Boarded();
		AirplaneControl jabiru = Play.Plane("Jabiru");
		// Each L press fails for one missing condition in turn: wheels off the ground, engine on,
		// then 10 units/s. At 5 units/s with the engine off, the hero gets out within 4 s.
		play.Do("ground Jabiru off", "press L");
		Assert.True(jabiru.playerControllingThis);
		play.Do("ground Jabiru on", "press Q", "press L");
		Assert.True(jabiru.playerControllingThis);
		play.Do("press Q", "velocity Jabiru 0 0 10", "press L");
		Assert.True(jabiru.playerControllingThis);
		play.Do("velocity Jabiru 0 0 5", "press L", "wait 4");
		Assert.False(jabiru.playerControllingThis);
		Assert.True(Play.Shown("Hero"));
		Assert.Contains("open: PlayerHud", play.Screen());
	}

	[Fact]
	public void TheBonanzasGearRetractsOnlyInTheAir_OtherAirplanesHaveNone()
	{
		Play play = new Play().Boarded(AirplaneControl.AirplaneType.Bonanza);
		AirplaneControl bonanza = Play.Plane("Bonanza");
		Assert.True(Play.Shown("airplaneHud_LandingGearInfo"));
		// On the ground, G leaves the wheels out. In the air, G raises them, turns the front wheel
		// collider into a trigger and sets LandingGearUP; a later G lowers them again.
		play.Do("press G", "wait 3");
		Assert.True(bonanza.wheelsOut);
		play.Do("ground Bonanza off", "press G");
		Assert.False(bonanza.wheelsOut);
		Assert.True(bonanza.airplaneMovement.frontWheel.isTrigger);
		Assert.True(bonanza.wheelAnimator.GetBool("LandingGearUP"));
		play.Do("wait 3", "press G", "wait 3");
		Assert.True(bonanza.wheelsOut);
		Assert.False(bonanza.airplaneMovement.frontWheel.isTrigger);
	}

	[Fact]
	public void ACollisionExplodesTheAirplane_GameOverRestartsFromTheLastSave()
	{
		Play play = new Play().Boarded();
		Play.Main.hero.money = 5;
		// A collision explodes the Jabiru and empties its hangar slot. Restart reloads the world
		// from the last save, so the 5 set here gives way to the saved 800.
		play.Do("collide Jabiru", "wait 3.5");
		Assert.Contains("popUpTitle: GAME OVER", play.Screen());
		Assert.False(Play.Main.hangar.airplanesInHangar[0]);
		play.Do("click Restart", "wait 4");
		Assert.Equal("WorldScene01", Application.loadedLevelName);
		Assert.Equal(800, Play.Main.hero.money);
		Assert.True(Play.Plane("Jabiru"));
		Play.NoErrors();
	}

	[Fact]
	public void ADropToTheWaterExplodes_AndGameOverCanQuitToTheMenu()
	{
		Play play = new Play().Boarded();
		play.Do("move Jabiru 0 40 0", "wait 3.5", "click Quit", "wait 3");
		Assert.Equal("StartScene", Application.loadedLevelName);
	}

	[Fact]
	public void TheFirstAirplaneIsWarnedAtAnyEdgeAndLostBeyondIt()
	{
		Play play = new Play().Boarded();
		// At 8000 along z the first airplane is only warned; at 8500 it is lost, and the world
		// scene loads again.
		play.Do("move Jabiru 0 200 8000", "frames 2");
		Assert.Contains("popUpMessage: THIS AIRPLANE CAN NOT FLY ANY FURTHER. TURN BACK!", play.Screen());
		play.Do("click OK", "move Jabiru 0 200 8500", "frames 2");
		Assert.True(MainControl.isDestroyed);
		Assert.Equal("WorldScene01", Application.loadedLevelName);
	}

	[Fact]
	public void CrossingIntoTheNextWorldKeepsTheFlight_TheSecondAirplaneMayNotReachWorldThree()
	{
		Play play = new Play().InWorld();
		MainControl main = Play.Main;
		main.UnlockAirplane(AirplaneControl.AirplaneType.Cessna);
		main.currentIsland.ConfigureGates();
		main.tower.ConfigureMissions();
		main.hero.money = 1234;
		main.hero.currentMissions.Add(main.tower.GetMission(MainControl.Packages.Passenger));
		play.Do("enter Island03_Hangar02", "click Btn_Fly", "wait 3");
		// Slot 1 is the Cessna just boarded; its upgrade and its 200 fuel are checked again after
		// the crossing.
		main.hangar.airplanesInHangar[1].m_upgrades[MainControl.UPGRADE_SPEED].upgradeLevel = AirplaneUpgrades.UpgradeLevel.Level_1;
		main.hangar.airplanesInHangar[1].currentFuel = 200;
		// Passing 8500 along z loads LoadScene, then WorldScene02 2 s later. There the Cessna
		// carries on near -9000 with its engine, control, camera 1, upgrade, fuel, money and
		// mission kept.
		play.Do("press Q", "hold W", "wait 1", "release W", "press F2", "velocity Cessna 0 0 60", "move Cessna 1000 300 8500", "frames 2");
		Assert.Equal("LoadScene", Application.loadedLevelName);
		play.Do("wait 2");
		Assert.Equal("WorldScene02", Application.loadedLevelName);
		AirplaneControl cessna = Play.Plane("Cessna");
		Assert.True(cessna.engineStarted);
		Assert.True(cessna.playerControllingThis);
		Assert.True(cessna.airplaneMovement.motorforce > 300);
		Assert.InRange(cessna.rigidbody.velocity.z, 40, 60);
		Assert.Equal(1, cessna.currentCamera);
		Assert.Equal(AirplaneUpgrades.UpgradeLevel.Level_1, cessna.m_upgrades[MainControl.UPGRADE_SPEED].upgradeLevel);
		Assert.InRange(cessna.currentFuel, 199f, 200f);
		Assert.InRange(cessna.transform.position.z, -9000, -8900);
		Assert.Equal(1234, Play.Main.hero.money);
		Assert.Equal(MainControl.Packages.Passenger, Assert.Single(Play.Main.hero.currentMissions).package);
		// At -9100 along x the Cessna is warned, so it cannot go on to world three.
		play.Do("move Cessna -9100 300 0", "frames 2");
		Assert.Contains("popUpMessage: THIS AIRPLANE CAN NOT FLY ANY FURTHER. TURN BACK!", play.Screen());
		Play.NoErrors();
	}

	[Fact]
	public void AfterATravelWarningTheNextEdgeTravelsOnceTheAirplaneIsBackInside()
	{
		Play play = new Play().Boarded();
		Play.Main.UnlockAirplane(AirplaneControl.AirplaneType.Cessna);
		// The airplane is warned at 9000 along x, then moved back inside; the later crossing with
		// the Cessna must still travel.
		play.Do("move Jabiru 9000 200 0", "frames 2", "click OK", "move Jabiru 0 200 0", "frames 2");
		play.LandAt("Jabiru", Isl.Island03).Do("enter Island03_Hangar02", "click Btn_Fly", "wait 3", "press Q", "move Cessna 1000 300 8500", "frames 2", "wait 3");
		Assert.Equal("WorldScene02", Application.loadedLevelName);
	}

	[Fact]
	public void ACrashAfterASaveInTheNewWorldRestartsThereFromThatSave()
	{
		Play play = new Play().Boarded(AirplaneControl.AirplaneType.Cessna);
		play.Do("press Q", "move Cessna 1000 300 8500", "frames 2", "wait 5");
		// Saves in world two on Island04, then crashes there; Restart must bring back that world
		// and island.
		play.LandAt("Cessna", Isl.Island04).Do("press Escape", "click Btn_PauseSave", "click OK");
		string saved = DataControl.LoadGame(0, 0);
		play.Do("enter Island04_MiniHangar", "wait 3", "collide Cessna", "wait 3.5", "click Restart", "wait 5");
		Assert.Equal("WorldScene02", Application.loadedLevelName);
		Assert.Equal(Isl.Island04, Play.Main.currentIsland.island);
		// The restored world saves again on its start, so only the wall-clock date may differ.
		string kept = DataControl.LoadGame(0, 0);
		// Each save is compared only up to its last | field.
		Assert.Equal(saved.Remove(saved.LastIndexOf('|')), kept.Remove(kept.LastIndexOf('|')));
		Play.NoErrors();
	}
}
