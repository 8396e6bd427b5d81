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

        #region Variables
        /// <summary>
        /// Found in the scene when not set, as BaseComponent does.
        /// </summary>
        [SerializeField]
        private Keeper m_oKeeper;

        /// <summary>
        /// The level's kill height: the tramp that falls below it dies.
        /// </summary>
        [SerializeField]
        private float m_fKillHeight = -20f;

        [SerializeField]
        private Statistics m_oStats;

        private bool m_bDead;
        #endregion

        #region Unity Methods
        protected override void Awake()
        {
            base.Awake();
            if (m_oKeeper == null)
            {
                m_oKeeper = FindObjectOfType<Keeper>();
            }
        }

        private void OnEnable()
        {
            m_oKeeper.RespawnManager.OnRespawn += Respawned;
        }

        private void OnDisable()
        {
            m_oKeeper.RespawnManager.OnRespawn -= Respawned;
        }

        protected override void Update()
        {
            base.Update();

            if (m_oCharTransform.position.y < m_fKillHeight)
            {
                Die();
            }
        }
        #endregion

        #region Methods
        protected override FSMCharData CreateCharData()
        {
            return new FSMTrampData();
        }

        /// <summary>
        /// From now on the stick drives the walk: it goes on while the stick is pushed.
        /// </summary>
        public void ActivateVirtualStick()
        {
            CharData.m_bUsingVS = true;
        }

        public void GoToPoint(Vector3 v3Point)
        {
            if (!m_bDead)
            {
                CharData.m_v3PointToReach = v3Point;
                Move(v3Point);
            }
        }

        /// <summary>
        /// Walks to the point, then into the final win.
        /// </summary>
        public void GoToFinalWin(Vector3 v3Point)
        {
            ((FSMTrampData)CharData).m_bFinalWin = true;
            GoToPoint(v3Point);
        }

        /// <summary>
        /// Jumps; v3Point is where the jump aims (a portal there is walked into instead).
        /// </summary>
        public void JumpToDirection(JumpDirection eDirection, Vector3 v3Point)
        {
            if (!m_bDead)
            {
                CharData.m_v3PointToReach = v3Point;
                Jump(eDirection);
            }
        }

        public void SetStickDirection(Vector3 v3Direction)
        {
            CharData.m_v3VSDirection = v3Direction;
        }

        public void StopMovement()
        {
            CharData.m_bMoving = false;
        }

        /// <summary>
        /// The tramp dies: it stops and takes no orders, and the game respawns or restarts it.
        /// </summary>
        public void Die()
        {
            if (!m_bDead)
            {
                m_bDead = true;
                StopMovement();
                m_oStats.Dead();
                if (OnDead != null)
                {
                    OnDead();
                }
                m_oKeeper.GameManager.CheckRestart();
            }
        }

        /// <summary>
        /// The RespawnManager has put the tramp back: its states start again.
        /// </summary>
        private void Respawned()
        {
            StopMovement();
            ResetStates();
            m_bDead = false;
            if (OnRespawn != null)
            {
                OnRespawn();
            }
        }
        #endregion

        #region Properties
        public bool IsDead
        {
            get { return m_bDead; }
        }
        #endregion
    }
}
