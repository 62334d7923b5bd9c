/*
 * Pans the main camera sideways while the pointer drags across this object's collider, and keeps
 * the view inside the static min and max bounds. The shared static flags isBuilding,
 * Tutorial.shown and WinCheck.start decide whether a drag may start or move the camera.
 */
using UnityEngine;
using System.Collections;

public class Scroll : MonoBehaviour {

	private float start;
	private Transform cameraMain;
	public float k;
	private Transform fon;
	private SpriteRenderer back;
	private float dif;
	public static float max;
	public static float min = 0;
	private GameObject winArea;
	public Transform target;
	public static Scroll instance;
	private bool dragging = false;
	public static bool isBuilding = false;

	Rect playGameZone;
	private Vector3 p;
	public float del = 0.5f;

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Waits 0.2 seconds before it reads MApplication's current level. Levels 4 and 13 put the
	/// zone's bottom 1.5 below startArea, and other levels use -0.4.
	/// </summary>
	IEnumerator Start () {
		cameraMain = Camera.main.transform;

		yield return new WaitForSeconds(0.2f);

		var level = MApplication.instance.currentLevel;
		playGameZone = new Rect(min - 1f, level == 4 || level == 13 ? GameObject.Find("startArea").transform.position.y - 1.5f : 
			-0.4f, max, 10);
	}

	void Update () {
	}

	void OnMouseDown () {
		start = Input.mousePosition.x;
		if(!isBuilding && !Tutorial.shown)
			dragging = true;
	}
	
	void OnMouseDrag () {
		
		if(!WinCheck.start && dragging) {
			// This is the pointer movement since the last frame, reversed: moving the pointer 10
			// pixels left gives dif 10, which shifts the camera right by 10 * k.
			dif = start - Input.mousePosition.x;
			if (dif < 0) {
				// The move is applied only if the new position, offset by worldViewArea.x, stays
				// past the bound. Otherwise that frame's move is dropped, not clamped.
				if (cameraMain.position.x + dif * k + MApplication.instance.worldViewArea.x > min) {
					cameraMain.transform.position = new Vector3(cameraMain.position.x + dif * k, 0, -10);
				}
			}
			if (dif > 0) {
				if (cameraMain.position.x + dif * k - MApplication.instance.worldViewArea.x < max) {
					cameraMain.transform.position = new Vector3(cameraMain.position.x + dif * k, 0, -10);
				}
			}

			
			// Re-anchoring here makes each frame's pan relative to the previous frame rather than
			// to the original press.
			start = Input.mousePosition.x;
		}
	}
	void OnMouseUp () {
		dragging = false;
		start = Input.mousePosition.x;
	}
}
