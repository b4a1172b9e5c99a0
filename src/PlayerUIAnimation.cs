/*
 * Moves the player with iTween to fixed screen positions for each UI state. Weapon shooting turns
 * on only for the ui02 to ui04 states. The end and init moves keep the current x and z and change
 * only y.
 */
using UnityEngine;

public class PlayerUIAnimation : MonoBehaviour {
	public static Vector3 POSITION_PLAYER_INIT = new Vector3(0f, -13.0f, 0);
	public static Vector3 POSITION_PLAYER_Normal = new Vector3(0f, -3.0f, 0);

	public static Vector3 POSITION_PLAYER_UI01 = new Vector3(0f, -1.4f, 0);
	public static Vector3 POSITION_PLAYER_UI02 = new Vector3(0f, 2f, 0);
	public static Vector3 POSITION_PLAYER_UI03 = new Vector3(0f, 2f, 0);
	public static Vector3 POSITION_PLAYER_UI04 = new Vector3(0f, 2f, 0);
	public static Vector3 POSITION_PLAYER_END = new Vector3(0f, 13.0f, 0);

	/// <summary>
	/// Requires PlayerManager to already hold a weapon.
	/// </summary>
	public	void SetInitPosition()
	{
		transform.position = POSITION_PLAYER_INIT;
		// 跟随武器
		PlayerManager.Instance.wuQi.transform.position = transform.position;
	}
	public	void SetAnimation(PlayerUIAnimationType p_type)
	{
		Vector3 t_taget = Vector3.zero;
		float t_time = 1;
		bool t_newShot = false;
		switch(p_type)
		{
			case PlayerUIAnimationType.normal:
				t_taget = POSITION_PLAYER_Normal;
				break;
			case PlayerUIAnimationType.ui01:
				t_taget = POSITION_PLAYER_UI01;
				break;
			case PlayerUIAnimationType.ui02:
				t_newShot = true;
				t_taget = POSITION_PLAYER_UI02;
				break;
			case PlayerUIAnimationType.ui03:
				t_newShot = true;
				t_taget = POSITION_PLAYER_UI03;
				break;
			case PlayerUIAnimationType.ui04:
				t_newShot = true;
				t_taget = POSITION_PLAYER_UI04;
				break;
			// Clears the second player as the end move starts. This move lasts 5 seconds, against
			// the default of 1.
			case PlayerUIAnimationType.end:
                PropManager.Instance.ClearPlayer2();
				t_time = 5;
				t_taget = new Vector3(transform.position.x, POSITION_PLAYER_END.y, transform.position.z);
				break;
			case PlayerUIAnimationType.init:
				t_time = 3;
				t_taget = new Vector3(transform.position.x, POSITION_PLAYER_INIT.y, transform.position.z);
				break;
		}
		// Weapon shooting is on only for ui02 to ui04; every other state turns it off.
		PlayerManager.Instance.SetShot_wuQi(t_newShot);
		// Stopping running tweens first keeps an earlier move from fighting the new one.
		iTween.Stop(gameObject);
        iTween.MoveTo(gameObject, t_taget, t_time);
	}
}
