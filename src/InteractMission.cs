/*
 * Holds one mission's data: origin, destination, package, required airplane type, reward, legality
 * and pick chance. In Awake it links itself to the InteractTower on its parent, if there is a
 * parent.
 */
using UnityEngine;

public class InteractMission : MonoBehaviour {

	public MainControl mainControl;

	public IslandManager.IslandRegistered origin;
	public IslandManager.IslandRegistered place;

	public MainControl.Packages package;

	public AirplaneControl.AirplaneType specificAirplane;

	public InteractTower tower;

	public bool packageWasTaken;

	public MissionType missionType;

	public float missionReward;
	public int completedTimes;

    public bool missionAvailable;

    /// <summary>
    /// GetRandomMission compares this value against a 0–99 roll, so 100 always passes.
    /// </summary>
    [Range(0, 100)]
    public int chanceToGetMission = 50;

    public string missionInfo = "I HAVE A VERY IMPORTANT DELIVERY TO BE MADE ON [1], IF YOU PLEASE CAN TAKE THE [2] ON [0] AND DELIVER THERE, I WOULD PAY YOU A NICE PRIZE.";

    public enum MissionType {
        Neutral  = 0,
        Legal    = 1,
        Illegal  = 2
    };

    #region INIT
    void Awake() {
        // If the parent has no InteractTower, GetComponent sets tower to null. With no parent at
        // all, the serialized value is kept.
        if(transform.parent != null)
            tower = transform.parent.GetComponent<InteractTower>();
    }
    #endregion
}
