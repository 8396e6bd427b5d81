/*
 * Tracks one pointer or touch across frames. Each Update call records its ID, commands and
 * start/end flags, and a start call also resets the start position, start time and elapsed time.
 * GetGestureStatus then reports the swipe from the start position to the last position, both
 * passed through ScreenNormalize. A start call must therefore come before the later calls for the
 * same pointer.
 */
using UnityEngine;

namespace LantaRa.InputSystem
{
	public class PointExtraData
	{
		/// METODE

		public void Update ( bool isEnd, bool isStart, int iID, eInputCommand[] aeInputCommand )
		{   
			// Overload for inputs without a screen position, which records every position as
			// Vector3.zero.
			Update ( isEnd, isStart, Vector3.zero, iID, aeInputCommand );
		}

		public void Update ( bool isEnd, bool isStart, Vector3 v3ScreenPos, int iID, eInputCommand[] aeCommand )
		{
			m_iID = iID;
			m_aeCommand = aeCommand;
			m_bIsEnd = isEnd;
			m_bIsStart = isStart;

			if( m_bIsStart )
			{
				m_fStartTime = Time.unscaledTime;
				// Reset to zero before the increment below, so on the start frame the elapsed time
				// equals that frame's unscaled delta.
				m_fElapsedTime = 0f;
				m_v3LastScreenPos = m_v3StartScreenPos = v3ScreenPos;
				m_v3LastScreenNormalizedPos = m_v3StartScreenNormalizedPos = Utils2D.ScreenNormalize ( m_v3StartScreenPos );
			}
			else 
			{
				m_v3LastScreenPos = v3ScreenPos;
				m_v3LastScreenNormalizedPos = Utils2D.ScreenNormalize ( m_v3LastScreenPos );
			}

			m_v3CurrentPosition = v3ScreenPos;
			m_fElapsedTime += Time.unscaledDeltaTime;
		}

		public void GetGestureStatus ( out float fDistance, out float fTime, out Vector3 v3Direction )
		{
			fTime = m_fElapsedTime;
			// Taken between the ScreenNormalize results. A start of (0.2, 0.5) and a last position
			// of (0.5, 0.9) give a distance of 0.5.
			v3Direction = m_v3LastScreenNormalizedPos - m_v3StartScreenNormalizedPos;
			fDistance = v3Direction.magnitude;
			// A zero displacement stays a zero vector after Normalize.
			v3Direction.Normalize ();
		}

		/// PROPIETATS

		public Vector3 StartScreenPosition
		{
			get { return m_v3StartScreenPos; }
		}

		public Vector3 LastScreenPosition
		{
			get { return m_v3LastScreenPos; }
		}

		public Vector3 StartScreenNormalizedPosition
		{
			get { return m_v3StartScreenNormalizedPos; }
		}

		public Vector3 LastScreenNormalizedPosition
		{
			get { return m_v3LastScreenNormalizedPos; }
		}

		public int ID
		{
			get { return m_iID; }
		}

		public float StartTime
		{
			get { return m_fStartTime; }
		}

		public bool IsEnd
		{
			get { return m_bIsEnd; }
		}

		public bool IsStart
		{
			get { return m_bIsStart; }
		}

		public Vector3 CurrentPosition
		{
			get { return m_v3CurrentPosition; }
		}


		public eInputCommand[] Commands
		{
			get { return m_aeCommand; }
		}

		/// VARIABLES

		private bool m_bIsEnd;
		private bool m_bIsStart;

		private int m_iID;

		private float m_fStartTime;
		private float m_fElapsedTime;

		private Vector3 m_v3StartScreenPos;
		private Vector3 m_v3LastScreenPos;
		private Vector3 m_v3StartScreenNormalizedPos;
		private Vector3 m_v3LastScreenNormalizedPos;
		private Vector3 m_v3CurrentPosition;

		private eInputCommand[] m_aeCommand;
	}
}
