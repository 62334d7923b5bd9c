/*
 * Button that shrinks to 80% on press, then restores its size and loads the Test scene on release.
 */
using UnityEngine;

public class resTArt : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	void OnMouseDown () {
		transform.localScale *= 0.8f;
	}
	
	void OnMouseUp () {
		transform.localScale /= 0.8f;
		
		Application.LoadLevel("Test");
	}
}
