/*
 * Holds the player's choices and item counts in a singleton that is created on first use. Counts
 * live in a dictionary, so an item that was never set reads 0. ReduceItemNum reads the count and
 * passes count minus num to SetItemNum. SetItemNum raises an event only for ProtectShield and
 * MustKill; Jewel changes raise none.
 */
using System;
using System.Collections.Generic;

public class PlayerData : SingletonBase<PlayerData>
{
	public enum ItemType { Jewel, MustKill, ProtectShield }

	public enum GameMode { Level, WuJin }

	public event Action<int> SheildChangeEvent;
	public event Action<int> MustKillChangeEvent;

	public int selectedModel = 0;
	public int selectedLevel = 1;
	public string gameMode = GameMode.Level.ToString();
	private Dictionary<ItemType, int> itemNums = new Dictionary<ItemType, int>();

	public int GetSelectedModel() { return selectedModel; }

	public int GetSelectedLevel() { return selectedLevel; }

	public string GetGameMode() { return gameMode; }

	public int GetItemNum(ItemType type) { return itemNums.GetValueOrDefault(type); }

	public void SetItemNum(ItemType type, int num)
	{
		itemNums[type] = num;
		if (type == ItemType.ProtectShield)
		{
			SheildChangeEvent?.Invoke(num);
		}
		else if (type == ItemType.MustKill)
		{
			MustKillChangeEvent?.Invoke(num);
		}
	}

	public void ReduceItemNum(ItemType type, int num) { SetItemNum(type, GetItemNum(type) - num); }
}
