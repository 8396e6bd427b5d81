// Stand-in for Unity's UnityEngine.MonoBehaviour and UnityEngine.ScriptableObject: game scripts and their coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Base of game scripts. Messages (Awake, Start, Update…) are found by name by the host.
	/// </summary>
	public partial class MonoBehaviour : Behaviour
	{
		#region Coroutines
		/// <summary>Runs the routine at once up to its first yield; the host resumes it each frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return EngineHost.StartCoroutine(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.m_oOwner == this)
			{
				routine.m_bDone = true;
			}
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine oCoroutine in EngineHost.s_aoCoroutines)
			{
				if (oCoroutine.m_oOwner == this && oCoroutine.m_oRoot == routine)
				{
					oCoroutine.m_bDone = true;
				}
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine oCoroutine in EngineHost.s_aoCoroutines)
			{
				if (oCoroutine.m_oOwner == this)
				{
					oCoroutine.m_bDone = true;
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// A data object that lives outside the scene.
	/// </summary>
	public partial class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		/// <summary>Creates the object and sends it Awake then OnEnable.</summary>
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject oObject = (ScriptableObject)Activator.CreateInstance(type, true);
			EngineHost.SendMessageTo(oObject, "Awake", null);
			EngineHost.SendMessageTo(oObject, "OnEnable", null);
			return oObject;
		}
	}
}
