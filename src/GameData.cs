/*
 * Holds the run's shared game values in a singleton that is created on first use. Oil time, power,
 * experience, coins and pause go through properties whose setters store the value and then raise
 * the matching event with it, so listeners hear every set, even one that leaves the value
 * unchanged. The other fields are plain and raise nothing, and selectedModelId reads through to
 * PlayerData.
 */
using System;

public class GameData : SingletonBase<GameData>
{
	public event Action<float> PlayerSkillCoolTimeChangeEvent;
	public event Action<float> ExperienceChangeEvnet;
	public event Action<int> CoinChangeEvnet;
	public event Action<float> OilTimeChangeEvent;
	public event Action<float> PowerChangeEvent;
	public event Action<bool> IsPauseChangeEvent;

	public float totalPower = 100f;
	public float totalOilTime = 60f;
	public float totalAddOilTime = 30f;
	public float maxRunSpeed = 100f;
	public float changeToCarTime = 5f;
	public float curRunSpeed = 0f;
	/// <summary>
	/// Backing store for IsPause; assigning this field directly raises no IsPauseChangeEvent.
	/// </summary>
	public bool isPause = false;
	public bool isDataPause = false;
	public bool IsWin = false;
	public bool isModelSelfSkillActived = false;

	private float oilTimeValue;
	private float powerValue;
	private float experienceValue;
	private int coinValue;

	public GameData()
	{
		// Field initialisers run first, so oil starts full at totalOilTime (60), while power,
		// experience and coins start at zero.
		oilTimeValue = totalOilTime;
	}

	public float oilTime
	{
		get { return oilTimeValue; }
		set { Change(ref oilTimeValue, value, OilTimeChangeEvent); }
	}

	public float Power
	{
		get { return powerValue; }
		set { Change(ref powerValue, value, PowerChangeEvent); }
	}

	public float curExperience
	{
		get { return experienceValue; }
		set { Change(ref experienceValue, value, ExperienceChangeEvnet); }
	}

	public int curCoin
	{
		get { return coinValue; }
		set { Change(ref coinValue, value, CoinChangeEvnet); }
	}

	public bool IsPause
	{
		get { return isPause; }
		set { Change(ref isPause, value, IsPauseChangeEvent); }
	}

	// Sets the value and tells the HUD through its event.
	void Change<T>(ref T field, T value, Action<T> changeEvent)
	{
		field = value;
		changeEvent?.Invoke(value);
	}

	public int selectedModelId
	{
		get { return SingletonBase<PlayerData>.Instance.GetSelectedModel(); }
	}
}
