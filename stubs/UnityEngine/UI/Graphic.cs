// Stand-in for UnityEngine.UI Graphic, MaskableGraphic, Image, RawImage and Text: they keep their values and draw
// nothing. Not Unity's code; written from the game's callers.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract partial class Graphic : UIBehaviour
    {
        #region Variables
        [SerializeField]
        private Color m_oColor = Color.white;
        #endregion

        #region Methods
        /// <summary>
        /// Marks the graphic to be rebuilt; nothing is drawn here, so there is nothing to rebuild.
        /// </summary>
        public virtual void SetAllDirty()
        {
        }
        #endregion

        #region Properties
        public virtual Color color
        {
            get { return m_oColor; }
            set { m_oColor = value; }
        }
        #endregion
    }

    public abstract partial class MaskableGraphic : Graphic
    {
    }

    public partial class Image : MaskableGraphic
    {
        #region Variables
        [SerializeField]
        private Sprite m_oSprite;
        [SerializeField]
        private float m_fFillAmount = 1f;
        #endregion

        #region Properties
        public Sprite sprite
        {
            get { return m_oSprite; }
            set { m_oSprite = value; }
        }

        /// <summary>
        /// Kept within 0..1.
        /// </summary>
        public float fillAmount
        {
            get { return m_fFillAmount; }
            set { m_fFillAmount = Mathf.Clamp01(value); }
        }
        #endregion
    }

    public partial class RawImage : MaskableGraphic
    {
        #region Variables
        [SerializeField]
        private Texture m_oTexture;
        #endregion

        #region Properties
        public Texture texture
        {
            get { return m_oTexture; }
            set { m_oTexture = value; }
        }
        #endregion
    }

    public partial class Text : MaskableGraphic
    {
        #region Variables
        [SerializeField]
        private string m_sText = string.Empty;
        #endregion

        #region Properties
        public virtual string text
        {
            get { return m_sText; }
            set { m_sText = value; }
        }
        #endregion
    }
}
