// Stands in for UnityEngine.Component, Transform, RectTransform, Behaviour and MonoBehaviour: the parts
// a script is made of, the hierarchy (positions without rotation or scale maths) and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject owner;

        internal void Attach(GameObject go) { owner = go; }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
    }

    public class Transform : Component
    {
        Transform parentTm;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTm; }
            set { SetParent(value); }
        }

        public Vector3 position
        {
            // The world position is the parent's position plus localPosition, so the parent's
            // rotation and scale, which Unity applies, are left out: a child at (1, 0, 0) under a
            // parent at (5, 0, 0) scaled by 2 is at (6, 0, 0) here, not (7, 0, 0).
            get { return parentTm == null ? localPosition : parentTm.position + localPosition; }
            set { localPosition = parentTm == null ? value : value - parentTm.position; }
        }

        public Transform root { get { return parentTm == null ? this : parentTm.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTm) return;
            var go = gameObject;
            bool was = go.activeInHierarchy;
            var world = position;
            if (parentTm != null) parentTm.children.Remove(this);
            else Player.roots.Remove(go);
            parentTm = newParent;
            if (parentTm != null) parentTm.children.Add(this);
            else if (!go.isAsset) Player.roots.Add(go);
            if (worldPositionStays) position = world;
            bool now = go.activeInHierarchy;
            if (was != now) Player.ActiveChanged(go, now);
        }

        internal void SetParentRaw(Transform newParent)
        {
            parentTm = newParent;
            newParent.children.Add(this);
        }

        public void SetAsLastSibling()
        {
            if (parentTm == null) return;
            parentTm.children.Remove(this);
            parentTm.children.Add(this);
        }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var child in t.children)
                    if (child.name == part) { next = child; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public Vector2 sizeDelta = new Vector2(100, 30);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>
        /// The rect is always centred, as with a pivot of (0.5, 0.5); Unity offsets it by the
        /// RectTransform's actual pivot.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            // The size is written straight into sizeDelta, which matches Unity only when the
            // anchors meet at one point.
            if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started, enableDelivered;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (Player.running && awoken && gameObject.activeInHierarchy)
                {
                    if (value) Player.Enable(this); else Player.Disable(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError(string.Format("Coroutine couldn't be started because the the game object '{0}' is inactive!", name));
                return null;
            }
            return Player.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines() { Player.StopCoroutines(this); }
    }
}
