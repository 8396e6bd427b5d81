/*
 * Holds an inspector-set effect type and pool size that SFXManager reads when it builds its pools.
 */
using UnityEngine;

public class SFXData : MonoBehaviour
{
	public SFXEnum EmitterType { get{ return m_eEmitterType; } }
	public int EmitterCount { get { return m_iEmitterCount; } }

	[SerializeField]
	private SFXEnum m_eEmitterType;

	[SerializeField]
	private int m_iEmitterCount;

}
