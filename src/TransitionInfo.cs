/// <summary>
/// The stretch of a world's edge, from transitionArea_Min to transitionArea_Max, where a crossing of
/// this type leaves or enters the world.
/// </summary>
[System.Serializable]
public class TransitionInfo
{
	public TransitionType transitionType;
	public float transitionArea_Min;
	public float transitionArea_Max;

	public enum TransitionType
	{
		World01_x_World02,
		World02_x_World01,
		World02_x_World03,
		World03_x_World02
	}
}
