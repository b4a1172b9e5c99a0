using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The views that the level opens and closes, and the main view's start button.
/// </summary>
public class UIMananger : MonoBehaviour
{
	public	static	UIMananger	Instance;

	public	GameObject			view_main;
	public	GameObject			view_gameBlack;
	public	View_over			view_over;
	public	View_revive			view_revive;
	public	GameObject			bt_start;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		UGUIEventListener.Get(bt_start).onPointerClick += ClickStartCallback;
	}

	void ClickStartCallback(PointerEventData p_eventData)
	{
		LevelManager.Instance.StartLevel();
	}
}
