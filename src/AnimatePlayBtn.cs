/*
 * Makes its object pulse, tweening its scale between 0.4 and 0.45 every second.
 */
using UnityEngine;

public class AnimatePlayBtn : MonoBehaviour {
	bool enlarged;
	// Use this for initialization
	void Start () {
		pulse ();
	}
	void pulse(){
		enlarged = !enlarged;		
		LeanTween.scale (gameObject, Vector2.one * (enlarged? 0.45f : 0.4f), 1);
		Invoke ("pulse", 1);
	}
}
