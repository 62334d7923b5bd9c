using UnityEngine;
using AnalytiAll;

/// <summary>
/// Application-wide state, made by the first scene that asks for it and kept across scene loads.
/// </summary>
public class MApplication : MonoBehaviour
{
	/// <summary>
	/// The camera's orthographic size that each scene starts with.
	/// </summary>
	public static float orthSize = 3.6f;
	static MApplication _instance;
	public int currentLevel = 1;
	public BaseProfile profile = new BaseProfile();
	public bool screenshotUnlock = false;

	public static MApplication instance {
		get {
			if (_instance == null) {
				GameObject holder = new GameObject ("MApplication");
				DontDestroyOnLoad (holder);
				_instance = holder.AddComponent<MApplication> ();
			}
			return _instance;
		}
	}

	void Awake () {
		MSound.volume = profile.soundVolume;
		MMusic.volume = profile.musicVolume;
		NativeInfo.StartApp ();
	}

	/// <summary>
	/// What the camera shows, in world units, around the camera: x and y are minus half its width
	/// and height. Each scene sets it with the camera's size.
	/// </summary>
	public Rect worldViewArea;
	/// <summary>
	/// Screen pixels per sprite pixel (100 sprite pixels a world unit).
	/// </summary>
	public float scaleFactor;

	/// <summary>
	/// Pausing stops scaled time.
	/// </summary>
	public bool pause {
		get { return Time.timeScale == 0; }
		set { Time.timeScale = value ? 0 : 1; }
	}
}
