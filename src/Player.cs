/*
 * Controls one player ship. It moves the ship, fires its n-way shot, slows it near certain
 * enemies, and handles collisions with enemy bullets, props and enemies. The Player1 ship reads
 * touch drags on mobile and axis keys elsewhere. Both input paths only set _targetPos, and Update
 * moves the ship toward it. Any other type follows PlayerManager.player while the ZhaoHuanDuiYou
 * prop is held. Start must run before SetShot or RefreshBulletColor can do anything.
 */
using System.Collections.Generic;
using LFramework;
using UnityEngine;

public class Player : UbhMonoBehaviour {
	/// <summary>
	/// Every Player assigns itself here in Start, the follower included, so this ends up as
	/// whichever Player ran Start last.
	/// </summary>
	public	static	Player			Instance;

	/// <summary>
	/// HitCheck matches collider names by substring. This text contains "Enemy", so an enemy-bullet
	/// hit also reaches the enemy check.
	/// </summary>
	public	const	string			NAME_ENEMY_BULLET = "EnemyBullet";
	private	const	string			AXIS_HORIZONTAL = "Horizontal";
	private	const	string			AXIS_VERTICAL = "Vertical";

	public	PlayerType				type;
	public	PlayerUIAnimation		uiAnimation;

	public	GameObject 				bulletType_normal;
	public	GameObject 				bulletType_qiangHua;
	public  GameObject 				bulletType_gold;
	public  GameObject 				bulletType_double;
	public	GameObject				sanJiao_death;
	public	GameObject				sanJiao_alive;
	public	GameObject				wuAnimation;
	public	GameObject				hpBody;

    /// <summary> ショットコントローラー </summary>
    UbhShotCtrl						_shotCtrl;

    /// <summary> n-wayショット </summary>
    UbhNwayShot 					_shot;

	int								_hp = 1;
	/// <summary>
	/// Update's MoveTowards uses this speed, and the speed-limit methods switch it between 40 and
	/// 5.
	/// </summary>
	float							_moveSpeed = 40;
	float							_moveSpeed_normal = 40;
	float							_moveSpeed_limit = 5;
	public	int	hp	{ get { return _hp; } }

	/// <summary>
	/// Enemies that currently slow the player; the speed stays limited while any remain.
	/// </summary>
	List<Enemy>						_limitEnemys = new List<Enemy>();
	public bool						firstTouch = true;

	/// <summary>
	/// The first enemy added drops the speed to the limit, and a duplicate add is ignored. Example:
	/// add two enemies and remove one, and the speed stays 5 until the second is removed.
	/// </summary>
	public	void AddSpeedLimit(Enemy p_enemy)
	{
		if(_limitEnemys.Count <= 0)
		{
			_moveSpeed = _moveSpeed_limit;
		}
		if(!_limitEnemys.Contains(p_enemy))
		{
			_limitEnemys.Add(p_enemy);
		}
	}
	public	void RemoveSpeedLimit(Enemy p_enemy)
	{
		if(_limitEnemys.Contains(p_enemy))
		{
			_limitEnemys.Remove(p_enemy);
		}
		if(_limitEnemys.Count <= 0)
		{
			_moveSpeed = _moveSpeed_normal;
		}
	}

	public	void Init()
	{
		RefreshBulletColor();
	}

	/// <summary>
	/// Does nothing until Start has found the shot controller. It resets the target to the current
	/// position so the ship doesn't glide to an old target, and it re-arms firstTouch.
	/// </summary>
	public void SetShot(bool p_active)
    {
        if(_shotCtrl == null)
        {
            return;
        }
		_targetPos = transform.position;
		// 玩家初始颜色
		RefreshBulletColor();

		firstTouch = true;
		if (p_active)
        {
            // ショットのリキャスト時間設定
            RefreshShotSpeed();
			_shotCtrl.StartShotRoutine();
        }
        else
        {
            _shotCtrl.StopShotRoutine();
        }
    }

