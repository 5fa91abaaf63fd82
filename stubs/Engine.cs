// stand-in for the Unity engine, not the real thing: objects, components, behaviours and the frame
// driver that runs the game's scripts the way the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		internal static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator == (Object a_, Object b_) {
			bool aNull = (object)a_ == null || a_.destroyed;
			bool bNull = (object)b_ == null || b_.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a_, b_);
		}
		public static bool operator != (Object a_, Object b_) { return !(a_ == b_); }
		public override bool Equals(object o_) { return ReferenceEquals(this, o_); }
		public override int GetHashCode() { return id; }

		public static T Instantiate<T>(T original_) where T : Object {
			GameObject go = original_ as GameObject ?? (original_ as Component).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = Engine.CloneTree(go, null, map);
			foreach (Object o in map.Values) {
				if (o is Component c && !(o is Transform)) Engine.Remap(c, map);
			}
			if (clone.activeSelf) Engine.Activate(clone, true);
			return (T)map[original_];
		}

		/// <summary>
		/// Destruction happens at once in this stub, so the object compares equal to null right
		/// after the call, unlike Unity, which destroys it after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj_) {
			if (obj_ == null) return;
			if (obj_ is GameObject go) {
				go.SetActive(false);
				Engine.MarkDestroyed(go);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			} else if (obj_ is Component c) {
				if (c is MonoBehaviour mb && mb.enabled && mb.awoken && c.gameObject.activeInHierarchy) Engine.Send(mb, "OnDisable");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		public static T[] FindObjectsOfType<T>() where T : Component {
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.objects) {
				if (!go.destroyed && go.activeInHierarchy) found.AddRange(go.GetComponents<T>());
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object {
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws when a tag is
		/// not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		internal bool active = true;
		internal List<Component> components = new List<Component>();
		public Transform transform { get; }

		public GameObject(string name_) {
			name = name_;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value_) {
			if (active == value_) return;
			bool was = activeInHierarchy;
			active = value_;
			if (was != activeInHierarchy) Engine.Activate(this, value_);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb && activeInHierarchy && !Engine.loading) Engine.Wake(mb);
			return c;
		}

		public T GetComponent<T>() where T : class {
			foreach (Component c in components) if (c is T t) return t;
			return null;
		}

		public T[] GetComponents<T>() where T : class {
			List<T> found = new List<T>();
			foreach (Component c in components) if (c is T t) found.Add(t);
			return found.ToArray();
		}

		public T GetComponentInParent<T>() where T : class {
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}

		/// <summary>
		/// A tag that no object uses gives an empty array here, while Unity throws for a tag that
		/// is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag_) {
			return Engine.objects.FindAll(go => go.tag == tag_ && go.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : class { return gameObject.GetComponents<T>(); }
		public T GetComponentInParent<T>() where T : class { return gameObject.GetComponentInParent<T>(); }
		internal Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy) Engine.Send(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds_) { seconds = seconds_; }
	}

	public class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int wakeFrame;
		internal float wakeTime;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine_) {
			if (!gameObject.activeInHierarchy) {
				Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = this, routine = routine_ };
			if (Engine.Step(co)) Engine.coroutines.Add(co);
			return co;
		}

		public void Invoke(string method_, float time_) { InvokeRepeating(method_, time_, 0f); }

		public void InvokeRepeating(string method_, float time_, float repeatRate_) {
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = method_, time = Time.time + time_, repeat = repeatRate_ });
		}

		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
	}

	/// <summary>
	/// The frame driver: the start and the tests build a scene, then call Frame or Run.
	/// </summary>
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static int frame;

		/// <summary>While loading, added components wait for Load to wake them, as in a scene file.</summary>
		public static bool loading;
		/// <summary>Exceptions thrown by scripts; the engine logs them and goes on.</summary>
		public static int exceptions;

		internal class Invocation {
			internal MonoBehaviour owner;
			internal string method;
			internal float time, repeat;
		}

		/// <summary>Ends loading: wakes every active object in the order it was made.</summary>
		public static void Load() {
			loading = false;
			foreach (GameObject go in objects.ToArray()) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) {
					if (c is MonoBehaviour mb && !mb.awoken) Wake(mb);
				}
			}
		}

		/// <summary>Destroys everything and clears the scripts' static instances, as a fresh start does.</summary>
		public static void Unload() {
			foreach (GameObject go in objects) MarkDestroyed(go);
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			Physics2D.Clear();
			frame = 0;
			Time.time = 0f;
			Input.Clear();
			Everyplay.Reset();
			exceptions = 0;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types) {
					if (t == null || !t.IsSubclassOf(typeof(MonoBehaviour))) continue;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (!f.IsLiteral && !f.IsInitOnly && !f.FieldType.IsValueType && f.FieldType != typeof(string)) f.SetValue(null, null);
					}
				}
			}
		}

		/// <summary>Runs seconds_ of game time, one frame per fixed step.</summary>
		public static void Run(float seconds_) {
			int n = (int)Math.Round(seconds_ / Time.fixedDeltaTime);
			for (int i = 0; i < n; i++) Frame();
		}

		/// <summary>One frame in the engine's order: Start, FixedUpdate, physics and triggers, Update, coroutines, invokes.</summary>
		public static void Frame() {
			frame++;
			// Each frame advances game time by exactly fixedDeltaTime, sets deltaTime to it and
			// sends FixedUpdate once. In Unity, frame time varies and FixedUpdate can run zero or
			// several times in a frame.
			Time.time = frame * Time.fixedDeltaTime;
			Time.deltaTime = Time.fixedDeltaTime;
			MonoBehaviour[] live = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (MonoBehaviour mb in live) {
				if (!mb.started && Runs(mb)) {
					mb.started = true;
					Send(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in live) if (mb.started && Runs(mb)) Send(mb, "FixedUpdate");
			Physics2D.Step();
			foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>()) if (mb.started && Runs(mb)) Send(mb, "Update");
			foreach (Coroutine co in coroutines.ToArray()) {
				if (coroutines.Contains(co) && frame >= co.wakeFrame && Time.time >= co.wakeTime - 0.0001f && !Step(co)) coroutines.Remove(co);
			}
			foreach (Invocation i in invokes.ToArray()) {
				if (!invokes.Contains(i) || Time.time < i.time - 0.0001f) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.repeat > 0f) i.time += i.repeat; else invokes.Remove(i);
				Send(i.owner, i.method);
			}
			Input.EndFrame();
		}

		static bool Runs(MonoBehaviour mb_) { return !mb_.destroyed && mb_.enabled && mb_.awoken && mb_.gameObject.activeInHierarchy; }

		internal static void Wake(MonoBehaviour mb_) {
			mb_.awoken = true;
			Send(mb_, "Awake");
			if (mb_.enabled && !mb_.destroyed && mb_.gameObject.activeInHierarchy) Send(mb_, "OnEnable");
		}

		/// <summary>Calls the awake, enable and disable messages of an object and its active children.</summary>
		internal static void Activate(GameObject go_, bool on_) {
			if (loading) return;
			foreach (Component c in go_.components.ToArray()) {
				if (!(c is MonoBehaviour mb)) continue;
				if (on_) {
					if (!mb.awoken) Wake(mb);
					else if (mb.enabled) Send(mb, "OnEnable");
				} else {
					coroutines.RemoveAll(co => co.owner == mb);
					if (mb.awoken && mb.enabled) Send(mb, "OnDisable");
				}
			}
			foreach (Transform child in go_.transform.children.ToArray()) {
				if (child.gameObject.active) Activate(child.gameObject, on_);
			}
		}

		internal static void MarkDestroyed(GameObject go_) {
			go_.destroyed = true;
			foreach (Component c in go_.components) c.destroyed = true;
			foreach (Transform child in go_.transform.children) MarkDestroyed(child.gameObject);
		}

		/// <summary>Calls a message method by name, public or private; a script's exception is logged, as the engine does.</summary>
		internal static void Send(MonoBehaviour mb_, string message_, object arg_ = null) {
			Type type = mb_.GetType();
			if (!messages.TryGetValue((type, message_), out MethodInfo m)) {
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (candidate.Name == message_ && candidate.GetParameters().Length == (arg_ == null ? 0 : 1)) m = candidate;
					}
				}
				messages[(type, message_)] = m;
			}
			if (m == null) return;
			try {
				m.Invoke(mb_, arg_ == null ? null : new[] { arg_ });
			} catch (TargetInvocationException e) {
				exceptions++;
				Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + type.Name + "." + message_ + "\n" + e.InnerException.StackTrace);
			}
		}

		/// <summary>Runs a coroutine to its next yield; false once it has ended.</summary>
		internal static bool Step(Coroutine co_) {
			try {
				if (!co_.routine.MoveNext()) return false;
			} catch (Exception e) {
				exceptions++;
				Debug.Log(e.GetType().Name + ": " + e.Message + " in a coroutine of " + co_.owner.GetType().Name + "\n" + e.StackTrace);
				return false;
			}
			co_.wakeFrame = frame + 1;
			co_.wakeTime = co_.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
			return true;
		}

		internal static GameObject CloneTree(GameObject go_, Transform parent_, Dictionary<Object, Object> map_) {
			GameObject clone = new GameObject(go_.name + (parent_ == null ? "(Clone)" : "")) { tag = go_.tag, layer = go_.layer, active = go_.active };
			map_[go_] = clone;
			map_[go_.transform] = clone.transform;
			clone.transform.SetLocal(go_.transform, parent_);
			foreach (Component c in go_.components) {
				if (c is Transform) continue;
				// Copy is a memberwise copy, so array fields and other references that are not
				// Objects stay shared with the original, unlike Unity's Instantiate, which copies
				// serialized arrays. Only Object references and generic lists are redirected, by
				// Remap.
				Component copy = c.Copy();
				copy.gameObject = clone;
				copy.id = ++Object.nextId;
				if (copy is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
				clone.components.Add(copy);
				map_[c] = copy;
			}
			foreach (Transform child in go_.transform.children) CloneTree(child.gameObject, clone.transform, map_);
			return clone;
		}

		/// <summary>Points a clone's references into the original hierarchy at their clones.</summary>
		internal static void Remap(Component c_, Dictionary<Object, Object> map_) {
			for (Type t = c_.GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(c_);
					if (v is Object o && map_.TryGetValue(o, out Object mapped)) f.SetValue(c_, mapped);
					else if (v is IList list && !(v is Array) && f.FieldType.IsGenericType) {
						IList copy = (IList)Activator.CreateInstance(f.FieldType);
						foreach (object item in list) copy.Add(item is Object io && map_.TryGetValue(io, out Object m) ? m : item);
						f.SetValue(c_, copy);
					}
				}
			}
		}
	}
}
