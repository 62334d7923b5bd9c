// Stand-in for the Unity engine: the built-in components the scripts use. They hold their values;
// nothing is drawn, nothing moves by physics, no sound is heard. A collider answers OverlapPoint.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;

        public static Camera main
        {
            get
            {
                GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
                return g == null ? null : g.GetComponent<Camera>();
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                               c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
                               ((p.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }

        public Vector3 WorldToViewportPoint(Vector3 p) { return ScreenToViewportPoint(WorldToScreenPoint(p)); }

        public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }

        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, 0, 1)); }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        internal abstract void FitSprite();

        public abstract bool OverlapPoint(Vector2 point);

        // The point in the collider's own frame, less its offset.
        protected Vector2 Local(Vector2 point)
        {
            Vector3 local = transform.InverseTransformPoint(point);
            return new Vector2(local.x - offset.x, local.y - offset.y);
        }

        protected bool SpriteBounds(out Vector2 size, out Vector2 center)
        {
            Sprite s = GetComponent<SpriteRenderer>()?.sprite;
            size = center = Vector2.zero;
            if (s == null) return false;
            size = new Vector2(s.rect.width, s.rect.height) / Sprite.PixelsPerUnit;
            center = new Vector2(s.rect.width / 2 - s.pivot.x, s.rect.height / 2 - s.pivot.y) / Sprite.PixelsPerUnit;
            return true;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override void FitSprite()
        {
            if (SpriteBounds(out Vector2 s, out Vector2 c)) { size = s; offset = c; }
        }

        public override bool OverlapPoint(Vector2 point)
        {
            Vector2 p = Local(point);
            return Math.Abs(p.x) <= size.x / 2 && Math.Abs(p.y) <= size.y / 2;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override void FitSprite()
        {
            if (SpriteBounds(out Vector2 s, out Vector2 c)) { radius = Math.Max(s.x, s.y) / 2; offset = c; }
        }

        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 s = transform.lossyScale;
            Vector3 center = transform.TransformPoint(offset);
            return (point - (Vector2)center).magnitude <= radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic { get; set; }
        public float gravityScale { get; set; } = 1;
        public float mass { get; set; } = 1;
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public bool freezeRotation { get; set; }
    }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
        public Vector2 anchor { get; set; }
        public Vector2 connectedAnchor { get; set; }
        internal Vector2 load;

        // The load that the host put on this joint (what physics would compute); zero otherwise.
        public Vector2 GetReactionForce(float timeStep) { return load; }
    }

    public class Animator : Behaviour { }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }

        public void Play() { isPlaying = true; isPaused = false; }
        public void Stop() { isPlaying = isPaused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; isPaused = true; } }
        public void UnPause() { if (isPaused) { isPlaying = true; isPaused = false; } }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        internal const float PixelsPerUnit = 100;

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        // In pixels from the rect's bottom left, as Unity gives it.
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture.name };
        }
    }
}
