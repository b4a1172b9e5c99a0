using System;
using System.Collections.Generic;
using System.Numerics;

/// <summary>
/// The saved game. A new game has the first level unlocked and owns one support weapon.
/// </summary>
[Serializable]
public class GameData
{
	public	int						UNLOCK_LEVEL_COUNT = 1;
	public	int						PLAYER_SHOTSPEED_LV = 1;
	public	List<FuWuQiProperty>	FUWUQI_POOL = new List<FuWuQiProperty>() { new FuWuQiProperty() };
	public	int						FUWUQI_ID = 0;
	public	List<int>				FUWUQI_NEW_POOL = new List<int>();
	public	int						REMOVE_ADS = 0;
	public	int						SWITCH_SHOT_SHAKE = 0;
	// One entry per tutorial page, 0 until the page has been shown.
	public	int[]					teach = new int[3];
	public	BigInteger				GOLD_COUNT = 0;
}

/// <summary>
/// An owned support weapon: its WuQiType, its upgrade level and one entry per star.
/// </summary>
[Serializable]
public class FuWuQiProperty
{
	public	int		PROPERTY_TYPE = 0;
	public	int		PROPERTY_STRENGTH_LV = 0;
	public	int[]	hasProperty = new int[1];
}
