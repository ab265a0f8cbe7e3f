/// <summary>
/// Maps a model id to its icon and skill sprite names by array index; only ids 0 to 2 are valid,
/// and any other id throws.
/// </summary>
public class ModelData : SingletonBase<ModelData>
{
	private string[] playerIcons = { "car_0_icon", "car_1_icon", "car_2_icon" };
	private string[] levelSkillIcons = { "car_0_skill", "car_1_skill", "car_2_skill" };

	public string GetPlayerIcon(int modelId) { return playerIcons[modelId]; }

	public string GetLevelSkillIcon(int modelId) { return levelSkillIcons[modelId]; }
}
