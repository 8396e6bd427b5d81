// Stand-in for UnityEngine.UI.CanvasScaler: keeps its reference resolution. Not Unity's code; written from the
// callers.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class CanvasScaler : UIBehaviour
    {
        #region Variables
        [SerializeField]
        private Vector2 m_v2ReferenceResolution = new Vector2(800f, 600f);
        #endregion

        #region Properties
        public Vector2 referenceResolution
        {
            get { return m_v2ReferenceResolution; }
            set { m_v2ReferenceResolution = value; }
        }
        #endregion
    }
}
