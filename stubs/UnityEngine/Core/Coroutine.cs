// Stand-in for Unity's YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame and WaitForFixedUpdate.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class YieldInstruction
	{
	}

	/// <summary>
	/// A running routine: a stack of enumerators (nested routines) and what the top one waits for.
	/// </summary>
	public sealed partial class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_oOwner;
		internal IEnumerator m_oRoot;
		internal readonly Stack<IEnumerator> m_aoStack = new Stack<IEnumerator>();
		internal object m_oWaitFor;
		internal float m_fResumeTime;
		internal int m_iYieldFrame;
		internal int m_iYieldPhase;
		internal bool m_bDone;

		internal Coroutine(MonoBehaviour oOwner, IEnumerator oRoutine)
		{
			m_oOwner = oOwner;
			m_oRoot = oRoutine;
			m_aoStack.Push(oRoutine);
		}
	}

	/// <summary>Waits that many seconds of scaled time.</summary>
	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal float m_fSeconds;

		public WaitForSeconds(float seconds)
		{
			m_fSeconds = seconds;
		}
	}

	/// <summary>Resumes after LateUpdate of the frame.</summary>
	public sealed partial class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>Resumes after the next FixedUpdate.</summary>
	public sealed partial class WaitForFixedUpdate : YieldInstruction
	{
	}
}
