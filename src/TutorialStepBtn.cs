/*
 * When btns is false, a press advances Tutorial.curStep and redraws the step. Past step 3 it marks
 * the tutorial done, starts the car and the journey, and destroys the tutorial. Otherwise a press
 * only shrinks the button.
 */
using UnityEngine;
using System.Collections;

public class TutorialStepBtn : MonoBehaviour {

	public Tutorial myTut;

	public bool btns = true;

	IEnumerator Start () {

		yield return new WaitForSeconds(0.1f);

		GetComponent<Renderer>().sortingLayerName = "popup";
	}

	void OnMouseDown () {

		if (!btns)
			goNext();
		else
			transform.localScale *= 0.8f;
	}

	void goNext () {

		if (Tutorial.curStep < 3) {

			Tutorial.curStep++;

			myTut.showTutAtCurStep();

		} else {

			myTut.tuturialDone = true;

			MApplication.instance.profile.isFirstLaunch = false;

			Camera.main.transform.GetComponentInChildren<CarMove>().CarGo();

			Camera.main.GetComponent<Game>().Journy();

			Destroy(myTut.gameObject);
		}

	}
}
