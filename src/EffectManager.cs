/*
 * Spawns a named effect prefab from Resources at a world position; Awake sets the shared Instance
 * that callers use.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour
{
	public	static	EffectManager	Instance;

	string							_effectPath = "Effect/";

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The effect is removed after a second.
	/// </summary>
	public	void Play(string p_name, Vector3 p_pos)
	{
		GameObject t_effect = Instantiate(Resources.Load(_effectPath + p_name)) as GameObject;
		// The cast gives null when the loaded asset is not a GameObject, and then nothing is
		// placed.
		if(t_effect == null)
		{
			return;
		}
		t_effect.transform.position = p_pos;
		Destroy(t_effect, 1f);
	}
}
