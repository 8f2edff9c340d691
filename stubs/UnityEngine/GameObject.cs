// Stand-in for Unity's engine (UnityEngine): a scene object holding a transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool keepOnLoad;
		internal bool isAsset;
		Transform m_Transform;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object", false)
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		internal GameObject(string name, bool asset)
		{
			objectName = name;
			isAsset = asset;
			m_Transform = new RectTransform();
			m_Transform.go = this;
			components.Add(m_Transform);
			if (!asset)
			{
				PlayerLoop.roots.Add(this);
			}
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return m_Tag; }
			set { m_Tag = value; }
		}

		public int layer { get; set; }

		public bool CompareTag(string tag)
		{
			return m_Tag == tag;
		}

		#region Active state

		public bool activeSelf
		{
			get { return activeSelfFlag; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (isAsset || !activeSelfFlag)
				{
					return false;
				}
				Transform p = m_Transform.parentRef;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		/// <summary>OnEnable/OnDisable down the hierarchy when the object's active state in the hierarchy changes.</summary>
		public void SetActive(bool value)
		{
			if (activeSelfFlag == value || destroyed)
			{
				return;
			}
			bool before = activeInHierarchy;
			activeSelfFlag = value;
			bool after = activeInHierarchy;
			if (before != after)
			{
				PlayerLoop.ActiveChanged(this, after);
			}
		}

		#endregion

		#region Components

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Adds the component; Awake and OnEnable run at once when the object is active.</summary>
		public Component AddComponent(Type componentType)
		{
			Component c = AddComponentInternal(componentType);
			SerializedFields.FillPlaceholders(c);
			if (activeInHierarchy && c is Behaviour)
			{
				PlayerLoop.Awaken((Behaviour)c);
			}
			return c;
		}

		internal Component AddComponentInternal(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				return m_Transform;
			}
			foreach (object a in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				RequireComponent r = (RequireComponent)a;
				foreach (Type needed in new Type[] { r.m_Type0, r.m_Type1, r.m_Type2 })
				{
					if (needed != null && GetComponent(needed) == null)
					{
						AddComponent(needed);
					}
				}
			}
			return Attach(componentType);
		}

		/// <summary>A new component of exactly that type, with no messages and no required components.</summary>
		internal Component Attach(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (c.GetType().Name == type && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					found.Add(c);
				}
			}
			return found.ToArray();
		}

		public T[] GetComponents<T>()
		{
			return Cast<T>(GetComponents(typeof(T)));
		}

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentInChildren(type, false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			Component[] all = GetComponentsInChildren(type, includeInactive);
			return all.Length > 0 ? all[0] : null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T), false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		/// <summary>This object's and its descendants' components, depth first; inactive objects only when asked.</summary>
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(this, type, includeInactive, found);
			return found.ToArray();
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return Cast<T>(GetComponentsInChildren(typeof(T), false));
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_Transform; t != null; t = t.parentRef)
			{
				Component c = t.gameObject.GetComponent(type);
				if (c != null)
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)GetComponentInParent(typeof(T));
		}

		public T[] GetComponentsInParent<T>()
		{
			List<Component> found = new List<Component>();
			for (Transform t = m_Transform; t != null; t = t.parentRef)
			{
				found.AddRange(t.gameObject.GetComponents(typeof(T)));
			}
			return Cast<T>(found.ToArray());
		}

		static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !go.activeInHierarchy && !go.isAsset)
			{
				return;
			}
			found.AddRange(go.GetComponents(type));
			foreach (Transform child in go.m_Transform.children)
			{
				CollectInChildren(child.gameObject, type, includeInactive, found);
			}
		}

		static T[] Cast<T>(Component[] all)
		{
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++)
			{
				result[i] = (T)(object)all[i];
			}
			return result;
		}

		#endregion

		#region Finding

		/// <summary>The first active scene object with that name; a name with '/' is a path from an object down its children.</summary>
		public static GameObject Find(string name)
		{
			string first = name;
			string rest = null;
			bool fromRoot = name.StartsWith("/");
			if (fromRoot)
			{
				name = name.Substring(1);
				first = name;
			}
			int slash = name.IndexOf('/');
			if (slash >= 0)
			{
				first = name.Substring(0, slash);
				rest = name.Substring(slash + 1);
			}
			foreach (GameObject go in PlayerLoop.AllSceneObjects())
			{
				if (go.objectName != first || (fromRoot && go.m_Transform.parentRef != null))
				{
					continue;
				}
				GameObject target = go;
				if (rest != null)
				{
					Transform t = go.m_Transform.Find(rest);
					target = t != null ? t.gameObject : null;
				}
				if (target != null && target.activeInHierarchy)
				{
					return target;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in PlayerLoop.AllSceneObjects())
			{
				if (go.m_Tag == tag && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindWithTag(tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in PlayerLoop.AllSceneObjects())
			{
				if (go.m_Tag == tag && go.activeInHierarchy)
				{
					found.Add(go);
				}
			}
			return found.ToArray();
		}

		#endregion
	}
}
