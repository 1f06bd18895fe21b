// Stand-in for the engine: UnityEngine.Object (names, destruction, cloning with Instantiate, lookups).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		private static int s_NextId;

		private int m_InstanceID = ++s_NextId;
		private string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID()
		{
			if (m_InstanceID == 0)
				m_InstanceID = ++s_NextId;
			return m_InstanceID;
		}

		internal static bool IsAlive(Object o)
		{
			return (object)o != null && !o.m_Destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !IsAlive(a), bNull = !IsAlive(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return IsAlive(o);
		}

		public override bool Equals(object other)
		{
			if (other == null)
				return m_Destroyed;
			return other is Object o && this == o;
		}

		public override int GetHashCode()
		{
			return GetInstanceID();
		}

		public override string ToString()
		{
			return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";
		}

		// ---- destruction ----

		public static void Destroy(Object obj)
		{
			if (IsAlive(obj))
				EngineLoop.QueueDestroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsAlive(obj))
				DestroyNow(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!IsAlive(obj))
				return;
			if (obj is GameObject go)
				go.DestroyHierarchy();
			else if (obj is Transform t)
				Debug.LogError("Can't destroy Transform component of '" + t.gameObject.name + "'. Destroy the game object instead.");
			else if (obj is Component c)
				c.gameObject.RemoveComponent(c);
			else
				obj.m_Destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component c)
				go = c.gameObject;
			if (go != null)
				go.transform.root.gameObject.m_KeepOnLoad = true;
		}

		// ---- lookups ----

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EnumerateSceneObjects(type))
				return o;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in EnumerateSceneObjects(typeof(T)))
				list.Add((T)o);
			return list.ToArray();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return new List<Object>(EnumerateSceneObjects(type)).ToArray();
		}

		// Active scene objects and their components (loaded prefabs are not in the scene).
		private static IEnumerable<Object> EnumerateSceneObjects(Type type)
		{
			List<GameObject> objects = EngineLoop.SceneObjects;
			int count = objects.Count;
			for (int i = 0; i < count && i < objects.Count; i++)
			{
				GameObject go = objects[i];
				if (!IsAlive(go) || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					yield return go;
				foreach (Component c in go.m_Components.ToArray())
				{
					if (IsAlive(c) && type.IsInstanceOfType(c))
						yield return c;
				}
			}
		}

		// ---- Instantiate ----

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)CloneObject(original, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)CloneObject(original, true, position, rotation);
		}

		private static Object CloneObject(Object original, bool setPose, Vector3 position, Quaternion rotation)
		{
			if (!IsAlive(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			if (srcGo == null && original is Component comp)
				srcGo = comp.gameObject;
			if (srcGo == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.m_InstanceID = ++s_NextId;
				copy.name = original.name + "(Clone)";
				Dictionary<object, object> none = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
				Serialization.CopyFields(original, copy, none);
				return copy;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneHierarchy(srcGo, null, map);
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (pair.Key is Component src && !(src is Transform))
					Serialization.CopyFields(src, pair.Value, map);
			}
			root.name = srcGo.name + "(Clone)";
			Transform t = root.transform;
			if (setPose)
			{
				t.localPosition = position;
				t.localRotation = rotation;
			}
			else
			{
				t.localPosition = srcGo.transform.position;
				t.localRotation = srcGo.transform.rotation;
			}
			root.RegisterHierarchy();
			if (root.activeInHierarchy)
				root.PropagateActivation(true);
			return original is Component ? (Object)map[original] : root;
		}

		private static GameObject CloneHierarchy(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject dst = new GameObject(src.name, false, true);
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.layer = src.layer;
			dst.tag = src.tag;
			dst.m_ActiveSelf = src.activeSelf;
			Transform st = src.transform, dt = dst.transform;
			dt.m_LocalPosition = st.m_LocalPosition;
			dt.m_LocalRotation = st.m_LocalRotation;
			dt.m_LocalScale = st.m_LocalScale;
			if (parent != null)
				dt.AttachTo(parent);
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || !IsAlive(c))
					continue;
				Component copy = dst.CreateComponent(c.GetType());
				if (c is Behaviour b)
					((Behaviour)copy).m_Enabled = b.m_Enabled;
				map[c] = copy;
			}
			foreach (Transform child in st.m_Children)
				CloneHierarchy(child.gameObject, dt, map);
			return dst;
		}
	}

	// Field copying and defaults following the engine's serializer rules (shared by Instantiate and the asset loader).
	internal static class Serialization
	{
		private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		// Engine and add-on stand-in types keep their state in fields of any visibility.
		internal static bool IsEngineType(Type t)
		{
			string asm = t.Assembly.GetName().Name;
			return asm == "UnityEngine" || asm == "Plugins";
		}

		private static bool IsCoreType(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(GameObject);
		}

		internal static FieldInfo[] SerializedFields(Type type)
		{
			lock (s_Fields)
			{
				if (s_Fields.TryGetValue(type, out FieldInfo[] cached))
					return cached;
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(object) && !IsCoreType(t); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsNotSerialized || f.IsDefined(typeof(CompilerGeneratedAttribute)) && !IsEngineType(t) || typeof(Delegate).IsAssignableFrom(f.FieldType))
							continue;
						if (IsEngineType(t) || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly)
							list.Add(f);
					}
				}
				FieldInfo[] arr = list.ToArray();
				s_Fields[type] = arr;
				return arr;
			}
		}

		internal static bool IsSerializableClass(Type t)
		{
			return t != typeof(string) && !t.IsAbstract && !t.IsInterface && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType;
		}

		internal static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		// Copies the serialized fields of src into dst; references to objects in the map are redirected to their copies.
		internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType()))
			{
				if (TryCopy(f.GetValue(src), f.FieldType, map, IsEngineType(f.DeclaringType), 0, out object value))
					f.SetValue(dst, value);
			}
		}

		private static bool TryCopy(object value, Type declared, Dictionary<object, object> map, bool engine, int depth, out object result)
		{
			result = value;
			if (value == null)
			{
				if (engine)
					return true;
				result = EmptyValue(declared, depth);
				return true;
			}
			if (value is Object obj)
			{
				if (map.TryGetValue(obj, out object mapped))
					result = mapped;
				return true;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || value is decimal)
				return true;
			// Any struct that is not an engine type is copied field by field here, even one
			// without [Serializable]; Unity's serializer skips fields of such struct types.
			if (t.IsValueType)
			{
				if (IsEngineType(t))
					return true;
				object boxed = RuntimeHelpers.GetObjectValue(value);
				CopyFields(value, boxed, map);
				result = boxed;
				return true;
			}
			if (depth > 7)
				return false;
			if (t.IsArray)
			{
				Array src = (Array)value;
				Type et = t.GetElementType();
				Array arr = Array.CreateInstance(et, src.Length);
				for (int i = 0; i < src.Length; i++)
				{
					if (TryCopy(src.GetValue(i), et, map, engine, depth + 1, out object e))
						arr.SetValue(e, i);
				}
				result = arr;
				return true;
			}
			if (IsList(t))
			{
				IList src = (IList)value;
				IList list = (IList)Activator.CreateInstance(t);
				Type et = t.GetGenericArguments()[0];
				foreach (object item in src)
				{
					TryCopy(item, et, map, engine, depth + 1, out object e);
					list.Add(e);
				}
				result = list;
				return true;
			}
			// The copy here takes the value's runtime type; Unity's serializer goes by the field's
			// declared type (without [SerializeReference]), so a derived instance in a base-typed
			// field comes back as the base class there.
			if (IsSerializableClass(t))
			{
				object copy = CreateInstance(t);
				CopyFields(value, copy, map);
				result = copy;
				return true;
			}
			// Engine helper classes (curves and the like) are shared; anything else is not serialized.
			return IsEngineType(t) && !(value is IEnumerable);
		}

		// The value the serializer gives a missing field: empty arrays and lists, fresh serializable classes.
		internal static object EmptyValue(Type t, int depth)
		{
			if (t.IsArray)
				return Array.CreateInstance(t.GetElementType(), 0);
			if (IsList(t))
				return Activator.CreateInstance(t);
			if (depth < 7 && IsSerializableClass(t) && !t.IsValueType)
			{
				object o = CreateInstance(t);
				FillDefaults(o, depth + 1);
				return o;
			}
			return null;
		}

		internal static void FillDefaults(object target, int depth)
		{
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				if (!IsEngineType(f.DeclaringType) && f.GetValue(target) == null)
				{
					object v = EmptyValue(f.FieldType, depth);
					if (v != null)
						f.SetValue(target, v);
				}
			}
		}

		internal static object CreateInstance(Type t)
		{
			if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return RuntimeHelpers.GetUninitializedObject(t);
		}
	}
}
