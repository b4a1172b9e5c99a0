/*
 * Every time the object is enabled, it snaps to a small scale and then grows back to full size
 * over a short eased tween.
 */
using UnityEngine;

public class UIScaleAnimation : MonoBehaviour
{
	
	public iTween.EaseType easyType = iTween.EaseType.easeOutBounce;
	public float time = 0.2f;
	public Vector3 size = new Vector3(0.1f, 0.1f, 0.1f);
	
	private void OnEnable()
	{
	    SetScale();
	}
	
	public void SetScale()
	{
		transform.localScale = size;
		// The tween runs from the size just set up to Vector3.one, so re-enabling the object
		// always replays the whole pop-in from the small scale.
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", time, "easeType", easyType, "onComplete", "DisplayFinish"));
	}
	
	private void DisplayFinish()
	{
		
	}
}
