using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The looped music beside its AudioSource, played at the music volume; a volume of 0 stays silent.
/// </summary>
public class MMusic : MonoBehaviour
{
	static float _volume = 0.5f;
	static List<MMusic> musics = new List<MMusic> ();

	/// <summary>
	/// Setting it changes the playing music's volume at once.
	/// </summary>
	public static float volume {
		get { return _volume; }
		set {
			_volume = value;
			foreach (MMusic m in musics)
				m.GetComponent<AudioSource> ().volume = value;
		}
	}

	void Awake () {
		musics.Add (this);
	}

	void Start () {
		AudioSource source = GetComponent<AudioSource> ();
		source.loop = true;
		source.volume = _volume;
		if (_volume > 0)
			source.Play ();
	}

	void OnDestroy () {
		musics.Remove (this);
	}

	public static void stopAll () {
		foreach (MMusic m in musics)
			m.GetComponent<AudioSource> ().Stop ();
	}
}
