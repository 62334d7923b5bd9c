/*
 * Shows the help prefab for the current level; for levels above 5 the button removes itself.
 */
using UnityEngine;

public class HelpBtn : MonoBehaviour {
	int curLvl;
	public static GameObject helpObj;
	public static bool shown = false;
	// Use this for initialization
	void Start () {
		curLvl = MApplication.instance.currentLevel;
		if (curLvl > 5) 
			Destroy (gameObject);
		shown =  false;

	}
	
	void OnMouseUp () {
		// The prefab path is "help/help" plus the level number; the static reference lets other
		// code reach the open help.
		helpObj = Instantiate( Resources.Load<GameObject>( "help/help" + curLvl ) );
		GetComponent<SpriteRenderer>().enabled = false;
		GetComponent<CircleCollider2D> ().enabled = false;
		isVis = false;
		shown = true;
	}
	public bool isVis{
		// The renderer and collider are switched together, so a hidden button cannot be pressed.
		set{
			GetComponent<SpriteRenderer>().enabled = value;
			GetComponent<CircleCollider2D> ().enabled = value;
		}
	}
	

}
