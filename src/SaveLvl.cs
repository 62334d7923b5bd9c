/*
 * Saves and restores a level so it can be replayed. SaveOldLvl gives oldLVL the "lvlN(Clone)"
 * name, fills Test.parts from its connector children, hides the camera's GUI children except
 * PauseBtn, and deactivates oldLVL. restart destroys the active object with that name, returns the
 * car and wheels to their hinge anchors, stops the physics, shows the saved GUI again, reactivates
 * oldLVL and resets the camera. restart relies on guiElems and oldLVL from the last SaveOldLvl.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaveLvl : MonoBehaviour
{
	public static SaveLvl instance;
	public GameObject oldLVL;
	public GameObject car;
	List<GameObject> guiElems = new List<GameObject>();
	void Awake ()
	{
		instance = this;
	}
	public void restart(){
		// N is testLvl in test mode, otherwise currentLevel. oldLVL has the same name but is
		// inactive here, and GameObject.Find skips inactive objects, so only the running copy is
		// found.
		Destroy(GameObject.Find("lvl"+(Camera.main.GetComponent<Game>().testL? Camera.main.GetComponent<Game>().testLvl : MApplication.instance.currentLevel) +"(Clone)"));
		// Each wheel's local position is reset to its hinge's connected anchor.
		car.GetComponent<WinCheck>().backwheel.transform.localPosition=car.GetComponent<WinCheck>().backwheel.GetComponent<HingeJoint2D>().connectedAnchor;
		car.GetComponent<WinCheck>().wheel.transform.localPosition=car.GetComponent<WinCheck>().wheel.GetComponent<HingeJoint2D>().connectedAnchor;
		if(Levels.car=="Truck"){
			car.transform.parent.Find("wheel (1)").localPosition=car.transform.parent.Find("wheel (1)").GetComponent<HingeJoint2D>().connectedAnchor;
		}else if(Levels.car=="City"){
			car.GetComponent<Animator>().enabled=false;
		}
		WinCheck.start = false;
		car.GetComponent<Rigidbody2D>().velocity=Vector2.zero;
		foreach(GameObject elem in GameObject.FindGameObjectsWithTag ("Car")){
			elem.GetComponent<Rigidbody2D>().isKinematic=true;
			WinCheck.start=false;
		}
		car.transform.localEulerAngles=Vector3.zero;
		// x is Scroll.min. Levels above 9 start at the height of the startArea object, earlier
		// ones at the vertical centre of worldViewArea.
		car.transform.parent.position=new Vector3(Scroll.min, MApplication.instance.currentLevel>9? GameObject.Find("startArea").transform.position.y : MApplication.instance.worldViewArea.center.y,0);
		car.transform.localPosition=Vector3.zero;
		foreach (var elem in guiElems) {
			// kontur objects are not re-enabled; their ChooseDesk is chosen again only when its
			// isTriggerDesk equals the static ChooseDesk.isTrigger.
			if(elem.name!="kontur"){
				Renderer r=elem.GetComponent<Renderer>();
				elem.GetComponent<Collider2D>().enabled=true;
				r.enabled=true;
			}else if(ChooseDesk.isTrigger == elem.transform.parent.GetComponent<ChooseDesk>().isTriggerDesk){
				elem.transform.parent.GetComponent<ChooseDesk>().choseThis(true);
			}
		}
		oldLVL.SetActive(true);
		Collider2D col=Camera.main.transform.Find("Replay").GetComponent<Collider2D>();
		Camera.main.transform.Find("Replay").GetComponent<Renderer>().enabled=false;
		col.enabled=false;
		Camera.main.transform.Find("PauseBtn").transform.localScale=Vector3.one*0.5f;
		MApplication.orthSize=3.6f;
		Camera.main.GetComponent<Game>().resize();
		Camera.main.GetComponent<Game>().flag=oldLVL.transform.Find("flag").GetComponent<SpriteRenderer>();
		Camera.main.GetComponent<Game>().flag.enabled=false;
	}
	public void SaveOldLvl(){
		// Cleared on each save, so restart re-shows only the GUI hidden by the latest save.
		guiElems=new List<GameObject>();
		oldLVL.name="lvl"+(Camera.main.GetComponent<Game>().testL? Camera.main.GetComponent<Game>().testLvl : MApplication.instance.currentLevel)+"(Clone)";
		Test.parts=new List<GameObject>();
		for (int i=0; i<oldLVL.transform.childCount; i++) {
			if(oldLVL.transform.GetChild(i).name.Contains("connector")){
				addInList(oldLVL.transform.GetChild(i));
			}
		}
		if(Levels.car=="City"){
			car.GetComponent<Animator>().enabled=true;
		}
		foreach (Transform element in Camera.main.transform.GetComponentsInChildren<Transform>()) {
			if(element.tag=="GUI" && element.name!="PauseBtn"){
				guiElems.Add(element.gameObject);
				element.GetComponent<Renderer>().enabled=false;
				element.GetComponent<Collider2D>().enabled=false;	
			}
		}
		if(HelpBtn.shown){
			Destroy(HelpBtn.helpObj);
		}
		DestroyParts.instance.isDestroing=false;
		// Deactivated so GameObject.Find in restart returns the running clone and not this saved
		// copy.
		oldLVL.SetActive(false);
	}
	void addInList(Transform parentObj){
		foreach (Transform element in parentObj.GetComponentsInChildren<Transform>()) {
			// The connector itself is skipped. Each descendant is added to Test.parts, and any
			// whose name contains "connector" is renamed to exactly "connector".
			if(element != parentObj){
				if(element.name.Contains("connector")){
					element.name="connector";}
				Test.parts.Add(element.gameObject);}
		}
	}
}
