/*
 * Ends the game as lost when this object is upside down (z rotation between 130 and 200) and
 * touches something other than the lose area or a Car-tagged object, while time is running.
 */
using UnityEngine;

public class DetectOverturn : MonoBehaviour {

	void Start () {
	
	}
	
	void OnTriggerEnter2D(Collider2D coll){
		if (transform.eulerAngles.z > 130 && transform.eulerAngles.z < 200) {
			if (coll.gameObject.name != "loseArea" && 
				coll.gameObject.tag != "Car" &&
				Time.timeScale > 0
				) {
				Camera.main.GetComponent<Game>().Complete (false, 0);
				GameObject.Find ("crash").GetComponent<MSound> ().play ();
				GameObject.Find ("engine").GetComponent<MSound> ().GetComponent<AudioSource> ().Stop ();
				WinCheck.start = false;
			}
		}

	}
}