	/// <summary>
	/// Both props give the double prefab, either prop alone gives its own prefab, and neither gives
	/// the normal one.
	/// </summary>
	public	void RefreshBulletColor()
	{
		if(_shot == null)
		{
			return;
		}
		//连发搭配电视晶体
		if(PropManager.Instance.ContainProp(PropType.HuoLi_QiangHua) && PropManager.Instance.ContainProp(PropType.DianShiChengJin))
		{
			_shot.m_bulletPrefab = bulletType_double;
		}//金色子弹
		else if(PropManager.Instance.ContainProp(PropType.HuoLi_QiangHua))
		{
			_shot.m_bulletPrefab = bulletType_qiangHua;
		}//紫色子弹
		else if(PropManager.Instance.ContainProp(PropType.DianShiChengJin))
		{
			_shot.m_bulletPrefab = bulletType_gold;
		}//普通子弹
		else
		{
			_shot.m_bulletPrefab = bulletType_normal;
		}

	}
	public  void RefreshShotSpeed()
	{
		// Bullet count comes from the config row for the saved shot-speed level. For example, a
		// count of 3 becomes 6 with ShotSpeed_FanBei, and that value sets both bullet and way
		// counts.
		PlayerConfig t_data = ConfigLoadManager.playerConfig.GetData(GameDataManager.Instance.gameData.PLAYER_SHOTSPEED_LV);
		int t_add = t_data.bulletCount;
		if(PropManager.Instance.ContainProp(PropType.ShotSpeed_FanBei))
		{
			t_add *= 2;
		}
		_shot.m_bulletNum = t_add;
		_shot.m_wayNum = t_add;

        // Only the first shot entry changes. A shotSpeed of 4 gives 0.25 seconds between volleys.
        _shotCtrl.m_shotList[0].m_afterDelay = 1f / t_data.shotSpeed;
	}

    private void Start()
    {
		Instance = this;

        // The n-way shot must be a child named 5WayShot.
        _shot = transform.Find("5WayShot").GetComponent<UbhNwayShot>();
        _shotCtrl = GetComponent<UbhShotCtrl>();

        SetHitAnimation(false);
    }

	/// <summary>
	/// Only Player1 toggles its triangles: false shows the alive one and true shows the death one.
	/// </summary>
	public	void SetHitAnimation(bool p_play)
	{
		if(type != PlayerType.Player1)
		{
			return;
		}
		if(!p_play)
		{
			sanJiao_alive.SetActive(true);
			sanJiao_death.SetActive(false);
		}
		else
		{
			sanJiao_alive.SetActive(false);
			sanJiao_death.SetActive(true);
		}
	}

	Vector2 m_tempVector2 = Vector2.zero;

	bool m_isTouch;

	float m_lastXpos;
	float m_lastYpos;
	Prop _tempProp;

	private void Update()
	{
		if(!LevelManager.Instance.leveling)
		{
			return;
		}
        // Player1 doesn't move at all while its shot routine is stopped.
        if(_shotCtrl != null && !_shotCtrl.shooting && type == PlayerType.Player1)
        {
            return;
        }
        if (type == PlayerType.Player1)
        {
			if (UbhUtil.IsMobilePlatform())
			{
				TouchMove();
			}
			else
			{
				KeyMove();
			}
			transform.position = Vector3.MoveTowards(transform.position, _targetPos, _moveSpeed * Time.deltaTime);
        }
		else
		{
			if(PropManager.Instance.ContainProp(PropType.ZhaoHuanDuiYou))
			{
				if(_shotCtrl != null && !_shotCtrl.shooting)
				{
					SetShot(true);
				}
				_targetPos = PlayerManager.Instance.player.transform.position;
				float t_distance = Vector3.Distance(transform.position, _targetPos);
				// Beyond 4 units the follower moves at full speed. Between 2 and 4 units its speed
				// is twice the distance, so 3 units away gives 6 units per second. Within 2 units
				// it stays put.
				if(t_distance > 4)
				{
					transform.position = Vector3.MoveTowards(transform.position, _targetPos, _moveSpeed * Time.deltaTime);
				}
				else
				if(t_distance > 2)
				{
					transform.position = Vector3.MoveTowards(transform.position, _targetPos, t_distance * 2 * Time.deltaTime);
				}
			}
		}
	}

