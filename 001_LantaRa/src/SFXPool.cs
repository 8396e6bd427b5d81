/*
 * Pools cloned particle-effect objects and plays them by index. At construction it checks whether
 * the template has a legacy ParticleEmitter; if so, it keeps an emitter array, and otherwise a
 * ParticleSystem array, alongside each clone's SFXData. Play takes the next element from the base
 * Pool and applies optional Hashtable overrides. It then positions the element, starts it, and
 * returns the element's index as the handle for Pause, Unpause, Stop and the state queries.
 * ComputeNextElement overrides the base choice by searching the ring for an idle element, and
 * falls back to the base rule only when every element is busy.
 */
using System.Collections;
using UnityEngine;

public class SFXPool : Pool
{
  private ParticleEmitter[] m_aSFXEmitterPool;
  private ParticleSystem[] m_aSFXSystemPool;

  private SFXData[] m_aSFXDataPool;

  /// <summary>
  /// This flag decides which of the two arrays is non-null. Every method branches on it.
  /// </summary>
  private bool m_bIsEmitterType;

  private Vector3 m_vEmitterOffset;
  /// <summary>
  /// The unflipped offset is kept so that a flip requested by one Play does not carry over to the
  /// next.
  /// </summary>
  private Vector3 m_vOrigEmitterOffset;
  private Vector3 m_v3EmitterLocalPos;
  private Quaternion m_vOriginalRotation;

  private string m_sDebugName;
  private bool m_bDebug = false;

  public SFXPool(GameObject oToClone, int iSize, bool bSetActive, string sDebugName) : base(oToClone, iSize, bSetActive)
  {
    // With iSize zero or below, none of the arrays or offsets are set up.
    if (iSize > 0)
    {
      m_sDebugName = sDebugName;

      // Only the template is inspected. Every clone is assumed to carry the same particle
      // component type.
      ParticleEmitter oEmitter = oToClone.GetComponent<ParticleEmitter>();
      if (oEmitter != null)
      {
        m_aSFXEmitterPool = new ParticleEmitter[iSize];
        m_aSFXSystemPool = null;
        m_bIsEmitterType = true;
      }
      else
      {
        m_aSFXEmitterPool = null;
        m_aSFXSystemPool = new ParticleSystem[iSize];
        m_bIsEmitterType = false;
      }
      m_aSFXDataPool = new SFXData[iSize];

      for (int iElem = 0; iElem < iSize; ++iElem)
      {
        if (m_bIsEmitterType)
        {
          m_aSFXEmitterPool[iElem] = Elements[iElem].GetComponent<ParticleEmitter>();
          // Pooled emitters start idle, so ComputeNextElement sees them as free until Play turns
          // emit on.
          m_aSFXEmitterPool[iElem].emit = false;
        }
        else
        {
          m_aSFXSystemPool[iElem] = Elements[iElem].GetComponent<ParticleSystem>();
          m_aSFXSystemPool[iElem].Stop(true);
        }

        // Every clone must carry SFXData, because GetAllSFX and GetSFX read the GameObject through
        // it.
        m_aSFXDataPool[iElem] = Elements[iElem].GetComponent<SFXData>();
      }

      m_vEmitterOffset = m_vOrigEmitterOffset = new Vector3(oToClone.gameObject.transform.localPosition.x, oToClone.gameObject.transform.localPosition.y, oToClone.gameObject.transform.localPosition.z);
      // The template's world rotation is stored here. Play later applies it as a local rotation
      // under the new parent.
      m_vOriginalRotation = oToClone.gameObject.transform.rotation;
    }
  }

