/*
 * Creates, pools and tracks the two player ships and the companion weapon that follows Player1.
 * Players are pooled by prefab name, and weapons are destroyed and reloaded from Resources. A
 * weighted random draw over config drop probabilities picks a weapon type. The manager also turns
 * one armsConfig row into a weapon's stats and prices. Awake must set the singleton before other
 * scripts call Instance.
 */
using System.Collections.Generic;
using LFramework;
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
	public	static	PlayerManager	_instance;
	public	static	PlayerManager	Instance	{	get{ return _instance; }	}
	
	public	Player					player;
	public	Player					player_2;
	public	WuQi					wuQi;

	GameObject						_tempPlayerObject;
	Player							_tempPlayer;

	GameObject						_tempWuQiObject;
	WuQi							_tempWuQi;

	int								_orderInLayer = 1000;
	string				 		 	_playerPath = "Player/";
	/// <summary>
	/// Holds inactive players keyed by GameObject name. Create sets that name to the prefab name,
	/// so Recycle files each player under the key Create looks up.
	/// </summary>
	Dictionary<string, List<Player>> _playerPool = new Dictionary<string, List<Player>>();

	string				 		 	_wuQiPath = "WuQi/";

	void Awake()
    {
		_instance = this;
    }

	public	void SetShot(bool p_active)
	{
		if(player != null)
		{
			player.SetShot(p_active);
		}   
		if(wuQi != null)
		{
			wuQi.WuQiActive(p_active);
		}   
	}

	public	void SetShot_wuQi(bool p_active)
	{
		if(wuQi != null)
		{
			wuQi.WuQiActive(p_active);
		}
	}

	public	void Create(PlayerType p_type, Vector3 p_pos)
	{
		string t_name = string.Empty;
		switch(p_type)
		{
			case PlayerType.Player1:
				t_name = "PlayerWithShot";
				break;

			case PlayerType.Player2:
				t_name = "PlayerWithShot_player2";
				break;
		}

		// Reuses the first pooled player of that prefab if one exists; otherwise it instantiates a
		// new one from Resources/Player/.
		if(!_playerPool.ContainsKey(t_name) || _playerPool[t_name].Count <= 0)
		{
			_tempPlayerObject = Instantiate(Resources.Load(_playerPath + t_name)) as GameObject;
			// Renaming drops Unity's "(Clone)" suffix, so the pool key matches on recycle.
			_tempPlayerObject.name = t_name;
			_tempPlayerObject.transform.position = p_pos;

			_tempPlayer = _tempPlayerObject.GetComponent<Player>();
			
			_tempPlayerObject = null;
		}
		else
		{
			_tempPlayer = _playerPool[t_name][0];
			_playerPool[t_name].RemoveAt(0);
			_tempPlayer.transform.position = p_pos;
			_tempPlayer.gameObject.SetActive(true);
		}

		// The new or reused instance becomes player or player_2, depending on type.
		if(p_type == PlayerType.Player1)
		{
			player = _tempPlayer;
			_tempPlayer = null;
		}
		if(p_type == PlayerType.Player2)
		{
			player_2 = _tempPlayer;
			_tempPlayer = null;
		}
	}

	/// <summary>
	/// Deactivates the player and files it under its name until Create hands it out again.
	/// </summary>
	public	void Recycle(Player p_player)
	{
		p_player.gameObject.SetActive(false);
		if(!_playerPool.ContainsKey(p_player.name))
		{
			_playerPool.Add(p_player.name, new List<Player>());
		}
		_playerPool[p_player.name].Add(p_player);
	}

	/// <summary>
	/// Rebuilds the weapon from the saved FUWUQI_ID entry of FUWUQI_POOL and casts its
	/// PROPERTY_TYPE to WuQiType.
	/// </summary>
	public	void RefreshWuQi()
	{
        if(wuQi != null)
        {
            Destroy(wuQi.gameObject);
        }
		PlayerManager.Instance.CreateWuQi((WuQiType)GameDataManager.Instance.gameData.FUWUQI_POOL[GameDataManager.Instance.gameData.FUWUQI_ID].PROPERTY_TYPE);
	}
	/// <summary>
	/// Needs Player1 to exist. The old weapon is destroyed, and the new one loads from
	/// Resources/WuQi/, starts 0.5 units below the player and follows it.
	/// </summary>
	public	void CreateWuQi(WuQiType p_type)
	{
        if(player == null)
        {
            Debug.LogError("没有飞机");
            return;
        }

        if(wuQi != null)
        {
            Destroy(wuQi.gameObject);
        }
		string t_name = string.Empty;

		switch(p_type)
		{
			case WuQiType.WuQI01:
				t_name = "WuQi001";
				break;
			case WuQiType.WuQI02:
				t_name = "WuQi002";
				break;
			case WuQiType.WuQI03:
				t_name = "WuQi003";
				break;
			case WuQiType.WuQI04:
				t_name = "WuQi004";
				break;
			case WuQiType.WuQI05:
				t_name = "WuQi005";
				break;
			case WuQiType.WuQI06:
				t_name = "WuQi006";
				break;
			case WuQiType.WuQI07:
				t_name = "WuQi007";
				break;
			case WuQiType.WuQI08:
				t_name = "WuQi008";
				break;
			case WuQiType.WuQI09:
				t_name = "WuQi009";
				break;
			case WuQiType.WuQI10:
				t_name = "WuQi010";
				break;
		}
		_tempWuQiObject = Instantiate(Resources.Load(_wuQiPath + t_name)) as GameObject;

		_tempWuQi = _tempWuQiObject.GetComponent<WuQi>();
		_tempWuQi.transform.position = player.transform.position - new Vector3(0,0.5f, 0);
		_tempWuQi.followtarget = player.transform;
		wuQi = _tempWuQi;

		_tempWuQiObject = null;
	}
	/// <summary>
	/// Draws from config entries 0 to 9 by their drop weights. Example: weights 10, 0, 30 with the
	/// rest 0 give a total of 40. A draw from 0 to 9 picks WuQI01, and a draw from 10 to 39 picks
	/// WuQI03.
	/// </summary>
	public	WuQiType	RandomGetWuQi()
	{
		WuQiType t_type = WuQiType.WuQI01;
		int t_maxGaiLv = 0;
		for(int i = 0; i < 10; i++)
		{
			t_maxGaiLv += ConfigLoadManager.limitConfigM.dict[i].drop_probability;
		}

		int t_randomValue = UnityEngine.Random.Range(0, t_maxGaiLv);
		int t_forecastPos = 0;
		for(int i = 0; i < 10; i++)
		{
			// Zero-weight entries are skipped, so they are never picked. If every weight is zero,
			// the result stays WuQI01.
			if(ConfigLoadManager.limitConfigM.dict[i].drop_probability != 0)
			{
				t_forecastPos += ConfigLoadManager.limitConfigM.dict[i].drop_probability;
				if(t_randomValue < t_forecastPos)
				{
					t_type = (WuQiType)i;
					break;
				}
			}
		}
		
		return t_type;
	}

	public	ConfigFuWuQi	GetConfigWuQi(int p_type, int p_lv)
	{
		return GetConfigWuQi((WuQiType)p_type, p_lv);
	}
	/// <summary>
	/// Reads the arms row for the level and takes the columns numbered by the weapon's index, from
	/// 0 for WuQI01 to 9 for WuQI10. Strength feeds shotSpeed, firepower feeds atk, and each expend
	/// column is the matching price. WuQI08 gets "0" for attack and its price.
	/// </summary>
	public	ConfigFuWuQi	GetConfigWuQi(WuQiType p_type, int p_lv)
	{
		ConfigFuWuQi t_config = null;
		armsConfig t_armsConfig = ConfigLoadManager.armsConfigM.GetData(p_lv);
		switch(p_type)
		{
			case WuQiType.WuQI01:
				t_config = new ConfigFuWuQi(t_armsConfig.strength0, t_armsConfig.firepower0, t_armsConfig.strength_expend0, t_armsConfig.firepower_expend0);
				break;
			case WuQiType.WuQI02:
				t_config = new ConfigFuWuQi(t_armsConfig.strength1, t_armsConfig.firepower1, t_armsConfig.strength_expend1, t_armsConfig.firepower_expend1);
				break;
			case WuQiType.WuQI03:
				t_config = new ConfigFuWuQi(t_armsConfig.strength2, t_armsConfig.firepower2, t_armsConfig.strength_expend2, t_armsConfig.firepower_expend2);
				break;
			case WuQiType.WuQI04:
				t_config = new ConfigFuWuQi(t_armsConfig.strength3, t_armsConfig.firepower3, t_armsConfig.strength_expend3, t_armsConfig.firepower_expend3);
				break;
			case WuQiType.WuQI05:
				t_config = new ConfigFuWuQi(t_armsConfig.strength4, t_armsConfig.firepower4, t_armsConfig.strength_expend4, t_armsConfig.firepower_expend4);
				break;
			case WuQiType.WuQI06:
				t_config = new ConfigFuWuQi(t_armsConfig.strength5, t_armsConfig.firepower5, t_armsConfig.strength_expend5, t_armsConfig.firepower_expend5);
				break;
			case WuQiType.WuQI07:
				t_config = new ConfigFuWuQi(t_armsConfig.strength6, t_armsConfig.firepower6, t_armsConfig.strength_expend6, t_armsConfig.firepower_expend6);
				break;
			case WuQiType.WuQI08:
				t_config = new ConfigFuWuQi(t_armsConfig.strength7, "0", t_armsConfig.strength_expend7, "0");
				break;
			case WuQiType.WuQI09:
				t_config = new ConfigFuWuQi(t_armsConfig.strength8, t_armsConfig.firepower8, t_armsConfig.strength_expend8, t_armsConfig.firepower_expend8);
				break;
			case WuQiType.WuQI10:
				t_config = new ConfigFuWuQi(t_armsConfig.strength9, t_armsConfig.firepower9, t_armsConfig.strength_expend9, t_armsConfig.firepower_expend9);
				break;
		}
		return t_config;
	}
}

/// <summary>
/// One weapon level's stats and upgrade prices, kept as the strings read from config.
/// </summary>
public class ConfigFuWuQi
{
	public string price_shotSpeed;
	public string price_atk;

	public string shotSpeed;
	public string atk;
	public ConfigFuWuQi(string p_shotSpeed, string p_atk, string p_price_shotSpeed, string p_price_atk)
	{
		shotSpeed = p_shotSpeed;
		atk = p_atk;

		price_shotSpeed = p_price_shotSpeed;
		price_atk = p_price_atk;
	}
}
