using UnityEngine;

namespace TBR
{
    /// <summary>
    /// Base of a character's player input: the plane that taps on the screen are projected onto.
    /// </summary>
    public class BaseCharacterInput : BaseComponent
    {
        #region Variables
        protected Plane m_oTapInputPlane;
        #endregion
    }
}
