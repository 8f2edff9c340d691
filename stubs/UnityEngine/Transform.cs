// Stand-in for Unity's engine (UnityEngine): position, rotation, scale and the parent/children hierarchy, as plain state.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// World values are kept simple: a child's position is its parent's position plus its local position,
	/// its rotation the parent's rotation times its own, its scale the product of the scales.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform parentRef;
		internal List<Transform> children = new List<Transform>();
		Vector3 m_LocalPosition = Vector3.zero;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		#region Hierarchy

		public Transform parent
		{
			get { return parentRef; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			PlayerLoop.Reparent(this, parent, worldPositionStays);
		}

		public Transform root
		{
			get { return parentRef == null ? this : parentRef.root; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>A direct child by name, or a path of names separated by '/'; inactive children too.</summary>
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.parentRef)
			{
				if (t == parent)
				{
					return true;
				}
			}
			return false;
		}

		List<Transform> Siblings()
		{
			if (parentRef != null)
			{
				return parentRef.children;
			}
			List<Transform> roots = new List<Transform>();
			foreach (GameObject r in PlayerLoop.roots)
			{
				roots.Add(r.transform);
			}
			return roots;
		}

		public int GetSiblingIndex()
		{
			return Siblings().IndexOf(this);
		}

		public void SetSiblingIndex(int index)
		{
			if (parentRef != null)
			{
				List<Transform> list = parentRef.children;
				list.Remove(this);
				list.Insert(Mathf.Clamp(index, 0, list.Count), this);
			}
			else if (!gameObject.isAsset)
			{
				List<GameObject> list = PlayerLoop.roots;
				list.Remove(gameObject);
				list.Insert(Mathf.Clamp(index, 0, list.Count), gameObject);
			}
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		public void DetachChildren()
		{
			foreach (Transform child in children.ToArray())
			{
				child.SetParent(null, true);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(children).GetEnumerator();
		}

		#endregion

		#region Position, rotation, scale

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Vector3 position
		{
			get { return parentRef == null ? m_LocalPosition : parentRef.position + m_LocalPosition; }
			set { m_LocalPosition = parentRef == null ? value : value - parentRef.position; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Quaternion rotation
		{
			get { return parentRef == null ? m_LocalRotation : parentRef.rotation * m_LocalRotation; }
			set { m_LocalRotation = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 lossyScale
		{
			get { return parentRef == null ? m_LocalScale : Vector3.Scale(parentRef.lossyScale, m_LocalScale); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			return this.position + position;
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			return position - this.position;
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public void Translate(Vector3 translation)
		{
			position += TransformDirection(translation);
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z));
		}

		#endregion
	}
}
