/*
 * Runs a Unity 2D button that shrinks to 80% scale while pressed and fires onDown on press. On
 * release it restores the scale and fires onClick if a raycast under the pointer still hits a
 * matching button. Start fits any BoxCollider2D to width and height. The enable and visible
 * properties set alpha and the Collider2D together.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MButton : MUIComponent
{
    public delegate void Func(MButton target);

    public Func onClick;

    public Func onDown;

    public Vector2 baseScale;

    private bool _visible;

    public virtual void Start()
    {
        baseScale = new Vector2(scaleX, scaleY);

        BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();
        if (boxCollider != null)
        {
            // Mouse events come from the collider, so sizing it to width and height makes the
            // clickable area match the drawn size.
            boxCollider.size = new Vector2(width, height);
        }
        else
        {
            var colliderCircle = GetComponent<CircleCollider2D>();
            if (colliderCircle != null)
            {
            }
        }

    }

    private void OnMouseDown()
    {
        // OnMouseUp divides by the same factor, so a scale of 1.0 goes to 0.8 and back to 1.0.
        scaleX *= 0.8f;
        scaleY *= 0.8f;

        if (onDown != null)
        {
            onDown.Invoke(this);
        }
    }

    private void OnMouseUp()
    {
        scaleX /= 0.8f;
        scaleY /= 0.8f;

        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        var hit = Physics2D.Raycast(ray.origin, ray.direction);
        // A release counts as a click only when the hit object has the same name and an MButton
        // with onClick set; releasing elsewhere only restores the scale.
        if (hit.collider != null && hit.collider.gameObject.name.Equals(gameObject.name) && hit.collider.gameObject.GetComponent<MButton>() != null && hit.collider.gameObject.GetComponent<MButton>().onClick != null)
        {
            hit.collider.gameObject.GetComponent<MButton>().onClick.Invoke(this);
        }
    }

    public bool enable
    {
        get
        {
            return this.GetComponent<Collider2D>().enabled;
        }
        set
        {
            // A disabled button stays visible at half alpha but gets no mouse events.
            this.alpha = value ? 1.0f : 0.5f;
            this.GetComponent<Collider2D>().enabled = value;
        }
    }

    public bool visible
    {
        get
        {
            return _visible;
        }
        set
        {
            _visible = value;
            this.alpha = value ? 1 : 0;
            this.GetComponent<Collider2D>().enabled = value;
        }
    }
}
