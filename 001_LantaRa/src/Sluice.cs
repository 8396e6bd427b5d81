/*
 * Moves water from the right pool to the left while the rain mill turns and the right surface is
 * higher than the left. In that case, each frame drains the right pool, fills the left, and caps
 * the right pool's rain level relative to the left surface. In every other case the cap is set to
 * float.MinValue.
 */
using UnityEngine;

public class Sluice : MonoBehaviour
{
    #region Constants/statics

    private const float     mk_fMinWaterHeightDistance      = 0.6f;

    #endregion Constants/statics

    #region Properties

	#region Serialized
	
	[SerializeField]
	private GFWaterSimply   m_oRightPool                    = null;

	[SerializeField]
	private GFWaterSimply   m_oLeftPool                     = null;

	[SerializeField]
	private RainMillMove    m_oRainMill                     = null;

	[SerializeField]
	private float           m_fLeftIncreasePerSecond       = 0.0f;

	[SerializeField]
	private float           m_fLeftDecreasePerSecond       = 0.0f;

	[SerializeField]
	private float           m_fRightIncreasePerSecond      = 0.0f;

	[SerializeField]
	private float           m_fRightDecreasePerSecond      = 0.0f;

	[SerializeField]
	private bool            m_bDebug                        = false;

	#endregion

	#region Private

	private Transform 		m_oLeftPoolTr					= null;
	
	private Transform 		m_oRightPoolTr					= null;

	#endregion

	#endregion Proeperties
	
	#region Unity methods
	
	void Start()
	{
		// The transforms are cached once, and Update reads their Y values as the two water
		// heights.
		m_oLeftPoolTr = m_oLeftPool.transform;
		m_oRightPoolTr = m_oRightPool.transform;
    }

	void Update()
    {
        if(m_oRainMill.MoveRatio > 0.0f)
		{
			float fHeightDiff = m_oRightPoolTr.position.y - m_oLeftPoolTr.position.y;
			
			if(fHeightDiff > 0)
			{
				//Lock rain limit
				m_oRightPool.RainIncreaseLimit = m_oLeftPoolTr.position.y + mk_fMinWaterHeightDistance;
				
                // Both amounts are per-second rates times the frame time. The two rates are set
                // separately, so the volume drained need not equal the volume added.
                m_oRightPool.DecrementWaterVolume(m_fRightDecreasePerSecond * Time.deltaTime);
				
				m_oLeftPool.IncrementWaterVolume(m_fLeftIncreasePerSecond * Time.deltaTime, false);
			}
			else
			{
				//Unlock rain limit
				m_oRightPool.RainIncreaseLimit = float.MinValue;
			}
		}
		else
		{
			//Unlock rain limit
			m_oRightPool.RainIncreaseLimit = float.MinValue;
		}
    }
    
    #endregion Unity methods
}
