/*
 * Tutorial step that asks the player to press and remove the four sibling objects; the arrow moves
 * to another sibling after each removal.
 */
using UnityEngine;

public class DestroyTutBridge : MonoBehaviour {
	public Tutorial myTut;
	public static int count;

	void Start () {
		myTut.arrow.transform.position = transform.parent.GetChild (0).position + new Vector3 (-1, 1);
		// A static field, so every instance shares this countdown.
		count = 4;
	}

	void OnMouseDown () {
		count--;
		for (int i = 0; i < transform.parent.childCount; i++) {
		// Without a break, the arrow ends on the last sibling in order that isn't this one.
		if (transform.parent.GetChild (i).gameObject != gameObject)
				myTut.arrow.transform.position = transform.parent.GetChild (i).position + new Vector3 (-1, 1);
		}
		Destroy (gameObject);
		if (count == 0) {
			Tutorial.curStep++;
			myTut.showTutAtCurStep ();
		}
	}
}
