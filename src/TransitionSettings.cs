using UnityEngine;

/// <summary>
/// The flight carried from one world to the next. It is a plain singleton, so it outlives scene
/// loads; Dismiss clears it once the new world has restored the flight.
/// </summary>
public class TransitionSettings
{
	private static TransitionSettings instance;

	public static TransitionSettings Instance
	{
		get
		{
			if (instance == null)
				instance = new TransitionSettings();
			return instance;
		}
	}

	public AirplaneControl.AirplaneType TransitionAirplane = AirplaneControl.AirplaneType.None;
	public float TransitionAirplanePower;
	public Vector3 TransitionAirplaneVelocity;
	public bool TransitionAirplaneBonanzaWheelsOn;
	public bool TransitionAirplaneEngineOn;
	public bool TransitionAirplaneCameraViewTPS;
	public int TransitionAirplaneCamera;
	public float TransitionAirplaneFuel;
	public Vector2 TransitionAirplaneLastPositionInWorld;
	public int[] TransitionAirplaneJabiruUpgradeLevels = new int[MainControl.MAX_UPGRADES];
	public int[] TransitionAirplaneCessnaUpgradeLevels = new int[MainControl.MAX_UPGRADES];
	public int[] TransitionAirplaneBonanzaUpgradeLevels = new int[MainControl.MAX_UPGRADES];
	public int TransitionPlayerMission = -1;
	public bool TransitionPlayerMissionPackageTaken;
	public float TransitionPlayerMoney;
	public int[] TransitionAirplaneUnlockedAirplanes = new int[MainControl.MAX_AIRPLANES];

	/// <summary>
	/// New arrays are made rather than the old ones cleared, because MainControl keeps the unlocked
	/// array it was handed.
	/// </summary>
	public void Dismiss()
	{
		instance = new TransitionSettings();
	}
}
