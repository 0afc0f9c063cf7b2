using UnityEngine;

/// <summary>
/// Runs in the editor as well; with execute set it adds a new batch of children each time Start
/// runs, without removing earlier ones.
/// </summary>
[ExecuteInEditMode]
public class MissionMakerEditor : MonoBehaviour
{
	public bool execute = false;

	void Start()
	{
		if (execute)
		{
			for (int i = 0; i < System.Enum.GetValues(typeof(MainControl.Packages)).Length - 1; i++)
			{
				string name = "Mission_"+i.ToString("00");
				GameObject newMission = new GameObject(name);
				InteractMission m = newMission.AddComponent<InteractMission>();

				// Packages are mapped from i+1, so enum value 0 (None) is skipped and the loop makes
				// one mission for each package after it.
				m.package = (MainControl.Packages)(i+1);
				m.chanceToGetMission = 50;
				m.completedTimes = 0;
				m.missionAvailable = true;
				m.missionInfo = "Mission.";
				// The int overload of Random.Range excludes the top bound, so rewards fall in 200
				// to 999.
				m.missionReward = Random.Range(200, 1000);
				int illegalMissionChance = 20; //20% chance to be an illegal mission

				int r = Random.Range(0, 100);
				// Range(0,100) yields 0 to 99, and <= 20 matches 21 of those values, so about 21%
				// of missions are Illegal.
				if (r <= illegalMissionChance)
				{
					m.missionType = InteractMission.MissionType.Illegal;
				}else
				{
					m.missionType = InteractMission.MissionType.Legal;
				}

				// The exclusive upper bound combined with the -1 means the last IslandRegistered
				// value is never picked.
				m.place = (IslandManager.IslandRegistered)Random.Range(0, System.Enum.GetValues(typeof(IslandManager.IslandRegistered)).Length - 1);
				m.specificAirplane = AirplaneControl.AirplaneType.None;

				newMission.transform.parent = transform;
			}
		}
	}
}
