// Stand-in for Unity's engine (UnityEngine): Transform, the place of a GameObject in its parent's space.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		internal Transform e_Parent;
		internal readonly List<Transform> e_Children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get { return e_Parent == null ? localPosition : e_Parent.TransformPoint(localPosition); }
			set { localPosition = e_Parent == null ? value : e_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return e_Parent == null ? localRotation : e_Parent.rotation * localRotation; }
			set { localRotation = e_Parent == null ? value : Quaternion.Inverse(e_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale
		{
			get { return e_Parent == null ? localScale : Vector3.Scale(e_Parent.lossyScale, localScale); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return e_Parent == null ? local : e_Parent.localToWorldMatrix * local;
			}
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			p = localPosition + localRotation * Vector3.Scale(localScale, p);
			return e_Parent == null ? p : e_Parent.TransformPoint(p);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (e_Parent != null) p = e_Parent.InverseTransformPoint(p);
			Vector3 q = Quaternion.Inverse(localRotation) * (p - localPosition);
			Vector3 s = localScale;
			return new Vector3(s.x == 0f ? 0f : q.x / s.x, s.y == 0f ? 0f : q.y / s.y, s.z == 0f ? 0f : q.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public Transform parent
		{
			get { return e_Parent; }
			set { SetParent(value, true); }
		}
		/// <summary>
		/// Sends no OnTransformParentChanged message, unlike Unity, which sends it to the scripts
		/// of the moved transform.
		/// </summary>
		internal void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (e_Parent != null) e_Parent.e_Children.Remove(this);
			e_Parent = p;
			if (p != null) p.e_Children.Add(this);
			if (!worldPositionStays) return;
			position = pos;
			rotation = rot;
			Vector3 ps = p == null ? Vector3.one : p.lossyScale;
			localScale = new Vector3(ps.x == 0f ? 0f : scale.x / ps.x, ps.y == 0f ? 0f : scale.y / ps.y, ps.z == 0f ? 0f : scale.z / ps.z);
		}
		public Transform root { get { return e_Parent == null ? this : e_Parent.root; } }

		public IEnumerator GetEnumerator() { return e_Children.ToArray().GetEnumerator(); }

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		}
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
	}
}
