/*
 * A dropped prop drifts in a random direction and bounces off the screen borders. After 10 seconds
 * it blinks, then returns to the PropManager pool. Collecting it calls Recycle, which cancels the
 * timed recycle. On a level win, every prop flies toward Player1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Prop : MonoBehaviour {
    public	PropType type;
	Transform	animationP;
	float _timeOfDuration = 10f;
    float _speed = 3f;
	float		_directionX;
	float		_directionY;
    Vector3 _direction = Vector3.down;
	/// <summary>
	/// Moves all existing children under a new aniP child, so the blink can scale the visuals
	/// without scaling the root.
	/// </summary>
	void Awake()
	{
		animationP = new GameObject("aniP").transform;
		animationP.transform.parent = transform;
		animationP.transform.localPosition = Vector3.zero;
		// The loop runs backward because reparenting removes children and shifts the indices.
		for(int i = transform.childCount -1 ; i >= 0 ; i--)
		{
			if(transform.GetChild(i) != animationP)
			{
				transform.GetChild(i).parent = animationP.transform;
			}
		}
	}

	/// <summary>
	/// Stops any blink left over from the prop's previous use in the pool.
	/// </summary>
	void OnEnable()
	{
		StopAllCoroutines();
	}

	public	void Play()
	{
		_directionX = UnityEngine.Random.Range(-0.5f, 0.5f);
		// Draws of 5 to 9 out of 0 to 9 send half of the props downward and the rest upward.
		if(UnityEngine.Random.Range(0, 10) > 4)
		{
			_directionY = UnityEngine.Random.Range(-1f, -0.5f);
		}
		else
		{
			_directionY = UnityEngine.Random.Range(0.5f, 1f);
		}
		_direction = new Vector3(_directionX, _directionY, 0);
		Invoke("Recycle_auto", _timeOfDuration);
	}

	/// <summary>
	/// An inactive prop goes straight to the pool; an active one blinks first.
	/// </summary>
	public	void Recycle_auto()
	{
		if(IsInvoking("Recycle"))
		{
			CancelInvoke("Recycle");
		}
		if(gameObject.activeSelf)
		{
			StartCoroutine(RecycleAnimation());
		}
		else
		{
			PropManager.Instance.Recycle(this);
		}
	}

	public	void Recycle()
	{
		if(IsInvoking("Recycle_auto"))
		{
			CancelInvoke("Recycle_auto");
		}
		StopAllCoroutines();
		PropManager.Instance.Recycle(this);
	}

	/// <summary>
	/// Runs 12 cycles of 0.2 seconds, so the prop blinks for 2.4 seconds before recycling.
	/// </summary>
	IEnumerator RecycleAnimation()
	{
		int t_count = 0;
		while(t_count < 12)
		{
			animationP.localScale = Vector3.zero;
			yield return new WaitForSeconds(0.1f);
			animationP.localScale = Vector3.one;
			yield return new WaitForSeconds(0.1f);
			t_count++;
		}
		PropManager.Instance.Recycle(this);
	}

	void Update ()
    {
		if(LevelManager.Instance.levelSettle == SettleType.Win)
		{
			// Each frame moves by the offset times 9 times deltaTime, so the prop closes in fast
			// and slows near the player.
			transform.Translate((PlayerManager.Instance.player.transform.position - transform.position) * _speed * 3 * Time.deltaTime);
		}
		else
		{
			transform.Translate(_direction * _speed * Time.deltaTime);
		}
	}

    /// <summary>
    /// Top and bottom borders flip vertical motion, and left and right borders flip horizontal
    /// motion.
    /// </summary>
    void OnTriggerEnter2D(Collider2D c)
	{
        if(c.name.Contains(God.Instance.BORDER_UP) || c.name.Contains(God.Instance.BORDER_DOWN))
        {
            _direction.y = -_direction.y;
        }
        else
        if(c.name.Contains(God.Instance.BORDER_LEFT) || c.name.Contains(God.Instance.BORDER_RIGHT))
        {
            _direction.x = -_direction.x;
        }
	}

    
}
