// Stand-in for the Unity engine: the Transform hierarchy, with local and world position and Euler
// angles in Unity's order (Z, then X, then Y), angles read back in [0,360).
using System;
using System.Collections;
using System.Collections.Generic;
using NQuaternion = System.Numerics.Quaternion;
using NVector3 = System.Numerics.Vector3;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		internal NQuaternion m_LocalRotation = NQuaternion.Identity;

		public Vector3 localPosition { get; set; }

		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent => m_Parent;

		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : Vector3.From(m_Parent.TransformPoint(localPosition.ToNumerics())); }
			set { localPosition = m_Parent == null ? value : Vector3.From(m_Parent.InverseTransformPoint(value.ToNumerics())); }
		}

		public Vector3 localEulerAngles
		{
			get { return ToEuler(m_LocalRotation); }
			set { m_LocalRotation = FromEuler(value); }
		}

		public Vector3 eulerAngles
		{
			get { return ToEuler(rotation); }
			set { rotation = FromEuler(value); }
		}

		internal NQuaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : NQuaternion.Inverse(m_Parent.rotation) * value; }
		}

		/// <summary>
		/// Keeps the world position and rotation, like Unity's SetParent(parent).
		/// </summary>
		public void SetParent(Transform parent)
		{
			Vector3 worldPosition = position;
			NQuaternion worldRotation = rotation;
			m_Parent?.m_Children.Remove(this);
			m_Parent = parent;
			parent?.m_Children.Add(this);
			position = worldPosition;
			rotation = worldRotation;
		}

		/// <summary>
		/// A direct child by name, or null.
		/// </summary>
		public Transform Find(string name)
		{
			// Matches only a direct child with that exact name; Unity's Transform.Find also takes
			// a path such as "a/b" to reach deeper children, which this stub treats as a plain
			// name.
			return m_Children.Find(child => child.gameObject.name == name);
		}

		/// <summary>
		/// Turns +z toward the target's world position, with the world's up.
		/// </summary>
		public void LookAt(Transform target)
		{
			NVector3 forward = target.position.ToNumerics() - position.ToNumerics();
			float pitch = MathF.Atan2(-forward.Y, MathF.Sqrt(forward.X * forward.X + forward.Z * forward.Z));
			rotation = NQuaternion.CreateFromYawPitchRoll(MathF.Atan2(forward.X, forward.Z), pitch, 0f);
		}

		public IEnumerator GetEnumerator()
		{
			return m_Children.GetEnumerator();
		}

		internal NVector3 TransformPoint(NVector3 point)
		{
			NVector3 inParent = localPosition.ToNumerics() + NVector3.Transform(point * localScale.ToNumerics(), m_LocalRotation);
			return m_Parent == null ? inParent : m_Parent.TransformPoint(inParent);
		}

		internal NVector3 InverseTransformPoint(NVector3 point)
		{
			NVector3 inParent = m_Parent == null ? point : m_Parent.InverseTransformPoint(point);
			return NVector3.Transform(inParent - localPosition.ToNumerics(), NQuaternion.Inverse(m_LocalRotation)) / localScale.ToNumerics();
		}

		internal override Component CopyTo(GameObject owner)
		{
			Transform copy = (Transform)base.CopyTo(owner);
			copy.m_Parent = null;
			copy.m_Children = new List<Transform>();
			foreach (Transform child in m_Children)
			{
				Transform childCopy = child.gameObject.Clone().transform;
				childCopy.m_Parent = copy;
				copy.m_Children.Add(childCopy);
			}
			return copy;
		}

		private static NQuaternion FromEuler(Vector3 degrees)
		{
			return NQuaternion.CreateFromYawPitchRoll(degrees.y * Deg2Rad, degrees.x * Deg2Rad, degrees.z * Deg2Rad);
		}

		private static Vector3 ToEuler(NQuaternion rotation)
		{
			NVector3 forward = NVector3.Transform(NVector3.UnitZ, rotation);
			NVector3 right = NVector3.Transform(NVector3.UnitX, rotation);
			NVector3 up = NVector3.Transform(NVector3.UnitY, rotation);
			float pitch = MathF.Asin(Math.Clamp(-forward.Y, -1f, 1f));
			return new Vector3(ToDegrees(pitch), ToDegrees(MathF.Atan2(forward.X, forward.Z)), ToDegrees(MathF.Atan2(right.Y, up.Y)));
		}

		private static float ToDegrees(float radians)
		{
			float degrees = radians / Deg2Rad;
			if (degrees < 0f)
			{
				degrees += 360f;
			}
			// + 0f turns -0 into 0.
			return degrees >= 360f ? 0f : degrees + 0f;
		}

		private const float Deg2Rad = MathF.PI / 180f;
	}

	/// <summary>
	/// Anchors and offsets are only stored as set and drive no layout; in Unity they place the
	/// rectangle within its parent.
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 anchorMin { get; set; }

		public Vector2 anchorMax { get; set; }

		public Vector2 offsetMin { get; set; }

		public Vector2 offsetMax { get; set; }
	}
}
