// Stand-in for UnityEngine.UI Selectable and Navigation: interactable state, the target graphic, selection through
// the current EventSystem and the neighbour a navigation move leads to. Not Unity's code; written from the callers.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial struct Navigation
    {
        public enum Mode
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            Automatic = 3,
            Explicit = 4
        }

        #region Properties
        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }

        public static Navigation defaultNavigation
        {
            get
            {
                Navigation oNavigation = new Navigation();
                oNavigation.mode = Mode.Automatic;
                return oNavigation;
            }
        }
        #endregion
    }

    public partial class Selectable : UIBehaviour
    {
        #region Variables
        /// <summary>
        /// Enabled selectables, searched by automatic navigation.
        /// </summary>
        private static readonly List<Selectable> s_aoSelectables = new List<Selectable>();

        [SerializeField]
        private Navigation m_oNavigation = Navigation.defaultNavigation;
        [SerializeField]
        private bool m_bInteractable = true;
        [SerializeField]
        private Graphic m_oTargetGraphic;
        #endregion

        #region Messages
        protected override void OnEnable()
        {
            base.OnEnable();
            s_aoSelectables.Add(this);
        }

        protected override void OnDisable()
        {
            s_aoSelectables.Remove(this);
            base.OnDisable();
        }
        #endregion

        #region Methods
        public virtual bool IsInteractable()
        {
            return m_bInteractable;
        }

        /// <summary>
        /// Makes this object the selected one of the current event system.
        /// </summary>
        public virtual void Select()
        {
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }

        public virtual Selectable FindSelectableOnUp()
        {
            return FindNeighbour(m_oNavigation.selectOnUp, Navigation.Mode.Vertical, Vector3.up);
        }

        public virtual Selectable FindSelectableOnDown()
        {
            return FindNeighbour(m_oNavigation.selectOnDown, Navigation.Mode.Vertical, Vector3.down);
        }

        public virtual Selectable FindSelectableOnLeft()
        {
            return FindNeighbour(m_oNavigation.selectOnLeft, Navigation.Mode.Horizontal, Vector3.left);
        }

        public virtual Selectable FindSelectableOnRight()
        {
            return FindNeighbour(m_oNavigation.selectOnRight, Navigation.Mode.Horizontal, Vector3.right);
        }

        /// <summary>
        /// Explicit mode gives the set neighbour; automatic mode (or the mode of this axis) the active, interactable
        /// selectable that lies most nearly and most closely in that direction (world positions); other modes none.
        /// </summary>
        private Selectable FindNeighbour(Selectable oExplicit, Navigation.Mode eAxisMode, Vector3 v3Direction)
        {
            if (m_oNavigation.mode == Navigation.Mode.Explicit)
            {
                return oExplicit;
            }
            if (m_oNavigation.mode != Navigation.Mode.Automatic && m_oNavigation.mode != eAxisMode)
            {
                return null;
            }
            s_aoSelectables.RemoveAll(oSelectable => oSelectable == null);
            Selectable oBest = null;
            float fBestScore = 0f;
            foreach (Selectable oOther in s_aoSelectables)
            {
                if (oOther == this || !oOther.IsInteractable() || oOther.m_oNavigation.mode == Navigation.Mode.None)
                {
                    continue;
                }
                Vector3 v3Offset = oOther.transform.position - transform.position;
                float fAlong = Vector3.Dot(v3Direction, v3Offset);
                if (fAlong <= 0f)
                {
                    continue;
                }
                // Straight ahead and near scores highest.
                float fScore = fAlong / v3Offset.sqrMagnitude;
                if (fScore > fBestScore)
                {
                    fBestScore = fScore;
                    oBest = oOther;
                }
            }
            return oBest;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Turning it off deselects this object if it is the selected one.
        /// </summary>
        public bool interactable
        {
            get { return m_bInteractable; }
            set
            {
                m_bInteractable = value;
                if (!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                {
                    EventSystem.current.SetSelectedGameObject(null);
                }
            }
        }

        public Navigation navigation
        {
            get { return m_oNavigation; }
            set { m_oNavigation = value; }
        }

        public Graphic targetGraphic
        {
            get { return m_oTargetGraphic; }
            set { m_oTargetGraphic = value; }
        }

        /// <summary>
        /// The target graphic when it is an Image.
        /// </summary>
        public Image image
        {
            get { return m_oTargetGraphic as Image; }
            set { m_oTargetGraphic = value; }
        }
        #endregion
    }
}
