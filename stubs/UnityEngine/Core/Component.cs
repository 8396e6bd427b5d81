// Stand-in for Unity's UnityEngine.Component and UnityEngine.Behaviour: parts of a game object.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A part of a game object; forwards the game object's name, tag and lookups.
	/// </summary>
	public partial class Component : Object
	{
		#region Fields
		[ThreadStatic]
		private static GameObject s_oNextOwner;

		private GameObject m_oGameObject;
		internal bool m_bAwoken;
		internal bool m_bLive;
		internal bool m_bStarted;
		#endregion

		#region Construction
		public Component()
		{
			m_oGameObject = s_oNextOwner;
			s_oNextOwner = null;
		}

		internal static Component Create(GameObject oOwner, Type oType)
		{
			s_oNextOwner = oOwner;
			try
			{
				return (Component)Activator.CreateInstance(oType, true);
			}
			finally
			{
				s_oNextOwner = null;
			}
		}

		/// <summary>Enabled flag for messages; only behaviours can be switched off.</summary>
		internal virtual bool IsEnabledForMessages
		{
			get { return true; }
		}
		#endregion

		#region Forwarding
		public GameObject gameObject
		{
			get { return m_oGameObject; }
		}

		public Transform transform
		{
			get { return m_oGameObject.transform; }
		}

		public string tag
		{
			get { return m_oGameObject.tag; }
			set { m_oGameObject.tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return m_oGameObject.CompareTag(tag);
		}

		internal override string GetObjectName()
		{
			return m_oGameObject.name;
		}

		internal override void SetObjectName(string sName)
		{
			m_oGameObject.name = sName;
		}

		public T GetComponent<T>()
		{
			return m_oGameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return m_oGameObject.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return m_oGameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return m_oGameObject.GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return m_oGameObject.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_oGameObject.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return m_oGameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return m_oGameObject.GetComponentInParent<T>();
		}

		public void SendMessage(string methodName)
		{
			m_oGameObject.SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			m_oGameObject.SendMessage(methodName, value);
		}
		#endregion
	}

	/// <summary>
	/// A component that can be switched on and off (OnEnable/OnDisable).
	/// </summary>
	public partial class Behaviour : Component
	{
		internal bool m_bEnabled = true;

		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled != value)
				{
					m_bEnabled = value;
					EngineHost.Refresh(new System.Collections.Generic.List<Component> { this });
				}
			}
		}

		internal override bool IsEnabledForMessages
		{
			get { return m_bEnabled; }
		}
	}
}
