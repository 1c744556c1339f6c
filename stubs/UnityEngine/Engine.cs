// Stand-in for the game engine: the player loop (life cycle, coroutines, messages, Destroy, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		class PendingDestroy { public Object obj; public float at; }

		static readonly List<GameObject> s_roots = new List<GameObject>();
		static readonly List<PendingDestroy> s_destroys = new List<PendingDestroy>();
		static readonly HashSet<Component> s_awake = new HashSet<Component>();
		static readonly HashSet<Component> s_started = new HashSet<Component>();
		static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool s_buildingAsset;
		internal static bool s_deferAwake;
		public static bool QuitRequested { get; internal set; }

		internal static void AddRoot(GameObject go) { if (!go.m_asset && !s_roots.Contains(go)) s_roots.Add(go); }
		internal static void RemoveRoot(GameObject go) { s_roots.Remove(go); }
		internal static List<GameObject> Roots() { return s_roots.ToList(); }
		internal static IEnumerable<GameObject> AllObjects()
		{
			var list = new List<GameObject>();
			foreach (GameObject r in s_roots.ToArray()) AddTree(r, list);
			return list;
		}
		static void AddTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform c in go.transform.m_children.ToArray()) AddTree(c.gameObject, list);
		}

		// --- reflection calls (Unity finds messages whatever their access) ---
		internal static MethodInfo FindMethod(Type type, string name, int argCount = -1)
		{
			var key = (type, name + "/" + argCount);
			if (s_methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				found = t.GetMethods(Any).Where(m => m.Name == name && !m.IsGenericMethodDefinition && (argCount < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == argCount))
					.OrderBy(m => m.GetParameters().Length).FirstOrDefault();
				if (found != null) break;
			}
			s_methods[key] = found;
			return found;
		}
		internal static bool IsAwake(Component c) { return s_awake.Contains(c); }
		internal static void Call(Component c, string name) { CallWithArg(c, name, null, false); }
		internal static object CallWithArg(Component c, string name, object arg, bool withArg)
		{
			MethodInfo m = FindMethod(c.GetType(), name, withArg ? -1 : 0);
			if (m == null) return null;
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				// The host types its arguments as text.
				Type pt = m.GetParameters()[0].ParameterType;
				if (arg is string s && pt != typeof(string) && pt != typeof(object))
					arg = pt.IsEnum ? Enum.Parse(pt, s) : Convert.ChangeType(s, pt, System.Globalization.CultureInfo.InvariantCulture);
				args = new object[] { arg };
			}
			try { return m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}
		/// <summary>SendMessage; evenInactive also reaches an inactive object, as the UI toolkit's EventDelegate calls a target wired in the editor.</summary>
		public static bool Send(GameObject go, string methodName, object value, bool evenInactive = false)
		{
			bool any = false;
			foreach (Component c in go.m_components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || c.m_destroyed || !evenInactive && !go.activeInHierarchy) continue;
				MethodInfo m = FindMethod(c.GetType(), methodName);
				if (m == null) continue;
				any = true;
				object r = CallWithArg(c, methodName, value, true);
				if (r is IEnumerator e) StartCoroutine(mb, e);
			}
			// False, with no error logged, when no component has the method; Unity's SendMessage
			// logs an error by default when a message finds no receiver.
			return any;
		}

		// --- components and activation ---
		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == typeof(Transform)) return go.transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = go;
			go.m_components.Add(c);
			if (!s_deferAwake && go.activeInHierarchy) Wake(c);
			return c;
		}
		internal static void Wake(Component c)
		{
			if (!s_awake.Contains(c))
			{
				s_awake.Add(c);
				Call(c, "Awake");
			}
			if (c is Behaviour b && b.m_enabled && !c.m_destroyed && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
		}
		internal static void Activate(GameObject go)
		{
			if (s_deferAwake || !go.activeInHierarchy) return;
			foreach (Component c in go.m_components.ToArray())
				if (!c.m_destroyed && go.activeInHierarchy) Wake(c);
			foreach (Transform ch in go.transform.m_children.ToArray())
				if (ch.gameObject.m_activeSelf) Activate(ch.gameObject);
		}
		// Called while the object is still active: OnDisable for the enabled ones, and its coroutines stop.
		internal static void Deactivate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Transform ch in go.transform.m_children.ToArray()) Deactivate(ch.gameObject);
			foreach (Component c in go.m_components.ToArray())
			{
				if (c is MonoBehaviour mb) mb.StopAllCoroutines();
				if (c is Behaviour b && b.m_enabled && s_awake.Contains(c)) Call(c, "OnDisable");
			}
		}

		// --- coroutines ---
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_owner = owner };
			co.m_stack.Push(routine);
			owner.m_coroutines.Add(co);
			Step(co);
			return co;
		}
		static void Step(Coroutine co)
		{
			co.m_wait = null;
			while (!co.m_done)
			{
				IEnumerator top = co.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; co.m_stack.Clear(); }
				if (!more)
				{
					if (co.m_stack.Count > 0) co.m_stack.Pop();
					if (co.m_stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.m_stack.Push(nested); continue; }
				co.m_wait = y;
				co.m_waitFrame = Time.frameCount;
				return;
			}
		}
		static void Finish(Coroutine co)
		{
			co.m_done = true;
			co.m_owner.m_coroutines.Remove(co);
		}
		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.m_wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || co.m_waitFrame == Time.frameCount) return false;
			if (w is Coroutine other) return other.m_done;
			// Any other yielded value resumes on the first frame after the yield, however long it
			// asks to wait; Unity holds a WaitForSeconds until its seconds have passed.
			return true;
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
				foreach (Coroutine co in mb.m_coroutines.ToArray())
					if (!co.m_done && Ready(co, endOfFrame)) Step(co);
		}

		// --- destruction ---
		internal static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			s_destroys.Add(new PendingDestroy { obj = obj, at = Time.time + t });
		}
		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) Deactivate(go);
				DestroyTree(go);
				if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
				else s_roots.Remove(go);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb) mb.StopAllCoroutines();
				if (c is Behaviour b && b.m_enabled && c.gameObject.activeInHierarchy && s_awake.Contains(c)) Call(c, "OnDisable");
				if (s_awake.Contains(c)) Call(c, "OnDestroy");
				c.gameObject.m_components.Remove(c);
				Forget(c);
			}
			else obj.m_destroyed = true;
		}
		static void DestroyTree(GameObject go)
		{
			foreach (Transform ch in go.transform.m_children.ToArray()) DestroyTree(ch.gameObject);
			foreach (Component c in go.m_components.ToArray())
			{
				if (c is MonoBehaviour mb) mb.StopAllCoroutines();
				if (s_awake.Contains(c)) Call(c, "OnDestroy");
				Forget(c);
			}
			go.m_destroyed = true;
		}
		static void Forget(Component c)
		{
			c.m_destroyed = true;
			s_awake.Remove(c);
			s_started.Remove(c);
		}

		// --- Instantiate: copies the tree and the components' serialized fields, remapping references inside the copy ---
		internal static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return CloneAsset(original);
			var map = new Dictionary<Object, Object>();
			bool defer = s_deferAwake;
			s_deferAwake = true;
			GameObject copy;
			try
			{
				copy = CopyTree(src, map);
				copy.name = src.name + "(Clone)";
				foreach (var pair in map.ToArray())
					if (pair.Key is Component sc && !(sc is Transform))
						CopyFields(sc, pair.Value, sc is MonoBehaviour ? typeof(MonoBehaviour) : sc is Behaviour ? typeof(Behaviour) : typeof(Component), map, 0);
			}
			finally { s_deferAwake = defer; }
			Activate(copy);
			// Unlike Unity, which never destroys a copy by itself, a copy of an asset whose name
			// is in SceneBuilder.s_effects is destroyed one second after it is made.
			if (src.m_asset && SceneBuilder.s_effects.Contains(src.name)) Destroy(copy, 1f);
			return original is GameObject ? copy : map[original];
		}
		static Object CloneAsset(Object original)
		{
			var copy = (Object)Activator.CreateInstance(original.GetType(), true);
			foreach (FieldInfo f in AllFields(original.GetType(), typeof(object))) f.SetValue(copy, f.GetValue(original));
			copy.name = original.name + "(Clone)";
			return copy;
		}
		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.m_activeSelf = src.m_activeSelf;
			go.m_built = src.m_built;
			go.m_blank = src.m_blank;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.m_gameObject = go;
				if (c is Behaviour b) ((Behaviour)nc).m_enabled = b.m_enabled;
				go.m_components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform ch in src.transform.m_children)
			{
				GameObject cc = CopyTree(ch.gameObject, map);
				s_roots.Remove(cc);
				cc.transform.m_parent = go.transform;
				go.transform.m_children.Add(cc.transform);
			}
			return go;
		}
		internal static IEnumerable<FieldInfo> AllFields(Type type, Type stop)
		{
			for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Any)) if (!f.IsLiteral && !f.IsInitOnly) yield return f;
		}
		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsNotSerialized) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}
		// What the engine stores: values, engine objects, arrays and lists of them, and [Serializable] classes.
		// Other fields (dictionaries, delegates, ...) are not copied: the copy keeps its own initial value.
		static bool Storable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Storable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Storable(t.GetGenericArguments()[0]);
			return t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t);
		}
		static void CopyFields(object src, object dst, Type stop, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in AllFields(src.GetType(), stop))
				if (IsSerialized(f) && Storable(f.FieldType)) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
		}
		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			// A null list, array or [Serializable] class field stays null in the copy; Unity's
			// serializer gives such a field an empty or freshly built value instead.
			if (v == null || v is string || v.GetType().IsValueType || depth > 8) return v;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a)
			{
				Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (v is IList list)
			{
				var nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) nl.Add(CopyValue(e, map, depth + 1));
				return nl;
			}
			object copy = Activator.CreateInstance(v.GetType(), true);
			CopyFields(v, copy, typeof(object), map, depth + 1);
			return copy;
		}

		// --- the frame ---
		static List<MonoBehaviour> LiveBehaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in AllObjects())
				foreach (Component c in go.m_components)
					if (c is MonoBehaviour mb && !c.m_destroyed) list.Add(mb);
			return list;
		}
		static void CallEach(string name)
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (!mb.m_destroyed && mb.isActiveAndEnabled && s_started.Contains(mb)) Call(mb, name);
		}
		/// <summary>Runs one frame: Start, FixedUpdate steps, Update, coroutines, LateUpdate, end-of-frame coroutines, Destroy, scene load.</summary>
		public static void Frame()
		{
			Time.Advance();
			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				if (mb.m_destroyed || !mb.isActiveAndEnabled || !s_awake.Contains(mb) || s_started.Contains(mb)) continue;
				s_started.Add(mb);
				if (CallWithArg(mb, "Start", null, false) is IEnumerator e) StartCoroutine(mb, e);
			}
			while (Time.NextFixedStep()) CallEach("FixedUpdate");
			CallEach("Update");
			RunCoroutines(false);
			CallEach("LateUpdate");
			RunCoroutines(true);
			// Pending destroys run after the end-of-frame coroutines, so those coroutines still
			// see the objects; in Unity the destroys happen before rendering and so before
			// WaitForEndOfFrame resumes.
			foreach (PendingDestroy d in s_destroys.ToArray())
				if (Time.time >= d.at) { s_destroys.Remove(d); DestroyNow(d.obj); }
			SceneBuilder.LoadPending();
			Input.EndFrame();
			Physics.TapTarget = null;
		}
	}
}
