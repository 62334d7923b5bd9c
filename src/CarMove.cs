/*
 * Launches a built vehicle when clicked. Start resets the shared build state, and CarGo turns each
 * recorded part into a physics body, sizes the camera for the level and saves a copy of the level.
 */
using UnityEngine;
using System.Collections.Generic;
public class CarMove : MonoBehaviour {
	public bool showPressure = true;
	/// <summary>
	/// Camera orthographic size by level number; levels missing from this table get 5.4 in CarGo.
	/// </summary>
	Dictionary<int,float> orthSize = new Dictionary<int, float>();
	void Start(){
		Test.parts = new List<GameObject> ();
		Test.isBuilding = false;
		Relative.showing = showPressure;
		orthSize.Add (7, 6.3f);
		orthSize.Add (13, 6.2f);
		orthSize.Add (14, 7f);
		orthSize.Add (18, 10f);
        orthSize.Add(20, 8f);
		orthSize.Add (25, 10.5f);
		orthSize.Add (27, 5.8f);
		orthSize.Add (29, 7f);
		orthSize.Add (30, 7.6f);
		orthSize.Add (32, 10f);
		orthSize.Add (33, 10.6f);
		orthSize.Add (36, 10.5f);
		orthSize.Add (39, 11.1f);
    }
	public void CarGo(){
		// Finds the level by its clone name, e.g. "lvl7(Clone)", using testLvl when testL is set.
		GameObject lvl = GameObject.Find ("lvl" + (Camera.main.GetComponent<Game>().testL ?Camera.main.GetComponent<Game>().testLvl : MApplication.instance.currentLevel) + "(Clone)");
		Camera.main.GetComponent<Game> ().flag.enabled = true;
		SaveLvl.instance.oldLVL = Instantiate (lvl);
		foreach (GameObject g in Test.parts) {
			if (g==null)
				continue;
			if (g.GetComponent<Relative> () && showPressure) {
				g.GetComponent<Relative> ().h = g.GetComponents<HingeJoint2D> ();
				foreach (HingeJoint2D h in g.GetComponent<Relative> ().h) {
					// DestroyImmediate removes the joint at once, so the GetComponents call that
					// follows sees only joints that have a connected body.
					if (h.connectedBody == null) {
						DestroyImmediate (h);
					}
				}
				g.GetComponent<Relative> ().h = g.GetComponents<HingeJoint2D> ();
			}
			g.GetComponent<Rigidbody2D> ().isKinematic = false;
			g.GetComponent<Rigidbody2D> ().gravityScale = 1;
		}
        // The lookup uses currentLevel even when testL picked testLvl above.
        if (orthSize.ContainsKey(MApplication.instance.currentLevel)) {
            MApplication.orthSize = orthSize[MApplication.instance.currentLevel];
        } else {
            MApplication.orthSize = 5.4f;
        }
		
		Transform t = Camera.main.transform.Find("PauseBtn").transform;
		// Button scale tracks the camera size: with the default 5.4, 5.4 / 3.6 * 0.5 gives 0.75.
		Vector3 sc = MApplication.orthSize / 3.6f * Vector3.one * 0.5f;
		Camera.main.transform.Find ("Replay").transform.localScale = sc;
		t.localScale = sc;
		Camera.main.GetComponent<Game> ().resize ();
		Camera.main.transform.position = new Vector3 (0, 0, -10);
		SaveLvl.instance.SaveOldLvl ();
	}
	void OnMouseUp(){
		CarGo ();
	}
}
