// Stand-in for Unity's UnityEngine.GameObject: components, activation, tags, scene membership.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _dying;
        internal SceneData _scene;
        Transform _transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components.Contains(typeof(RectTransform));
            _transform = rect ? new RectTransform() : new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            Engine.Register(this);
            foreach (Type t in components)
            {
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
            }
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => !_destroyed && !_dying && _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when a tag that is not
        /// defined in the project is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Scene scene => new Scene(_transform.root.gameObject._scene);

        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (was != activeInHierarchy) Engine.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(_transform is RectTransform)) _transform = _transform.ReplaceWithRect();
                return _transform;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (r != null && GetComponent(r) == null) AddComponent(r);
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            Cloner.FillSerializable(c);
            _components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        internal void SetTransform(Transform t) { _transform = t; _components[0] = t; }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => _components.FirstOrDefault(c => !c._destroyed && type.IsInstanceOfType(c));
        public Component GetComponent(string type) => _components.FirstOrDefault(c => !c._destroyed && c.GetType().Name == type);

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>() => Collect<T>(this, false, false, true).ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(Collect<T>(this, false, false, true)); }
        public Component[] GetComponents(Type type) => _components.Where(c => !c._destroyed && type.IsInstanceOfType(c)).ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => Collect<T>(this, true, false, includeInactive).FirstOrDefault();
        public Component GetComponentInChildren(Type type, bool includeInactive = false) =>
            Collect<Component>(this, true, false, includeInactive).FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Collect<T>(this, true, false, includeInactive).ToArray();
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(Collect<T>(this, true, false, includeInactive));
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => Collect<T>(this, false, true, includeInactive).FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => Collect<T>(this, false, true, includeInactive).ToArray();

        static IEnumerable<T> Collect<T>(GameObject go, bool children, bool parents, bool includeInactive)
        {
            if (includeInactive || go.activeInHierarchy)
            {
                foreach (Component c in go._components.ToArray())
                {
                    if (!c._destroyed && c is T t) yield return t;
                }
            }
            if (children)
            {
                foreach (Transform child in go._transform._children.ToArray())
                {
                    foreach (T t in Collect<T>(child.gameObject, true, false, includeInactive)) yield return t;
                }
            }
            if (parents && go._transform._parent != null)
            {
                foreach (T t in Collect<T>(go._transform._parent.gameObject, false, true, includeInactive)) yield return t;
            }
        }

        public static GameObject Find(string name) =>
            Engine.AllGameObjects.FirstOrDefault(g => g.activeInHierarchy && (g.name == name || g.transform.PathMatches(name)));
    }
}
