using System;
using UnityEngine;

namespace TBR
{
    /// <summary>
    /// The tramp's state machine: walks it to a point or after the stick, jumps it, and tells when
    /// it dies and comes back.
    /// </summary>
    public class FSMTrampController : FSMCharController
    {
        #region Events
        public event Action OnDead;
        public event Action OnRespawn;
        #endregion

        #region Methods
        public void ActivateVirtualStick()
        {
        }

        public void GoToPoint(Vector3 v3Point)
        {
        }

        public void JumpToDirection(JumpDirection eDirection, Vector3 v3Point)
        {
        }

        public void SetStickDirection(Vector3 v3Direction)
        {
        }

        public void StopMovement()
        {
        }
        #endregion

        #region Properties
        public bool IsDead
        {
            get { return false; }
        }
        #endregion
    }
}
