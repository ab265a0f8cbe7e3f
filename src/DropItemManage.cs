using UnityEngine;

public class DropItemManage : MonoSingletonBase<DropItemManage>
{
	// The effect's art is not here: a blank placeholder object stands for it.
	public void ShowOilLose()
	{
		new GameObject("OilLose");
		Debug.Log("OilLose shown");
	}
}
