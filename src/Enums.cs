/// <summary>
/// The ship kinds: the player's own ship and the escort that ZhaoHuanDuiYou calls in.
/// </summary>
public enum PlayerType
{
	Player1,
	Player2,
}

public enum PropType
{
	Box,
	DianShiChengJin,
	HuoLi_QiangHua,
	ShotSpeed_FanBei,
	ZhaoHuanDuiYou,
}

/// <summary>
/// Support weapons. The value is the index of the weapon's entry in the limit config.
/// </summary>
public enum WuQiType
{
	WuQI01,
	WuQI02,
	WuQI03,
	WuQI04,
	WuQI05,
	WuQI06,
	WuQI07,
	WuQI08,
	WuQI09,
	WuQI10,
}

public enum PlayerUIAnimationType
{
	normal,
	ui01,
	ui02,
	ui03,
	ui04,
	end,
	init,
}

/// <summary>
/// How the level ended. None while it runs and once it is cleared.
/// </summary>
public enum SettleType
{
	None,
	Win,
	Fail,
}

public enum ADScene
{
	banner_mainView,
	banner_overView,
	rewardVideo_mainView,
	rewardVideo_overView,
	rewardVideo_box,
	rewardVideo_reviveView,
	rewardVideo_lottery,
	table_overView,
}

public enum BannerType
{
	TGBannerMediumRectangle,
}
