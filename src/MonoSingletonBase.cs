using UnityEngine;

public class MonoSingletonBase<T> : MonoBehaviour where T : MonoSingletonBase<T>
{
	private static T instance;

	// The scene's component, or one made on a new object where the scene has none.
	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return instance;
		}
	}

	protected virtual void Awake()
	{
		instance = (T)this;
	}
}
