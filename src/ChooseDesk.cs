/*
 * Two-desk selector: clicking a desk highlights it, hides the other desk's highlight, sets the
 * static isTrigger to whether this is desk1, and turns destroying off.
 */
using UnityEngine;

public class ChooseDesk : MSprite {
	public static bool isTrigger = false;
	public bool isTriggerDesk;
	public ChooseDesk anotherDesk;
	// Use this for initialization
	void Start () {
		isTriggerDesk = name == "desk1";
		choseThis(!isTriggerDesk);
		if (!isTriggerDesk)
			isTrigger = isTriggerDesk;
	}
	void OnMouseDown () {
		choseThis ();
		anotherDesk.choseThis (false);
		isTrigger = isTriggerDesk;
		DestroyParts.instance.isDestroing= false;
	}
	public void choseThis(bool val = true){
		if (!Tutorial.shown)
			transform.GetChild (0).GetComponent<SpriteRenderer>().enabled = val;
	}
}
