/*
 * Stand-in for the game engine's object model and player loop (not the engine itself): objects,
 * components, the lifecycle messages the scripts rely on, coroutines, deferred destruction and scene
 * loading. The host drives it: it builds scenes through Engine.SceneBuilder and calls Engine.Step
 * once a frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class Object
	{
		internal bool destroyed;
		string mName = string.Empty;
		public virtual string name { get { return mName; } set { mName = value; } }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object x, Object y)
		{
			if (ReferenceEquals(x, null)) return !Alive(y);
			if (ReferenceEquals(y, null)) return !Alive(x);
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && !Alive(this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static Object Instantiate(Object original)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			// Only a GameObject can be cloned here: a Component argument fails this cast with
			// InvalidCastException. Unity instead clones the component's GameObject and returns
			// the matching component on the copy.
			return Engine.Clone((GameObject)original);
		}
		public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects."); return; }
			go.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true, prefab, keep;
		public Transform transform { get; }

		public GameObject(string name = "New Game Object") : this(name, Engine.PrefabMode) { }
		internal GameObject(string name, bool asPrefab)
		{
			this.name = name;
			prefab = asPrefab;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			if (!asPrefab) Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get { return !prefab && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool before = activeInHierarchy;
			activeSelfValue = value;
			Engine.ActivationChanged(this, before);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy) return default(T);
			Component c = GetComponent(typeof(T));
			if (c != null) return (T)(object)c;
			foreach (Transform child in transform.children)
			{
				T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
				if (found != null) return found;
			}
			return default(T);
		}
		public T GetComponentInParent<T>()
		{
			// This stub also finds components on inactive objects, whereas Unity's
			// GetComponentInParent by default returns only components on active GameObjects.
			for (Transform t = transform; t != null; t = t.parent)
			{
				Component c = t.gameObject.GetComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public void SendMessage(string methodName)
		{
			// A message that no behaviour has is ignored silently here, unlike Unity, whose
			// default SendMessage option logs an error when there is no receiver.
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, methodName);
		}

		public static GameObject Find(string name)
		{
			// The name must match whole here: a path such as Parent/Child finds nothing, whereas
			// Unity's GameObject.Find treats slashes as a hierarchy path.
			return Engine.objects.FirstOrDefault(o => !o.destroyed && o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform mParent;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return mParent; }
			set
			{
				bool before = gameObject.activeInHierarchy;
				if (mParent != null) mParent.children.Remove(this);
				mParent = value;
				if (value != null) value.children.Add(this);
				Engine.ActivationChanged(gameObject, before);
			}
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool mEnabled = true;
		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy) Engine.Send(b, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal bool done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

		internal bool Ready()
		{
			switch (wait)
			{
				case WaitForSeconds w: return Time.time >= w.until;
				case Coroutine c: return c.done;
				case WWW www: return www.isDone;
				case AsyncOperation op: return op.isDone;
				// Any other yielded value, WaitForEndOfFrame included, resumes on the next Step;
				// Unity resumes WaitForEndOfFrame at the end of the same frame.
				default: return true;
			}
		}

		// Runs up to the next yield; a yielded IEnumerator runs at once as a nested routine.
		internal void Step()
		{
			wait = null;
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Engine.LogException(e); done = true; return; }
				if (!moved) { stack.Pop(); done = stack.Count == 0; continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				if (y is WaitForSeconds w) w.until = Time.time + w.seconds;
				wait = y;
				return;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal int order;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			c.Step();
			if (!c.done) Engine.coroutines.Add(c);
			return c;
		}
	}

	public static class Engine
	{
		/// <summary>Seconds of game time a frame stands for (Time.deltaTime).</summary>
		public static float StepSeconds = 1f / 30f;
		public static TextWriter Out = Console.Out;
		/// <summary>Scene names in build order; a scene's build index is its place here.</summary>
		public static List<string> BuildList = new List<string>();
		/// <summary>Called with a scene name to create that scene's objects.</summary>
		public static Action<string> SceneBuilder;
		/// <summary>While set, new GameObjects are prefabs: kept outside every scene and never run.</summary>
		public static bool PrefabMode;
		public static bool QuitRequested { get; private set; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static List<MonoBehaviour> building;
		static int created;
		static string pendingLevel;
		static AsyncOperation pendingOp;
		internal static string levelName = string.Empty;
		internal static int levelIndex = -1;

		public static void Log(string line) { Out.WriteLine(line); }
		internal static void LogException(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			MethodBase at = new System.Diagnostics.StackTrace(e).GetFrames().Select(f => f.GetMethod()).FirstOrDefault(m => m?.DeclaringType?.Assembly != typeof(Engine).Assembly);
			Log("[exception] " + e.GetType().Name + ": " + e.Message + (at == null ? "" : " (at " + at.DeclaringType.Name + "." + at.Name + ")"));
		}

		/// <summary>Drops every object, coroutine and pending load, as at a new start of the player.</summary>
		public static void Reset()
		{
			objects = new List<GameObject>();
			coroutines = new List<Coroutine>();
			pendingDestroy.Clear();
			pendingLevel = null;
			pendingOp = null;
			levelName = string.Empty;
			levelIndex = -1;
			QuitRequested = false;
			Time.time = 0f;
			Input.Clear();
		}

		// ---------------------------------------------------------------- messages
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
				methods[key] = m;
			}
			return m;
		}

		/// <summary>Calls the named message on the behaviour if it has it; exceptions are logged as the player does.</summary>
		internal static void Send(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), name, args.Length);
			if (m == null) return;
			// A message that returns IEnumerator is only invoked, so its iterator body never runs;
			// Unity runs a Start written as an IEnumerator as a coroutine.
			try { m.Invoke(b, args); }
			catch (Exception e) { LogException(e); }
		}

		static void Wake(MonoBehaviour b)
		{
			if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
		}

		internal static void Added(Component c)
		{
			if (!(c is MonoBehaviour b) || c.gameObject.prefab) return;
			b.order = ++created;
			if (building != null) building.Add(b);
			else if (c.gameObject.activeInHierarchy) Wake(b);
		}

		static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly = false)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToList())
				if (!activeOnly || child.gameObject.activeSelf)
					foreach (GameObject g in Tree(child.gameObject, activeOnly)) yield return g;
		}

		internal static void ActivationChanged(GameObject go, bool before)
		{
			if (go.prefab || building != null || before == go.activeInHierarchy) return;
			foreach (GameObject g in Tree(go, true).ToList())
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
				{
					if (before) { if (b.awoken && b.enabled) Send(b, "OnDisable"); coroutines.RemoveAll(c => c.owner == b); }
					else Wake(b);
				}
		}

		// ---------------------------------------------------------------- instantiate
		internal static GameObject Clone(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(original, null, map);
			root.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
			var added = new List<MonoBehaviour>();
			foreach (GameObject g in Tree(root))
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>()) { b.order = ++created; added.Add(b); }
			foreach (MonoBehaviour b in added)
				if (!b.destroyed && b.gameObject.activeInHierarchy) Wake(b);
			return root;
		}

		static GameObject CloneTree(GameObject from, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(from.name, false) { activeSelfValue = from.activeSelfValue };
			map[from] = go;
			map[from.transform] = go.transform;
			go.transform.localPosition = from.transform.localPosition;
			go.transform.localScale = from.transform.localScale;
			if (parent != null) { go.transform.parent = parent; }
			foreach (Component c in from.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in from.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static bool Serialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f)) f.SetValue(to, CloneValue(f.GetValue(from), map));
		}

		// The engine's serialized copy: references into the copied tree are re-pointed at the copy.
		static object CloneValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list) copy.Add(CloneValue(item, map));
				return copy;
			}
			if (v.GetType().IsSerializable && v.GetType().Assembly != typeof(object).Assembly)
			{
				object copy = Activator.CreateInstance(v.GetType(), true);
				CopyFields(v, copy, map);
				return copy;
			}
			return v;
		}

		// ---------------------------------------------------------------- destroy
		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null) return;
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				List<GameObject> tree = Tree(go).ToList();
				foreach (GameObject g in tree)
					foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Teardown(b);
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
					objects.Remove(g);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour b) Teardown(b);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Teardown(MonoBehaviour b)
		{
			if (b.destroyed) return;
			coroutines.RemoveAll(c => c.owner == b);
			if (!b.awoken) return;
			if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
			Send(b, "OnDestroy");
			coroutines.RemoveAll(c => c.owner == b);
		}

		// ---------------------------------------------------------------- scenes
		internal static AsyncOperation RequestLoad(string name)
		{
			if (!BuildList.Contains(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return new AsyncOperation();
			}
			pendingLevel = name;
			return pendingOp = new AsyncOperation();
		}

		/// <summary>Loads a scene at once, as the player does with its first scene.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject root in objects.Where(o => o.transform.parent == null && !o.keep && !o.destroyed).ToList()) DestroyNow(root);
			levelName = name;
			levelIndex = BuildList.IndexOf(name);
			Log("[scene] " + name);
			building = new List<MonoBehaviour>();
			List<MonoBehaviour> made = building;
			try { SceneBuilder?.Invoke(name); }
			finally { building = null; }
			foreach (MonoBehaviour b in made)
				if (!b.destroyed && b.gameObject.activeInHierarchy) Wake(b);
			foreach (MonoBehaviour b in Live().Where(b => b.awoken && b.gameObject.activeInHierarchy).ToList())
				Send(b, "OnLevelWasLoaded", levelIndex);
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return objects.Where(o => !o.destroyed).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed).OrderBy(b => b.order);
		}

		/// <summary>The live scene objects, in the order they were made.</summary>
		public static List<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToList(); } }

		// ---------------------------------------------------------------- the frame
		public static void Step()
		{
			// Time moves by the fixed StepSeconds each frame, unlike Unity, where Time.time
			// follows the measured frame time.
			Time.time += StepSeconds;
			for (bool any = true; any;)
			{
				any = false;
				foreach (MonoBehaviour b in Live().Where(b => !b.started && b.awoken && b.enabled && b.gameObject.activeInHierarchy).ToList())
				{
					if (b.started || b.destroyed) continue;
					b.started = any = true;
					Send(b, "Start");
				}
			}
			// Each frame sends only Start and Update; Unity's loop also calls FixedUpdate,
			// LateUpdate and OnGUI, which this stub never sends.
			foreach (MonoBehaviour b in Live().Where(b => b.started).ToList())
				if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Send(b, "Update");
			foreach (Coroutine c in coroutines.ToList())
				if (!c.done && coroutines.Contains(c) && c.Ready()) c.Step();
			coroutines.RemoveAll(c => c.done);
			EndOfFrame();
			Input.NextFrame();
		}

		static void EndOfFrame()
		{
			List<KeyValuePair<Object, float>> due = pendingDestroy.Where(p => p.Value <= Time.time + 1e-4f).ToList();
			pendingDestroy.RemoveAll(due.Contains);
			foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
			if (pendingLevel != null)
			{
				string name = pendingLevel;
				AsyncOperation op = pendingOp;
				pendingLevel = null;
				LoadScene(name);
				op.isDone = true;
			}
		}

		/// <summary>Application.Quit: every live behaviour hears OnApplicationQuit, and the host stops.</summary>
		internal static void Quit()
		{
			if (QuitRequested) return;
			QuitRequested = true;
			foreach (MonoBehaviour b in Live().Where(b => b.awoken && b.gameObject.activeInHierarchy).ToList()) Send(b, "OnApplicationQuit");
		}
	}
}
