using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sound effect beside its AudioSource, played at the sound volume; a volume of 0 stays silent.
/// </summary>
public class MSound : MonoBehaviour
{
	public static float volume = 1;
	static List<MSound> sounds = new List<MSound> ();

	void Awake () {
		sounds.Add (this);
	}

	void OnDestroy () {
		sounds.Remove (this);
	}

	public void play () {
		if (volume == 0)
			return;
		GetComponent<AudioSource> ().volume = volume;
		GetComponent<AudioSource> ().Play ();
	}

	public void stop () {
		GetComponent<AudioSource> ().Stop ();
	}

	public static void pauseAll () {
		foreach (MSound s in sounds)
			s.GetComponent<AudioSource> ().Pause ();
	}

	public static void resumeAll () {
		foreach (MSound s in sounds)
			s.GetComponent<AudioSource> ().UnPause ();
	}
}
