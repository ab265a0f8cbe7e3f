using UnityEngine;

public class FlyBombManager : MonoSingletonBase<FlyBombManager>
{
	// The bomb's art and flight are not here: a blank placeholder object stands for it.
	public void Launch()
	{
		new GameObject("FlyBomb");
		Debug.Log("FlyBomb launched");
	}
}
