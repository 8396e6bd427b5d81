using UnityEngine;

namespace TBR
{
    /// <summary>
    /// Switches on an effect object and plays its animation.
    /// </summary>
    public class ActivateAndPlayObjFXAnim : MonoBehaviour
    {
        #region Variables
        [SerializeField]
        private GameObject m_oFXObject;
        #endregion

        #region Methods
        public void Play()
        {
            m_oFXObject.SetActive(true);
            m_oFXObject.GetComponent<Animation>().Play();
        }
        #endregion
    }
}
