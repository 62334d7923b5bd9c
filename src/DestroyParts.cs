/*
 * Turns destroy mode on and off with a press. The mode is stored only as this object's sprite.
 */
using UnityEngine;
using System.Collections.Generic;


public class DestroyParts : MonoBehaviour {

	public Sprite[] states;
	public Transform scroll;
	/// <summary>
	/// Filled by each nail's Start and emptied by each nail's OnDestroy; reset here when the scene
	/// starts.
	/// </summary>
	public static List<CircleCollider2D> nails = new List<CircleCollider2D>();
	public static DestroyParts instance;
	public MSound down;
	void Awake () {
		instance = this;
	}
	// Use this for initialization
	void Start () {
		nails = new List<CircleCollider2D>();
		isDestroing = false;
	}
	
	void OnMouseDown () {
		down.play ();
		isDestroing = !isDestroing;
	}
	public bool isDestroing{
		set{
			foreach (CircleCollider2D nail in nails) {
				if( nail != null )
					nail.radius = value ? 0.23f : 0.4f;
			}		
			GetComponent<SpriteRenderer>().sprite = states[value ? 1 : 0];
			scroll.position = new Vector3( 0, 0, value ? 0.1f : -0.1f );
		}
		get{
			// True exactly when the "on" sprite is shown, so the sprite is the only record of the
			// mode.
			return GetComponent<SpriteRenderer> ().sprite == states [1];
		}
	}
}
