using LFramework;
using UnityEngine;

/// <summary>
/// World bounds, the names of the border objects, number formatting and the string table.
/// </summary>
public class God : MonoBehaviour
{
	public	static	God		Instance;

	public	Vector2			MIN_WORLD;
	public	Vector2			MAX_WORLD;

	public	readonly	string	BORDER_UP = "Border_up";
	public	readonly	string	BORDER_DOWN = "Border_down";
	public	readonly	string	BORDER_LEFT = "Border_left";
	public	readonly	string	BORDER_RIGHT = "Border_right";

	static	readonly	string[]	_units = { "K", "M", "B", "T" };

	void Awake()
	{
		Instance = this;
		// The bounds are the corners of the main camera's view.
		MIN_WORLD = Camera.main.ScreenToWorldPoint(Vector3.zero);
		MAX_WORLD = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
	}

	/// <summary>
	/// Plain below 1000, then K, M, B or T with up to two decimals, cut and not rounded: 1234 gives
	/// "1.23K", 1500 gives "1.5K". T is the largest unit.
	/// </summary>
	public	string BigIntToString(System.Numerics.BigInteger p_value)
	{
		if(p_value < 1000)
		{
			return p_value.ToString();
		}
		int t_unit = -1;
		System.Numerics.BigInteger t_divisor = 1;
		while(t_unit < _units.Length - 1 && p_value >= t_divisor * 1000)
		{
			t_divisor *= 1000;
			t_unit++;
		}
		System.Numerics.BigInteger t_hundredths = p_value * 100 / t_divisor;
		string t_text = (t_hundredths / 100).ToString();
		int t_decimals = (int)(t_hundredths % 100);
		if(t_decimals != 0)
		{
			t_text += "." + t_decimals.ToString("00").TrimEnd('0');
		}
		return t_text + _units[t_unit];
	}

	public	string GetString(int p_id)
	{
		return ConfigLoadManager.stringConfig.GetData(p_id);
	}
}
