using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Raises onPointerClick when its object is clicked. Get adds it to an object once.
/// </summary>
public class UGUIEventListener : MonoBehaviour, IPointerClickHandler
{
	public	delegate	void	VoidDelegate(PointerEventData p_eventData);

	public	VoidDelegate	onPointerClick;

	public	static	UGUIEventListener Get(GameObject p_go)
	{
		UGUIEventListener t_listener = p_go.GetComponent<UGUIEventListener>();
		if(t_listener == null)
		{
			t_listener = p_go.AddComponent<UGUIEventListener>();
		}
		return t_listener;
	}

	public	void OnPointerClick(PointerEventData p_eventData)
	{
		if(onPointerClick != null)
		{
			onPointerClick(p_eventData);
		}
	}
}
