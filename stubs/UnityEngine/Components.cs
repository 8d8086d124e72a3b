// Stand-in for the Unity engine (UnityEngine): physics, camera, audio, rendering, GUI, WWW and PlayerPrefs.
// No physics simulation, no drawing and no sound output: components keep the state that scripts set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>Keeps the velocity set on it; forces change it by their mode. Nothing moves bodies.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public Vector3 centerOfMass;
		public RigidbodyConstraints constraints;
		public bool isKinematic;
		public bool useGravity = true;

		public void AddForce(Vector3 force, ForceMode mode) { velocity += Change(force, mode); }

		public void AddTorque(Vector3 torque, ForceMode mode) { angularVelocity += Change(torque, mode); }

		// An acceleration acts for one physics step; an impulse changes the momentum of a body of mass 1 at once.
		Vector3 Change(Vector3 v, ForceMode mode)
		{
			return mode == ForceMode.Acceleration ? v * Time.FrameTime : v;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class SphereCollider : Collider { }

	public class BoxCollider : Collider { }

	/// <summary>isGrounded is what the host last set (grounded at first).</summary>
	public class WheelCollider : Collider
	{
		public bool isGrounded = true;
		public float rpm;
		public float radius = 0.5f;
		public float suspensionDistance = 0.3f;
		public float motorTorque;
		public float brakeTorque;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	/// <summary>No colliders are simulated, so a ray finds nothing.</summary>
	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			return Raycast(origin, direction, out hitInfo);
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Live())
					if (go.tag == "MainCamera" && go.GetComponent<Camera>() != null)
						return go.GetComponent<Camera>();
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, transform.forward); }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = enabled; }
		public void PlayDelayed(float delay) { Play(); }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) { bools[name] = value; }
	}

	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool enableEmission = true;

		public bool isPlaying { get; private set; }

		public void Play(bool withChildren = true) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public TextureWrapMode wrapMode;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class GUIStyle { }

	/// <summary>Draws nothing: it notes what was drawn this frame, so that the host can tell what the UI shows.</summary>
	public static class GUI
	{
		public static Color color = Color.white;
		internal static readonly List<string> drawn = new List<string>();

		public static IEnumerable<string> Drawn { get { return drawn; } }

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords)
		{
			drawn.Add(string.Format(CultureInfo.InvariantCulture, "texture {0} at alpha {1:0.00}", image.name, color.a));
		}

		public static string TextField(Rect position, string text, GUIStyle style)
		{
			drawn.Add("text \"" + text + "\"");
			return text;
		}
	}

	/// <summary>Only local files: there is no network here.</summary>
	public class WWW
	{
		public string error { get; private set; }
		public bool isDone { get { return true; } }

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			WWW www = new WWW();
			if (!url.StartsWith("file://"))
				www.error = "no network";
			else if (!File.Exists(url.Substring("file://".Length)))
				www.error = "file not found: " + url;
			return www;
		}
	}

	/// <summary>Keeps its values in a plain text file (a setting, PLAYERPREFS_PATH), one "key=type:value" a line.</summary>
	public static class PlayerPrefs
	{
		public static readonly string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path))
						{
							int eq = line.IndexOf('=');
							if (eq > 0)
								values[line.Substring(0, eq)] = line.Substring(eq + 1);
						}
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.StartsWith("i:") ? int.Parse(v.Substring(2), CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.StartsWith("f:") ? float.Parse(v.Substring(2), CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = "i:" + value.ToString(CultureInfo.InvariantCulture); }

		public static void SetFloat(string key, float value) { Values[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values)
				lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(path, lines);
		}

		// A new start reads the file again; values set but not saved are lost.
		internal static void Forget() { values = null; }
	}
}
