/*
 * Runs the in-game HUD controller against a freshly loaded scene for each test and drives time by
 * stepping the frame loop a whole number of fixed steps. Each test first sets shared singleton
 * data, stock or input, then steps frames or calls a button handler, then checks labels, bar
 * clipping, positions, active flags and the lines written to the console. The field initializers
 * and constructor run before every test, so game data, player data, the paid flag, the captured
 * console and the HUD are all new each time. Sounds, events and store results are checked by
 * counting lines in the captured console text.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads a fresh HUD scene for a new run and steps the frame loop as the player does.
public class HudTests
{
	/// <summary>
	/// Field initializers run before the constructor body, so these new singletons already exist
	/// when the scene loads and the HUD binds to them.
	/// </summary>
	GameData data = SingletonBase<GameData>.Instance = new GameData();
	PlayerData player = SingletonBase<PlayerData>.Instance = new PlayerData();
	/// <summary>
	/// Collects everything the code under test writes to the console; Count searches it.
	/// </summary>
	StringWriter log = new StringWriter();
	GamePlayerUIControllor hud;

	public HudTests()
	{
		// A static flag that persists between tests, so it is reset here; only the jewel-purchase
		// test sets it to true.
		Store.isPaid = false;
		Console.SetOut(log);
		hud = GameScene.Load();
	}

	/// <summary>
	/// Rounds the span to whole fixed steps and runs that many frames. A span under half a step
	/// runs no frame at all, and Math.Round sends exact halves to the even count.
	/// </summary>
	static void Wait(float seconds)
	{
		for (int frame = (int)Math.Round(seconds / Time.fixedDeltaTime); frame > 0; frame--)
		{
			PlayerLoop.Step();
		}
	}

	/// <summary>
	/// Splitting on the text gives one more piece than it has non-overlapping matches, so an empty
	/// log counts 0 and a log holding the text twice counts 2.
	/// </summary>
	int Count(string line) { return log.ToString().Split(line).Length - 1; }

	[Fact]
	public void OpenShowsEmptyStockWithPriceAndTheLevelRouteThenGameDataBars()
	{
		// After a few frames the fuel bar is still full; one second later it has settled at the
		// starting fuel's fill.
		Wait(0.06f);
		Assert.Equal(1f, hud.oilProgressFront.clipTopRight.x);
		Wait(1f);
		Assert.Equal(0.855f, hud.oilProgressFront.clipTopRight.x, 3);
		Assert.Equal(0f, hud.imagePowerProgress.clipTopRight.x);
		Assert.Equal("0", hud.textScoreCount.text);
		Assert.Equal("0", hud.textCoinCount.text);
		Assert.Equal("X0", hud.textShiledCount.text);
		Assert.Equal("X0", hud.textMustCount.text);
		// With no bomb stock, the price badge shows in place of the count badge.
		Assert.True(hud.goMustKillCost.activeSelf && !hud.goMustKillCount.activeSelf);
		Assert.Equal("0%", hud.textPowerPercent.text);
		Assert.Equal("car_0_icon", hud.playerIcon.spriteName);
		Assert.False(hud.playerSkillIcon.gameObject.activeSelf);
		Assert.True(hud.goMissionBoard.activeSelf && MissionBoard.Instance.isCreateEndProp);
		Assert.True(hud.pathProgressFront.gameObject.activeSelf);
	}

	[Fact]
	public void OpenShowsBombStockAndTheSelectedModelsIcons()
	{
		// Stock, model and skill flag are set after the constructor has loaded the scene, so the
		// module is shown again to make the HUD read them.
		player.SetItemNum(PlayerData.ItemType.MustKill, 3);
		player.selectedModel = 1;
		data.isModelSelfSkillActived = true;
		GameUIManager.Instance.ShowModule(UISceneModuleType.GamePlayerUI);
		Wait(1f);
		Assert.Equal("X3", hud.textMustCount.text);
		Assert.True(hud.goMustKillCount.activeSelf && !hud.goMustKillCost.activeSelf);
		Assert.Equal("car_1_icon", hud.playerIcon.spriteName);
		Assert.Equal("car_1_skill", hud.playerSkillIcon.spriteName);
		Assert.True(hud.playerSkillIcon.gameObject.activeSelf);
	}

	[Fact]
	public void EndlessModeHidesTheMissionBoardAndTheRoute()
	{
		// The mode is read when the scene loads, so the scene is loaded again after setting it,
		// replacing the HUD made by the constructor.
		player.gameMode = PlayerData.GameMode.WuJin.ToString();
		hud = GameScene.Load();
		Assert.False(hud.goMissionBoard.activeSelf);
		Assert.False(hud.pathProgressFront.gameObject.activeSelf);
		Assert.False(hud.imageCarProgerss.gameObject.activeSelf);
	}

	[Fact]
	public void ScoreGrowsWithSpeedUnlessPausedAndLabelsFollowScoreAndCoins()
	{
		data.curCoin = 25;
		data.curRunSpeed = 100f;
		// One second at speed 100 adds 100 experience. The second, paused second adds nothing.
		Wait(1f);
		Assert.Equal(100f, data.curExperience);
		data.IsPause = true;
		Wait(1f);
		Assert.Equal(100f, data.curExperience);
		Assert.Equal("100", hud.textScoreCount.text);
		Assert.Equal("25", hud.textCoinCount.text);
	}

	[Fact]
	public void SpeedShowsFourTimesItsIntegerAndTheRouteFollowsProgress()
	{
		ItemCreateManager.Instance.pathLength = 10f;
		data.curRunSpeed = 37.6f;
		// Speed 37.6 truncates to 37, and four times that shows as 148.
		Wait(0.02f);
		Assert.Equal("148", hud.textSpeed.text);
		Assert.Equal(0.2f, hud.pathProgressFront.clipTopRight.x, 3);
		Assert.Equal(-6f, hud.imageCarProgerss.transform.localPosition.x, 3);
		data.curRunSpeed = 99.5f;
		Wait(1f);
		Assert.Equal("400", hud.textSpeed.text);
		Assert.Equal(1f, hud.pathProgressFront.clipTopRight.x, 3);
		Assert.Equal(156f, hud.imageCarProgerss.transform.localPosition.x, 3);
	}

	[Fact]
	public void FuelBarFillsInTwoPartsWarnsAtFiveAndStopsTheRunUnderZero()
	{
		// Each check follows the assignment with no Wait, so the bar and the warning must update
		// as soon as the value is set, not on a later frame.
		data.oilTime = 30f;
		Assert.Equal(0.4275f, hud.oilProgressFront.clipTopRight.x, 4);
		data.oilTime = 75f;
		Assert.Equal(0.9275f, hud.oilProgressFront.clipTopRight.x, 4);
		data.oilTime = 5f;
		Assert.Equal(1, Count("Sound: Fuelout"));
		Assert.True(hud.goGetInjuredEffect.activeSelf);
		Assert.NotNull(GameObject.Find("OilLose"));
		// Fuel below zero puts the player into the Buffer state.
		data.oilTime = -1f;
		Assert.Equal(PlayerController.PlayerState.Buffer, PlayerController.Instance.playerState);
	}

	[Fact]
	public void FuelWarningSoundsOnceUntilFuelRisesAboveFive()
	{
		// Two drops that both stay under five sound the warning once. Rising to six re-arms it, so
		// the next drop sounds it again.
		data.oilTime = 4f;
		data.oilTime = 3f;
		Assert.Equal(1, Count("Sound: Fuelout"));
		data.oilTime = 6f;
		data.oilTime = 4f;
		Assert.Equal(2, Count("Sound: Fuelout"));
	}

	[Fact]
	public void FullPowerShapeshiftsResetsPowerAndDrainsTheBar()
	{
		data.Power = 50f;
		Wait(0.5f);
		Assert.Equal("50%", hud.textPowerPercent.text);
		// Full power starts the shapeshift within 0.4 seconds and sets power back to zero. The bar
		// then drains over about five seconds: near half after 2.5 and shown as 0% after 5.1.
		data.Power = 100f;
		Wait(0.4f);
		Assert.True(PlayerController.Instance.IsSharpshifting);
		Assert.Equal(0f, data.Power);
		Wait(2.5f);
		Assert.InRange(hud.imagePowerProgress.clipTopRight.x, 0.3f, 0.7f);
		Wait(2.6f);
		Assert.Equal("0%", hud.textPowerPercent.text);
	}

	[Fact]
	public void FullPowerDoesNotShapeshiftAgainWhileShapeshifting()
	{
		// Already shapeshifting, full power is left at 100 and no new shift starts.
		PlayerController.Instance.IsSharpshifting = true;
		data.Power = 100f;
		Wait(1f);
		Assert.Equal(100f, data.Power);
		Assert.Equal("100%", hud.textPowerPercent.text);
	}

	[Fact]
	public void PauseHoldsThePowerDrainUntilResumed()
	{
		data.Power = 100f;
		Wait(1f);
		// The value is read after pausing and must be unchanged a second later. After resuming it
		// must drop by more than 0.1 within one second.
		GameController.Instance.PauseGame();
		float held = hud.imagePowerProgress.clipTopRight.x;
		Wait(1f);
		Assert.Equal(held, hud.imagePowerProgress.clipTopRight.x);
		GameController.Instance.ResumeGame();
		Wait(1f);
		Assert.True(hud.imagePowerProgress.clipTopRight.x < held - 0.1f);
	}

	[Fact]
	public void ShieldStockIsUsedOnceWhileShieldingAndTheButtonOpensTheShop()
	{
		// With stock 2 the shield starts on its own and takes one. The shield particle stays
		// hidden while stock remains and plays once stock reaches zero.
		player.SetItemNum(PlayerData.ItemType.ProtectShield, 2);
		Wait(1f);
		Assert.True(PlayerController.Instance.IsShielding);
		Assert.Equal(1, player.GetItemNum(PlayerData.ItemType.ProtectShield));
		Assert.Equal("X1", hud.textShiledCount.text);
		Assert.False(hud.sheildParticle.gameObject.activeSelf);
		player.SetItemNum(PlayerData.ItemType.ProtectShield, 0);
		Assert.True(hud.sheildParticle.isPlaying && hud.sheildParticle.gameObject.activeSelf);
		// At zero stock the button pauses the game and opens the ProtectShield screen.
		hud.UseShieldBtnOnClick();
		Assert.True(data.IsPause);
		Assert.NotNull(GameObject.Find("ProtectShield"));
	}

	[Fact]
	public void BombFromStockLaunchesAndTheButtonRestsForFiveSeconds()
	{
		player.SetItemNum(PlayerData.ItemType.MustKill, 2);
		// Launching takes one bomb from stock and disables the button's collider. The mask shrinks
		// over five seconds, and after 5.1 seconds the collider is enabled again.
		hud.UseMustKillBtnOnClick();
		Assert.NotNull(GameObject.Find("FlyBomb"));
		Assert.Equal(1, player.GetItemNum(PlayerData.ItemType.MustKill));
		BoxCollider button = hud.goUseMustKillBtn.GetComponent<BoxCollider>();
		Assert.False(button.enabled);
		Wait(2.5f);
		Assert.Equal(0.6f, hud.mustKillMask.clipTopRight.y, 2);
		Wait(2.6f);
		Assert.True(button.enabled);
	}

	[Fact]
	public void WithoutStockJewelsBuyTheBombElseTheGiftPackIsOffered()
	{
		// Ten jewels buy and launch one bomb, leaving none, and count one use for the achievement.
		// The next click with no jewels offers the jewel gift pack; unpaid, nothing launches and
		// the game is not paused.
		player.SetItemNum(PlayerData.ItemType.Jewel, 10);
		hud.UseMustKillBtnOnClick();
		Assert.Equal(0, player.GetItemNum(PlayerData.ItemType.Jewel));
		Assert.Equal(1, AchievementCheckManager.Instance.counts[AchievementType.Use_FlyBomb_Total]);
		Assert.Equal(1, Count("FlyBomb launched"));
		hud.UseMustKillBtnOnClick();
		Assert.Equal(1, Count("Event Gift_Jewel"));
		Assert.Equal(1, Count("Store: JewelGift unpaid"));
		Assert.Equal(1, Count("FlyBomb launched"));
		Assert.False(data.IsPause);
		// A paid purchase credits 50 jewels and the bomb then launches.
		Store.isPaid = true;
		hud.UseMustKillBtnOnClick();
		Assert.Equal(50, player.GetItemNum(PlayerData.ItemType.Jewel));
		Assert.Equal(2, Count("FlyBomb launched"));
		Assert.False(data.IsPause);
	}

	[Fact]
	public void PropTimerShowsTheIconAndEmptiesOverItsTime()
	{
		// A one-second timer shows the fire icon. At half time the bar is 50 wide, and just past
		// its time the timer hides.
		hud.SetPropProgress(PropConfigData.PropType.FireProp, 1f);
		Assert.True(hud.goPropProgress.activeSelf);
		Assert.Equal("fire_icon", hud.propIcon.spriteName);
		Wait(0.5f);
		Assert.Equal(50f, hud.propProgress.width, 0);
		Wait(0.54f);
		Assert.False(hud.goPropProgress.activeSelf);
	}

	[Fact]
	public void ComboPopsPlaysAndHidesAfterTheLastHitsLimit()
	{
		// The hide delay comes from the player's combo time limit. A new hit at 0.5 seconds
		// restarts that limit, so the combo is still shown 0.7 seconds later and gone 0.4 seconds
		// after that.
		PlayerController.Instance.continueCrashFlyCarLimitTime = 1f;
		hud.ShowHit(3);
		Assert.True(hud.goHit.GetComponentInChildren<ParticleSystem>().isPlaying);
		Wait(0.02f);
		Assert.Equal(2f, hud.hitCount.transform.localScale.x);
		Wait(0.5f);
		Assert.Equal(1f, hud.hitCount.transform.localScale.x);
		hud.ShowHit(4);
		Wait(0.7f);
		Assert.True(hud.goHit.activeSelf);
		Assert.Equal("4", hud.hitCount.text);
		Wait(0.4f);
		Assert.False(hud.goHit.activeSelf);
	}

	[Fact]
	public void CrossCarBarRunsDownThenHidesAndHideEndsItAtOnce()
	{
		// A one-second run: the bar is near half width at 0.5 seconds and hidden after 1.1.
		// HideCrossCar ends a second run before its next frame.
		hud.ShowCrossCar(5, 1f);
		Assert.Equal("5", hud.crossCarCount.text);
		Wait(0.5f);
		Assert.InRange(hud.crossCarProgressFront.dimensions.x, 44f, 54f);
		Wait(0.6f);
		Assert.False(hud.goCrossCar.activeSelf);
		hud.ShowCrossCar(6, 1f);
		hud.HideCrossCar();
		Wait(0.02f);
		Assert.False(hud.goCrossCar.activeSelf);
	}

	[Fact]
	public void InjuredFlashFadesInThreeTimesThenHides()
	{
		// The flash is still on and half faded after one second, then hidden after 1.24 seconds
		// with the bottom image fully transparent.
		hud.ShowGetInjuredEffect();
		Wait(1f);
		Assert.True(hud.goGetInjuredEffect.activeSelf);
		Assert.InRange(hud.imageGetInjuredEffectTop.color.a, 0.3f, 0.7f);
		Wait(0.24f);
		Assert.False(hud.goGetInjuredEffect.activeSelf);
		Assert.Equal(0f, hud.imageGetInjuredEffectBottom.color.a);
	}

	[Fact]
	public void BossBarsSlideApartForThreeSecondsHeldWhilePaused()
	{
		// The bars stop where they are while paused, and they are hidden once three seconds of
		// unpaused time have passed.
		hud.ShowBossHint();
		Wait(1f);
		Assert.InRange(hud.bossUpBarTran.localPosition.x, -1426f, -1422f);
		Assert.InRange(hud.bossDownBarTran.localPosition.x, -504f, -498f);
		data.IsPause = true;
		Wait(1f);
		Assert.InRange(hud.bossUpBarTran.localPosition.x, -1426f, -1422f);
		data.IsPause = false;
		Wait(2.1f);
		Assert.False(hud.bossUpBarTran.parent.gameObject.activeSelf);
	}

	[Fact]
	public void PauseButtonAndBackClickAndOpenThePauseScreenWhenTouchable()
	{
		// While the player can't touch, the click does nothing, not even the click sound; that is
		// why the count is 2, not 3.
		PlayerController.Instance.IsCanTouch = false;
		hud.PuaseButtonOnClick();
		Assert.Null(GameObject.Find("GamePause"));
		PlayerController.Instance.IsCanTouch = true;
		hud.PuaseButtonOnClick();
		Assert.NotNull(GameObject.Find("GamePause"));
		GameUIManager.Instance.HideModule(UISceneModuleType.GamePause);
		// Back behaves like the pause button and reopens the pause screen.
		hud.Back();
		Assert.NotNull(GameObject.Find("GamePause"));
		Assert.Equal(2, Count("Sound: ButtonClick"));
	}

	[Fact]
	public void GiftBagOffersTheLevelPackAndUnpaidTheGameGoesOn()
	{
		// Unpaid, the level gift pack is offered and closes without pausing or launching a bomb.
		hud.GiftBagBtOnClick();
		Assert.Equal(1, Count("Event Gift_Light"));
		Assert.Equal(1, Count("Store: InnerGameGift unpaid"));
		Assert.False(data.IsPause);
		Assert.Null(GameObject.Find("FlyBomb"));
	}

	[Fact]
	public void SwipeSteersBrieflyALongOneWithoutLiftingAndASmallOneNot()
	{
		// A 15-unit drag to the left, released, steers left briefly, and the steering clears
		// within 0.22 seconds.
		Input.mousePosition = Vector3.zero;
		hud.TouchDown();
		Input.mousePosition = new Vector3(-15f, 0f, 0f);
		hud.TouchUp();
		Assert.True(PlayerInputs.Instance.isLeftDown);
		Wait(0.22f);
		Assert.False(PlayerInputs.Instance.isLeftDown);
		// Holding and dragging 10 to the right steers on the next frame without lifting.
		hud.TouchDown();
		Input.mousePosition = new Vector3(10f, 0f, 0f);
		Wait(0.02f);
		Assert.True(PlayerInputs.Instance.isRightDown);
		Wait(0.22f);
		// The press starts where the last drag ended, at 10, so lifting at 15 is a 5-unit move and
		// steers neither way.
		hud.TouchDown();
		Input.mousePosition = new Vector3(15f, 0f, 0f);
		hud.TouchUp();
		Assert.False(PlayerInputs.Instance.isLeftDown || PlayerInputs.Instance.isRightDown);
	}

	[Fact]
	public void TouchesAreIgnoredWhenThePlayerCannotTouch()
	{
		// A 30-unit drag would steer right, but it is ignored while touch is off.
		PlayerController.Instance.IsCanTouch = false;
		Input.mousePosition = Vector3.zero;
		hud.TouchDown();
		Input.mousePosition = new Vector3(30f, 0f, 0f);
		Wait(0.02f);
		hud.TouchUp();
		Assert.False(PlayerInputs.Instance.isRightDown);
	}

	[Fact]
	public void SkillBoardSlidesOutAndBackButNotBackWhileShapeshifting()
	{
		hud.HideSomeBtn();
		Wait(0.6f);
		Assert.Equal(200f, hud.SkillBtnBoard.localPosition.x);
		PlayerController.Instance.IsSharpshifting = true;
		// While shapeshifting, ShowSomeBtn leaves the board slid out at 200. Once the shift ends,
		// it slides the board back to 0.
		hud.ShowSomeBtn();
		Wait(0.6f);
		Assert.Equal(200f, hud.SkillBtnBoard.localPosition.x);
		PlayerController.Instance.IsSharpshifting = false;
		hud.ShowSomeBtn();
		Wait(0.6f);
		Assert.Equal(0f, hud.SkillBtnBoard.localPosition.x);
	}

	[Fact]
	public void PowerParticleOnShowsAndPlaysOffStopsAndHides()
	{
		hud.PowerParticle = true;
		Assert.True(hud.powerParticle.isPlaying && hud.powerParticle.gameObject.activeSelf);
		hud.PowerParticle = false;
		Assert.False(hud.powerParticle.isPlaying || hud.powerParticle.gameObject.activeSelf);
	}

	[Fact]
	public void HideClosesTheHudAndItStopsListening()
	{
		// After Hide, a change to the coins no longer reaches the label, which stays at 0.
		hud.Hide();
		Assert.Null(GameObject.Find("GamePlayerUI"));
		data.curCoin = 5;
		Wait(1f);
		Assert.Equal("0", hud.textCoinCount.text);
	}
}
