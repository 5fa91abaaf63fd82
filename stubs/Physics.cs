// stand-in for the Unity engine's 2D physics, not the real thing: bodies move by their velocity and
// every collider is a circle.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	/// <summary>A circle of radius times the largest scale, at its object's position.</summary>
	public class Collider2D : Behaviour {
		public float radius = 0.5f;
		public bool isTrigger;

		internal Vector2 Centre { get { return transform.position; } }
		internal float WorldRadius {
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
		}
		internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
	}

	public class CircleCollider2D : Collider2D { }

	public class PolygonCollider2D : Collider2D { }

	public struct LayerMask {
		public int value;
		/// <summary>
		/// Layer numbers are fixed here, while Unity reads them from the project's layer settings.
		/// Both give -1 for an unknown name.
		/// </summary>
		public static int NameToLayer(string name_) { return name_ == "Enemy" ? 8 : name_ == "Default" ? 0 : -1; }
		public static implicit operator int(LayerMask m_) { return m_.value; }
		public static implicit operator LayerMask(int v_) { return new LayerMask { value = v_ }; }
	}

	public struct Ray2D {
		public Vector2 origin;
		Vector2 dir;
		public Vector2 direction { get { return dir; } set { dir = value.normalized; } }
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public Vector2 point;
		public float distance;
	}

	public static class Physics2D {
		static HashSet<(int, int)> contacts = new HashSet<(int, int)>();

		static List<Collider2D> Colliders() {
			List<Collider2D> found = new List<Collider2D>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>()) if (c.enabled) found.Add(c);
			return found;
		}

		/// <summary>The nearest live collider on the mask's layers along the ray; collider null when none.</summary>
		public static RaycastHit2D Raycast(Vector2 origin_, Vector2 direction_, float distance_, int layerMask_) {
			RaycastHit2D best = new RaycastHit2D { distance = float.MaxValue };
			Vector2 d = direction_.normalized;
			foreach (Collider2D c in Colliders()) {
				if (((layerMask_ >> c.gameObject.layer) & 1) == 0) continue;
				Vector2 f = origin_ - c.Centre;
				float r = c.WorldRadius;
				float b = Vector2.Dot(f, d);
				float cc = f.sqrMagnitude - r * r;
				float t = 0f;
				if (cc > 0f) {
					float disc = b * b - cc;
					if (disc < 0f) continue;
					t = -b - (float)Math.Sqrt(disc);
					if (t < 0f) continue;
				}
				if (t <= distance_ && t < best.distance) best = new RaycastHit2D { collider = c, point = origin_ + d * t, distance = t };
			}
			if (best.collider == null) best.distance = 0f;
			return best;
		}

		/// <summary>One fixed step: bodies move, then OnTriggerEnter2D reaches both objects of each new overlap.</summary>
		internal static void Step() {
			// A body moves by its velocity alone, with no gravity, mass, drag or collision
			// response, unlike Unity's Rigidbody2D.
			foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>()) rb.transform.position += (Vector3)(rb.velocity * Time.fixedDeltaTime);
			List<Collider2D> live = Colliders();
			HashSet<(int, int)> now = new HashSet<(int, int)>();
			List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < live.Count; i++) {
				for (int j = i + 1; j < live.Count; j++) {
					Collider2D a = live[i], b = live[j];
					if (a.gameObject == b.gameObject) continue;
					float r = a.WorldRadius + b.WorldRadius;
					if ((a.Centre - b.Centre).sqrMagnitude > r * r) continue;
					(int, int) key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
					now.Add(key);
					if (!contacts.Contains(key)) entered.Add((a, b));
				}
			}
			contacts = now;
			// OnTriggerEnter2D is sent whether or not either collider has isTrigger set, and with
			// no Rigidbody2D needed. Unity sends it only when one of the pair is a trigger and a
			// body is involved.
			foreach ((Collider2D a, Collider2D b) in entered) {
				Trigger(a, b);
				Trigger(b, a);
			}
		}

		static void Trigger(Collider2D self_, Collider2D other_) {
			if (!self_.Live || !other_.Live) return;
			foreach (MonoBehaviour mb in self_.gameObject.GetComponents<MonoBehaviour>()) {
				if (mb.awoken) Engine.Send(mb, "OnTriggerEnter2D", other_);
			}
		}

		internal static void Clear() { contacts.Clear(); }
	}
}
