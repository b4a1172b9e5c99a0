using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace LFramework
{
	/// <summary>
	/// The config tables, read once from the JSON files under Resources/Config. Each file maps a row id to
	/// its row.
	/// </summary>
	public static class ConfigLoadManager
	{
		public	static	ConfigTable<PlayerConfig>	playerConfig = Load<PlayerConfig>("player");
		public	static	ConfigTable<limitConfig>	limitConfigM = Load<limitConfig>("limit");
		public	static	ConfigTable<armsConfig>		armsConfigM = Load<armsConfig>("arms");
		public	static	ConfigTable<LevelConfig>	levelConfig = Load<LevelConfig>("level");
		public	static	ConfigTable<string>			stringConfig = Load<string>("string");

		static	ConfigTable<T> Load<T>(string p_name) where T : class
		{
			TextAsset t_text = Resources.Load("Config/" + p_name, typeof(TextAsset)) as TextAsset;
			return new ConfigTable<T>(JsonConvert.DeserializeObject<Dictionary<int, T>>(t_text.text));
		}
	}

	public class ConfigTable<T> where T : class
	{
		public	Dictionary<int, T>	dict;

		public ConfigTable(Dictionary<int, T> p_dict)
		{
			dict = p_dict;
		}

		/// <summary>
		/// A missing id gives null.
		/// </summary>
		public	T GetData(int p_id)
		{
			T t_row;
			dict.TryGetValue(p_id, out t_row);
			return t_row;
		}
	}

	/// <summary>
	/// Keyed by PLAYER_SHOTSPEED_LV. shotSpeed is shots per second.
	/// </summary>
	public class PlayerConfig
	{
		public	int	bulletCount;
		public	int	shotSpeed;
	}

	/// <summary>
	/// Keyed 0 to 9, one row per WuQiType.
	/// </summary>
	public class limitConfig
	{
		public	int	drop_probability;
	}

	/// <summary>
	/// Keyed by upgrade level. Column n belongs to weapon n+1; weapon 8 has no firepower columns.
	/// </summary>
	public class armsConfig
	{
		public	string	strength0, strength1, strength2, strength3, strength4, strength5, strength6, strength7, strength8, strength9;
		public	string	firepower0, firepower1, firepower2, firepower3, firepower4, firepower5, firepower6, firepower8, firepower9;
		public	string	strength_expend0, strength_expend1, strength_expend2, strength_expend3, strength_expend4, strength_expend5, strength_expend6, strength_expend7, strength_expend8, strength_expend9;
		public	string	firepower_expend0, firepower_expend1, firepower_expend2, firepower_expend3, firepower_expend4, firepower_expend5, firepower_expend6, firepower_expend8, firepower_expend9;
	}

	/// <summary>
	/// Keyed by level number. bossid 0 means the level has no boss.
	/// </summary>
	public class LevelConfig
	{
		public	int	bossid;
	}
}
