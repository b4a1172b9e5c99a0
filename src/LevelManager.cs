using UnityEngine;

/// <summary>
/// Runs a level: its start, the hits, the revive, and its end, which leads to the results view or home.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public	static	LevelManager	Instance;

	public	bool						leveling;
	public	SettleType					levelSettle = SettleType.None;
	public	int							get_box_count;
	public	System.Numerics.BigInteger	get_gold_count;
	// 0 to 100: how much of the level's boss has been beaten.
	public	int							levelProgress;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The ship and its support weapon are made once, at the play position.
	/// </summary>
	void Start()
	{
		PlayerManager.Instance.Create(PlayerType.Player1, PlayerUIAnimation.POSITION_PLAYER_Normal);
		PlayerManager.Instance.RefreshWuQi();
		PlayerManager.Instance.player.Init();
	}

	public	void StartLevel()
	{
		UIMananger.Instance.view_main.SetActive(false);
		get_gold_count = 0;
		get_box_count = 0;
		levelProgress = 0;
		levelSettle = SettleType.None;
		leveling = true;
		// The animation turns the weapon off, so fire is started after it.
		PlayerManager.Instance.player.uiAnimation.SetAnimation(PlayerUIAnimationType.normal);
		PlayerManager.Instance.SetShot(true);
		UmengManager.Instance.StartLevel(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT);
	}

	public	void HitPlayer()
	{
		PlayerManager.Instance.SetShot(false);
		PlayerManager.Instance.player.SetHitAnimation(true);
		UIMananger.Instance.view_revive.gameObject.SetActive(true);
	}

	public	void Revive()
	{
		PlayerManager.Instance.player.SetHitAnimation(false);
		PlayerManager.Instance.player.Revive();
		PlayerManager.Instance.SetShot(true);
	}

	public	void Death()
	{
		ExitLevel(false, false);
	}

	/// <summary>
	/// A win unlocks the next level and flies the ship out. Home clears the level at once; otherwise the
	/// results view opens and clears it when it closes.
	/// </summary>
	public	void ExitLevel(bool p_win, bool p_home)
	{
		leveling = false;
		PlayerManager.Instance.SetShot(false);
		levelSettle = p_win ? SettleType.Win : SettleType.Fail;
		if(p_win)
		{
			UmengManager.Instance.FinishLevel(GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT);
			GameDataManager.Instance.gameData.UNLOCK_LEVEL_COUNT++;
			PlayerManager.Instance.player.uiAnimation.SetAnimation(PlayerUIAnimationType.end);
		}
		GameDataManager.Instance.Save();
		if(p_home)
		{
			ClearLevel();
			UIMananger.Instance.view_main.SetActive(true);
		}
		else
		{
			UIMananger.Instance.view_over.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Keeps get_gold_count: the results view banks it after this.
	/// </summary>
	public	void ClearLevel()
	{
		PropManager.Instance.ClearProps();
		levelSettle = SettleType.None;
		PlayerManager.Instance.player.SetHitAnimation(false);
		PlayerManager.Instance.player.uiAnimation.SetInitPosition();
		PlayerManager.Instance.player.uiAnimation.SetAnimation(PlayerUIAnimationType.normal);
	}

	public	void AddBox()
	{
		get_box_count++;
	}
}
