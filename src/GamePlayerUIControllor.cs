/*
 * Drives the in-game HUD. OnEnable subscribes to change events from GameData and PlayerData, and
 * each handler animates the shown value with a DOTween tween tagged by a string id; any earlier
 * tween with that id is killed first so quick changes don't pile up. FixedUpdate does nothing
 * while paused; otherwise it updates the speed readout and path bar, adds experience from run
 * speed, watches for swipes and runs down the prop timer bar. Init must run first because it sets
 * the static Instance. Show then refreshes the shield count and refreshes oil and power 0.1 s
 * later.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class GamePlayerUIControllor : UIBoxBase
{
	/// <summary>
	/// Assigned in Init, not Awake, so it stays null until Init has run.
	/// </summary>
	public static GamePlayerUIControllor Instance;
	public GameObject goPuaseButton;
	public GameObject goUseMustKillBtn;
	public GameObject goUseShieldBtn;
	public GameObject goPlayerSkillBtn;

	public GameObject goOilLock;
	public GameObject goHit;
	public GameObject goCrossCar;
	public GameObject goMustKillCount;
	public GameObject goMustKillCost;
	public GameObject goDailyMission;
	public GameObject goPropProgress;
	public GameObject goGetInjuredEffect;
	public Transform tranLightLetters;

	public tk2dClippedSprite mustKillMask;
	public tk2dClippedSprite shieldMask;
	public tk2dClippedSprite playerSkillMask;

	public EasyFontTextMesh textScoreCount;
	public EasyFontTextMesh textCoinCount;
	public EasyFontTextMesh textShiledCount;
	public EasyFontTextMesh textMustCount;
	public EasyFontTextMesh textOilTime;
	public EasyFontTextMesh textPowerPercent;
	public tk2dTextMesh textSpeed;
	public tk2dTextMesh hitCount;
	public tk2dTextMesh crossCarCount;
	public EasyFontTextMesh textPlayerSkillTime;

	public tk2dClippedSprite pathProgressFront;
	public tk2dClippedSprite imagePowerProgress;
	public tk2dClippedSprite oilProgressFront;
	public tk2dSprite imageCarProgerss;
	public tk2dSprite playerSkillIcon;
	public tk2dSprite propIcon;
	public tk2dSprite playerIcon;
	public tk2dSlicedSprite imageGetInjuredEffectTop;
	public tk2dSlicedSprite imageGetInjuredEffectBottom;
	public tk2dSlicedSprite crossCarProgressFront;
	public ParticleSystem sheildParticle;


	[HideInInspector]
	public int selectModelId = 0;


	public GameObject goMissionBoard;

	public ParticleSystem powerParticle;

	public ProgressBarNoMask propProgress;

	public Transform dropPowerTrans;
	public Transform dropGasTrans;
	public Transform dropCoinTran;


	[Space(10)]
	public Transform SkillBtnBoard;

	/// <summary>
	/// When no must-kill item is in stock, UseMustKill and BuyMustKill compare the held amount of
	/// this item type against MustKillPrice.
	/// </summary>
	PlayerData.ItemType MustKillCostType = PlayerData.ItemType.Jewel;
	int MustKillPrice = 10; // 10 钻石， ╮(╯▽╰)╭
	/// <summary>
	/// Seconds the must-kill mask takes to shrink, and also how long the button's collider stays
	/// disabled after a launch.
	/// </summary>
	float fMustKillTime = 5f;
	float fShieldTime = 5f;
	int iCurLevel;
	[HideInInspector]
	public Vector3 touchDownPos;
	bool isTouching = false;
	Camera uiCamera;
	[HideInInspector]
	public int iShiledCount = 0;
	[HideInInspector]
	public int iMustKillCount = 0;
	[HideInInspector]
	public int iExpCount = 0;
	[HideInInspector]
	public int iCoinCount = 0;
	[HideInInspector]
	public int iEnergyCount = 0;
	[HideInInspector]
	public int iMonsterScoreCount = 0;
	/// <summary>
	/// Latch that makes the low-fuel sound, flash and drop happen once each time oil crosses down
	/// to 5; it clears when oil goes back above 5.
	/// </summary>
	bool IsOilTiemWarn = false;
	/// <summary>
	/// Last power value received; PowerChangeComplete reads it once the bar tween finishes.
	/// </summary>
	private float curPower;

	Vector3 carIconPos = Vector3.zero;
	private bool isUpdatePropProgress;
	/// <summary>
	/// Amount taken off the prop bar each fixed step, and the bar's current fill, which runs from 1
	/// down to 0.
	/// </summary>
	private float propProgressFrameReduce = 1f;
	private float propProgressValue = 1f;

	/// <summary>
	/// crossCarTime holds the full countdown length and countTime what is left; HideCrossCar sets
	/// countTime to zero to end the coroutine loop.
	/// </summary>
	private float crossCarTime = 0f;
	private float countTime = 0f;

	public Transform bossUpBarTran;
	public Transform bossDownBarTran;
	/// <summary>
	/// Length of one fade-in of the injured overlay; with 3 loops the flash lasts 1.2 s in total.
	/// </summary>
	private float showEffectTime = 0.4f;

	/// <summary>
	/// Reset positions for the two boss-hint bars, which then slide in opposite directions.
	/// </summary>
	private Vector3 upStartPos = new Vector3(-1525f, 45,0);
	private Vector3 downStartPos = new Vector3(-400f, -55, 0);
	private float bossHintTime = 4f;
	/// <summary>
	/// Boss-hint bar speed in units per second.
	/// </summary>
	private float moveSpeed = 100f;

	void OnEnable()
	{
		// Counters go back to zero on every enable, so count tweens start from 0 and the score and
		// coin labels show 0.
		iExpCount = 0;
		iCoinCount = 0;
		iShiledCount = 0;
		iMustKillCount = 0;
		textScoreCount.text = iExpCount.ToString();
		textCoinCount.text = iCoinCount.ToString();
		// OnDisable removes exactly these handlers; any handler added here must also be removed
		// there, or a disabled HUD keeps getting events.
		GameData.Instance.PlayerSkillCoolTimeChangeEvent += PlayerSkillCoolTimeChange;
		GameData.Instance.ExperienceChangeEvnet += ExperienceChange;              //正文游戏里积分数目改变时会调用
		GameData.Instance.CoinChangeEvnet += CoinCountChange;                  //正文游戏里金币数目改变时会调用
		GameData.Instance.OilTimeChangeEvent += OilChange;                       //正文游戏里油量时间改变时会调用
		GameData.Instance.PowerChangeEvent += PowerChange;                        //正文游戏里能量改变时会调用
		SingletonBase<PlayerData>.Instance.SheildChangeEvent += ShiledCountChange; //正文游戏里护盾数目改变时会调用
		SingletonBase<PlayerData>.Instance.MustKillChangeEvent += MustCountChange;
		GameData.Instance.IsPauseChangeEvent += OnPuase;

		// Camera is found by object name on every enable; the touch handlers convert the mouse
		// position with it.
		uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
	}

	void OnDisable()
	{
		 GameData.Instance.PlayerSkillCoolTimeChangeEvent -= PlayerSkillCoolTimeChange;
		GameData.Instance.ExperienceChangeEvnet -= ExperienceChange;               //正文游戏里积分数目改变时会调用
		GameData.Instance.CoinChangeEvnet -= CoinCountChange;                   //正文游戏里金币数目改变时会调用
		GameData.Instance.OilTimeChangeEvent -= OilChange;                        //正文游戏里油量时间改变时会调用
		GameData.Instance.PowerChangeEvent -= PowerChange;                         //正文游戏里能量改变时会调用
		SingletonBase<PlayerData>.Instance.SheildChangeEvent -= ShiledCountChange;  //正文游戏里护盾数目改变时会调用
		SingletonBase<PlayerData>.Instance.MustKillChangeEvent -= MustCountChange;
		GameData.Instance.IsPauseChangeEvent -= OnPuase;
	}

	/// <summary>
	/// Pauses or resumes only the power-drain tween, by its id; the other tweens keep running.
	/// </summary>
	void OnPuase(bool isPause)
	{
		if (isPause == true)
		{
			DOTween.Pause("PowerReduceChange");
		}
		else 
		{
			DOTween.Play ("PowerReduceChange");
		}
	}

	public override void Init()
	{
		Instance = this;
		this.transform.localPosition = Vector3.zero;
		// selectModelId has to be set before isShowModelSelfSkill reads it.
		selectModelId = SingletonBase<PlayerData>.Instance.GetSelectedModel();
		isShowModelSelfSkill();
		// Passes in the current stock so the label and the cost/count visibility are right from
		// the start.
		MustCountChange(SingletonBase<PlayerData>.Instance.GetItemNum(PlayerData.ItemType.MustKill));
		textPowerPercent.text = "0%";

		goUseMustKillBtn.SetActive(true);
		goUseShieldBtn.SetActive(true);
	}

	public override void Show()
	{
		base.Show ();
		this.gameObject.SetActive(true);
		// If shields are in stock, this call can also turn on a shield and use one up, through the
		// check at the end of ShiledCountChange.
		ShiledCountChange(SingletonBase<PlayerData>.Instance.GetItemNum(PlayerData.ItemType.ProtectShield));

		// Compares the mode string with the WuJin enum name; in that mode the mission board is
		// hidden and InitMission is skipped.
		bool isWuJin = SingletonBase<PlayerData>.Instance.GetGameMode().CompareTo(PlayerData.GameMode.WuJin.ToString()) == 0;

		goMissionBoard.SetActive(!isWuJin);
		goDailyMission.SetActive(false);

		if(!isWuJin)
			goMissionBoard.GetComponent<MissionBoard>().InitMission();

		// The path bar and car icon stay hidden until the end prop exists; UpdateDistanceProcess
		// also returns early in that case.
		if (!MissionBoard.Instance.isCreateEndProp)
		{
			pathProgressFront.gameObject.SetActive(false);
			imageCarProgerss.gameObject.SetActive(false);
		}

		SetPlayerIcon();

		// Invoked by its name as a string, so renaming DelaySetUIData silently stops oil and power
		// from refreshing.
		Invoke ("DelaySetUIData", 0.1f);
	}

	void DelaySetUIData()
	{
		OilChange(GameData.Instance.oilTime);
		PowerChange(GameData.Instance.Power);
	}

	public override void Hide()
	{
		this.gameObject.SetActive(false);
		GameUIManager.Instance.HideModule(UISceneModuleType.GamePlayerUI);
	}

	public override void Back()
	{
		AudioManger.Instance.PlaySound(AudioManger.SoundName.ButtonClick);
		GameUIManager.Instance.ShowModule(UISceneModuleType.GamePause);
	}

	public void HideSomeBtn()
	{
		HideSkillBoard();
	}

	public void ShowSomeBtn()
	{
		ShowSkillBoard();
	}

	/// <summary>
	/// The board sits at x 0 when shown and x 200 when hidden, sliding over 0.5 s; showing is
	/// skipped while the player is shapeshifting.
	/// </summary>
	public void ShowSkillBoard()
	{
		if(PlayerController.Instance.IsSharpshifting)
		{
			return;
		}
		SkillBtnBoard.DOLocalMoveX(0f, 0.5f);
	}

	public void HideSkillBoard()
	{
		SkillBtnBoard.DOLocalMoveX(200f, 0.5f);
	}

	public void isShowModelSelfSkill()
	{
		if (GameData.Instance.isModelSelfSkillActived)
		{
			playerSkillIcon.gameObject.SetActive(true);
			playerSkillIcon.SetSprite(ModelData.Instance.GetLevelSkillIcon(selectModelId));
		}
		else
		{
			playerSkillIcon.gameObject.SetActive(false);
		}
	}

	private void ShiledCountChange(int count)
	{
		// The shield particle is visible only when the count is zero, and hidden otherwise.
		if (count > 0)
		{
			sheildParticle.Stop();
			sheildParticle.gameObject.SetActive(false);
		}
		else
		{
			sheildParticle.gameObject.SetActive(true);
			sheildParticle.Play();
		}
		DOTween.Kill("ShiledCountChange", false);
		// The tween starts from the number the label shows, read after removing "X", so a count
		// that was cut off carries on from what is on screen; the label must always hold "X" plus
		// an integer, or int.Parse throws.
		iShiledCount = int.Parse(textShiledCount.text.Replace("X", string.Empty));
		DOTween.To(() => iShiledCount, x => iShiledCount = x, count, 0.5f).SetId("ShiledCountChange").OnUpdate(UpdateShiledCount);
		// If shields are in stock and the player is not paused, has not won and is not already
		// shielding, a shield turns on and one is used up.
		if (count > 0 && !PlayerController.Instance.isPlayerPause && !GameData.Instance.IsWin)
		{
			if (!PlayerController.Instance.IsShielding)
			{
				PlayerController.Instance.Shield();
				SingletonBase<PlayerData>.Instance.ReduceItemNum(PlayerData.ItemType.ProtectShield, 1);
			}

		}
	}

	private void UpdateShiledCount()
	{
		textShiledCount.text = "X" + iShiledCount.ToString();
	}

	private void MustCountChange(int count)
	{
		// The cost badge shows when the count is zero; otherwise the count badge shows.
		goMustKillCost.SetActive(count == 0);
		goMustKillCount.SetActive(count != 0);

		DOTween.Kill("MustKillCountChange", false);
		iMustKillCount = int.Parse(textMustCount.text.Replace("X", string.Empty));
		DOTween.To(() => iMustKillCount, x => iMustKillCount = x, count, 0.8f).SetId("MustKillCountChange").OnUpdate(UpdateMustKillCount);
	}

	private void UpdateMustKillCount()
	{
		textMustCount.text = "X" + iMustKillCount.ToString();
	}

	/// <summary>
	/// Tries in this order: a stocked item, which is decremented; then paying MustKillPrice in
	/// MustKillCostType, which also counts an achievement; then pausing and opening a gift package
	/// with BuyMustKill as its callback. For example, 0 items and 7 jewels against a price of 10
	/// leads to the pause and the gift package.
	/// </summary>
	private void UseMustKill()
	{
		int MustKillHasNum = SingletonBase<PlayerData>.Instance.GetItemNum(PlayerData.ItemType.MustKill);
		if (MustKillHasNum > 0)
		{
			MonoSingletonBase<FlyBombManager>.Instance.Launch();
			SingletonBase<PlayerData>.Instance.SetItemNum(PlayerData.ItemType.MustKill, MustKillHasNum - 1);
			ShowMustKillMask();
		}
		else
		{
			int hasNum = SingletonBase<PlayerData>.Instance.GetItemNum(MustKillCostType);
			if (hasNum >= MustKillPrice)
			{
				SingletonBase<PlayerData>.Instance.ReduceItemNum(MustKillCostType, MustKillPrice);
				MonoSingletonBase<AchievementCheckManager>.Instance.Check(AchievementType.Use_FlyBomb_Total, 1);
				MonoSingletonBase<FlyBombManager>.Instance.Launch();
				ShowMustKillMask();
			}
			else
			{
				GameController.Instance.PauseGame();

				// The currency picks both the gift type and the analytics event; the event carries
				// a state and the selected level.
				if (MustKillCostType == PlayerData.ItemType.Jewel)
				{
					GiftPackageControllor.Instance.Show(PayType.JewelGift, BuyMustKill);
					CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Gift_Jewel, new string[] { "State", "自动弹出", "Level", SingletonBase<PlayerData>.Instance.GetSelectedLevel().ToString() });
				}
				else
				{
					GiftPackageControllor.Instance.Show(PayType.CoinGift, BuyMustKill);
					CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Gift_Coin, new string[] { "State", "自动弹出", "Level", SingletonBase<PlayerData>.Instance.GetSelectedLevel().ToString() });
				}
			}
		}
	}

	/// <summary>
	/// Callback from the gift package. With enough currency it resumes, pays and launches;
	/// otherwise it pauses again and reopens the package with itself as the callback.
	/// </summary>
	private void BuyMustKill()
	{
		int hasNum = SingletonBase<PlayerData>.Instance.GetItemNum(MustKillCostType);
		if (hasNum >= MustKillPrice)
		{
			GameController.Instance.ResumeGame();
			SingletonBase<PlayerData>.Instance.ReduceItemNum(MustKillCostType, MustKillPrice);
			MonoSingletonBase<FlyBombManager>.Instance.Launch();
			ShowMustKillMask();
		}
		else
		{
			GameController.Instance.PauseGame();

			if (MustKillCostType == PlayerData.ItemType.Jewel)
			{
				GiftPackageControllor.Instance.Show(PayType.JewelGift, BuyMustKill);
				CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Gift_Jewel, new string[] { "State", "自动弹出", "Level", SingletonBase<PlayerData>.Instance.GetSelectedLevel().ToString() });
			}
			else
			{
				GiftPackageControllor.Instance.Show(PayType.CoinGift, BuyMustKill);
				CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Gift_Coin, new string[] { "State", "自动弹出", "Level", SingletonBase<PlayerData>.Instance.GetSelectedLevel().ToString() });
			}
		}
	}

	private void ShowMustKillMask()
	{
		StartCoroutine("UsingMustKillMaskIE");
	}

	IEnumerator UsingMustKillMaskIE()
	{
		// The mask clip starts full at (1,1) and tweens down to (1,0.2); WaitForSeconds uses
		// scaled time, and after it the collider comes back on and the mask is cleared to zero.
		mustKillMask.clipTopRight = Vector2.one;
		DOTween.Kill("tranMustKillMask", false);
		DOTween.To(() => mustKillMask.clipTopRight, x => mustKillMask.clipTopRight = x, new Vector2(1f, 0.2f), fMustKillTime).SetId("tranMustKillMask");
		goUseMustKillBtn.GetComponent<BoxCollider>().enabled = false;
		yield return new WaitForSeconds(fMustKillTime);
		goUseMustKillBtn.GetComponent<BoxCollider>().enabled = true;
		mustKillMask.clipTopRight = Vector2.zero;
	}

	private void BuyShield()
	{
		// The shield button does not use a shield directly; it pauses and opens the ProtectShield
		// module.
		GameController.Instance.PauseGame();
		GameUIManager.Instance.ShowModule(UISceneModuleType.ProtectShield);
	}

	void SetPlayerIcon()
	{
		// Reads GameData's selectedModelId, not the selectModelId field.
		int modelID = GameData.Instance.selectedModelId;
		string iconName = ModelData.Instance.GetPlayerIcon(modelID);
		playerIcon.SetSprite(iconName);
	}

	private void PlayerSkillCoolTimeChange(float time)
	{
	}

	//积分数量显示
	private void ExperienceChange(float scoreNum)
	{
		DOTween.Kill("ScoreCountChange", false);
		// The float score is cast to an int target and counted up over 0.8 s from the current
		// iExpCount.
		DOTween.To(()=>iExpCount,x=> iExpCount=x,(int)scoreNum,0.8f).SetId("ScoreCountChange").OnUpdate(UpdateExpCount);
	}

	private void UpdateExpCount()
	{
		textScoreCount.text = iExpCount.ToString();
	}

	//金币数量显示
	private void CoinCountChange(int coinNum)
	{
		DOTween.Kill("CoinCountChange", false);
		DOTween.To(()=>iCoinCount,x=> iCoinCount=x,coinNum,0.8f).SetId("CoinCountChange").OnUpdate(UpdateCoinCount);
	}

	private void UpdateCoinCount()
	{
		textCoinCount.text = iCoinCount.ToString();
	}

	private void UpdateDistanceProcess()
	{
		// Speed snaps to max when it is within 1 of it. The cast to int comes before the multiply:
		// 49.3 with max 60 shows 196, and 59.5 with max 60 shows 240.
		float curSpeed = Mathf.Abs(GameData.Instance.curRunSpeed - GameData.Instance.maxRunSpeed) < 1f ? GameData.Instance.maxRunSpeed :
			GameData.Instance.curRunSpeed;
		textSpeed.text = ((int)curSpeed * 4).ToString();
		if(!MissionBoard.Instance.isCreateEndProp)
			return;

		float progress = ItemCreateManager.Instance.GetPathProgess();
		// The clip starts at 0.2 and progress fills the other 0.8, so 0.5 gives 0.6; the car icon
		// x goes from -6 to 156, so 0.5 gives 75.
		float X = 0.2f + progress * 0.8f;
		pathProgressFront.clipTopRight = new Vector2(X, 1);
		carIconPos = imageCarProgerss.transform.localPosition;
		carIconPos.x = -6f + progress * 162;
		imageCarProgerss.transform.localPosition = carIconPos;
	}

	public bool PowerParticle
	{
		set 
		{ 
			if(value)
			{
				powerParticle.gameObject.SetActive(true);
				powerParticle.Play ();
			}
			else
			{
				powerParticle.Stop ();
                powerParticle.gameObject.SetActive(false);
            }
		}
	}

	private void PowerChange(float power)
	{
        // The ratio is not clamped here; 50 of 100 tweens the clip x to 0.5 over 0.3 s, and the
        // label clamps when it shows it.
        float powerRatio = power / GameData.Instance.totalPower;

        curPower = power;

        DOTween.Kill("PowerChange", false);
        DOTween.To(() => imagePowerProgress.clipTopRight, x => imagePowerProgress.clipTopRight = x, new Vector2(powerRatio, 1f), 0.3f).SetId("PowerChange").OnUpdate(UpdatePowerChange).OnComplete(PowerChangeComplete);
    }

	private void PowerChangeComplete()
	{
		// Runs only after the fill tween ends. At full power, unless the player is already
		// shapeshifting, speed-boosted, invisible or has won, it shapeshifts, sets power to zero
		// and drains the bar.
		if (curPower >= GameData.Instance.totalPower && !PlayerController.Instance.IsSharpshifting && !PlayerController.Instance.InvincibleSpeedUp && !GameData.Instance.IsWin&&!PlayerController.Instance.BInvisible)
		{
			PlayerController.Instance.Shapeshift();
			GameData.Instance.Power = 0f;
			PowerReduceChange();
		}
	}

	private void UpdatePowerChange()
	{
		// The percent comes from the bar's clip x, clamped to 0–1 and truncated, so 0.456 shows
		// "45%".
		textPowerPercent.text = ((int)(Mathf.Clamp(imagePowerProgress.clipTopRight.x, 0, 1f) * 100)).ToString() + "%";
	}

	private void PowerReduceChange() // 该方法用于释放能量后进度条回到初始状态
	{
		// The drain takes changeToCarTime; OnPuase pauses and resumes it through this id.
		DOTween.To(() => imagePowerProgress.clipTopRight, x => imagePowerProgress.clipTopRight = x, new Vector2(0f, 1f), GameData.Instance.changeToCarTime).SetId("PowerReduceChange").OnUpdate(UpdatePowerChange);
	}

	private void OilChange(float oil)
	{
        float warningTime = 5;
        // Up to totalOilTime, oil fills 0–0.855 of the bar; extra oil fills the last 0.145 in
        // proportion to totalAddOilTime. With totals of 60 and 20, oil 30 gives 0.4275 and oil 70
        // gives 0.9275.
        float progress = oil/GameData.Instance.totalOilTime;

        if(oil > GameData.Instance.totalOilTime){
            oilProgressFront.clipTopRight = new Vector2(0.855f + 0.145f  * ((oil - GameData.Instance.totalOilTime)/GameData.Instance.totalAddOilTime), 1f);
        }else{
			oilProgressFront.clipTopRight = new Vector2(0.855f * progress, 1f);
        }

		if (oil > warningTime)
		{
			IsOilTiemWarn = false;
		}
		else if(oil <= warningTime && !IsOilTiemWarn)
		{
			IsOilTiemWarn = true;
			AudioManger.Instance.PlaySound(AudioManger.SoundName.Fuelout);
			ShowGetInjuredEffect();
			DropItemManage.Instance.ShowOilLose();
		}
		// Below 5, it flashes again whenever oil's fractional part is smaller than this frame's
		// deltaTime; for example, 3.01 with deltaTime 0.02 flashes.
		if (oil < warningTime && oil - Mathf.Floor(oil) < Time.deltaTime)
		{
			ShowGetInjuredEffect();
		}

		// Negative oil while the player is running puts the player into the Buffer state.
		if (oil < 0 && PlayerController.Instance.playerState == PlayerController.PlayerState.Run)
		{
			PlayerController.Instance.playerState = PlayerController.PlayerState.Buffer;
		}
	}

    public void SetPropProgress( PropConfigData.PropType propType, float lastTime )
    {
		// Any prop type not listed here keeps the icon that was already showing.
		if (propType == PropConfigData.PropType.MagntProp)
		{
			propIcon.SetSprite("magnet_icon");
		}
		else if (propType == PropConfigData.PropType.FireProp)
		{
			propIcon.SetSprite("fire_icon");
		}
		else if (propType == PropConfigData.PropType.InvincibleSpeedUp)
		{
			propIcon.SetSprite("speed_up");
		}
		else if (propType == PropConfigData.PropType.ChangeScoreToCoinProp)
		{
			propIcon.SetSprite("change_cion");
		}
		propProgressValue = 1f;
		propProgress.SetProgress(1f);
		// The per-step cut is fixedDeltaTime/lastTime; 5 s with a 0.02 s step gives 250 steps of
		// 0.004 each. A lastTime of 0 makes the cut infinite, so the bar hides on the next step.
		propProgressFrameReduce = 1f / (lastTime / Time.fixedDeltaTime);
		isUpdatePropProgress = true;
		goPropProgress.SetActive(true);
    }

	void UpdatePropProgress()
	{
		if (!isUpdatePropProgress)
			return;
		propProgressValue -= propProgressFrameReduce;
		// On the last step the bar hides, but it still gets SetProgress with the value at or below
		// zero.
		if (propProgressValue <= 0)
		{
			isUpdatePropProgress = false;
			goPropProgress.SetActive(false);
		}
		propProgress.SetProgress(propProgressValue);
	}

	void FixedUpdate()
	{
		// Either pause flag stops all per-step HUD work, including experience gain and swipe
		// checks.
		if (GameData.Instance.isPause || GameData.Instance.isDataPause)
		{
			return;
		}
		UpdateDistanceProcess();
		// Each fixed step adds curRunSpeed/50, truncated; speed 120 adds 2, and any speed under 50
		// adds nothing.
		GameData.Instance.curExperience += (int)(GameData.Instance.curRunSpeed / 50);
		TouchUpdate();
		UpdatePropProgress();
	}

	public void ShowHit(int hitValue)
	{
		hitCount.text = hitValue.ToString();
		goHit.SetActive(true);
		hitCount.transform.localScale = Vector3.one;
		// Kills the earlier tween so the pop restarts. The zero-length scale jumps straight to 2x,
		// then OnComplete eases it back to 1 over 0.1 s.
		hitCount.transform.DOKill(false);
		hitCount.transform.DOScale(Vector3.one * 2f, 0).SetEase(Ease.OutExpo).OnComplete(ScaleOne);
		goHit.GetComponentInChildren<ParticleSystem>().Play();
		// Each new hit cancels the pending hide, so the counter stays up
		// continueCrashFlyCarLimitTime after the latest hit.
		CancelInvoke("HideHit");
		Invoke("HideHit", PlayerController.Instance.continueCrashFlyCarLimitTime);
	}

	void ScaleOne()
	{
		hitCount.transform.DOScale(Vector3.one, 0.1f);
	}

	void HideHit()
	{
		goHit.SetActive(false);
	}

	public void ShowCrossCar(int value, float effectTime)
	{
		goCrossCar.SetActive(true);
		crossCarCount.text = value.ToString();
		crossCarCount.transform.localScale = Vector3.one;
		crossCarCount.transform.DOKill(false);
		crossCarCount.transform.DOScale(Vector3.one * 2f, 0).SetEase(Ease.OutExpo).OnComplete(ScaleCrossCarOne);
		crossCarTime = effectTime;
		countTime = effectTime;
		// Stopping by name before starting keeps only one countdown running.
		StopCoroutine("CrossCarEffect");
		StartCoroutine("CrossCarEffect");
	}

	void ScaleCrossCarOne()
	{
		crossCarCount.transform.DOScale(Vector3.one, 0.1f);
	}

	IEnumerator CrossCarEffect()
	{
		// Counts down by deltaTime and waits while isPause is set; the bar width is 98 times the
		// fraction left, so 1.5 of 3 gives 49.
		while (countTime > 0)
		{
			while (GameData.Instance.isPause)
			{
				yield return 0;
			}
			countTime -= Time.deltaTime;
			crossCarProgressFront.dimensions = new Vector2(98f * countTime / crossCarTime, 5);
			yield return 0;
		}
		goCrossCar.SetActive(false);
	}

	public void HideCrossCar()
	{
		countTime = 0f;
	}

	public void ShowGetInjuredEffect()
	{
		goGetInjuredEffect.SetActive(true);
		imageGetInjuredEffectTop.color = new Color(1, 1, 1, 0f);
		imageGetInjuredEffectBottom.color = new Color(1, 1, 1, 0f);
		DOTween.Kill("ShowGetInjuredEffect", false);
		// Both overlays fade from clear to opaque three times, restarting each loop. Only the
		// bottom tween has OnComplete, which kills both through the shared id and hides them.
		DOTween.To(()=>imageGetInjuredEffectTop.color,x=> imageGetInjuredEffectTop.color=x,new Color(1, 1, 1, 1f),showEffectTime).SetLoops(3,LoopType.Restart).SetId("ShowGetInjuredEffect");
		DOTween.To(() => imageGetInjuredEffectBottom.color, x => imageGetInjuredEffectBottom.color = x, new Color(1, 1, 1, 1f), showEffectTime).SetLoops(3, LoopType.Restart).SetId("ShowGetInjuredEffect").OnComplete(HideGetInjuredEffect);
	}

	private void HideGetInjuredEffect()
	{
		DOTween.Kill("ShowGetInjuredEffect", false);
		goGetInjuredEffect.SetActive(false);
		imageGetInjuredEffectTop.color = new Color(1, 1, 1, 0f);
		imageGetInjuredEffectBottom.color = new Color(1, 1, 1, 0f);
	}

	public void ShowBossHint()
	{
		bossUpBarTran.parent.gameObject.SetActive(true);
		bossUpBarTran.localPosition = upStartPos;
		bossDownBarTran.localPosition = downStartPos;
		// Three seconds at moveSpeed 100 moves each bar 300 units.
		bossHintTime = 3;
		StartCoroutine ("IEBossHint");
	}

	IEnumerator IEBossHint()
	{
		while (bossHintTime > 0)
		{
			while (GameData.Instance.IsPause)
			{
				yield return null;
			}
			float dt = Time.deltaTime;
			bossHintTime -= dt;
			bossUpBarTran.Translate (Vector3.right * moveSpeed * dt);
			bossDownBarTran.Translate (Vector3.left * moveSpeed * dt);
			yield return null;
		}
		bossUpBarTran.parent.gameObject.SetActive (false);
	}

	public void PuaseButtonOnClick()
	{
		// Every button handler here does nothing while IsCanTouch is false.
		if (!PlayerController.Instance.IsCanTouch)
		{
			return;
		}
		AudioManger.Instance.PlaySound(AudioManger.SoundName.ButtonClick);
		GameUIManager.Instance.ShowModule(UISceneModuleType.GamePause);
	}

	public void UseMustKillBtnOnClick()
	{
		if (!PlayerController.Instance.IsCanTouch)
		{
			return;
		}
		UseMustKill();
	}

	public void UseShieldBtnOnClick()
	{
		if (!PlayerController.Instance.IsCanTouch)
		{
			return;
		}
		BuyShield();
	}

	public void GiftBagBtOnClick()
	{
		if (!PlayerController.Instance.IsCanTouch)
		{
			return;
		}
		GameController.Instance.PauseGame();
		// Pauses and opens the level gift, passing FlyBombManager.Launch as the callback.
		LevelGiftControllor.Instance.Show(PayType.InnerGameGift, MonoSingletonBase<FlyBombManager>.Instance.Launch, false);
		CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Gift_Light, new string[] { "State", "手动弹出", "Level", SingletonBase<PlayerData>.Instance.GetSelectedLevel().ToString() });
	}

	public void TouchDown()
	{
		if(!PlayerController.Instance.IsCanTouch)
		{
			return;
		}
		touchDownPos = uiCamera.ScreenToWorldPoint(Input.mousePosition);
		isTouching = true;
	}

	public void TouchUp()
	{
		if(!PlayerController.Instance.IsCanTouch)
		{
			return;
		}
		if (!isTouching)
		{
			return;
		}
		Vector3 touchUpPos =  uiCamera.ScreenToWorldPoint(Input.mousePosition);
		// A release more than 10 units left or right of the start counts as a swipe; anything
		// within ±10 sends nothing. The input goes down now and is released 0.2 s later by Invoke,
		// which acts like a key tap.
		if (touchUpPos.x < touchDownPos.x - 10f)
		{
			//LeftMove
			PlayerInputs.Instance.OnLeftInputDown();
			Invoke("LeftEnd", 0.2f);
		}
		else if (touchUpPos.x > touchDownPos.x + 10f)
		{
			//RightMove
			PlayerInputs.Instance.OnRightInputDown();
			Invoke("RightEnd", 0.2f);
		}

		// Cleared for every release, swipe or not, so one touch can trigger at most one swipe.
		isTouching = false;
	}

	void LeftEnd()
	{
		PlayerInputs.Instance.OnLeftInputUp();
	}

	void RightEnd()
	{
		PlayerInputs.Instance.OnRightInputUp();

	}

	void TouchUpdate()
	{
		if (!isTouching)
		{
			return;
		}
	
		// While the touch is held, a drag past 20 units counts as a release right away, so the
		// lane change fires before the finger lifts; TouchUp then clears isTouching.
		if (Mathf.Abs(uiCamera.ScreenToWorldPoint(Input.mousePosition).x - touchDownPos.x) > 20f)
		{
			TouchUp();
		}
	}
}
