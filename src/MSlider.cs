/*
 * Runs a horizontal slider whose value from 0 to 1 is shown by cropping the fill sprite's texture
 * rect to value times the full width. OnInit records the uncropped sprite size and draws the fill
 * above the slider. It then applies DefaultValue when that is positive. The value setter and
 * OnMouseDrag both rebuild the fill sprite, and dragging also calls onUpdate.
 */
using System;
using UnityEngine;

public class MSlider : MUIComponent
{
    public delegate void Func(MSlider target);

    public Func onUpdate;

    public float DefaultValue = -1;

    public SpriteRenderer fill;

    private float fillWidth;

    private float fillHeight;

    private bool isInit;

    private float _value;

    protected override void OnInit()
    {
        base.OnInit();

        if (GetComponent<Renderer>() != null)
        {
            fill.GetComponent<Renderer>().sortingLayerName = "popup";
            // Three sorting orders above the slider's own renderer on the popup layer, so the fill
            // draws in front of it.
            fill.GetComponent<Renderer>().sortingOrder = GetComponent<Renderer>().sortingOrder + 3;
        }
        this.isInit = true;
        // Recorded before any crop, because later crops shrink fill.sprite.rect.
        this.fillWidth = this.fill.sprite.rect.width;
        this.fillHeight = this.fill.sprite.rect.height;
        if (DefaultValue > 0)
        {
            value = DefaultValue;
        }
    }

    public float value
    {
        get
        {
            return this._value;
        }
        set
        {
            if (!this.isInit)
            {
                this.fillWidth = this.fill.sprite.rect.width;
                this.fillHeight = this.fill.sprite.rect.height;
            }

            this._value = value;
            // Keeps the rect at least one pixel wide. With fillWidth 200 and value 0.25, the rect
            // is 50 wide.
            Rect rect = new Rect(0.0f, 0.0f, Mathf.Max(1, this._value * this.fillWidth), this.fillHeight);
            // A pivot x of 0.5 / 0.25 = 2 is 100 px into the 50 px rect, which is the centre of
            // the full sprite, so the left edge stays fixed.
            this.fill.sprite = Sprite.Create(this.fill.sprite.texture, rect, new Vector2(_value > 0 ? 0.5f / _value : 0, 0.5f));
        }
    }

    private void OnMouseDrag()
    {
        if (this.fill != null)
        {
            Vector3 offset = Input.mousePosition - Camera.main.WorldToScreenPoint(this.transform.position);
            float halfWidth = this.fillWidth * 0.5f;
            // Converts screen pixels to sprite units and clamps the result to plus or minus half
            // the width.
            float pointerX = Mathf.Min(halfWidth, Mathf.Max(-halfWidth, offset.x / transform.localScale.x / MApplication.instance.scaleFactor));
            // With fillWidth 200 and a pointer at +50, filled is 150, value is 0.75 and the pivot
            // is 100/150.
            float filled = Mathf.Max(1, halfWidth + pointerX);
            this._value = Mathf.Max(0.0f, Mathf.Min(1f, filled / this.fillWidth));
            Rect rect = new Rect(0.0f, 0.0f, filled, this.fillHeight);
            this.fill.sprite = Sprite.Create(this.fill.sprite.texture, rect, new Vector2(halfWidth / filled, 0.5f));

            if (this.onUpdate != null)
            {
                this.onUpdate(this);
            }
        }
    }

}
