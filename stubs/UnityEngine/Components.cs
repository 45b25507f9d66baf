// Stand-in for Unity's built-in components and assets that the game's scripts use: renderers and
// materials (colours kept by name, no rendering), text meshes, audio (records what plays, no real
// sound), particles (records what is emitted), colliders, a 2D rigid body, the camera and
// raycasts. Plain: no rendering, no rotation maths.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	/// <summary>Art placeholder: a sprite is only its name here.</summary>
	public class Sprite : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Texture mainTexture;

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
	}

	public class Renderer : Component
	{
		Material shared;
		bool ownsMaterial;
		public bool enabled = true;
		public int sortingOrder;

		public Material sharedMaterial { get { return shared; } set { shared = value; ownsMaterial = false; } }
		/// <summary>As in Unity, the first read gives this renderer its own copy of the material.</summary>
		public Material material
		{
			get
			{
				if (!ownsMaterial && shared != null) { shared = new Material(shared); ownsMaterial = true; }
				return shared;
			}
			set { shared = value; ownsMaterial = true; }
		}
	}

	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { public Sprite sprite; }
	public class TrailRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>Records what would be heard: each Play is told to the player as a notice.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play()
		{
			isPlaying = true;
			Engine.Notice("sound: " + (clip ? clip.name : "(no clip)") + " from " + name + (volume <= 0 ? " (silent)" : ""));
		}
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void UnPause() { isPlaying = true; }
	}

	/// <summary>Records what it emits; nothing is drawn.</summary>
	public class ParticleSystem : Component
	{
		public int emitted;
		public void Emit(int count)
		{
			emitted += count;
			Engine.Notice("particles: " + name + " emits " + count);
		}
	}

	/// <summary>An axis-aligned box around the object's position; every pair of active colliders
	/// that starts to overlap gets OnTriggerEnter, as triggers do in Unity.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal Vector3 Min { get { return transform.position + center - size * 0.5f; } }
		internal Vector3 Max { get { return transform.position + center + size * 0.5f; } }
		internal bool Overlaps(Collider o)
		{
			Vector3 a0 = Min, a1 = Max, b0 = o.Min, b1 = o.Max;
			return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y && a0.z <= b1.z && b0.z <= a1.z;
		}
	}

	public class BoxCollider : Collider { }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1;
		public float gravityScale = 1;
		/// <summary>A force applied over one fixed step, as ForceMode2D.Force does.</summary>
		public void AddForce(Vector2 force) { velocity = velocity + force * (Time.fixedDeltaTime / mass); }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
	}

	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;
	}

	/// <summary>An orthographic camera looking along +z.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>The first enabled camera tagged MainCamera in an active object.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.Objects)
					if (g.activeInHierarchy && g.CompareTag("MainCamera"))
					{
						Camera c = g.GetComponent<Camera>();
						if (c && c.enabled) return c;
					}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 pos)
		{
			float aspect = (float)Screen.width / Screen.height;
			float wx = (pos.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect;
			float wy = (pos.y / Screen.height - 0.5f) * 2 * orthographicSize;
			Vector3 p = transform.position;
			return new Ray(new Vector3(p.x + wx, p.y + wy, p.z), Vector3.forward);
		}
	}

	public static class Physics
	{
		/// <summary>The nearest active collider that the ray meets within maxDistance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (Collider c in Engine.ActiveColliders())
			{
				float d;
				if (Hit(ray, c.Min, c.Max, out d) && d <= maxDistance && d < best)
				{
					best = d;
					hitInfo.collider = c;
					hitInfo.point = ray.origin + ray.direction * d;
				}
			}
			return hitInfo.collider != null;
		}

		static bool Hit(Ray r, Vector3 min, Vector3 max, out float dist)
		{
			float tmin = 0, tmax = float.MaxValue;
			float[] o = { r.origin.x, r.origin.y, r.origin.z }, d = { r.direction.x, r.direction.y, r.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			dist = 0;
			for (int i = 0; i < 3; i++)
			{
				if (System.Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				tmin = System.Math.Max(tmin, t1);
				tmax = System.Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			dist = tmin;
			return true;
		}
	}
}
