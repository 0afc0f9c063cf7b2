using UnityEngine;

public class AirplaneUpgrades : MonoBehaviour {

	public AirplaneControl.AirplaneType airplaneType;

	public UpgradeType upgradeType;
	public UpgradeLevel upgradeLevel;

    /// <summary>
    /// Both arrays have one slot per UpgradeLevel, so index 0 holds the NoUpgrade values and index
    /// 3 holds Level_3.
    /// </summary>
    public float[] bonusValue   = new float[System.Enum.GetValues(typeof(UpgradeLevel)).Length];
	public float[] upgradePrice = new float[System.Enum.GetValues(typeof(UpgradeLevel)).Length];

	public float GetUpgradeBonus() {
		return bonusValue [(int)upgradeLevel];
	}

	public float GetUpgradeBonus(UpgradeLevel _level) {
		return bonusValue [(int)_level];
	}

	public float GetUpgradeBonus(int _level) {
		return bonusValue [_level];
	}

	public float GetUpgradePrice() {
		return upgradePrice [(int)upgradeLevel];
	}

	/// <summary>
	/// Stops at MAX_UPGRADE_LEVEL, so the arrays are never indexed past their last slot.
	/// </summary>
	public void LevelUp() {
        if((int)upgradeLevel < MainControl.MAX_UPGRADE_LEVEL)
            upgradeLevel = (UpgradeLevel)((int)upgradeLevel + 1);
	}

    /// <summary>
    /// Level 0 is the default state handled in code and is never itself an installed upgrade.
    /// </summary>
    public enum UpgradeLevel       //OBS: '0' NUNCA PODE SER O UPGRADE INSTALADO, É O DEFAULT TRATADO NO CODIGO
    {
        NoUpgrade   = 0,
        Level_1     = 1,
        Level_2     = 2,
        Level_3     = 3
    }

    public enum UpgradeType
    {
        None      = 0,
        FuelTank  = 1,
        Engine    = 2,
        Speed     = 3
    }


}
