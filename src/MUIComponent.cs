using UnityEngine;

/// <summary>
/// Base of the sprite-based UI parts: position, scale, size, alpha and sprite of this object.
/// </summary>
public class MUIComponent : MonoBehaviour
{
	void Awake () {
		OnInit ();
	}

	protected virtual void OnInit () {
	}

	public float x {
		get { return transform.position.x; }
		set { Vector3 p = transform.position; p.x = value; transform.position = p; }
	}

	public float y {
		get { return transform.position.y; }
		set { Vector3 p = transform.position; p.y = value; transform.position = p; }
	}

	public float scaleX {
		get { return transform.localScale.x; }
		set { Vector3 s = transform.localScale; s.x = value; transform.localScale = s; }
	}

	public float scaleY {
		get { return transform.localScale.y; }
		set { Vector3 s = transform.localScale; s.y = value; transform.localScale = s; }
	}

	/// <summary>
	/// The sprite's size in world units (100 pixels a unit), before scale.
	/// </summary>
	public float width {
		get { return sprite.rect.width / 100f; }
	}

	public float height {
		get { return sprite.rect.height / 100f; }
	}

	public float alpha {
		get { return GetComponent<SpriteRenderer> ().color.a; }
		set {
			Color c = GetComponent<SpriteRenderer> ().color;
			c.a = value;
			GetComponent<SpriteRenderer> ().color = c;
		}
	}

	public Sprite sprite {
		get { return GetComponent<SpriteRenderer> ().sprite; }
		set { GetComponent<SpriteRenderer> ().sprite = value; }
	}
}
