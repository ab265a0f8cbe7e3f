/*
 * Each unpaused fixed step adds curRunSpeed times the step to runDistance; progress is runDistance
 * divided by pathLength, clamped to 0..1 (1500 of 3000 gives 0.5).
 */
using UnityEngine;

public class ItemCreateManager : MonoSingletonBase<ItemCreateManager>
{
	public float pathLength = 3000f;
	public float runDistance = 0f;

	void FixedUpdate()
	{
		if (!GameData.Instance.isPause)
		{
			runDistance += GameData.Instance.curRunSpeed * Time.fixedDeltaTime;
		}
	}

	public float GetPathProgess() { return Mathf.Clamp(runDistance / pathLength, 0f, 1f); }
}
