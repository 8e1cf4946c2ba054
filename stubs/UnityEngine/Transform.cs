// Stand-in for the Unity engine's API: Transform, a parent/children hierarchy with a 2D pose
// (position, rotation about z, scale). The world pose follows the parent's position, rotation and
// scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentValue;
        float localAngle;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Vector3 lossyScale
        {
            get
            {
                // Multiplies scales component by component, ignoring any rotation between parent
                // and child; Unity's lossyScale also takes such a rotation into account.
                Vector3 p = parentValue == null ? Vector3.one : parentValue.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        internal float angle
        {
            get { return (parentValue == null ? 0 : parentValue.angle) + localAngle; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, angle); }
            // Only the angle about z is kept, while Unity's rotation keeps all three axes.
            set { localAngle = value.degrees - (parentValue == null ? 0 : parentValue.angle); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
        }

        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
            set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 local)
        {
            Vector3 s = lossyScale;
            Vector2 turned = Turn(new Vector2(local.x * s.x, local.y * s.y), angle);
            Vector3 p = position;
            // The z offset is added unscaled here, while Unity's TransformPoint also multiplies it
            // by the world scale's z.
            return new Vector3(p.x + turned.x, p.y + turned.y, p.z + local.z);
        }

        Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 p = position;
            Vector3 s = lossyScale;
            Vector2 turned = Turn(new Vector2(world.x - p.x, world.y - p.y), -angle);
            return new Vector3(s.x == 0 ? 0 : turned.x / s.x, s.y == 0 ? 0 : turned.y / s.y, world.z - p.z);
        }

        internal static Vector2 Turn(Vector2 v, float degrees)
        {
            double r = degrees * Math.PI / 180;
            return new Vector2((float)(v.x * Math.Cos(r) - v.y * Math.Sin(r)), (float)(v.x * Math.Sin(r) + v.y * Math.Cos(r)));
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            float worldAngle = angle;
            Vector3 worldScale = lossyScale;
            parentValue?.children.Remove(this);
            parentValue = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                Vector3 s = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(s.x == 0 ? 0 : worldScale.x / s.x, s.y == 0 ? 0 : worldScale.y / s.y, s.z == 0 ? 0 : worldScale.z / s.z);
                localAngle = worldAngle - (newParent == null ? 0 : newParent.angle);
                position = worldPosition;
            }
            Engine.Refresh(gameObject, true);
        }

        /// <summary>
        /// Unparents every child, keeping its world pose.
        /// </summary>
        public void DetachChildren()
        {
            foreach (Transform child in children.ToArray())
            {
                child.SetParent(null, true);
            }
        }

        internal void Unlink(Transform child)
        {
            children.Remove(child);
        }

        internal void CopyPose(Transform source, Transform newParent)
        {
            localPosition = source.localPosition;
            localAngle = source.localAngle;
            localScale = source.localScale;
            parentValue = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>
        /// Over a copy of the children, so that a loop may destroy or move them.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
