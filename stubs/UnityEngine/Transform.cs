// Stand-in for the Unity engine: Transform, in 2D (only z turns). World = parent position + the
// parent's turn applied to (the parent's world scale times the local position).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        float localTurn;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        float worldTurn { get { return (parentTransform == null ? 0 : parentTransform.worldTurn) + localTurn; } }

        public Vector3 lossyScale
        {
            get
            {
                if (parentTransform == null) return localScale;
                Vector3 p = parentTransform.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, Normal(worldTurn)); }
            set { localTurn = value.z - (parentTransform == null ? 0 : parentTransform.worldTurn); }
        }

        public Vector3 localEulerAngles
        {
            get { return new Vector3(0, 0, Normal(localTurn)); }
            set { localTurn = value.z; }
        }

        static float Normal(float degrees) { return ((degrees % 360) + 360) % 360; }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position, worldScale = lossyScale;
                float turn = worldTurn;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                localTurn = turn - (value == null ? 0 : value.worldTurn);
                Vector3 p = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, p.x), Divide(worldScale.y, p.y), Divide(worldScale.z, p.z));
                if (value != null && gameObject.activeInHierarchy) EngineHost.AwakeTree(gameObject);
            }
        }

        static float Divide(float a, float b) { return b == 0 ? a : a / b; }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Only direct children whose name matches exactly are found; Unity's Transform.Find also
        /// follows a path such as "a/b" down through the hierarchy.
        /// </summary>
        public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }

        public Vector3 TransformPoint(Vector3 local)
        {
            Vector3 s = lossyScale;
            Vector2 turned = Rotate(new Vector2(local.x * s.x, local.y * s.y), worldTurn);
            Vector3 p = position;
            return new Vector3(p.x + turned.x, p.y + turned.y, p.z + local.z * s.z);
        }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 p = position, s = lossyScale;
            Vector2 back = Rotate(new Vector2(world.x - p.x, world.y - p.y), -worldTurn);
            return new Vector3(Divide(back.x, s.x), Divide(back.y, s.y), Divide(world.z - p.z, s.z));
        }

        static Vector2 Rotate(Vector2 v, float degrees)
        {
            double r = degrees * System.Math.PI / 180;
            float c = (float)System.Math.Cos(r), s = (float)System.Math.Sin(r);
            return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c);
        }
    }
}
