using UnityEngine;

public enum UISceneModuleType { GamePlayerUI, GamePause, ProtectShield }

// Each module is a child of the UI root named after its type.
public class GameUIManager : MonoSingletonBase<GameUIManager>
{
	public void ShowModule(UISceneModuleType type)
	{
		UIBoxBase module = transform.Find(type.ToString()).GetComponent<UIBoxBase>();
		module.Init();
		module.Show();
	}

	// Deactivates the module without calling its Hide, which is what calls this.
	public void HideModule(UISceneModuleType type)
	{
		transform.Find(type.ToString()).gameObject.SetActive(false);
	}
}
