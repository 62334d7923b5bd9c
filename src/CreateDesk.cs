/*
 * Lets the player drag a chain of planks ("desk" objects) out of the nail object that carries this
 * component. Pressing a nail creates a plank hinged to it. Dragging turns the first plank toward
 * the pointer, or toward a nail being hovered, and lengthens the current plank. When the drag runs
 * past the end of the chain, a new nail and plank are added; when it falls short, the last plank
 * is removed. Each new nail gets its own copy of this component with the same sprites. Static
 * flags shared across instances and with other scripts coordinate snapping and building, and
 * releasing the pointer fixes the chain in place.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CreateDesk : MonoBehaviour {

	/// <summary>
	/// Index 0 is used when ChooseDesk.isTrigger is true and index 1 otherwise; Start replaces
	/// index 0 with the sprite for the chosen level.
	/// </summary>
	public Sprite[] deskSprite;
	public Sprite[] nailSprite;
	private GameObject curDeskM;
	private GameObject firstDesk;
	private bool isBuilding;
	/// <summary>
	/// Stays Vector3.zero until the snap stretch has been applied, so the stretch runs at most once
	/// per drag; Start resets it.
	/// </summary>
	private Vector3 p = Vector3.zero;
	private Vector2 direction, dirAngle;
	private DeskC curD;
	private float angle, deskLength, totalLength;
	/// <summary>
	/// Shared by every nail: set by a hovered nail in OnMouseOver and cleared at the end of each
	/// drag update, so it stays true only while the hover keeps renewing it.
	/// </summary>
	public static bool snapping;
	private int countOfDesks;
	private HingeJoint2D[] joints;
	/// <summary>
	/// The last nail that reported a hover while building; the drag aims at it and the release
	/// hinges to it.
	/// </summary>
	public static GameObject ConnectDesk = null;
	/// <summary>
	/// The newest nail at the end of the chain; it starts as this object, and NewDesk parents each
	/// new plank to it.
	/// </summary>
	private GameObject connector, previousDesk;

	void Awake(){
		// A fresh nail is still called "connector" here, so it gets its instance ID appended;
		// OnMouseOver checks for that ID and so ignores nails from the current drag until
		// OnMouseUp renames them.
		if( name == "connector" )
			name = "connector" + gameObject.GetInstanceID();
	}
	// Use this for initialization
	void Start () {
		curDeskM = null;
		firstDesk = null;
		countOfDesks = 0;
		isBuilding = false;
		p = Vector3.zero;
		// Start also runs at the end of OnMouseUp, so this returns building to this nail for the
		// next press.
		connector = gameObject;
		
		GetComponent<CircleCollider2D> ().radius = 0.4f;
		DestroyParts.nails.Add(GetComponent<CircleCollider2D> ());
		// Any other level name keeps the sprites assigned in the inspector.
		if (Levels.choose == "Jungle") {
			
			deskSprite [0] = Resources.Load<Sprite> ("img/mat_2");
			nailSprite [0] = Resources.Load<Sprite> ("img/jungle_nail");
		} else if (Levels.choose == "Desert") {
			deskSprite [0] = Resources.Load<Sprite> ("img/mat_1");
			nailSprite [0] = Resources.Load<Sprite> ("img/desert_nail");
		}
	}
	
	/// <summary>
	/// Creates a zero-width plank under the current nail, hinged to that nail's rigidbody, and
	/// makes it the plank that the drag lengthens.
	/// </summary>
	private void NewDesk(){
		Scroll.isBuilding = true;
		GameObject desk = new GameObject("desk");
		desk.transform.parent = connector.transform;
		desk.transform.localPosition = new Vector3(0,0,0.2f);
		desk.transform.localScale = Vector3.one * 2;
		desk.transform.localEulerAngles = Vector3.zero;
		curDeskM = desk;
		curDeskM.layer = 9;
		curDeskM.AddComponent<SpriteRenderer>().sprite = deskSprite[ChooseDesk.isTrigger ? 0 : 1];
		curDeskM.GetComponent<SpriteRenderer> ().sortingLayerName = ChooseDesk.isTrigger ? "ui" : "main";
		curDeskM.GetComponent<SpriteRenderer>().sortingOrder = -1;
		curDeskM.AddComponent<BoxCollider2D>().isTrigger = ChooseDesk.isTrigger;
		// Adding a HingeJoint2D also adds the Rigidbody2D it requires, which is why the rigidbody
		// can be fetched on the next lines.
		curDeskM.AddComponent<HingeJoint2D>().connectedBody = connector == null ? GetComponent<Rigidbody2D>() : connector.GetComponent<Rigidbody2D>();
		curDeskM.GetComponent<HingeJoint2D>().enabled = true;
		curD = curDeskM.AddComponent<DeskC>();
		// Starting at 0 makes DeskC crop the sprite to nothing, so the plank grows from its left
		// pivot as the value rises.
		curD.value = 0;
		curDeskM.GetComponent<Rigidbody2D> ().gravityScale = 0;
		// Only the first plank is rotated while dragging; later planks follow it because they are
		// its descendants.
		if( firstDesk == null )
			firstDesk = curDeskM;
				
		isBuilding = Test.isBuilding = true;
		countOfDesks++;

		Test.parts.Add (curDeskM);
	}
	/// <summary>
	/// Puts a nail at the current plank's local x = curD.value, which is its end (1 when called
	/// during a drag), and hinges the plank to it at the same point. With createNewDesk it then
	/// starts the next plank under that nail.
	/// </summary>
	private void AddConnector(bool createNewDesk = true){
		//connector
		connector = new GameObject("connector");
		connector.AddComponent<SpriteRenderer>().sprite = nailSprite[ChooseDesk.isTrigger ? 0 : 1];
		(connector.AddComponent<Rigidbody2D>()).freezeRotation = true;
		connector.GetComponent<Rigidbody2D> ().gravityScale = 0;
		connector.AddComponent<CircleCollider2D>().isTrigger = true;
		connector.GetComponent<CircleCollider2D>().radius = 0.4f;
		connector.AddComponent<CreateDesk>();
		// The copied arrays give the child nail the same two sprites; its own Start later swaps
		// index 0 for the level theme.
		connector.GetComponent<CreateDesk>().deskSprite = new Sprite[2];
		connector.GetComponent<CreateDesk>().deskSprite[0] = deskSprite[0];
		connector.GetComponent<CreateDesk>().deskSprite[1] = deskSprite[1];
		connector.GetComponent<CreateDesk>().nailSprite = new Sprite[2];
		connector.GetComponent<CreateDesk>().nailSprite[0] = nailSprite[0];
		connector.GetComponent<CreateDesk>().nailSprite[1] = nailSprite[1];
		connector.transform.parent = curDeskM.transform;
		connector.transform.localPosition = new Vector3(curD.value, 0,-0.1f);
		connector.transform.localEulerAngles = Vector3.zero;
		connector.GetComponent<SpriteRenderer>().sortingLayerName = "ui";
		connector.GetComponent<SpriteRenderer>().sortingOrder = 0;
		curDeskM.AddComponent<HingeJoint2D>().connectedBody = connector.GetComponent<Rigidbody2D>();
		// The plank already has a hinge to its parent nail, so the loop finds the one just added
		// by its body and anchors it at the plank's end.
		joints = curDeskM.GetComponents<HingeJoint2D> ();
		for (int i = 0; i < joints.Length; i++) {
			if (joints [i].connectedBody == connector.GetComponent<Rigidbody2D> ()) {
				joints[i].anchor = new Vector2 (curD.value, 0);
			}
		}
		Debug.Log ("connectorAdded");

		Test.parts.Add (connector);
		if (createNewDesk)
			NewDesk();

	}


	/// <summary>
	/// Removes the current plank. Unless it is the first plank, it also removes the nail the plank
	/// hangs from and the previous plank's hinge to that nail, then makes the previous plank
	/// current (plank → nail → previous plank is parent.parent).
	/// </summary>
	private void DestroyDesk(bool destroyConnector = true){
		// The first plank's parent is this nail itself, which must stay.
		if (curDeskM.transform.parent == transform)
			destroyConnector = false;
		if (destroyConnector)
			previousDesk = curDeskM.transform.parent.parent.gameObject; 
		
		if ((curDeskM.GetComponent<HingeJoint2D> ().connectedBody != null) && destroyConnector) {
			if (curDeskM.GetComponent<HingeJoint2D> ().connectedBody != null) {
				GameObject desk = curDeskM.transform.parent.parent.gameObject;
			
				joints = desk.GetComponents<HingeJoint2D> ();
				for (int i = 0; i < joints.Length; i++) {
					if (joints [i].connectedBody == curDeskM.GetComponent<HingeJoint2D> ().connectedBody) {
						Destroy (joints [i]);
					}
				}
			}
			Destroy (curDeskM.GetComponent<HingeJoint2D> ().connectedBody.gameObject);
		}
		Destroy (curDeskM);
		if( destroyConnector ){
			
			curDeskM = previousDesk;
			curD = curDeskM.GetComponent<DeskC>();
		}
		// Clears any hinges on the now-current plank that are left without a body.
		joints = curDeskM.GetComponents<HingeJoint2D> ();
		for (int i = 0; i < joints.Length; i++) {
			if (joints [i].connectedBody == null) {
				Destroy (joints [i]);
			}
		}
		countOfDesks--;
	}


	void OnMouseOver(){
		// Nails from the active drag carry their ID in the name and are skipped, so only finished
		// nails become snap targets.
		if (!name.Contains (gameObject.GetInstanceID().ToString()) && Test.isBuilding) {
			if (!snapping) {
				snapping = true;
			}
			
			ConnectDesk = gameObject;
			// The wider 0.7 radius makes a waiting nail easier to hit; the nail doing the building
			// keeps its size.
			if (!isBuilding)
				GetComponent<CircleCollider2D>().radius = 0.7f;
		}
	}
	void OnMouseDown(){
		if (DestroyParts.instance.isDestroing) {
			// The scene's starting nail is named "connector1" in OnMouseUp and cannot be deleted
			// this way.
			if (!name.Contains("connector1")) {
				// The child count is stored first because each reparent removes child 0, so the
				// loop always moves the current first child up to the parent.
				for (int i = 0, cc = transform.childCount; i < cc; i++) {
					transform.GetChild (0).transform.parent = transform.parent;
				}
				Destroy (gameObject);
			}
		} else if( !WinCheck.start ) {
			// In the tutorial, building may start only at step 0, which also hides the first hint.
			if (Tutorial.shown && (Tutorial.curStep == 0)) {
				Tutorial.instance.tutorials [0].SetActive (false);
				NewDesk (); 
				GetComponent<CircleCollider2D> ().radius = 0.23f;
			} else if (!Tutorial.shown) {
				NewDesk (); 
				GetComponent<CircleCollider2D> ().radius = 0.23f;
			}
		}
	}

	/// <summary>
	/// Each frame: aim, then grow, add or remove planks so that the planks fill half the pointer
	/// distance, one unit per plank.
	/// </summary>
	void OnMouseDrag(){
		if (isBuilding) {

			direction = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - (Vector2)transform.position;
			// Equals atan2(y, x) in degrees: direction (1,0) gives -90+90 = 0, and (0,1) gives
			// 0+90 = 90.
			angle = -Mathf.Atan2(direction.x, direction.y ) * Mathf.Rad2Deg + 90;

			if( snapping ){
				direction = (Vector2)ConnectDesk.transform.position - (Vector2)transform.position;
				angle = -Mathf.Atan2(direction.x, direction.y ) * Mathf.Rad2Deg + 90;
			}

			firstDesk.transform.eulerAngles = new Vector3(0, 0, angle);
			totalLength = direction.magnitude * 0.5f;
			// The length left for the current plank. Example: distance 5 gives totalLength 2.5, so
			// with 2 planks the current one needs 1.5.
			deskLength = totalLength - (countOfDesks - 1);



			// Stretches the current plank once along x by its remaining length when the snap
			// target lies more than one unit beyond it.
			if( snapping && totalLength - (countOfDesks -1) > 1 && p == Vector3.zero ){
				p = curD.transform.localScale;
				p.x *= (totalLength - (countOfDesks -1));
				curD.transform.localScale = p;
			}

			if( totalLength - (countOfDesks -1) > 1 && !snapping ){
				deskLength = 1;
				curD.value = deskLength;
				AddConnector();
			}else if( totalLength - (countOfDesks -1) < 0){
				DestroyDesk();
			
			}
			curD.value = totalLength - (countOfDesks -1);
			// Cleared so snapping lasts only while OnMouseOver keeps setting it.
			snapping = false;

			if (ConnectDesk != null) 
				ConnectDesk.GetComponent<CircleCollider2D> ().radius = 0.4f;
		}
	}

	void OnMouseUp(){
		Scroll.isBuilding = false;
		if( !DestroyParts.instance.isDestroing && !WinCheck.start ){
			if (!Tutorial.shown || Tutorial.curStep == 0) {
				GetComponent<CircleCollider2D> ().radius = 0.4f;
				if (ConnectDesk != null)
					ConnectDesk.GetComponent<CircleCollider2D> ().radius = 0.4f;
				// Planks shorter than 0.27 are dropped. A kept plank gets a fresh BoxCollider2D,
				// which sizes itself to the cropped sprite.
				if (curD.value < 0.27f) {
					DestroyDesk();
					if (snapping) {
						p = curD.transform.localScale;
						p.x *= (totalLength - (countOfDesks - 1));
						curD.transform.localScale = p;
					}
				}
				else{
					Destroy(curD.GetComponent<Collider2D>());
					curD.gameObject.AddComponent<BoxCollider2D>().isTrigger = ChooseDesk.isTrigger;
				}


				// A snapped end is hinged straight to the target nail at the plank's end;
				// otherwise a closing nail is added with no new plank.
				if (curD.value >= 0.27f && countOfDesks > 0) {
					if (snapping) {
						HingeJoint2D joint = curDeskM.AddComponent<HingeJoint2D>();
						joint.connectedBody = ConnectDesk.GetComponent<Rigidbody2D>();
						joint.anchor = new Vector2(curD.value, 0);

					} else 
						AddConnector(false);
				}

				firstDesk.AddComponent<Relative>();
				firstDesk.GetComponent<Rigidbody2D>().isKinematic = true;
				if (connector == null) 
					connector = gameObject;
				// Nails made by AddConnector are in Test.parts; the scene's own nail is not, so it
				// becomes "connector1", the name that OnMouseDown protects and the tutorial check
				// looks for.
				connector.name = Test.parts.Contains (connector) ? "connector" : "connector1";
				connector.GetComponent<Rigidbody2D>().isKinematic = true;
				Transform child;
				// Below the first plank the hierarchy alternates nail and plank. Example: 2 planks
				// give nail, plank, closing nail, which is 3 = 2·2-1 levels; a snapped end has no
				// closing nail, which is 2.
				int chainDepth = ((countOfDesks * 2)- (snapping ? 2 : 1));
				for (int i = 0; i < chainDepth; i++) {
					child = descendant (firstDesk.transform, i);
					child.GetComponent<Rigidbody2D> ().isKinematic = true;
					if (child.name == "desk") {
						child.gameObject.AddComponent<Relative> (); 
					} else
						child.name = "connector";
				}
			
				if (Tutorial.shown) {
					bool canShow = false;
					if (Tutorial.curStep == 0) {

						var joints = curD.GetComponents<HingeJoint2D> ();
						// Step 0 succeeds only if the last plank's second hinge goes to the
						// scene's "connector1" nail; otherwise the hint returns and the plank
						// built under this nail is destroyed.
						if (joints.Length > 1 && joints [1].connectedBody.name.Contains("1"))
							canShow = true;
					}
					if( !canShow ){
						Tutorial.instance.tutorials [0].SetActive (true);
						if( transform.childCount > 0 )
							Destroy (transform.GetChild(0).gameObject);
					}
					else{
						Tutorial.curStep++;
						Tutorial.instance.showTutAtCurStep ();
					}
				}
				// Resets the fields so that the next press builds a new chain from this nail.
				Start();
				Test.isBuilding = false;
				snapping = false;
			}
		}	
	}

	void OnDestroy(){
		Test.parts.Remove (gameObject);
		DestroyParts.nails.Remove (GetComponent<CircleCollider2D> ());
	}

	/// <summary>
	/// Follows the first child down depth levels; 0 is the direct child.
	/// </summary>
	Transform descendant(Transform ancestor, int depth){
		if (depth == 0)
			return ancestor.GetChild (0);
		else
			return descendant (ancestor.GetChild (0), depth - 1);
	}
}