	Vector3	_targetPos = Vector3.zero;
	Vector3	_recordPlanePos = Vector3.zero;
	void TouchMove()
	{
		float t_x = 0, t_y = 0;
		if (Input.GetMouseButtonDown(0))
		{
			if(UIMananger.Instance.view_gameBlack.activeSelf)
			{
				UIMananger.Instance.view_gameBlack.SetActive(false);
			}
			m_isTouch = true;
			Vector3 t_mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			// Keeps the offset between finger and ship, so a drag moves the ship relative to where
			// it was instead of snapping it under the finger.
			_recordPlanePos = t_mousePos - transform.position;
			t_x = t_mousePos.x;
			t_y = t_mousePos.y;
        }
		else if (Input.GetMouseButton(0))
		{
			Vector3 t_mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			t_x = t_mousePos.x;
			t_y = t_mousePos.y;
			if (m_isTouch)
			{
				m_tempVector2.x = (t_x - m_lastXpos) * 10;
				m_tempVector2.y = (t_y - m_lastYpos) * 10;
				_targetPos = t_mousePos - _recordPlanePos;
				// Clamps the target to the world bounds held by God.
				_targetPos.x = Mathf.Clamp (_targetPos.x, God.Instance.MIN_WORLD.x, God.Instance.MAX_WORLD.x);
				_targetPos.y = Mathf.Clamp (_targetPos.y, God.Instance.MIN_WORLD.y, God.Instance.MAX_WORLD.y);
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			// Releasing shows the game-black view, except on the first release after SetShot or
			// while time is paused.
			if(LevelManager.Instance.leveling)
			{
				if(!firstTouch)
				{
					if(Time.timeScale != 0)
					{
						UIMananger.Instance.view_gameBlack.SetActive(true);
					}
				}
			}
			firstTouch = false;
			m_isTouch = false;
		}
		m_lastXpos = t_x;
		m_lastYpos = t_y;
	}
	void KeyMove()
	{
		m_tempVector2.x = Input.GetAxisRaw(AXIS_HORIZONTAL);
		m_tempVector2.y = Input.GetAxisRaw(AXIS_VERTICAL);

		Move(m_tempVector2.normalized);
	}

	/// <summary>
	/// Moves the ship directly at 8 units per second. The normalized input keeps diagonal moves
	/// from being faster.
	/// </summary>
	void Move(Vector2 direction)
    {
		float t_speed = 8;
		Vector2 p = transform.position;
		p += direction * t_speed * Time.deltaTime;

		// Set Mix Pless
		p.x = Mathf.Clamp(p.x, God.Instance.MIN_WORLD.x, God.Instance.MAX_WORLD.x);
		p.y = Mathf.Clamp(p.y, God.Instance.MIN_WORLD.y, God.Instance.MAX_WORLD.y);

		transform.position = p;
		// Update's MoveTowards then stays on the keyed position.
		_targetPos = p;
    }

	void OnTriggerEnter2D(Collider2D c)
	{
		HitCheck(c.transform);
	}

	void OnTriggerEnter(Collider c)
	{
		HitCheck(c.transform);
	}

	void HitCheck(Transform colTrans)
	{
		string t_name = colTrans.name;

		// Outside a level, only props are handled.
		if(!LevelManager.Instance.leveling && !t_name.Contains("Prop"))
		{
			return;
		}

		if (t_name.Contains(NAME_ENEMY_BULLET))
		{
			//Hit bullet
			UbhBullet bullet = colTrans.parent.GetComponent<UbhBullet>();
			UbhObjectPool.instance.ReleaseBullet(bullet);
		}//得道道具
		else if(t_name.Contains("Prop"))
		{
			AudioManager.Instance.Play("Prop");
			EffectManager.Instance.Play("MagicNovaBlue", transform.position);
			_tempProp = colTrans.GetComponent<Prop>();
            _tempProp.Recycle();
			// A box counts only while the level's box count is below 1. Other props take effect
			// only while a level is running.
			if(_tempProp.type == PropType.Box)
			{
                if(LevelManager.Instance.get_box_count < 1)
                {
				    LevelManager.Instance.AddBox();
                }
			}
			else if(LevelManager.Instance.leveling)
			{
				PropManager.Instance.GetProp(_tempProp.type);
			}
			_tempProp = null;
		}
		// This is not an else branch, so both enemy bodies and enemy bullets call HitPlayer unless
		// the revive object is active.
		if(t_name.Contains("Enemy"))
		{
			if(!wuAnimation.activeSelf)
			{
				LevelManager.Instance.HitPlayer();
			}
		}

	}

	/// <summary>
	/// The revive object stays active for 5 seconds and blocks HitPlayer meanwhile. EndReviveEffect
	/// then hides it and resets its sprite to opaque white.
	/// </summary>
	public void Revive()
	{
		wuAnimation.SetActive(true);
		Invoke("EndReviveEffect", 5f);
    }

	public void EndReviveEffect()
	{
		wuAnimation.SetActive(false);
		wuAnimation.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
	}
}
