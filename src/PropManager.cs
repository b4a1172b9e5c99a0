using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The props held in this level, and the props on screen with their pool.
/// </summary>
public class PropManager : MonoBehaviour
{
	public	static	PropManager	Instance;

	string							_propPath = "Prop/";
	List<PropType>					_props = new List<PropType>();
	List<Prop>						_propsOnScreen = new List<Prop>();
	Dictionary<PropType, List<Prop>>	_propPool = new Dictionary<PropType, List<Prop>>();

	void Awake()
	{
		Instance = this;
	}

	public	bool ContainProp(PropType p_type)
	{
		return _props.Contains(p_type);
	}

	/// <summary>
	/// A held prop takes effect at once: bullet colour, shot speed, and the escort ship for ZhaoHuanDuiYou.
	/// </summary>
	public	void GetProp(PropType p_type)
	{
		if(_props.Contains(p_type))
		{
			return;
		}
		_props.Add(p_type);
		PlayerManager.Instance.player.RefreshBulletColor();
		PlayerManager.Instance.player.RefreshShotSpeed();
		if(p_type == PropType.ZhaoHuanDuiYou)
		{
			// The escort flies in from below the screen.
			PlayerManager.Instance.Create(PlayerType.Player2, PlayerUIAnimation.POSITION_PLAYER_INIT);
		}
	}

	public	void ClearPlayer2()
	{
		_props.Remove(PropType.ZhaoHuanDuiYou);
		if(PlayerManager.Instance.player_2 != null)
		{
			PlayerManager.Instance.player_2.SetShot(false);
			PlayerManager.Instance.Recycle(PlayerManager.Instance.player_2);
			PlayerManager.Instance.player_2 = null;
		}
	}

	/// <summary>
	/// A prop of the type drops at the position, from the pool if one is there.
	/// </summary>
	public	void CreateProp(PropType p_type, Vector3 p_pos)
	{
		Prop t_prop;
		if(_propPool.ContainsKey(p_type) && _propPool[p_type].Count > 0)
		{
			t_prop = _propPool[p_type][0];
			_propPool[p_type].RemoveAt(0);
		}
		else
		{
			t_prop = (Instantiate(Resources.Load(_propPath + p_type)) as GameObject).GetComponent<Prop>();
		}
		t_prop.transform.position = p_pos;
		t_prop.gameObject.SetActive(true);
		_propsOnScreen.Add(t_prop);
		t_prop.Play();
	}

	public	void Recycle(Prop p_prop)
	{
		p_prop.gameObject.SetActive(false);
		_propsOnScreen.Remove(p_prop);
		if(!_propPool.ContainsKey(p_prop.type))
		{
			_propPool.Add(p_prop.type, new List<Prop>());
		}
		if(!_propPool[p_prop.type].Contains(p_prop))
		{
			_propPool[p_prop.type].Add(p_prop);
		}
	}

	/// <summary>
	/// The props on screen go back to the pool, and the held props and the escort are dropped.
	/// </summary>
	public	void ClearProps()
	{
		for(int i = _propsOnScreen.Count - 1; i >= 0; i--)
		{
			_propsOnScreen[i].Recycle();
		}
		ClearPlayer2();
		_props.Clear();
	}
}
