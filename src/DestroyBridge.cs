/*
 * When the pointer is released over this object, rebuilds the current level: the parts list is
 * cleared and the level instance is swapped for a fresh copy at the same position.
 */
using UnityEngine;

public class DestroyBridge : MonoBehaviour {

	void OnMouseUp () {
		if( GetComponent<Collider2D>().OverlapPoint( (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) ) ){
			Test.parts = new System.Collections.Generic.List<GameObject>();
			// Instantiated objects get Unity's "(Clone)" suffix, so the live level is found by its
			// prefab name plus that suffix; testLvl replaces the current level when testL is set.
			GameObject oldLvl = GameObject.Find("lvl" + (Camera.main.GetComponent<Game>().testL ? Camera.main.GetComponent<Game>().testLvl : MApplication.instance.currentLevel) + "(Clone)");
			Vector3 oldPos = oldLvl.transform.position;
			Destroy(oldLvl);
			GameObject newLvl = Instantiate(Resources.Load<GameObject>("component/lvl" + (Camera.main.GetComponent<Game>().testL ? Camera.main.GetComponent<Game>().testLvl : MApplication.instance.currentLevel)));
			newLvl.transform.position = oldPos;
			Camera.main.GetComponent<Game>().lvl = newLvl;
			// The fresh level's flag renderer is handed to Game and starts hidden.
			Camera.main.GetComponent<Game>().flag = newLvl.transform.Find("flag").GetComponent<SpriteRenderer>();
			Camera.main.GetComponent<Game>().flag.enabled = false;
		}
	}
}
