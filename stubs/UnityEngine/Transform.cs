// Stand-in for the Unity engine's Transform (UnityEngine): hierarchy and local/world position, rotation and scale (world = parent * local TRS).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform m_parent;

		internal Transform() { }

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get { return m_parent; } set { SetParent(value); } }
		public Transform root { get { return m_parent == null ? this : m_parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		/// <summary>
		/// Scales are multiplied per axis without regard to rotation; Unity's lossyScale comes from
		/// the world matrix, so a rotated, non-uniformly scaled parent gives a different result
		/// there.
		/// </summary>
		public Vector3 lossyScale { get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }

		public Vector3 TransformPoint(Vector3 point)
		{
			point = localRotation * Vector3.Scale(point, localScale) + localPosition;
			return m_parent == null ? point : m_parent.TransformPoint(point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			if (m_parent != null)
				point = m_parent.InverseTransformPoint(point);
			return Divide(Quaternion.Inverse(localRotation) * (point - localPosition), localScale);
		}

		static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }

		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			Vector3 worldPosition = position, worldScale = lossyScale;
			Quaternion worldRotation = rotation;
			gameObject.ChangeActive(() =>
			{
				Attach(parent);
				if (worldPositionStays)
				{
					position = worldPosition;
					rotation = worldRotation;
					localScale = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
				}
			});
		}

		internal void Attach(Transform parent)
		{
			m_parent?.children.Remove(this);
			m_parent = parent;
			parent?.children.Add(this);
		}
	}
}
