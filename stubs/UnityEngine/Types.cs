// Stand-in for the Unity engine (not Unity itself): values, physics, rendering placeholders, input, sound, PlayerPrefs, the Android bridge.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static readonly Vector3 zero = new Vector3(0, 0, 0), one = new Vector3(1, 1, 1);
		public static readonly Vector3 right = new Vector3(1, 0, 0), forward = new Vector3(0, 0, 1), down = new Vector3(0, -1, 0);

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static bool operator == (Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals (object o) { return o is Vector3 v && v == this; }
		public override int GetHashCode () { return (x, y, z).GetHashCode(); }
		public override string ToString () { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }

		public static float Distance (Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Quaternion {
		public static readonly Quaternion identity = new Quaternion();
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }

		public static Color Lerp (Color from, Color to, float t) {
			t = System.Math.Clamp(t, 0f, 1f);
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static void InitState (int seed) { random = new System.Random(seed); }
		public static int Range (int min, int max) { return random.Next(min, max); }
	}

	public static class Time {
		public static float deltaTime = 0.02f;
	}

	//Касание: старт задаёт его на следующий кадр
	public static class Input {
		internal static bool touch;
		public static void Tap () { touch = true; }
		/// <summary>
		/// The button number is ignored, so any Tap counts for every button until the step clears
		/// it, where Unity checks the given button.
		/// </summary>
		public static bool GetMouseButtonDown (int button) { return touch; }
	}

	public static class Debug {
		public static void Log (object message) { System.Console.WriteLine(message); }
	}

	//Хранится в файле, который задаёт старт; без файла - только в памяти
	public static class PlayerPrefs {
		static Dictionary<string, string> data = new Dictionary<string, string>();
		static string path;

		public static void Open (string file) {
			path = file;
			data = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
		}

		public static bool HasKey (string key) { return data.ContainsKey(key); }
		public static int GetInt (string key, int defaultValue = 0) { return data.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue; }
		public static string GetString (string key, string defaultValue = "") { return data.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetInt (string key, int value) { SetString(key, value.ToString()); }
		public static void DeleteAll () { data.Clear(); Save(); }

		/// <summary>
		/// Every set rewrites the whole file at once; Unity keeps changes in memory until
		/// PlayerPrefs.Save or quitting.
		/// </summary>
		public static void SetString (string key, string value) {
			data[key] = value;
			Save();
		}

		static void Save () {
			if (path != null) File.WriteAllLines(path, data.Select(p => p.Key + "=" + p.Value));
		}
	}

	public class HideInInspector : System.Attribute { }

	public class Camera : Behaviour {
		public static Camera main { get { return Engine.objects.Where(g => g.live && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => !(c is null)); } }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public void AddForce (Vector3 force) { velocity += force * Time.deltaTime; }
	}

	public class Collider : Component {
		public bool isTrigger;
		public Vector3 center;
		internal virtual Vector3 half { get { return Vector3.zero; } }

		/// <summary>
		/// Tests boxes aligned to the axes, ignoring rotation and scale, so a sphere acts as a cube
		/// of side twice its radius, unlike Unity's round sphere.
		/// </summary>
		internal bool Overlaps (Collider o) {
			Vector3 d = transform.position + center - o.transform.position - o.center, s = half + o.half;
			return System.Math.Abs(d.x) < s.x && System.Math.Abs(d.y) < s.y && System.Math.Abs(d.z) < s.z;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
		internal override Vector3 half { get { return size * 0.5f; } }
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
		internal override Vector3 half { get { return new Vector3(radius, radius, radius); } }
	}

	public class Collision {
		public Collider collider;
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class Material : Object {
		public Color color = Color.white;
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component {
		public Color startColor = Color.white;
	}

	public class CanvasRenderer : Component {
		public float alpha = 1f;
		public void SetAlpha (float alpha) { this.alpha = alpha; }
	}

	//Динамика нет: звук печатается строкой
	public class AudioSource : Behaviour {
		public void PlayOneShot (AudioClip clip) { Debug.Log("sound: " + clip.name); }
	}

	//Устройство Android: других приложений нет, пока тест не установит
	public class AndroidJavaObject {
		public static readonly HashSet<string> Installed = new HashSet<string>();

		public T GetStatic<T> (string fieldName) { return (T)(object)new AndroidJavaObject(); }

		public T Call<T> (string methodName, params object[] args) {
			if (methodName == "getLaunchIntentForPackage" && !Installed.Contains((string)args[0])) return default(T);
			return (T)(object)new AndroidJavaObject();
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) { }
	}
}
