// Stand-in for Unity's UnityEngine.Transform and RectTransform: parent/children and local-to-world composition.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Position, rotation and scale relative to the parent; world values are composed through the parents.
	/// </summary>
	public partial class Transform : Component, IEnumerable
	{
		#region Fields
		private Transform m_oParent;
		private readonly List<Transform> m_aoChildren = new List<Transform>();
		private Vector3 m_v3LocalPosition = Vector3.zero;
		private Quaternion m_qLocalRotation = Quaternion.identity;
		private Vector3 m_v3LocalScale = Vector3.one;
		#endregion

		#region Hierarchy
		public Transform parent
		{
			get { return m_oParent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return m_oParent == null ? this : m_oParent.root; }
		}

		public int childCount
		{
			get { return m_aoChildren.Count; }
		}

		/// <summary>
		/// An index out of range throws here the ArgumentOutOfRangeException of List, where Unity
		/// throws its own "Transform child out of bounds" exception.
		/// </summary>
		public Transform GetChild(int index)
		{
			return m_aoChildren[index];
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		/// <summary>Re-parents; keeps the world position, rotation and scale if asked, and updates OnEnable/OnDisable.</summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 v3Position = position;
			Quaternion qRotation = rotation;
			Vector3 v3Scale = lossyScale;
			SetParentInternal(parent);
			if (worldPositionStays)
			{
				Vector3 v3ParentScale = parent == null ? Vector3.one : parent.lossyScale;
				position = v3Position;
				rotation = qRotation;
				m_v3LocalScale = new Vector3(Divide(v3Scale.x, v3ParentScale.x), Divide(v3Scale.y, v3ParentScale.y), Divide(v3Scale.z, v3ParentScale.z));
			}
			EngineHost.Refresh(gameObject.CollectComponents(true));
		}

		internal void SetParentInternal(Transform oParent)
		{
			if (m_oParent != null)
			{
				m_oParent.m_aoChildren.Remove(this);
			}
			m_oParent = oParent;
			if (oParent != null)
			{
				oParent.m_aoChildren.Add(this);
			}
		}

		/// <summary>Takes the place of another transform of the same game object (a RectTransform added).</summary>
		internal void TakeOver(Transform oOld)
		{
			m_oParent = oOld.m_oParent;
			if (m_oParent != null)
			{
				m_oParent.m_aoChildren[m_oParent.m_aoChildren.IndexOf(oOld)] = this;
			}
			m_aoChildren.AddRange(oOld.m_aoChildren);
			foreach (Transform oChild in m_aoChildren)
			{
				oChild.m_oParent = this;
			}
			m_v3LocalPosition = oOld.m_v3LocalPosition;
			m_qLocalRotation = oOld.m_qLocalRotation;
			m_v3LocalScale = oOld.m_v3LocalScale;
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform oNode = this; oNode != null; oNode = oNode.m_oParent)
			{
				if (oNode == parent)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>A child by name, or a path of names separated by '/'.</summary>
		public Transform Find(string name)
		{
			Transform oNode = this;
			foreach (string sPart in name.Split('/'))
			{
				Transform oFound = null;
				foreach (Transform oChild in oNode.m_aoChildren)
				{
					if (oChild.name == sPart)
					{
						oFound = oChild;
						break;
					}
				}
				if (oFound == null)
				{
					return null;
				}
				oNode = oFound;
			}
			return oNode;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(m_aoChildren).GetEnumerator();
		}
		#endregion

		#region Local values
		public Vector3 localPosition
		{
			get { return m_v3LocalPosition; }
			set { m_v3LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_qLocalRotation; }
			set { m_qLocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_v3LocalScale; }
			set { m_v3LocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_qLocalRotation.eulerAngles; }
			set { m_qLocalRotation = Quaternion.Euler(value); }
		}
		#endregion

		#region World values
		public Vector3 position
		{
			get { return m_oParent == null ? m_v3LocalPosition : m_oParent.TransformPoint(m_v3LocalPosition); }
			set { m_v3LocalPosition = m_oParent == null ? value : m_oParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_oParent == null ? m_qLocalRotation : m_oParent.rotation * m_qLocalRotation; }
			set { m_qLocalRotation = m_oParent == null ? value : Quaternion.Inverse(m_oParent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>The scales multiplied along the parents (rotation not taken into account).</summary>
		public Vector3 lossyScale
		{
			get { return m_oParent == null ? m_v3LocalScale : Vector3.Scale(m_oParent.lossyScale, m_v3LocalScale); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}
		#endregion

		#region Conversions
		/// <summary>A point of this transform's space in world space.</summary>
		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 v3InParent = m_v3LocalPosition + m_qLocalRotation * Vector3.Scale(m_v3LocalScale, position);
			return m_oParent == null ? v3InParent : m_oParent.TransformPoint(v3InParent);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 v3InParent = m_oParent == null ? position : m_oParent.InverseTransformPoint(position);
			Vector3 v3Local = Quaternion.Inverse(m_qLocalRotation) * (v3InParent - m_v3LocalPosition);
			return new Vector3(Divide(v3Local.x, m_v3LocalScale.x), Divide(v3Local.y, m_v3LocalScale.y), Divide(v3Local.z, m_v3LocalScale.z));
		}

		private static float Divide(float fValue, float fBy)
		{
			return fBy == 0f ? 0f : fValue / fBy;
		}
		#endregion
	}

	/// <summary>
	/// A UI transform: the anchored position is the local x/y; the rect comes from the size and the pivot.
	/// </summary>
	public sealed partial class RectTransform : Transform
	{
		private Vector2 m_v2SizeDelta = new Vector2(100f, 100f);
		private Vector2 m_v2Pivot = new Vector2(0.5f, 0.5f);

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector2 sizeDelta
		{
			get { return m_v2SizeDelta; }
			set { m_v2SizeDelta = value; }
		}

		public Vector2 pivot
		{
			get { return m_v2Pivot; }
			set { m_v2Pivot = value; }
		}

		/// <summary>
		/// This stub has no anchors, so the rect's size always equals sizeDelta. In Unity,
		/// sizeDelta is added to the span of the anchors in the parent, so it equals the size only
		/// when the anchors meet. Example: pivot (0.5, 0.5) and size (100, 100) give a rect from
		/// (-50, -50), 100 wide and 100 high.
		/// </summary>
		public Rect rect
		{
			get { return new Rect(-m_v2Pivot.x * m_v2SizeDelta.x, -m_v2Pivot.y * m_v2SizeDelta.y, m_v2SizeDelta.x, m_v2SizeDelta.y); }
		}
	}
}
