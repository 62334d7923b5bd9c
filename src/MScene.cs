using System;
using UnityEngine;
using AnalytiAll;

/// <summary>
/// Base of every scene script and popup: sizes the camera, builds the GUI, then lays it out, and
/// passes the back key on to OnBackClick.
/// </summary>
public class MScene : MonoBehaviour
{
	public GameObject back;

	void Start () {
		fitCamera ();
		InitGui ();
		OnResize ();
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape))
			OnBackClick ();
	}

	/// <summary>
	/// Applies a changed MApplication.orthSize to the camera and lays the GUI out again.
	/// </summary>
	public void resize () {
		fitCamera ();
		OnResize ();
	}

	void fitCamera () {
		float h = MApplication.orthSize;
		float w = h * Camera.main.aspect;
		Camera.main.orthographicSize = h;
		MApplication.instance.worldViewArea = new Rect (-w, -h, 2 * w, 2 * h);
		MApplication.instance.scaleFactor = Screen.height / (2 * h * 100);
	}

	protected virtual void InitGui () {
	}

	protected virtual void OnResize () {
	}

	protected virtual void OnBackClick () {
	}

	protected virtual void OnApplicationFocus (bool focusStatus) {
	}

	protected virtual void OnDestroy () {
	}

	void OnApplicationPause (bool pauseStatus) {
		if (pauseStatus)
			NativeInfo.PauseApp ();
		else
			NativeInfo.ResumeApp ();
	}

	public MButton getButton (string name) {
		return GameObject.Find (name).GetComponent<MButton> ();
	}

	public MSound getSound (string name) {
		return GameObject.Find (name).GetComponent<MSound> ();
	}

	public MSlider getSlider (string name) {
		return GameObject.Find (name).GetComponent<MSlider> ();
	}

	/// <summary>
	/// Gives each renderer under this object a sorting order by depth, nearer the camera on top.
	/// </summary>
	public void distribToLayer () {
		Renderer[] renderers = GetComponentsInChildren<Renderer> ();
		Array.Sort (renderers, (a, b) => b.transform.position.z.CompareTo (a.transform.position.z));
		for (int i = 0; i < renderers.Length; i++)
			renderers [i].sortingOrder = i;
	}
}
