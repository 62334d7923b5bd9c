/*
 * Shows a plank's length by cropping its sprite to a fraction of the texture width, keeping the
 * left edge fixed.
 */
using UnityEngine;

public class DeskC : MSprite {
	SpriteRenderer me;
	float fillWidth, fillHeight, _value;
	Rect rect;
	void Awake () {
		me = GetComponent<SpriteRenderer>();
		fillWidth = 100f;
		fillHeight = 20f;
	}

	public float value {
		get{
			return _value;
		}
		set{
			if( me == null )
				me = GetComponent<SpriteRenderer>();
			// The value is capped at 1; for example, 0.5 gives a 50×20 rect, and pivot (0, 0.5)
			// anchors it at the left middle.
			_value = value > 1 ? 1 : value;
			rect = new Rect( 0, 0, _value * fillWidth, fillHeight );
			me.sprite = Sprite.Create( me.sprite.texture, rect, new Vector2( 0, 0.5f) ); 
		}
	}
}
