/*
 * Shows a level gift by passing payType and onBought to GiftPackageControllor.Show.
 */
using System;

public class LevelGiftControllor : MonoSingletonBase<LevelGiftControllor>
{
	public void Show(PayType payType, Action onBought, bool isAutoShow)
	{
		GiftPackageControllor.Instance.Show(payType, onBought);
	}
}
