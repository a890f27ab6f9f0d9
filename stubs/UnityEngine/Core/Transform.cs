// Stand-in for UnityEngine.Transform and Space (engine stand-in; see README): the hierarchy, and
// local values (position, rotation, scale) from which the world values are computed up the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1,
    }

    public class Transform : Component, IEnumerable
    {
        internal static readonly List<Transform> roots = new List<Transform>();

        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTr;
        internal Vector3 lpos;
        Quaternion lrot = Quaternion.identity;
        Vector3 lscale = Vector3.one;

        public Transform parent
        {
            get { return parentTr; }
            set { SetParent(value, true); }
        }

        public virtual Vector3 localPosition
        {
            get { return lpos; }
            set { lpos = value; }
        }

        public Quaternion localRotation
        {
            get { return lrot; }
            set { lrot = value; }
        }

        public Vector3 localScale
        {
            get { return lscale; }
            set { lscale = value; }
        }

        public Vector3 position
        {
            get { return parentTr == null ? localPosition : parentTr.TransformPoint(localPosition); }
            set { localPosition = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTr == null ? lrot : parentTr.rotation * lrot; }
            set { lrot = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return lrot.eulerAngles; }
            set { lrot = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentTr == null ? lscale : Vector3.Scale(parentTr.lossyScale, lscale); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPosition, lrot, lscale);
                return parentTr == null ? local : parentTr.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get { return localToWorldMatrix.inverse; }
        }

        public Transform root
        {
            get { return parentTr == null ? this : parentTr.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            // This stub iterates a copy of the child list, so reparenting children inside a
            // foreach still visits every original child, while Unity's enumerator reads the live
            // list by index and can skip children when they move.
            return children.ToArray().GetEnumerator();
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = lrot * Vector3.Scale(p, lscale) + localPosition;
            return parentTr == null ? q : parentTr.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = Quaternion.Inverse(lrot) * ((parentTr == null ? p : parentTr.InverseTransformPoint(p)) - localPosition);
            return new Vector3(Div(q.x, lscale.x), Div(q.y, lscale.y), Div(q.z, lscale.z));
        }

        static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public Vector3 TransformDirection(float x, float y, float z)
        {
            return TransformDirection(new Vector3(x, y, z));
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
            {
                lrot = lrot * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero)
            {
                rotation = Quaternion.LookRotation(dir, worldUp);
            }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTr)
            {
                return;
            }
            if (p != null && p.IsChildOf(this))
            {
                Debug.LogError("Cannot make '" + name + "' a child of its own descendant '" + p.name + "'.");
                return;
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            DetachFromParent();
            parentTr = p;
            (p == null ? roots : p.children).Add(this);
            if (worldPositionStays)
            {
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                lscale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                rotation = rot;
                position = pos;
            }
            if (wasActive != gameObject.activeInHierarchy)
            {
                Host.Propagate(gameObject, !wasActive);
            }
        }

        internal void AttachRaw(Transform p)
        {
            DetachFromParent();
            parentTr = p;
            p.children.Add(this);
        }

        internal void DetachFromParent()
        {
            (parentTr == null ? roots : parentTr.children).Remove(this);
            parentTr = null;
        }

        List<Transform> Siblings
        {
            get { return parentTr == null ? roots : parentTr.children; }
        }

        public int GetSiblingIndex()
        {
            return Siblings.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> list = Siblings;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parentTr)
            {
                if (t == p)
                {
                    return true;
                }
            }
            return false;
        }

        public void DetachChildren()
        {
            foreach (Transform child in children.ToArray())
            {
                child.SetParent(null, true);
            }
        }

        // Finds a child by name, or a descendant by path "a/b/c"; inactive ones too.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        // AddComponent<RectTransform> on an object with a plain Transform: same place in the tree.
        internal RectTransform ReplaceWithRect()
        {
            var r = new RectTransform { go = go };
            r.parentTr = parentTr;
            List<Transform> list = Siblings;
            list[list.IndexOf(this)] = r;
            r.localPosition = localPosition;
            r.lrot = lrot;
            r.lscale = lscale;
            foreach (Transform child in children)
            {
                child.parentTr = r;
                r.children.Add(child);
            }
            destroyed = true;
            return r;
        }

        // Instantiate: local values from the original.
        internal virtual void CopyFrom(Transform t)
        {
            lpos = t.lpos;
            lrot = t.lrot;
            lscale = t.lscale;
        }
    }
}
