public class MissionBoard : MonoSingletonBase<MissionBoard>
{
	public bool isCreateEndProp = false;

	// A level's mission runs to the end of its route.
	public void InitMission() { isCreateEndProp = true; }
}
