// stand-in for the Unity engine's math and transforms, not the real thing.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2(float x_, float y_) { x = x_; y = y_; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static Vector2 operator + (Vector2 a_, Vector2 b_) { return new Vector2(a_.x + b_.x, a_.y + b_.y); }
		public static Vector2 operator - (Vector2 a_, Vector2 b_) { return new Vector2(a_.x - b_.x, a_.y - b_.y); }
		public static Vector2 operator - (Vector2 a_) { return new Vector2(-a_.x, -a_.y); }
		public static Vector2 operator * (Vector2 a_, float d_) { return new Vector2(a_.x * d_, a_.y * d_); }
		public static Vector2 operator * (float d_, Vector2 a_) { return a_ * d_; }
		public static Vector2 operator / (Vector2 a_, float d_) { return new Vector2(a_.x / d_, a_.y / d_); }
		public static implicit operator Vector3(Vector2 v_) { return new Vector3(v_.x, v_.y, 0f); }
		public static implicit operator Vector2(Vector3 v_) { return new Vector2(v_.x, v_.y); }

		public static float Dot(Vector2 a_, Vector2 b_) { return a_.x * b_.x + a_.y * b_.y; }
		public static float Distance(Vector2 a_, Vector2 b_) { return (a_ - b_).magnitude; }
		public static Vector2 ClampMagnitude(Vector2 v_, float max_) { return v_.sqrMagnitude > max_ * max_ ? v_.normalized * max_ : v_; }
		public override string ToString() { return string.Format("({0:F2}, {1:F2})", x, y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x_, float y_) { x = x_; y = y_; z = 0f; }
		public Vector3(float x_, float y_, float z_) { x = x_; y = y_; z = z_; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static Vector3 operator + (Vector3 a_, Vector3 b_) { return new Vector3(a_.x + b_.x, a_.y + b_.y, a_.z + b_.z); }
		public static Vector3 operator - (Vector3 a_, Vector3 b_) { return new Vector3(a_.x - b_.x, a_.y - b_.y, a_.z - b_.z); }
		public static Vector3 operator - (Vector3 a_) { return new Vector3(-a_.x, -a_.y, -a_.z); }
		public static Vector3 operator * (Vector3 a_, float d_) { return new Vector3(a_.x * d_, a_.y * d_, a_.z * d_); }
		public static Vector3 operator * (float d_, Vector3 a_) { return a_ * d_; }
		public static Vector3 operator / (Vector3 a_, float d_) { return new Vector3(a_.x / d_, a_.y / d_, a_.z / d_); }

		public static Vector3 Lerp(Vector3 a_, Vector3 b_, float t_) { t_ = Mathf.Clamp01(t_); return a_ + (b_ - a_) * t_; }
		/// <summary>
		/// Internal here, while Unity's Vector3.Scale is public.
		/// </summary>
		internal static Vector3 Scale(Vector3 a_, Vector3 b_) { return new Vector3(a_.x * b_.x, a_.y * b_.y, a_.z * b_.z); }
		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x_, float y_, float z_, float w_) { x = x_; y = y_; z = z_; w = w_; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		static Quaternion Axis(float deg_, float ax_, float ay_, float az_) {
			double h = deg_ * Math.PI / 360.0;
			float s = (float)Math.Sin(h);
			return new Quaternion(ax_ * s, ay_ * s, az_ * s, (float)Math.Cos(h));
		}

		/// <summary>Rotation about z, then x, then y, in degrees, as the engine orders them.</summary>
		public static Quaternion Euler(float x_, float y_, float z_) { return Axis(y_, 0, 1, 0) * Axis(x_, 1, 0, 0) * Axis(z_, 0, 0, 1); }
		public static Quaternion Euler(Vector3 e_) { return Euler(e_.x, e_.y, e_.z); }
		public static Quaternion Inverse(Quaternion q_) { return new Quaternion(-q_.x, -q_.y, -q_.z, q_.w); }

		public static Quaternion operator * (Quaternion a_, Quaternion b_) {
			return new Quaternion(
				a_.w * b_.x + a_.x * b_.w + a_.y * b_.z - a_.z * b_.y,
				a_.w * b_.y + a_.y * b_.w + a_.z * b_.x - a_.x * b_.z,
				a_.w * b_.z + a_.z * b_.w + a_.x * b_.y - a_.y * b_.x,
				a_.w * b_.w - a_.x * b_.x - a_.y * b_.y - a_.z * b_.z);
		}

		public static Vector3 operator * (Quaternion q_, Vector3 v_) {
			Quaternion r = q_ * new Quaternion(v_.x, v_.y, v_.z, 0f) * Inverse(q_);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Rad2Deg = 180f / PI;
		public static float Sqrt(float f_) { return (float)Math.Sqrt(f_); }
		public static float Sin(float f_) { return (float)Math.Sin(f_); }
		public static float Cos(float f_) { return (float)Math.Cos(f_); }
		public static float Atan2(float y_, float x_) { return (float)Math.Atan2(y_, x_); }
		public static float Clamp01(float f_) { return f_ < 0f ? 0f : f_ > 1f ? 1f : f_; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r_, float g_, float b_, float a_) { r = r_; g = g_; b = b_; a = a_; }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
	}

	public static class Random {
		static System.Random rng = new System.Random();
		/// <summary>
		/// Seeds System.Random rather than the engine's own generator, so a given seed yields a
		/// different sequence here than in Unity, though the same seed still repeats the same
		/// sequence within this stub.
		/// </summary>
		public static void InitState(int seed_) { rng = new System.Random(seed_); }
		/// <summary>The upper bound is excluded.</summary>
		public static int Range(int min_, int max_) { return max_ > min_ ? min_ + rng.Next(max_ - min_) : min_; }
		/// <summary>The upper bound is included.</summary>
		public static float Range(float min_, float max_) { return min_ + (float)(rng.Next(int.MaxValue) / (double)(int.MaxValue - 1)) * (max_ - min_); }
	}

	public class Transform : Component {
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }

		/// <summary>
		/// Internal here, while Unity's Transform.lossyScale is a public read-only property.
		/// </summary>
		internal Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 position {
			get { return parentTransform == null ? localPos : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPos); }
			set {
				if (parentTransform == null) { localPos = value; return; }
				Vector3 s = parentTransform.lossyScale;
				Vector3 l = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				localPos = new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
			}
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				// Afterwards only the world position and rotation are restored. localScale is left
				// as it was, so the world scale changes with the new parent's scale, whereas
				// Unity's parent setter also adjusts localScale to keep the world scale.
				SetLocal(this, value);
				position = p;
				rotation = r;
			}
		}

		internal void SetLocal(Transform from_, Transform parent_) {
			localPos = from_.localPos;
			localRot = from_.localRot;
			localScale = from_.localScale;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = parent_;
			if (parent_ != null) parent_.children.Add(this);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index_) { return children[index_]; }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void Rotate(Vector3 euler_) { localRot = localRot * Quaternion.Euler(euler_); }
		public void Rotate(float x_, float y_, float z_) { Rotate(new Vector3(x_, y_, z_)); }
	}
}