  private void CheckHash(int iElem, Hashtable oHash)
  {
    // Overrides apply only to ParticleSystem pools with a non-null hash. The "size", "duration"
    // and "rotation" values must be boxed floats, since unboxing an int as float throws
    // InvalidCastException. A missing key keeps the element's current value.
    if (!m_bIsEmitterType && oHash != null)
    {
      m_aSFXSystemPool[iElem].startSize = (oHash["size"] != null) ? (float) oHash["size"] : m_aSFXSystemPool[iElem].startSize;
      m_aSFXSystemPool[iElem].startLifetime = (oHash["duration"] != null) ? (float) oHash["duration"] : m_aSFXSystemPool[iElem].startLifetime;
      m_aSFXSystemPool[iElem].startRotation = (oHash["rotation"] != null) ? (float) oHash["rotation"] : m_aSFXSystemPool[iElem].startRotation;

      m_aSFXSystemPool[iElem].simulationSpace = (oHash["simulationSpace"] != null) ? (ParticleSystemSimulationSpace) oHash["simulationSpace"] : m_aSFXSystemPool[iElem].simulationSpace;
      // The x offset is reset on every call with a hash. For example, an original x of 0.5 becomes
      // -0.5 with the flag set, then returns to 0.5 on the next call without it. With a null hash,
      // the last offset, flipped or not, is kept.
      if (oHash["flipXLocalPosition"] != null && (bool) oHash["flipXLocalPosition"])
      {
        m_vEmitterOffset.x = -m_vOrigEmitterOffset.x;
      }
      else
      {
        m_vEmitterOffset.x = m_vOrigEmitterOffset.x;
      }
    }
  }

  public int Play(Vector3 vPos, Transform oParent, Hashtable oHash, bool bLoop, bool bWorkaroundPlay)
  {
    GameObject oElem = GetNextElement();

    // This is read right after GetNextElement, so it is the index of oElem, and it becomes the
    // handle returned to the caller.
    int iElem = CurrentElementID;

    CheckHash(iElem, oHash);

    oElem.SetActive(true);
    // With a parent, the offset is local to that parent and vPos is ignored. Without one, the
    // world position is vPos plus the offset.
    if (oParent != null)
    {
      oElem.transform.parent = oParent;
      oElem.transform.localPosition = m_vEmitterOffset;
      oElem.transform.localRotation = Quaternion.identity;
      oElem.transform.localRotation = m_vOriginalRotation;
    }
    else
    {
      oElem.transform.position = vPos + m_vEmitterOffset;
    }

    if (m_bIsEmitterType)
    {
      m_aSFXEmitterPool[iElem].emit = true;
    }
    else
    {
      // The loop setting is written on every play, so a reused element never keeps an earlier
      // caller's setting.
      m_aSFXSystemPool[iElem].loop = bLoop;

      if (bWorkaroundPlay)
      {
        // Deactivating, setting playOnAwake, then reactivating starts the system through its
        // play-on-awake path instead of calling Play.
        m_aSFXSystemPool[iElem].gameObject.SetActive(false);
        m_aSFXSystemPool[iElem].playOnAwake = true;
        m_aSFXSystemPool[iElem].gameObject.SetActive(true);
      }
      else
      {
        m_aSFXSystemPool[iElem].Play(true);
      }
    }
    return iElem;
  }

  public void Pause(int iElement)
  {
    Pause(iElement, true);
  }

  public void Pause(int iElement, bool bWithChildren)
  {
    if (iElement >= 0 && iElement < Size)
    {
      // For emitters, pausing only turns emission off, which is the same action Stop takes.
      if (m_bIsEmitterType && m_aSFXEmitterPool[iElement].gameObject.activeInHierarchy)
      {
        m_aSFXEmitterPool[iElement].emit = false;
      }
      else if (!m_bIsEmitterType && m_aSFXSystemPool[iElement].gameObject.activeInHierarchy && m_aSFXSystemPool[iElement].isPlaying)
      {
        m_aSFXSystemPool[iElement].Pause(bWithChildren);
      }
    }
    else
    {
      Debug.LogWarning("SFXManager - SFXPool.Pause() - iElement OUT OF RANGE");
    }
  }

  public void Unpause(int iElement)
  {
    Unpause(iElement, true);
  }

  public void Unpause(int iElement, bool bWithChildren)
  {
    if (iElement >= 0 && iElement < Size)
    {
      if (m_bIsEmitterType && m_aSFXEmitterPool[iElement].gameObject.activeInHierarchy)
      {
        m_aSFXEmitterPool[iElement].emit = true;
      }
      else if (!m_bIsEmitterType && m_aSFXSystemPool[iElement].gameObject.activeInHierarchy && m_aSFXSystemPool[iElement].isPaused)
      {
        m_aSFXSystemPool[iElement].Play(bWithChildren);
      }
    }
    else
    {
      Debug.LogWarning("SFXManager - SFXPool.Stop() - iElement OUT OF RANGE");
    }
  }

