/*
 * Removes its own game object when DestroyExplode is called.
 */
using UnityEngine;

public class Explode : MonoBehaviour {

	void Start () {
	
	}

	public void DestroyExplode () {
		Destroy (gameObject);
	}

}
