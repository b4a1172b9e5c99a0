/*
 * Base class for weapons. Subclasses start or stop firing through WuQiActive, and Update eases the
 * weapon toward followtarget each frame.
 */
using UnityEngine;

public abstract class WuQi : MonoBehaviour
{
    public abstract void WuQiActive(bool p_active);

    protected bool activeState;
	public Transform followtarget;
	
	private float _speed = 20f;
	protected float _fireCD = 1.0f;

    // Update is called once per frame
    protected void Update()
	{
		if(followtarget != null)
		{
		    // The lerp fraction is 20*deltaTime. At 60 fps that is about 0.33, so the weapon
		    // covers about a third of the remaining gap each frame.
		    transform.position = Vector3.Lerp(transform.position, followtarget.position, _speed*Time.deltaTime);
		}
	}
}
