/*
 * Links a StickManager to this component's lifecycle. On enable it activates and resets the stick
 * and registers input; on disable it does the reverse. It activates and resets the stick again
 * after unpausing and when god mode ends.
 */
using UnityEngine;
using LantaRa.InputSystem;

namespace TBR
{
	public class TBRStickManager : GameComponent 
	{
		[SerializeField] private StickManager m_oStickManager = null;

		protected override void OnEnable()
		{ 
            base.OnEnable();
            m_oStickManager.ActivateAndResetStick();
		    m_oStickManager.RegisterInput();
		}

		protected override void OnDisable()
		{ 
            base.OnDisable();
            m_oStickManager.DeactivateAndResetStick();
			m_oStickManager.DeregisterInput();
		}

        protected override void UnPause()
        {
            base.UnPause();
            m_oStickManager.ActivateAndResetStick();
        }

        protected override void GodModeFinished()
        {
            base.GodModeFinished();
            m_oStickManager.ActivateAndResetStick();
        }
	}
}
