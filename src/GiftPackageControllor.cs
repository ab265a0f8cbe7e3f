using System;

public enum PayType { JewelGift, CoinGift, InnerGameGift }

public class GiftPackageControllor : MonoSingletonBase<GiftPackageControllor>
{
	public int packJewels = 60;

	// Paid, the pack's jewels are added and onBought runs; unpaid, the pack closes and the game resumes.
	public void Show(PayType payType, Action onBought)
	{
		if (Store.Buy(payType.ToString()))
		{
			SingletonBase<PlayerData>.Instance.SetItemNum(PlayerData.ItemType.Jewel, SingletonBase<PlayerData>.Instance.GetItemNum(PlayerData.ItemType.Jewel) + packJewels);
			onBought();
		}
		else
		{
			GameController.Instance.ResumeGame();
		}
	}
}
