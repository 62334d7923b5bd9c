/*
 * Runs a four-step tutorial on the first level. On levels above 1 it destroys itself. Otherwise it
 * hides the camera's GUI-tagged children except PauseBtn, sets the shared statics curStep to 0 and
 * shown to true, and shows step 0. TutorialStepBtn advances curStep and calls showTutAtCurStep to
 * change which tutorial objects and arrow pose are visible. Destroying the object clears shown,
 * which lets Scroll start drags again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour {

	public GameObject arrow;
	/// <summary>
	/// Stored under the PlayerPrefs key tut. Reading it writes 0 if the key is absent, so a missing
	/// key reads as not done.
	/// </summary>
	public bool tuturialDone {
		get {
			if (!PlayerPrefs.HasKey ("tut")) {
				PlayerPrefs.SetInt ("tut", 0);
			}
			return PlayerPrefs.GetInt("tut") == 1;
		}
		set {
			PlayerPrefs.SetInt ("tut", value ? 1 : 0);
		}
	}

	public GameObject[] tutorials;
	public static bool shown;

	public static int curStep = -1;

	public static Tutorial instance;
	void Start () {
		
		instance = this;
		
		if(MApplication.instance.currentLevel > 1) {
			Destroy(gameObject);
			return;
		}
		
		List<GameObject> objetsToHide = new List<GameObject>();
		
		// Each GUI-tagged child found here must have both a Renderer and a Collider2D, because
		// both are disabled.
		foreach (var item in Camera.main.transform.GetComponentsInChildren<Transform>()) {
			if(item.tag == "GUI" && item.name != "PauseBtn") {
				
				objetsToHide.Add(item.gameObject);
				
				item.GetComponent<Renderer>().enabled = false;
				item.GetComponent<Collider2D>().enabled = false;
			}
		}
		
		curStep = 0;
		shown = true;
		
		showTutAtCurStep();
	}
	
	public void showTutAtCurStep () {
		
		// tutorials needs at least five entries. Step 2 shows entries 2 and 4 together.
		tutorials[0].SetActive (curStep == 0);
		tutorials[2].SetActive (curStep == 2);
		
		tutorials[1].GetComponent<Renderer>().enabled = 
			tutorials[1].GetComponent<Collider2D>().enabled = curStep == 1;
		tutorials[4].GetComponent<Renderer>().enabled = curStep == 2;
		tutorials[3].GetComponent<Renderer>().enabled =
			tutorials[3].GetComponent<Collider2D>().enabled = curStep == 3;
		
		tutorials[1].GetComponent<Renderer>().sortingLayerName = "popup";
		
		
		arrow.GetComponent<Renderer>().enabled = false;
		
		if(curStep == 1) {
			arrow.GetComponent<Renderer>().enabled = true;
			arrow.transform.position = tutorials[1].transform.position + Vector3.one;
			arrow.transform.eulerAngles = new Vector3 (0, 0, -45);
		} else if ( curStep == 3) {
			arrow.GetComponent<Renderer>().enabled = true;
			arrow.transform.position = tutorials[3].transform.position + new Vector3(-1, 1, 0);
			arrow.transform.eulerAngles = new Vector3 (0, 0, 45);
		}  else if ( curStep == 2) {
			arrow.GetComponent<Renderer>().enabled = true;
			arrow.transform.eulerAngles = new Vector3 (0, 0, 45);
		} 
	}

	void OnDestroy () {
		shown = false;
	}
}
