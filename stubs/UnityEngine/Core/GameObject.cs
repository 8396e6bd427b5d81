// Stand-in for Unity's UnityEngine.GameObject: a transform, its components, tag, layer and the active flag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		#region Fields
		internal readonly List<Component> m_aoComponents = new List<Component>();
		internal bool m_bActiveSelf = true;
		internal bool m_bKeepOnLoad;
		private Transform m_oTransform;
		private string m_sTag = "Untagged";
		private int m_iLayer;
		#endregion

		#region Construction
		public GameObject(string name)
		{
			this.name = name;
			m_oTransform = (Transform)AddComponentInternal(typeof(Transform));
			EngineHost.s_aoObjects.Add(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type oType in components)
			{
				AddComponent(oType);
			}
		}
		#endregion

		#region Properties
		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return m_oTransform; }
		}

		public string tag
		{
			get { return m_sTag; }
			// Any string is kept here; Unity throws for a tag that is not defined.
			set { m_sTag = value; }
		}

		public int layer
		{
			get { return m_iLayer; }
			// Any int is kept here; Unity accepts only layers 0 to 31.
			set { m_iLayer = value; }
		}

		public bool activeSelf
		{
			get { return m_bActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (m_bDestroyed || !m_bActiveSelf)
				{
					return false;
				}
				Transform oParent = m_oTransform.parent;
				return oParent == null || oParent.gameObject.activeInHierarchy;
			}
		}

		public bool CompareTag(string tag)
		{
			return m_sTag == tag;
		}
		#endregion

		#region Activation
		/// <summary>Sends OnEnable/OnDisable (and a first Awake) down the hierarchy as its active state changes.</summary>
		public void SetActive(bool value)
		{
			if (m_bActiveSelf == value)
			{
				return;
			}
			m_bActiveSelf = value;
			if (!value)
			{
				EngineHost.StopCoroutinesBelow(this);
			}
			EngineHost.Refresh(CollectComponents(true));
		}

		/// <summary>Every component here and below, in hierarchy order.</summary>
		internal List<Component> CollectComponents(bool bIncludeInactive)
		{
			List<Component> aoResult = new List<Component>();
			CollectComponents(aoResult, bIncludeInactive);
			return aoResult;
		}

		private void CollectComponents(List<Component> aoResult, bool bIncludeInactive)
		{
			if (!bIncludeInactive && !activeInHierarchy)
			{
				return;
			}
			foreach (Component oComponent in m_aoComponents)
			{
				if (!oComponent.m_bDestroyed)
				{
					aoResult.Add(oComponent);
				}
			}
			for (int i = 0; i < m_oTransform.childCount; i++)
			{
				m_oTransform.GetChild(i).gameObject.CollectComponents(aoResult, bIncludeInactive);
			}
		}
		#endregion

		#region Components
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Adds the component; Awake then OnEnable follow at once, or after the scene build.</summary>
		public Component AddComponent(Type componentType)
		{
			// DisallowMultipleComponent is not checked here; Unity refuses a second such component
			// and gives null.
			Component oComponent = AddComponentInternal(componentType);
			EngineHost.Refresh(new List<Component> { oComponent });
			return oComponent;
		}

		/// <summary>Creates the component without any message. A RectTransform takes the Transform's place.</summary>
		internal Component AddComponentInternal(Type oType)
		{
			if (m_oTransform != null && typeof(Transform).IsAssignableFrom(oType))
			{
				if (oType == m_oTransform.GetType())
				{
					return m_oTransform;
				}
				Transform oNew = (Transform)Component.Create(this, oType);
				oNew.TakeOver(m_oTransform);
				m_aoComponents[0] = oNew;
				m_oTransform.m_bDestroyed = true;
				m_oTransform = oNew;
				return oNew;
			}
			Component oComponent = Component.Create(this, oType);
			m_aoComponents.Add(oComponent);
			foreach (RequireComponent oRequire in oType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type oRequired in new Type[] { oRequire.m_Type0, oRequire.m_Type1, oRequire.m_Type2 })
				{
					if (oRequired != null && GetComponent(oRequired) == null)
					{
						AddComponentInternal(oRequired);
					}
				}
			}
			return oComponent;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component oComponent in m_aoComponents)
			{
				if (!oComponent.m_bDestroyed && type.IsInstanceOfType(oComponent))
				{
					return oComponent;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			return Filter<T>(m_aoComponents);
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] aoFound = GetComponentsInChildren<T>(includeInactive);
			return aoFound.Length > 0 ? aoFound[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Filter<T>(CollectComponents(includeInactive));
		}

		/// <summary>Here or in a parent; active game objects only.</summary>
		public T GetComponentInParent<T>()
		{
			for (Transform oNode = m_oTransform; oNode != null; oNode = oNode.parent)
			{
				if (oNode.gameObject.activeInHierarchy)
				{
					T oFound = oNode.gameObject.GetComponent<T>();
					if (oFound != null)
					{
						return oFound;
					}
				}
			}
			return default(T);
		}

		private static T[] Filter<T>(List<Component> aoComponents)
		{
			List<T> aoResult = new List<T>();
			foreach (Component oComponent in aoComponents)
			{
				if (!oComponent.m_bDestroyed && oComponent is T)
				{
					aoResult.Add((T)(object)oComponent);
				}
			}
			return aoResult.ToArray();
		}
		#endregion

		#region Find
		/// <summary>The first active game object of that name.</summary>
		public static GameObject Find(string name)
		{
			// Only whole names match here; Unity also reads a name containing "/" as a path down
			// the hierarchy.
			foreach (GameObject oObject in EngineHost.s_aoObjects)
			{
				if (oObject.name == name && oObject.activeInHierarchy)
				{
					return oObject;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> aoResult = new List<GameObject>();
			foreach (GameObject oObject in EngineHost.s_aoObjects)
			{
				if (oObject.m_sTag == tag && oObject.activeInHierarchy)
				{
					aoResult.Add(oObject);
				}
			}
			return aoResult.ToArray();
		}

		public static GameObject FindWithTag(string tag)
		{
			GameObject[] aoFound = FindGameObjectsWithTag(tag);
			return aoFound.Length > 0 ? aoFound[0] : null;
		}
		#endregion

		#region Messages
		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		/// <summary>Calls the method of that name on every MonoBehaviour here (with the value if it takes one).</summary>
		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy)
			{
				return;
			}
			foreach (Component oComponent in m_aoComponents.ToArray())
			{
				if (oComponent is MonoBehaviour && !oComponent.m_bDestroyed)
				{
					EngineHost.SendMessageTo(oComponent, methodName, value);
				}
			}
		}
		#endregion
	}
}
