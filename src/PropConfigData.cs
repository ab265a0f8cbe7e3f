/// <summary>
/// Only names the prop kinds; the class holds no data.
/// </summary>
public class PropConfigData
{
	public enum PropType { MagntProp, FireProp, InvincibleSpeedUp, ChangeScoreToCoinProp }
}
