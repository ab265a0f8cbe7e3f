/*
 * Keeps a running total for each achievement type: each Check adds num to that type's count, which
 * starts from zero.
 */
using System.Collections.Generic;

public enum AchievementType { Use_FlyBomb_Total }

public class AchievementCheckManager : MonoSingletonBase<AchievementCheckManager>
{
	public Dictionary<AchievementType, int> counts = new Dictionary<AchievementType, int>();

	public void Check(AchievementType type, int num) { counts[type] = counts.GetValueOrDefault(type) + num; }
}
