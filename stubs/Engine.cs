// Stand-in for the Unity engine's object model and player loop (not Unity's code): objects and
// components, lifecycle messages, coroutines, Invoke, SendMessage, Instantiate and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;
		internal bool persistent;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj, float delay = 0f) { Player.Destroy(obj, delay); }
		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj as GameObject ?? (obj as Component).gameObject;
			go.transform.root.gameObject.persistent = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Player.Copy(original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var copy = (T)Player.Copy(original, position, rotation);
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return Player.Live(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Player.Live(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = Player.Live(type).ToArray();
			var array = Array.CreateInstance(type, found.Length);
			Array.Copy(found, array, found.Length);
			return (Object[])array;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool active = true;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Player.roots.Add(transform);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			Player.ActivationChanged(this, was);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			if (c is MonoBehaviour) Player.Serialize(c);
			Attach(c);
			if (activeInHierarchy && !Player.loading) Player.Wake(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return transform.Below(includeInactive).SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				var found = t.gameObject.GetComponents<T>();
				if (found.Length > 0) return found[0];
			}
			return default(T);
		}
		public bool CompareTag(string value) { return tag == value; }

		public void SendMessage(string methodName, SendMessageOptions options) { Player.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Player.Send(this, methodName, value, value != null, options);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				var parts = name.Split(new[] { '/' }, 2);
				var top = Player.roots.FirstOrDefault(t => t.name == parts[0] && t.gameObject.activeInHierarchy);
				var child = top == null ? null : top.Find(parts[1]);
				return child != null && child.gameObject.activeInHierarchy ? child.gameObject : null;
			}
			return Player.ActiveObjects().FirstOrDefault(g => g.name == name);
		}
		/// <summary>
		/// A tag nobody defined simply matches no object here and gives null or an empty array;
		/// Unity throws for an undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Player.ActiveObjects().FirstOrDefault(g => g.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Player.ActiveObjects().Where(g => g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
		public bool CompareTag(string value) { return gameObject.tag == value; }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObject.SendMessage(methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				var mb = this as MonoBehaviour;
				if (mb != null && mb.awoken && gameObject.activeInHierarchy) Player.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string method;
		internal bool done;
		internal int resumeFrame;
		internal double resumeAt;
		internal Coroutine waitFor;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var m = Player.Method(GetType(), methodName, value != null ? 1 : 0);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Player.StartRoutine(this, (IEnumerator)m.Invoke(this, value != null ? new[] { value } : null), methodName);
		}
		public void StopCoroutine(string methodName) { Player.Stop(c => c.owner == this && c.method == methodName); }
		public void StopCoroutine(IEnumerator routine) { Player.Stop(c => c.owner == this && c.routine == routine); }

		/// <summary>
		/// A method name with no parameterless match is skipped silently when its time comes; Unity
		/// logs that the invoked method couldn't be called.
		/// </summary>
		public void Invoke(string methodName, float time) { Player.invokes.Add(new Player.Invocation { owner = this, method = methodName, at = Time.now + time }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Player.invokes.Add(new Player.Invocation { owner = this, method = methodName, at = Time.now + time, rate = repeatRate });
		}
	}

	/// <summary>The player loop: what the Unity player does each frame, driven by the host.</summary>
	public static class Player
	{
		public const float FrameSeconds = 0.02f;
		internal static List<Transform> roots = new List<Transform>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static bool loading;
		internal static string pendingScene;
		internal static int frame;
		internal static int sceneIndex;
		internal static string sceneName = "";

		internal class Invocation { public MonoBehaviour owner; public string method; public double at; public float rate; }

		public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static string SceneName(int index) { return scenes[index].Key; }

		/// <summary>Destroys everything, forgets the scenes and resets time, input and saved data.</summary>
		public static void Reset()
		{
			foreach (var t in roots.ToList()) DestroyNow(t.gameObject);
			roots.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear(); scenes.Clear();
			pendingScene = null; sceneIndex = 0; sceneName = ""; frame = 0;
			Time.Reset(); Input.Clear(); PlayerPrefs.DeleteAll(); Resources.Clear(); Debug.errors.Clear();
			AudioListener.volume = 1; Application.Reset(); QualitySettings.SetQualityLevel(0);
		}

		/// <summary>Builds a registered scene at once, as the player does when it starts.</summary>
		public static void LoadScene(string name)
		{
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
			foreach (var t in roots.ToList()) if (!t.gameObject.persistent) DestroyNow(t.gameObject);
			sceneIndex = index; sceneName = name;
			loading = true;
			try { scenes[index].Value(); }
			finally { loading = false; }
			foreach (var t in roots.ToList()) if (t.gameObject.activeInHierarchy) Activate(t.gameObject);
		}

		/// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, Invoke, LateUpdate, destroys, scene loads.</summary>
		public static void Frame()
		{
			frame++;
			Time.Advance(FrameSeconds);
			var list = Behaviours().ToList();
			foreach (var mb in list)
				if (!mb.started && Runs(mb)) { mb.started = true; Call(mb, "Start"); }
			// FixedUpdate runs exactly once per frame, just before Update; Unity runs it on its
			// own fixed timestep, zero or several times per frame.
			foreach (var name in new[] { "FixedUpdate", "Update" })
				foreach (var mb in list) if (mb.started && Runs(mb)) Call(mb, name);
			foreach (var c in routines.ToList())
			{
				if (c.done) continue;
				if (c.waitFor != null ? c.waitFor.done : frame >= c.resumeFrame && Time.now >= c.resumeAt - 1e-6) Step(c);
			}
			routines.RemoveAll(c => c.done);
			foreach (var inv in invokes.ToList())
			{
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (!inv.owner.gameObject.activeInHierarchy || Time.now < inv.at - 1e-6) continue;
				if (inv.rate > 0) inv.at += inv.rate; else invokes.Remove(inv);
				Call(inv.owner, inv.method);
			}
			foreach (var mb in list) if (mb.started && Runs(mb)) Call(mb, "LateUpdate");
			foreach (var d in doomed.ToList())
				if (d.Value <= Time.now + 1e-6) { doomed.Remove(d); DestroyNow(d.Key); }
			Input.EndFrame();
			if (pendingScene != null) { var next = pendingScene; pendingScene = null; LoadScene(next); }
		}

		/// <summary>Runs frames until the given seconds of real time have passed.</summary>
		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FrameSeconds)); i++) Frame();
		}

		static bool Runs(MonoBehaviour mb) { return mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy; }

		/// <summary>Every object in the scene, inactive ones too, as the editor's hierarchy lists them.</summary>
		public static IEnumerable<GameObject> AllObjects()
		{
			return roots.ToList().SelectMany(t => t.Below(true)).Select(t => t.gameObject);
		}
		internal static IEnumerable<GameObject> ActiveObjects()
		{
			return roots.Where(t => t.gameObject.activeInHierarchy).ToList().SelectMany(t => t.Below(false)).Select(t => t.gameObject);
		}
		internal static IEnumerable<MonoBehaviour> Behaviours()
		{
			return ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>());
		}
		internal static IEnumerable<Object> Live(Type type)
		{
			return ActiveObjects().SelectMany(g => g.components.Where(c => !c.destroyed).Cast<Object>().Prepend(g)).Where(type.IsInstanceOfType);
		}

		internal static void Wake(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (var c in go.components.ToList()) if (go.activeInHierarchy) Wake(c);
			foreach (var child in go.transform.children.ToList()) Activate(child.gameObject);
		}

		static void Deactivate(GameObject go)
		{
			if (!go.active) return;
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
				Stop(c => c.owner == mb);
			}
			foreach (var child in go.transform.children.ToList()) Deactivate(child.gameObject);
		}

		internal static void ActivationChanged(GameObject go, bool was)
		{
			if (loading || was == go.activeInHierarchy) return;
			if (was)
			{
				bool own = go.active;
				go.active = true;
				Deactivate(go);
				go.active = own;
			}
			else Activate(go);
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (ReferenceEquals(obj, null)) return;
			doomed.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
		}

		/// <summary>
		/// No script receives OnDestroy, whether a lone component or a whole object is destroyed;
		/// Unity sends OnDestroy to every script that had Awake.
		/// </summary>
		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			var go = obj as GameObject;
			if (go == null)
			{
				var c = (Component)obj;
				var mb = c as MonoBehaviour;
				if (mb != null && mb.awoken && mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				Stop(r => r.owner == c);
				return;
			}
			if (go.activeInHierarchy) Deactivate(go);
			foreach (var t in go.transform.Below(true).ToList())
			{
				t.gameObject.destroyed = true;
				foreach (var c in t.gameObject.components) c.destroyed = true;
			}
			Stop(r => r.owner.destroyed);
			invokes.RemoveAll(i => i.owner.destroyed);
			go.transform.Detach();
		}

		/// <summary>As the editor's serializer does, public arrays, lists and strings of a script start empty, not null.</summary>
		internal static void Serialize(Component c)
		{
			// Only public fields are filled; Unity's serializer also fills private fields marked
			// SerializeField.
			for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(c) != null || f.IsInitOnly) continue;
					if (f.FieldType == typeof(string)) f.SetValue(c, "");
					else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
				}
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, method = method };
			routines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.waitFor = null;
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { Debug.LogException(e); c.done = true; return; }
			if (c.done) return;
			object current = c.routine.Current;
			c.resumeFrame = frame + 1;
			c.resumeAt = 0;
			if (current is WaitForSeconds) c.resumeAt = Time.now + ((WaitForSeconds)current).seconds;
			else if (current is Coroutine) c.waitFor = (Coroutine)current;
			else if (current is IEnumerator) c.waitFor = StartRoutine(c.owner, (IEnumerator)current, null);
		}

		internal static void Stop(Predicate<Coroutine> which)
		{
			foreach (var c in routines) if (which(c)) c.done = true;
		}

		internal static MethodInfo Method(Type type, string name, int arguments)
		{
			string key = type.FullName + "." + name + "/" + arguments;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments && !m.IsGenericMethod);
			return methods[key] = found;
		}

		static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
				var routine = result as IEnumerator;
				// Any called method that returns an IEnumerator runs as a coroutine, Update,
				// FixedUpdate and LateUpdate included; Unity reports those three as errors when
				// written as coroutines.
				if (routine != null) mb.StartCoroutine(routine);
				return result;
			}
			catch (Exception e) { Debug.LogException(e); return null; }
		}

		internal static void Call(MonoBehaviour mb, string name)
		{
			var m = Method(mb.GetType(), name, 0);
			if (m != null) Invoke(mb, m, null);
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
				foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
				{
					if (mb.destroyed) continue;
					var m = hasValue ? Method(mb.GetType(), name, 1) : null;
					object[] args = null;
					if (m != null)
					{
						var type = m.GetParameters()[0].ParameterType;
						if (type.IsInstanceOfType(value)) args = new[] { value };
						else try { args = new[] { Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture) }; }
							catch (Exception) { m = null; }
					}
					if (m == null) m = Method(mb.GetType(), name, 0);
					if (m == null) continue;
					received = true;
					Invoke(mb, m, args);
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		/// <summary>Delivers a physics message to an object and to the owner its Rigidbody had at contact (a part the message breaks off still reports to its car).</summary>
		public static void Deliver(GameObject go, string message, object argument)
		{
			var body = go.GetComponentInParent<Rigidbody>();
			Send(go, message, argument, true, SendMessageOptions.DontRequireReceiver);
			if (body != null && body.gameObject != go) Send(body.gameObject, message, argument, true, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>A collider of a enters the trigger of b and stays a physics step: both sides are told.</summary>
		public static void Trigger(GameObject a, GameObject b)
		{
			// Neither a Rigidbody nor isTrigger is checked; Unity sends trigger messages only when
			// one collider is a trigger and one side has a Rigidbody.
			foreach (var message in new[] { "OnTriggerEnter", "OnTriggerStay" })
			{
				Deliver(a, message, b.GetComponent<Collider>());
				Deliver(b, message, a.GetComponent<Collider>());
			}
		}

		/// <summary>
		/// Neither side needs a Rigidbody, and the contact speed is set along world z, positive for
		/// a and negative for b; Unity reports collisions only when a non-kinematic Rigidbody is
		/// involved.
		/// </summary>
		public static void Hit(GameObject a, GameObject b, float speed)
		{
			Deliver(a, "OnCollisionEnter", new Collision(b, new Vector3(0, 0, speed)));
			Deliver(b, "OnCollisionEnter", new Collision(a, new Vector3(0, 0, -speed)));
		}

		internal static Object Copy(Object original, Vector3? position = null, Quaternion? rotation = null)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			var copy = Clone(source.transform, null, map);
			copy.gameObject.name = source.name + "(Clone)";
			if (position.HasValue) { copy.localPosition = position.Value; copy.localRotation = rotation.Value; }
			else { copy.localPosition = source.transform.position; copy.localRotation = source.transform.rotation; }
			foreach (var pair in map.ToList())
				if (pair.Value is Component) Repoint(pair.Value, map);
			if (copy.gameObject.activeInHierarchy && !loading) Activate(copy.gameObject);
			return (Object)map[original];
		}

		static Transform Clone(Transform source, Transform parent, Dictionary<object, object> map)
		{
			bool wasLoading = loading;
			loading = true;
			var go = new GameObject(source.name) { tag = source.tag, layer = source.gameObject.layer, active = source.gameObject.active };
			loading = wasLoading;
			map[source.gameObject] = go;
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = source.localPosition;
			go.transform.localRotation = source.localRotation;
			go.transform.localScale = source.localScale;
			map[source] = go.transform;
			foreach (var c in source.gameObject.components)
			{
				if (c is Transform || c.destroyed) continue;
				// The clone takes every field, private and non-serialized ones included, before
				// Repoint redirects references into the copied hierarchy; Unity's Instantiate
				// copies only serialized fields and leaves the others at their initial values.
				var clone = (Component)MemberwiseClone(c);
				clone.destroyed = false;
				var mb = clone as MonoBehaviour;
				if (mb != null) { mb.awoken = false; mb.started = false; }
				go.Attach(clone);
				map[c] = clone;
			}
			foreach (var child in source.children) Clone(child, go.transform, map);
			return go.transform;
		}

		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static object MemberwiseClone(object o) { return memberwise.Invoke(o, null); }

		static void Repoint(object clone, Dictionary<object, object> map)
		{
			for (var t = clone.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name.Contains("<gameObject>")) continue;
					object value = f.GetValue(clone);
					object mapped;
					if (value != null && map.TryGetValue(value, out mapped)) f.SetValue(clone, mapped);
					else if (value is Array)
					{
						var array = (Array)((Array)value).Clone();
						for (int i = 0; i < array.Length; i++)
							if (array.GetValue(i) != null && map.TryGetValue(array.GetValue(i), out mapped)) array.SetValue(mapped, i);
						f.SetValue(clone, array);
					}
					else if (value is IList && value.GetType().IsGenericType && !(value is Array))
					{
						var list = (IList)Activator.CreateInstance(value.GetType());
						foreach (var item in (IList)value) list.Add(item != null && map.TryGetValue(item, out mapped) ? mapped : item);
						f.SetValue(clone, list);
					}
				}
		}
	}
}
