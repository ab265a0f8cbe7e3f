/*
 * Unloads any earlier scene, then builds the HUD scene from code: a UI camera, a root holding
 * GameUIManager, and three inactive modules, each named after its module type. Reflection fills
 * each public Unity-object field declared on GamePlayerUIControllor with a new child named after
 * that field; a field whose name starts with boss goes under BossHint. Some labels then get their
 * starting text and some parts are hidden. The player HUD is shown last, so its Init and Show run
 * on a fully filled HUD.
 */
using System.Reflection;
using UnityEngine;

// The plainest form of the HUD scene that Unity would load; no scene file is written.
public static class GameScene
{
	public static GamePlayerUIControllor Load()
	{
		PlayerLoop.Unload();
		new GameObject("UICamera").AddComponent<Camera>();
		GameObject root = new GameObject("UIRoot");
		root.AddComponent<GameUIManager>();
		GamePlayerUIControllor hud = (GamePlayerUIControllor)Module(root, UISceneModuleType.GamePlayerUI, typeof(GamePlayerUIControllor));
		Module(root, UISceneModuleType.GamePause, typeof(UIBoxBase));
		Module(root, UISceneModuleType.ProtectShield, typeof(UIBoxBase));
		GameObject bossHint = Child(hud.gameObject, "BossHint");
		foreach (FieldInfo field in typeof(GamePlayerUIControllor).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			if (typeof(Object).IsAssignableFrom(field.FieldType))
			{
				GameObject child = Child(field.Name.StartsWith("boss") ? bossHint : hud.gameObject, field.Name);
				// A GameObject field gets the child itself, a Transform field gets its transform,
				// and any other type gets a new component of that type.
				field.SetValue(hud, field.FieldType == typeof(GameObject) ? child : field.FieldType == typeof(Transform) ? child.transform : (object)child.AddComponent(field.FieldType));
			}
		}
		hud.textShiledCount.text = "X0";
		hud.textMustCount.text = "X0";
		hud.goUseMustKillBtn.AddComponent<BoxCollider>();
		Child(hud.goHit, "hitParticle").AddComponent<ParticleSystem>();
		hud.goMissionBoard.AddComponent<MissionBoard>();
		foreach (GameObject hidden in new GameObject[] { hud.goHit, hud.goCrossCar, hud.goPropProgress, hud.goGetInjuredEffect, hud.powerParticle.gameObject, bossHint })
		{
			hidden.SetActive(false);
		}
		GameUIManager.Instance.ShowModule(UISceneModuleType.GamePlayerUI);
		return hud;
	}

	static UIBoxBase Module(GameObject root, UISceneModuleType type, System.Type boxType)
	{
		GameObject module = Child(root, type.ToString());
		module.SetActive(false);
		return (UIBoxBase)module.AddComponent(boxType);
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}
}
