/*
 * Holds three AirplaneUpgrades arrays, each sized MainControl.MAX_UPGRADES, and defines no
 * behaviour of its own.
 */
using UnityEngine;

public class UpgradeManager : MonoBehaviour {
	
	public AirplaneUpgrades[] upgradesJabiru = new AirplaneUpgrades[MainControl.MAX_UPGRADES];
	public AirplaneUpgrades[] upgradesCessna = new AirplaneUpgrades[MainControl.MAX_UPGRADES];
	public AirplaneUpgrades[] upgradesBonanza = new AirplaneUpgrades[MainControl.MAX_UPGRADES];
}
