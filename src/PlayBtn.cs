/*
 * Menu play button: shrinks while pressed, plays press and release sounds, and opens "Game" on the
 * first launch and "Choose" after that.
 */
using UnityEngine;

public class PlayBtn : MonoBehaviour {

	void OnMouseDown () {
		transform.localScale *= 0.8f;
		getSound ("DownSnd").play ();
	}

	void OnMouseUp () {
		// Dividing by the same 0.8 restores the exact size from the press.
		transform.localScale /= 0.8f;
		getSound ("UpSnd").play ();
		if (MApplication.instance.profile.isFirstLaunch) {
			Application.LoadLevel ("Game");
			MApplication.instance.profile.isFirstLaunch = false;
		}
		else
			Application.LoadLevel ("Choose");
	}


	public MSound getSound( string name ){
		// Finds the sound by object name on each call.
		return GameObject.Find(name).GetComponent<MSound>();
	}
}
