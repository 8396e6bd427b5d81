using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Controla el efecto paralax en el GUI
/// </summary>
public class GUI_Parallax : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Set in the inspector.
    /// </summary>
    [SerializeField]
    private Vector2 m_vOffset;
    private RectTransform m_rctTransform;
    private Vector2 m_vOriginalPosition;
    private Vector2 m_vSpeed;

    #endregion Variables
}
