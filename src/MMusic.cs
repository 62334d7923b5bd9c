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
	/// Setting it changes the music's volume at once; above 0, music that is not playing starts.
	/// </summary>
	public static float volume {
		get { return _volume; }
		set {
			_volume = value;
			foreach (MMusic m in musics)
				m.apply ();
		}
	}

	void Awake () {
		musics.Add (this);
	}

	void Start () {
		GetComponent<AudioSource> ().loop = true;
		apply ();
	}

	// Plays at the music volume; above 0, music that is not playing starts.
	void apply () {
		AudioSource source = GetComponent<AudioSource> ();
		source.volume = _volume;
		if (_volume > 0 && !source.isPlaying)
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
