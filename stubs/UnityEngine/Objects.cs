// Stand-in for the Unity 4 engine (not Unity itself): objects, components and their lifecycle, run
// by the Engine class below, which a host drives frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		private string objectName;
		internal bool destroyed;

		/// <summary>A component's name is its object's, as in Unity.</summary>
		public string name
		{
			get { return this is Component c && !ReferenceEquals(c.gameObject, null) ? c.gameObject.name : objectName; }
			set { if (this is Component c && !ReferenceEquals(c.gameObject, null)) c.gameObject.name = value; else objectName = value; }
		}

		internal virtual bool Alive { get { return !destroyed; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && o.Alive; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || !a.Alive;
			bool bNull = ReferenceEquals(b, null) || !b.Alive;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = Engine.Clone(source, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c)) found.Add(c);
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool pendingDestroy;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; }
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t && c.Alive) return t;
			return default(T);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(c => req.requiredType.IsInstanceOfType(c))) AddComponent(req.requiredType);
			Component comp = (Component)Activator.CreateInstance(type);
			comp.gameObject = this;
			components.Add(comp);
			if (comp is MonoBehaviour mb)
			{
				Engine.behaviours.Add(mb);
				if (!Engine.building && activeInHierarchy) Engine.Wake(mb);
			}
			return comp;
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			List<MonoBehaviour> subtree = Engine.Subtree(this);
			bool[] before = subtree.Select(b => b.isActiveAndEnabled).ToArray();
			activeSelf = value;
			if (Engine.building) return;
			for (int i = 0; i < subtree.Count; i++)
			{
				MonoBehaviour b = subtree[i];
				if (value && b.gameObject.activeInHierarchy && !b.awoken) { Engine.Wake(b); continue; }
				bool now = b.isActiveAndEnabled;
				if (now && !before[i]) Engine.Call(b, "OnEnable");
				if (!now && before[i])
				{
					Engine.Call(b, "OnDisable");
					Engine.StopCoroutines(b, null);
				}
			}
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && Engine.Call(mb, methodName, value)) received = true;
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal override bool Alive { get { return !destroyed && gameObject != null && !gameObject.destroyed; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				bool before = isActiveAndEnabled;
				_enabled = value;
				if (this is MonoBehaviour mb && mb.awoken && before != isActiveAndEnabled)
					Engine.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}

		public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Engine.Call(this, methodName, value, out object result) ? result as IEnumerator : null;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started on " + name + "!");
				return null;
			}
			return Engine.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
		/// <summary>
		/// Unity logs an error when the named method can't be invoked. Frame ignores Call's result,
		/// so a wrong name here fails without any message.
		/// </summary>
		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.PendingInvoke { target = this, method = methodName, due = Time.time + time }); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float resumeAt;
		internal int yieldFrame;
		internal bool finished;

		internal bool Ready
		{
			get
			{
				if (Time.frameCount <= yieldFrame) return false;
				if (waitFor is WaitForSeconds) return Time.time >= resumeAt - 0.00001f;
				if (waitFor is Coroutine c) return c.finished;
				return true;
			}
		}

		internal void Step()
		{
			while (stack.Count > 0 && !finished)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); finished = true; return; }
				if (finished) return;
				if (!moved) { stack.Pop(); continue; }
				object current = top.Current;
				if (current is IEnumerator nested) { stack.Push(nested); continue; }
				waitFor = current;
				yieldFrame = Time.frameCount;
				if (current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
				return;
			}
			finished = true;
		}
	}

	/// <summary>
	/// The host's side of the stand-in: the scene list, the frame loop, scene loading and the
	/// message plumbing that the engine would do.
	/// </summary>
	public static class Engine
	{
		internal class PendingInvoke { public MonoBehaviour target; public string method; public float due; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static bool building;
		internal static string pendingLevel;
		private static Dictionary<(Type, string), System.Reflection.MethodInfo[]> methodCache = new Dictionary<(Type, string), System.Reflection.MethodInfo[]>();

		/// <summary>Builds the named scene; registered by the host.</summary>
		public static Action<string> SceneLoader;

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		/// <summary>Clears every object, the clock, input and the log, as a fresh start of the program.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) go.destroyed = true;
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear();
			pendingLevel = null;
			Application.loadedLevelName = string.Empty;
			Application.quitRequested = false;
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Debug.errors.Clear();
		}

		/// <summary>Unloads the current scene and builds the named one at once.</summary>
		public static void LoadScene(string name)
		{
			pendingLevel = null;
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.Alive && b.awoken && b.isActiveAndEnabled) Call(b, "OnDisable");
			foreach (GameObject go in objects) go.destroyed = true;
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear();
			Application.loadedLevelName = name;
			building = true;
			try { SceneLoader(name); }
			finally { building = false; }
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.Alive && !b.awoken && b.gameObject.activeInHierarchy) Wake(b);
		}

		/// <summary>Runs one frame of the loop.</summary>
		public static void Frame()
		{
			Time.Advance();
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.Alive && b.awoken && !b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
			// Unity runs FixedUpdate zero or more times a frame to keep a fixed timestep. Here it
			// runs exactly once in every frame whose timeScale is above zero, and never otherwise.
			if (Time.timeScale > 0)
			{
				Time.inFixedStep = true;
				Phase("FixedUpdate");
				Rigidbody.Step();
				Time.inFixedStep = false;
			}
			Phase("Update");
			foreach (PendingInvoke inv in invokes.ToArray())
			{
				if (Time.time < inv.due - 0.00001f) continue;
				invokes.Remove(inv);
				if (inv.target) Call(inv.target, inv.method);
			}
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.finished || !co.owner.Alive) { coroutines.Remove(co); continue; }
				if (co.Ready) co.Step();
				if (co.finished) coroutines.Remove(co);
			}
			Phase("LateUpdate");
			GUI.BeginFrame();
			// Unity calls OnGUI several times a frame, once per GUI event such as layout and
			// repaint. Here it is called once per frame.
			Phase("OnGUI");
			GUI.EndFrame();
			EndFrame();
		}

		private static void Phase(string method)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.Alive && b.started && b.isActiveAndEnabled) Call(b, method);
		}

		private static void EndFrame()
		{
			foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
			toDestroy.Clear();
			Input.EndFrame();
			if (pendingLevel != null) LoadScene(pendingLevel);
		}

		internal static void QueueDestroy(Object obj)
		{
			if (obj is GameObject go) go.pendingDestroy = true;
			if (!ReferenceEquals(obj, null) && !toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		private static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			// Unity also sends OnDestroy to destroyed scripts. This stub sends only OnDisable,
			// here, in the component branch below and when LoadScene unloads a scene.
			if (obj is GameObject go)
			{
				foreach (MonoBehaviour b in Subtree(go))
					if (b.awoken && b.isActiveAndEnabled) Call(b, "OnDisable");
				foreach (Transform t in go.transform.SelfAndDescendants())
				{
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
					foreach (Component c in t.gameObject.components)
						if (c is MonoBehaviour mb) { behaviours.Remove(mb); StopCoroutines(mb, null); }
				}
				go.transform.parent = null;
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.awoken && mb.isActiveAndEnabled) Call(mb, "OnDisable");
					behaviours.Remove(mb);
					StopCoroutines(mb, null);
				}
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		internal static List<MonoBehaviour> Subtree(GameObject go)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Transform t in go.transform.SelfAndDescendants())
				foreach (Component c in t.gameObject.components)
					if (c is MonoBehaviour mb && mb.Alive) list.Add(mb);
			return list;
		}

		/// <summary>The object's own scripts that are running, which the physics engine's messages reach.</summary>
		private static IEnumerable<MonoBehaviour> Scripts(GameObject go)
		{
			return go.components.OfType<MonoBehaviour>().Where(b => b.Alive && b.isActiveAndEnabled).ToArray();
		}

		internal static void Wake(MonoBehaviour b)
		{
			b.awoken = true;
			Call(b, "Awake");
			if (b.isActiveAndEnabled) Call(b, "OnEnable");
		}

		internal static GameObject Clone(GameObject source, Transform parent)
		{
			bool wasBuilding = building;
			building = true;
			GameObject copy = new GameObject(source.name + (parent == null ? "(Clone)" : string.Empty));
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				// MemberwiseClone copies every field, including private and unserialized ones, and
				// leaves references to the source's own objects and components pointing at the
				// source. Unity copies only serialized fields and remaps such references to the
				// matching parts of the clone.
				Component cc = (Component)c.ShallowCopy();
				cc.gameObject = copy;
				copy.components.Add(cc);
				if (cc is MonoBehaviour mb) { mb.awoken = false; mb.started = false; behaviours.Add(mb); }
			}
			foreach (Transform child in source.transform.children.ToArray()) Clone(child.gameObject, copy.transform);
			copy.SetActive(source.activeSelf);
			building = wasBuilding;
			if (!building && parent == null)
				foreach (MonoBehaviour b in Subtree(copy))
					if (b.gameObject.activeInHierarchy) Wake(b);
			return copy;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, name = name };
			co.stack.Push(routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner && (name == null || co.name == name)) co.finished = true;
		}

		internal static bool Call(MonoBehaviour b, string method, object arg = null)
		{
			return Call(b, method, arg, out object unused);
		}

		/// <summary>Calls a method by name whatever its visibility, with or without its argument, as
		/// the engine's messages do. Exceptions are logged, not thrown.</summary>
		internal static bool Call(MonoBehaviour b, string method, object arg, out object result)
		{
			result = null;
			System.Reflection.MethodInfo[] found;
			if (!methodCache.TryGetValue((b.GetType(), method), out found))
			{
				List<System.Reflection.MethodInfo> list = new List<System.Reflection.MethodInfo>();
				for (Type t = b.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
						| System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly).Where(m => m.Name == method && m.GetParameters().Length <= 1));
				found = list.ToArray();
				methodCache[(b.GetType(), method)] = found;
			}
			if (found.Length == 0) return false;
			System.Reflection.MethodInfo chosen = found.FirstOrDefault(m => m.GetParameters().Length == 1 && (arg == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
				?? found.FirstOrDefault(m => m.GetParameters().Length == 0);
			if (chosen == null) chosen = found[0];
			try { result = chosen.Invoke(b, chosen.GetParameters().Length == 1 ? new object[] { arg } : null); }
			catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return true;
		}

		/// <summary>What the physics engine reports: a trigger entered or left, sent to the scripts of both.</summary>
		public static void Trigger(GameObject area, GameObject other, bool enter)
		{
			string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
			foreach (MonoBehaviour b in Scripts(area))
				Call(b, message, other.collider);
			foreach (MonoBehaviour b in Scripts(other))
				Call(b, message, area.collider);
		}

		/// <summary>What the physics engine reports: a collision of the body with another collider.</summary>
		public static void Collide(GameObject body, Collider other, Collider ownPart)
		{
			Collision col = new Collision { collider = other, contacts = new[] { new ContactPoint { thisCollider = ownPart ?? body.collider, otherCollider = other } } };
			foreach (MonoBehaviour b in Scripts(body))
				Call(b, "OnCollisionEnter", col);
		}
	}
}
