// Stand-in for the Unity engine (not Unity itself): objects, components, messages, Instantiate and the frame loop.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object {
		public string name;
		internal bool destroyed;
		static readonly MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		//Как в Unity: уничтоженный объект равен null
		public static bool operator == (Object a, Object b) { return Dead(a) ? Dead(b) : !Dead(b) && (object)a == b; }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return base.Equals(o); }
		public override int GetHashCode () { return base.GetHashCode(); }
		static bool Dead (Object o) { return o is null || o.destroyed || (o as Component)?.gameObject?.destroyed == true; }

		public static GameObject Instantiate (GameObject original) {
			return Instantiate(original, original.transform.position, Quaternion.identity);
		}

		//Копия всего дерева; ссылки внутрь дерева указывают на копии
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<object, object>();
			GameObject copy = Copy(original, null, map);
			copy.transform.localPosition = position;
			foreach (var c in map.Values.OfType<Component>().ToList()) Remap(c, map);
			Engine.Wake(copy);
			return copy;
		}

		static GameObject Copy (GameObject g, Transform parent, Dictionary<object, object> map) {
			var n = (GameObject)clone.Invoke(g, null);
			map[g] = n;
			n.components = new List<Component>();
			foreach (var c in g.components) {
				var k = (Component)clone.Invoke(c, null);
				map[c] = k;
				k.gameObject = n;
				n.components.Add(k);
				if (k is MonoBehaviour m) m.awake = m.started = false;
			}
			n.transform = (Transform)map[g.transform];
			n.transform.children = new List<Transform>();
			n.transform.up = parent;
			parent?.children.Add(n.transform);
			foreach (var t in g.transform.children) Copy(t.gameObject, n.transform, map);
			Engine.objects.Add(n);
			return n;
		}

		static object Map (object v, Dictionary<object, object> map) {
			if (v == null || v is string || v is System.Delegate || v.GetType().IsValueType) return v;
			if (v is Object) return map.TryGetValue(v, out var m) ? m : v;
			var type = v.GetType();
			if (v is IList list && (type.IsArray || type.IsGenericType)) {
				var n = type.IsArray ? (IList)((System.Array)v).Clone() : (IList)System.Activator.CreateInstance(type);
				for (int i = 0; i < list.Count; i++) {
					if (type.IsArray) n[i] = Map(list[i], map); else n.Add(Map(list[i], map));
				}
				return n;
			}
			if (!type.IsDefined(typeof(System.SerializableAttribute), false) || type.Assembly == typeof(object).Assembly) return v;
			var o = clone.Invoke(v, null);
			Remap(o, map);
			return o;
		}

		//Поля кода игры (до классов движка и System.Object)
		static void Remap (object o, Dictionary<object, object> map) {
			for (var t = o.GetType(); t.Assembly != typeof(Object).Assembly && t.Assembly != typeof(object).Assembly; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(o, Map(f.GetValue(o), map));
		}

		/// <summary>
		/// Only whole GameObjects are handled: the cast throws for a component, where Unity would
		/// remove just that component; removal happens at the end of the first Step that reaches
		/// the time.
		/// </summary>
		public static void Destroy (Object obj, float t = 0f) {
			Engine.doomed.Add(new KeyValuePair<GameObject, double>((GameObject)obj, Engine.now + t));
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name = "GameObject") {
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.up is null || transform.up.gameObject.activeInHierarchy); } }
		internal bool live { get { return !destroyed && activeInHierarchy; } }

		public void SetActive (bool value) {
			activeSelf = value;
			Engine.Wake(this);
		}

		public T GetComponent<T> () { return components.OfType<T>().FirstOrDefault(); }

		//RectTransform заменяет Transform, как у объектов UI
		public T AddComponent<T> () where T : Component, new() {
			var c = new T { gameObject = this };
			if (c is Transform t) {
				components.Remove(transform);
				transform = t;
			}
			components.Add(c);
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }

		/// <summary>
		/// The options are ignored, and a message that no behaviour handles passes silently, where
		/// Unity with RequireReceiver reports an error.
		/// </summary>
		public void SendMessage (string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			Engine.Send(gameObject, methodName, null);
		}
	}

	//Позиция родителя прибавляется, поворот и масштаб родителя не учитываются
	public class Transform : Component {
		internal Transform up;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = Vector3.one;

		public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }
		public Transform parent { get { return up; } set { SetParent(value); } }
		public Vector3 position {
			get { return up is null ? localPosition : up.position + localPosition; }
			set { localPosition = up is null ? value : value - up.position; }
		}

		public void SetParent (Transform p) {
			Vector3 world = position;
			up?.children.Remove(this);
			up = p;
			p?.children.Add(this);
			position = world;
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = value; } }
		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awake, started;

		public void Invoke (string methodName, float time) {
			Engine.timers.Add(new Coroutine { owner = this, name = methodName, at = Engine.now + time });
		}

		public void CancelInvoke (string methodName) {
			Engine.timers.RemoveAll(c => (object)c.owner == this && c.name == methodName && c.routine == null);
		}

		public Coroutine StartCoroutine (string methodName) {
			Coroutine c = StartCoroutine((IEnumerator)Engine.Call(this, methodName, null));
			c.name = methodName;
			return c;
		}

		//Выполняется сразу до первого yield
		public Coroutine StartCoroutine (IEnumerator routine) {
			var c = new Coroutine { owner = this, routine = routine };
			Engine.Resume(c);
			return c;
		}

		public void StopCoroutine (string methodName) {
			Engine.timers.RemoveAll(c => (object)c.owner == this && c.name == methodName && c.routine != null);
		}

		public void StopCoroutine (Coroutine routine) {
			Engine.timers.Remove(routine);
		}

		public static void print (object message) {
			Debug.Log(message);
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal double at;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	//Кадр движка: его вызывает старт (example/)
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> timers = new List<Coroutine>();
		internal static List<KeyValuePair<GameObject, double>> doomed = new List<KeyValuePair<GameObject, double>>();
		internal static double now;
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

		//Новая сцена: всё старое уничтожено
		public static void Clear () {
			foreach (var g in objects) g.destroyed = true;
			objects.Clear();
			timers.Clear();
			doomed.Clear();
			contacts.Clear();
			now = 0;
		}

		/// <summary>
		/// FixedUpdate runs exactly once per step whatever deltaTime is, and LateUpdate is never
		/// called, unlike Unity.
		/// </summary>
		public static void Step (float deltaTime) {
			Time.deltaTime = deltaTime;
			now += deltaTime;
			foreach (var b in Behaviours()) {
				if (b.enabled && !b.started && b.gameObject.live) {
					b.started = true;
					Call(b, "Start", null);
				}
			}
			Each("FixedUpdate");
			Physics();
			Each("Update");
			Input.touch = false;
			foreach (var c in timers.Where(c => c.at <= now + 1e-6).OrderBy(c => c.at).ToList()) {
				if (!timers.Remove(c) || !c.owner.gameObject.live) continue;
				if (c.routine == null) Call(c.owner, c.name, null); else Resume(c);
			}
			foreach (var d in doomed.Where(d => d.Value <= now + 1e-6).ToList()) {
				doomed.Remove(d);
				Kill(d.Key);
			}
		}

		static List<MonoBehaviour> Behaviours () {
			return objects.Where(g => g.live).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		static void Each (string message) {
			foreach (var b in Behaviours()) {
				if (b.started && b.enabled && b.gameObject.live) Call(b, message, null);
			}
		}

		static void Kill (GameObject g) {
			g.destroyed = true;
			objects.Remove(g);
			g.transform.up?.children.Remove(g.transform);
			foreach (var t in g.transform.children.ToList()) Kill(t.gameObject);
		}

		//Awake при первом включении объекта в сцене
		internal static void Wake (GameObject g) {
			if (!g.live) return;
			foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) {
				if (!b.awake) {
					b.awake = true;
					Call(b, "Awake", null);
				}
			}
			foreach (var t in g.transform.children.ToList()) Wake(t.gameObject);
		}

		internal static void Resume (Coroutine c) {
			if (!c.routine.MoveNext()) return;
			c.at = now + ((c.routine.Current as WaitForSeconds)?.seconds ?? 0f);
			timers.Add(c);
		}

		internal static void Send (GameObject g, string name, object arg) {
			foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Call(b, name, arg);
		}

		//Метод по имени, открытый или закрытый, без аргумента или с одним
		internal static object Call (object target, string name, object arg) {
			var key = (target.GetType(), name);
			if (!methods.TryGetValue(key, out MethodInfo m)) {
				for (var t = target.GetType(); m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			if (m == null) return null;
			try {
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				return null;
			}
		}

		//Столкновения: коллайдеры как выровненные по осям коробки, пары с Rigidbody
		static void Physics () {
			var live = objects.Where(g => g.live).ToList();
			var colliders = live.SelectMany(g => g.components.OfType<Collider>()).ToList();
			var touching = new HashSet<(Collider, Collider)>();
			foreach (var body in live.SelectMany(g => g.components.OfType<Rigidbody>()).ToList()) {
				body.transform.position += body.velocity * Time.deltaTime;
				var mine = body.GetComponent<Collider>();
				bool ground = false;
				foreach (var c in colliders) {
					if ((object)c.gameObject != body.gameObject && mine.Overlaps(c)) {
						touching.Add((mine, c));
						ground |= !mine.isTrigger && !c.isTrigger;
					}
				}
				if (!ground) body.velocity += Vector3.down * 9.81f * Time.deltaTime;
			}
			// Only enter events and OnCollisionExit are sent, with no OnTriggerExit or Stay
			// messages. Bodies are also not pushed apart, only spared gravity while touching a
			// solid collider, unlike Unity.
			foreach (var p in touching.Except(contacts).ToList()) {
				bool trigger = p.Item1.isTrigger || p.Item2.isTrigger;
				Tell(trigger ? "OnTriggerEnter" : "OnCollisionEnter", p, trigger);
			}
			foreach (var p in contacts.Except(touching).ToList()) {
				if (!p.Item1.isTrigger && !p.Item2.isTrigger) Tell("OnCollisionExit", p, false);
			}
			contacts = touching;
		}

		static void Tell (string message, (Collider a, Collider b) p, bool trigger) {
			Send(p.a.gameObject, message, trigger ? (object)p.b : new Collision { collider = p.b });
			Send(p.b.gameObject, message, trigger ? (object)p.a : new Collision { collider = p.a });
		}
	}
}