  public void PauseAll()
  {
    PauseAll(true);
  }

  public void PauseAll(bool bWithChildren)
  {
    for (int i = 0; i < Size; i++)
    {
      Pause(i, bWithChildren);
    }
  }

  public void UnpauseAll()
  {
    UnpauseAll(true);
  }

  public void UnpauseAll(bool bWithChildren)
  {
    for (int i = 0; i < Size; i++)
    {
      Unpause(i, bWithChildren);
    }
  }

  public void StopAll()
  {
    // The default keeps existing particles, which live out their lifetime.
    StopAll(false);
  }

  public void StopAll(bool bNow)
  {
    for (int i = 0; i < Size; i++)
    {
      Stop(i, bNow);
    }
  }

  public bool IsPlaying(int iElement)
  {
    if (iElement >= 0 && iElement < Size)
    {
      // This reads the ParticleSystem array only, so it is meaningful only for pools built from a
      // ParticleSystem template.
      return m_aSFXSystemPool[iElement].isPlaying;
    }
    else
    {
      return false;
    }
  }

  public bool IsAlive(int iElement)
  {
    if (iElement >= 0 && iElement < Size)
    {
      return m_aSFXSystemPool[iElement].IsAlive();
    }
    else
    {
      return false;
    }
  }

  public void Stop(int iElement)
  {
    Stop(iElement, false);
  }

  public void Stop(int iElement, bool bNow)
  {
    if (iElement >= 0 && iElement < Size)
    {
      if (m_bIsEmitterType && m_aSFXEmitterPool[iElement].gameObject.activeInHierarchy)
      {
        m_aSFXEmitterPool[iElement].emit = false;
      }
      else if (!m_bIsEmitterType && m_aSFXSystemPool[iElement].gameObject.activeInHierarchy && m_aSFXSystemPool[iElement].IsAlive())
      {
        m_aSFXSystemPool[iElement].Stop(true);

        // Clear removes live particles at once. Without it, IsAlive stays true until they expire,
        // and ComputeNextElement keeps treating the slot as busy.
        if (bNow)
        {
          m_aSFXSystemPool[iElement].Clear();
        }
      }
    }
    else
    {
      Debug.LogWarning("SFXManager - SFXPool.Stop() - iElement OUT OF RANGE");
    }
  }

  public GameObject[] GetAllSFX()
  {
    GameObject[] aElems = new GameObject[Size];
    for (int i = 0; i < Size; i++)
    {
      aElems[i] = m_aSFXDataPool[i].gameObject;
    }
    return aElems;
  }

  public GameObject GetSFX(int iIndex)
  {
    if (iIndex >= 0 && iIndex < Size)
    {
      return m_aSFXDataPool[iIndex].gameObject;
    }
    else
    {
      return null;
    }
  }

  protected override void ComputeNextElement()
  {
    // The search starts just after the current element and wraps. For example, with size 4 and
    // current 1, it checks 2, then 3, 0 and 1. The first idle one is taken.
    int iElem = m_iCurrentElement + 1;
    iElem %= m_iSize;

    int iSanityCounter = 0;
    if (m_bIsEmitterType)
    {
      while (m_aSFXEmitterPool[iElem].emit && iSanityCounter < m_iSize)
      {
        iSanityCounter++;
        iElem++;
        iElem %= m_iSize;
      }
    }
    else
    {
      while (m_aSFXSystemPool[iElem].IsAlive() && iSanityCounter < m_iSize)
      {
        iSanityCounter++;
        iElem++;
        iElem %= m_iSize;
      }
    }

    // We didn't find an empty slot thus we gotta override an element.
    if (iSanityCounter == m_iSize)
    {
      base.ComputeNextElement();
    }
    else
    {
      m_iCurrentElement = iElem;
    }
  }
}
