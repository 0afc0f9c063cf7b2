/*
 * A list entry for one mission. ConfigureMissionButton copies the package name and reward from
 * m_Mission into the text meshes, and the color methods switch the background between default,
 * selected and accepted. SelectThisMission only applies the selected color.
 */
using UnityEngine;

public class MissionButton : MonoBehaviour
{
	public InGame_HUD inGameHud;
	public InteractMission m_Mission;
	public tk2dBaseSprite btnBg;
	public tk2dTextMesh missionName;
	public tk2dTextMesh missionReward;
	public Color defaultColor;
	public Color selectedColor;
	public Color acceptedColor;

	public void SelectThisMission()
	{
		SetSelectedColor();
	}
	
	public void ConfigureMissionButton()
	{
		missionName.text = m_Mission.package.ToString();
		missionName.Commit();

		// The reward uses the "00.00" format after MONEY_UNIT: 250 shows "250.00" and 5.5 shows
		// "05.50". Commit makes the tk2d mesh show the new text.
		missionReward.text = MainControl.MONEY_UNIT + m_Mission.missionReward.ToString("00.00");
		missionReward.Commit();
	}

	public void SetSelectedColor()
	{
		btnBg.color = selectedColor;
	}

	public void SetDefaultColor()
	{
		btnBg.color = defaultColor;
	}

	public void SetAcceptedColor()
	{
		btnBg.color = acceptedColor;
	}
}
