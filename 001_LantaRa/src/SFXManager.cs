/*
 * Builds one SFXPool per SFXEnum at Start, then passes play, stop, pause and query calls to the
 * pool for the requested type. Start scans objects tagged "SFX" and keeps only those under this
 * manager's transform. It reads each one's SFXData for the type and pool size, and skips an object
 * without SFXData with a warning. The dictionary stays null until Start runs, so the control
 * methods must not be called before then. Most of them log a warning when the type has no pool,
 * and return -1 or null where they have a result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SFXManager : MonoBehaviour
{
	/// <summary>
	/// Keyed by effect type, with one entry for each distinct type found among the tagged
	/// descendants.
	/// </summary>
	Dictionary<SFXEnum, SFXPool> m_dPools;

	// Use this for initialization
	void Start()
	{
		if (m_dPools != null)
		{
			m_dPools.Clear();
		}
		m_dPools = new Dictionary<SFXEnum, SFXPool>();

		GameObject[] aoSFXParent = GameObject.FindGameObjectsWithTag("SFX");

		foreach (GameObject oSFXParent in aoSFXParent)
		{
			// Descendants at any depth pass this test; objects tagged SFX elsewhere in the scene
			// are ignored.
			if (!oSFXParent.transform.IsChildOf(transform))
			{
				continue;
			}

			SFXData oData = oSFXParent.GetComponent<SFXData>();
			if (oData != null)
			{
				SFXEnum eType = oData.EmitterType;
				int iEmitterCount = oData.EmitterCount;
				// A second tagged object with an already used type is refused in CreateSFXPool.
				// The first one returned by FindGameObjectsWithTag keeps the slot, and that method
				// gives no defined order.
				CreateSFXPool(oSFXParent, eType, iEmitterCount);
			}
			else
			{
				Debug.LogWarning("SFXManager - Start(). Cannot find SFXData inside: " + oSFXParent.name);
			}
		}
	}

	#region Control
	/// <summary>
	/// Every other Play overload ends here. It returns whatever the pool's Play returns, or -1 when
	/// no pool exists for the type.
	/// </summary>
	public int Play(SFXEnum eType, Vector3 vPos, Transform oParent, Hashtable oHash, bool bLoop, bool bWorkaroundPlay)
	{
		int iFinalID = -1;
		if (m_dPools.ContainsKey(eType))
		{
			iFinalID = m_dPools[eType].Play(vPos, oParent, oHash, bLoop, bWorkaroundPlay);
		}
		else
		{
			Debug.LogWarning("SFXManager - Play(). No pool available for " + eType);
		}		
		return iFinalID;
	}

	public int Play(SFXEnum eType, Vector3 vPos, Transform oParent, Hashtable oHash, bool bLoop)
	{
		return Play(eType, vPos, oParent, oHash, bLoop, false);
	}

	public int Play(SFXEnum eType, Transform oParent, bool bLoop, bool bWorkaroundPlay)
	{
		// Spawns at the parent's current position and also hands the parent to the pool.
		return Play(eType, oParent.position, oParent, null, bLoop, bWorkaroundPlay);
	}

	public int Play(SFXEnum eType, Transform oParent, bool bLoop)
	{
		// Resolves to the (type, position, parent, loop) overload, so the hash is null and the
		// workaround flag is false.
		return Play(eType, oParent.position, oParent, bLoop);
	}

	public int Play(SFXEnum eType, Vector3 vPos, bool bLoop)
	{
		return Play(eType, vPos, null, null, bLoop, false);
	}

	public int Play(SFXEnum eType, Vector3 vPos, Transform oParent, bool bLoop)
	{
		return Play(eType, vPos, oParent, null, bLoop, false);
	}

	public int Play(SFXEnum eType, Vector3 vPos, bool bLoop, bool bWorkaroundPlay)
	{
		return Play(eType, vPos, null, null, bLoop, bWorkaroundPlay);
	}

	/// <summary>
	/// Pairs alternating keys and values, so Hash("a", 1, "b", 2) gives a table with a→1 and b→2.
	/// An odd count such as three arguments logs an error and returns null, and Play passes that on
	/// the same way as the overloads that send no hash. A repeated key makes Hashtable.Add throw.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable oHash = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("SFXManager Error: Hash requires an even number of arguments!");
			return null;
		}
		else
		{
			for (int i = 0; i < args.Length - 1; i += 2)
				oHash.Add(args[i], args[i + 1]);
			return oHash;
		}
	}

	/// <summary>
	/// Unlike the other control methods, IsPlaying and IsAlive return false for a type without a
	/// pool and log nothing.
	/// </summary>
	public bool IsPlaying(SFXEnum eType, int iElement)
	{
		bool bReturn = false;

		if (m_dPools.ContainsKey(eType))
		{
			bReturn = m_dPools[eType].IsPlaying(iElement);
		}

		return bReturn;
	}

	public bool IsAlive(SFXEnum eType, int iElement)
	{
		bool bReturn = false;

		if (m_dPools.ContainsKey(eType))
		{
			bReturn = m_dPools[eType].IsAlive(iElement);
		}

		return bReturn;
	}

	public void Stop(SFXEnum eType, int iElement, bool bNow)
	{
		if (m_dPools.ContainsKey(eType))
		{
			m_dPools[eType].Stop(iElement, bNow);
		}
		else
		{
			Debug.LogWarning("SFXManager - Stop(). No pool available for " + eType);
		}
	}

	public void Pause(SFXEnum eType, int iElement)
	{
		if (m_dPools.ContainsKey(eType))
		{
			m_dPools[eType].Pause(iElement);
		}
		else
		{
			Debug.LogWarning("SFXManager - Stop(). No pool available for " + eType);
		}
	}

	public void Unpause(SFXEnum eType, int iElement)
	{
		if (m_dPools.ContainsKey(eType))
		{
			m_dPools[eType].Unpause(iElement);
		}
		else
		{
			Debug.LogWarning("SFXManager - Unpause(). No pool available for " + eType);
		}
	}

	public void PauseAll(SFXEnum eType)
	{
		// The one-argument PauseAll and UnpauseAll include children, while the one-argument
		// StopAll passes bNow as false.
		PauseAll(eType, true);
	}

	public void PauseAll(SFXEnum eType, bool bWithChildren)
	{
		if (m_dPools.ContainsKey(eType))
		{
			m_dPools[eType].PauseAll(bWithChildren);
		}
		else
		{
			Debug.LogWarning("SFXManager - Pause(). No pool available for " + eType);
		}
	}

	public void UnpauseAll(SFXEnum eType)
	{
		UnpauseAll(eType, true);
	}

	public void UnpauseAll(SFXEnum eType, bool bWithChildren)
	{
		if (m_dPools.ContainsKey(eType))
		{
			m_dPools[eType].UnpauseAll(bWithChildren);
		}
		else
		{
			Debug.LogWarning("SFXManager - Unpause(). No pool available for " + eType);
		}
	}

	public void StopAll(SFXEnum eType)
	{
		StopAll(eType, false);
	}

	public void StopAll(SFXEnum eType, bool bNow)
	{
		if (m_dPools.ContainsKey(eType))
		{
			m_dPools[eType].StopAll(bNow);
		}
		else
		{
			Debug.LogWarning("SFXManager - Stop(). No pool available for " + eType);
		}
	}

	public GameObject[] GetAllSFX(SFXEnum eType)
	{
		if (m_dPools.ContainsKey(eType))
		{
			return m_dPools[eType].GetAllSFX();
		}
		else
		{
			Debug.LogWarning("SFXManager - GetAllSFX(). No pool available for " + eType);
		}

		return null;
	}

	public GameObject GetSFX(SFXEnum eType, int iIndex)
	{
		if (m_dPools.ContainsKey(eType))
		{
			return m_dPools[eType].GetSFX(iIndex);
		}
		else
		{
			Debug.LogWarning("SFXManager - GetSFX(). No pool available for " + eType);
		}

		return null;

	}
	#endregion

	#region Private functions
	/// <summary>
	/// Each type gets at most one pool, named after the enum value. A repeat logs a warning and
	/// leaves the first pool in place.
	/// </summary>
	private void CreateSFXPool(GameObject oReference, SFXEnum eType, int iPoolSize)
	{
		if (!m_dPools.ContainsKey(eType))
		{
			m_dPools.Add(eType, new SFXPool(oReference, iPoolSize, false, eType.ToString())); 
		}
		else
		{
			Debug.LogWarning("SFXManager - CreateSFXPool(). Trying to create again a pool for " + eType);
		}
	}
	#endregion
}
