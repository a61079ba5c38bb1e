// Stand-in for the game engine (UnityEngine): cameras, audio, renderers and particles (plain holders of what
// is set on them, no drawing or sound), colliders with 2D trigger overlaps and box raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Pixel-perfect: a screen point is the same world point; rays start on the UI camera's near plane,
	/// 10 in front of the UI.</summary>
	public class Camera : Behaviour
	{

		public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(new Vector3(p.x, p.y, -10f), Vector3.forward); }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float volume = 1f;
		public bool playOnAwake;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { }
	}

	public class Renderer : Component
	{
		Material own;

		public Material sharedMaterial = new Material();
		public bool enabled = true;

		/// <summary>Reading it makes this renderer's own copy of the shared material, as the engine does.</summary>
		public Material material {
			get { if (own == null) own = new Material(sharedMaterial); return own; }
			set { own = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }
		public float duration = 1f;
		public bool loop = true;
		public float startSize = 1f;
		public float startSpeed = 1f;
		public float startLifetime = 1f;
		public Color startColor = Color.white;

		public void Play() { isPlaying = true; isPaused = false; }
		public void Stop() { isPlaying = false; isPaused = false; }
		public void Pause() { isPaused = isPlaying; isPlaying = false; }
		/// <summary>
		/// The engine's Clear removes the live particles; this stub keeps none, so the body is
		/// empty.
		/// </summary>
		public void Clear() { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The box is axis-aligned: the transform's rotation is ignored, whereas the engine tests
		/// the rotated box.
		/// </summary>
		internal Bounds WorldBounds() {
			Vector3 s = transform.lossyScale;
			return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		/// <summary>Every active BoxCollider whose bounds the ray crosses within the distance.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float distance) {
			List<RaycastHit> hits = new List<RaycastHit>();
			// Only BoxColliders are tested, with no layer mask, so a collider of any other shape
			// is never hit.
			foreach (BoxCollider box in Object.FindObjectsOfType(typeof(BoxCollider)).Cast<BoxCollider>()) {
				if (!box.enabled) continue;
				Bounds b = box.WorldBounds();
				// Starting near at 0 means a ray that begins inside a box reports it at distance
				// 0; the engine's raycasts do not report a collider the ray starts inside.
				float near = 0f, far = distance;
				bool hit = true;
				for (int i = 0; i < 3 && hit; i++) {
					float o = ray.origin[i], d = ray.direction[i], min = b.min[i], max = b.max[i];
					if (Math.Abs(d) < 1e-6f) { hit = o >= min && o <= max; continue; }
					float t1 = (min - o) / d, t2 = (max - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
					hit = near <= far;
				}
				// The normal is the reversed ray direction, not the normal of the face that was
				// hit as the engine gives it.
				if (hit) hits.Add(new RaycastHit { collider = box, distance = near, point = ray.GetPoint(near), normal = -ray.direction });
			}
			return hits.ToArray();
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		internal Vector2 WorldCenter() { return transform.TransformPoint(offset); }
		internal Vector2 Scale() { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(s.x), Math.Abs(s.y)); }

		/// <summary>Whether two colliders overlap at their world positions (boxes unrotated).</summary>
		internal static bool Overlap(Collider2D a, Collider2D b) {
			// Boxes here ignore rotation, unlike the engine's 2D boxes, and a pair that is neither
			// two circles, two boxes nor one of each never overlaps.
			if (a is CircleCollider2D && b is CircleCollider2D)
				return Vector2.Distance(a.WorldCenter(), b.WorldCenter()) < ((CircleCollider2D)a).WorldRadius() + ((CircleCollider2D)b).WorldRadius();
			if (a is BoxCollider2D && b is BoxCollider2D) {
				Vector2 d = a.WorldCenter() - b.WorldCenter(), ea = ((BoxCollider2D)a).Extents(), eb = ((BoxCollider2D)b).Extents();
				return Math.Abs(d.x) < ea.x + eb.x && Math.Abs(d.y) < ea.y + eb.y;
			}
			CircleCollider2D c = (a as CircleCollider2D) ?? (b as CircleCollider2D);
			BoxCollider2D box = (a as BoxCollider2D) ?? (b as BoxCollider2D);
			if (c == null || box == null) return false;
			Vector2 center = c.WorldCenter(), bc = box.WorldCenter(), e = box.Extents();
			Vector2 nearest = new Vector2(Mathf.Clamp(center.x, bc.x - e.x, bc.x + e.x), Mathf.Clamp(center.y, bc.y - e.y, bc.y + e.y));
			return Vector2.Distance(center, nearest) < c.WorldRadius();
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		[Obsolete] public Vector2 center { get { return offset; } set { offset = value; } }

		internal Vector2 Extents() { Vector2 s = Scale(); return new Vector2(size.x * s.x / 2f, size.y * s.y / 2f); }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal float WorldRadius() { Vector2 s = Scale(); return radius * Math.Max(s.x, s.y); }
	}

	public class Collision2D
	{
		public GameObject gameObject;
		public Collider2D collider;
	}

}
