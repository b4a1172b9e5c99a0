using UnityEngine;

/// <summary>
/// Sound effects and music. Both switches are 0 when on.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public	static	AudioManager	Instance;

	public	int						AudioSwitch = 0;
	int								_musicSwitch = 0;
	string							_soundPath = "Sound/";
	AudioSource						_sound;
	AudioSource						_music;

	/// <summary>
	/// Mutes or unmutes the music at once.
	/// </summary>
	public	int	MusicSwitch
	{
		get { return _musicSwitch; }
		set
		{
			_musicSwitch = value;
			_music.mute = value != 0;
		}
	}

	void Awake()
	{
		Instance = this;
		_sound = gameObject.AddComponent<AudioSource>();
		_music = gameObject.AddComponent<AudioSource>();
	}

	public	void Play(string p_name)
	{
		if(AudioSwitch != 0)
		{
			return;
		}
		_sound.clip = Resources.Load(_soundPath + p_name, typeof(AudioClip)) as AudioClip;
		_sound.Play();
	}
}
