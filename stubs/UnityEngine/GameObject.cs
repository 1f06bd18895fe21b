// Stand-in for the engine: GameObject (components, active state, tags, layers, Find, messages).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		internal bool m_Registered;
		internal bool m_KeepOnLoad;
		private bool m_BeingDestroyed;
		private Transform m_Transform;

		/// <summary>
		/// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error for others.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string can be set here; Unity throws when the tag is not defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false, false)
		{
			RegisterHierarchy();
		}

		// Objects built by Instantiate or the asset loader: registered (or kept as assets) by their builder.
		internal GameObject(string name, bool asset, bool unused)
		{
			this.name = name;
			m_IsAsset = asset;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!m_ActiveSelf || m_Destroyed)
					return false;
				Transform p = m_Transform.m_Parent;
				return p == null ? !m_IsAsset : p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			if (activeInHierarchy != was)
				PropagateActivation(!was);
		}

		// Awake/OnEnable or OnDisable for this object and its active children, after a change of activeInHierarchy.
		internal void PropagateActivation(bool active)
		{
			foreach (Component c in m_Components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || !IsAlive(mb))
					continue;
				if (active)
				{
					if (!activeInHierarchy)
						return;
					mb.DoAwake();
					if (mb.m_Enabled && activeInHierarchy)
						mb.DoEnable();
				}
				else if (mb.m_Enabled && mb.m_Awakened)
				{
					mb.DoDisable();
					mb.StopAllCoroutines();
				}
			}
			foreach (Transform child in transform.m_Children.ToArray())
			{
				if (child.gameObject.m_ActiveSelf && active == child.gameObject.activeInHierarchy)
					child.gameObject.PropagateActivation(active);
			}
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		// ---- scene registry ----

		internal void RegisterHierarchy()
		{
			if (m_IsAsset)
				return;
			if (!m_Registered)
			{
				m_Registered = true;
				EngineLoop.RegisterObject(this);
			}
			foreach (Transform child in transform.m_Children)
				child.gameObject.RegisterHierarchy();
		}

		internal void DestroyHierarchy()
		{
			if (m_BeingDestroyed)
				return;
			List<GameObject> all = new List<GameObject>();
			Collect(all);
			foreach (GameObject go in all)
				go.m_BeingDestroyed = true;
			List<MonoBehaviour> enabled = new List<MonoBehaviour>();
			foreach (GameObject go in all)
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.m_Components)
				{
					if (c is MonoBehaviour mb && IsAlive(mb) && mb.m_Enabled && mb.m_Awakened)
						enabled.Add(mb);
				}
			}
			foreach (MonoBehaviour mb in enabled)
				mb.DoDisable();
			foreach (GameObject go in all)
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c is MonoBehaviour mb && IsAlive(mb) && mb.m_Awakened)
						mb.DoDestroy();
				}
			}
			transform.DetachFromParent();
			foreach (GameObject go in all)
			{
				foreach (Component c in go.m_Components)
					c.MarkDestroyed();
				go.m_Destroyed = true;
			}
		}

		// This object followed by its descendants.
		private void Collect(List<GameObject> list)
		{
			list.Add(this);
			foreach (Transform child in transform.m_Children)
				child.gameObject.Collect(list);
		}

		internal void RemoveComponent(Component c)
		{
			if (c is MonoBehaviour mb && mb.m_Awakened)
			{
				if (mb.m_Enabled && activeInHierarchy)
					mb.DoDisable();
				mb.DoDestroy();
			}
			m_Components.Remove(c);
			c.MarkDestroyed();
		}

		// ---- components ----

		internal Component CreateComponent(Type type)
		{
			Component c = (Component)Serialization.CreateInstance(type);
			c.m_GameObject = this;
			m_Components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType) || componentType == typeof(Transform))
			{
				Debug.LogError("AddComponent: cannot add a component of type " + componentType + " to '" + name + "'.");
				return null;
			}
			// Only the first type of each RequireComponent (m_Type0) is added here; Unity adds
			// each of the up to three types the attribute names.
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (req.m_Type0 != null && !req.m_Type0.IsAbstract && GetComponent(req.m_Type0) == null)
					AddComponent(req.m_Type0);
			}
			Component c = CreateComponent(componentType);
			if (!m_IsAsset)
				Serialization.FillDefaults(c, 0);
			if (c is MonoBehaviour mb && activeInHierarchy)
			{
				mb.DoAwake();
				if (mb.m_Enabled && activeInHierarchy)
					mb.DoEnable();
			}
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
			{
				if (c.GetType().Name == type || c.GetType().FullName == type)
					return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
			{
				if (c is T t)
					list.Add(t);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentInChildren(type, false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return null;
			Component c = GetComponent(type);
			if (c != null)
				return c;
			foreach (Transform child in transform.m_Children)
			{
				c = child.gameObject.GetComponentInChildren(type, includeInactive);
				if (c != null)
					return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		private void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in m_Components)
			{
				if (c is T t)
					list.Add(t);
			}
			foreach (Transform child in transform.m_Children)
				child.gameObject.CollectInChildren(list, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)GetComponentInParent(typeof(T));
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transform; t != null; t = t.m_Parent)
			{
				if (!t.gameObject.activeInHierarchy)
					continue;
				Component c = t.gameObject.GetComponent(type);
				if (c != null)
					return c;
			}
			return null;
		}

		// ---- legacy shortcuts ----

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		// ---- Find ----

		public static GameObject Find(string name)
		{
			bool rootOnly = name.StartsWith("/");
			string path = rootOnly ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			List<GameObject> objects = EngineLoop.SceneObjects;
			for (int i = 0; i < objects.Count; i++)
			{
				GameObject go = objects[i];
				if (go.m_Destroyed || go.name != first || !go.activeInHierarchy || rootOnly && go.transform.m_Parent != null)
					continue;
				if (slash < 0)
					return go;
				Transform t = go.transform.Find(path.Substring(slash + 1));
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}

		// ---- messages ----

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName)
		{
			SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, object value)
		{
			SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			SendMessageUpwards(methodName, null, options);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = transform; t != null; t = t.m_Parent)
				received |= t.gameObject.Deliver(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		private bool Broadcast(string methodName, object value)
		{
			bool received = Deliver(methodName, value);
			foreach (Transform child in transform.m_Children.ToArray())
				received |= child.gameObject.Broadcast(methodName, value);
			return received;
		}

		// Calls the method on every script of this object (disabled scripts too); false when none has it.
		internal bool Deliver(string methodName, object value)
		{
			if (!activeInHierarchy)
				return false;
			bool received = false;
			foreach (Component c in m_Components.ToArray())
			{
				if (c is MonoBehaviour mb && IsAlive(mb))
					received |= mb.InvokeMessage(methodName, value);
			}
			return received;
		}
	}
}
