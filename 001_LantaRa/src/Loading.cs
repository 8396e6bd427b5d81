using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading panel, faded in before a level loads and out when it has started. A scene starts
/// with it shown; once faded out its object is switched off, so callers switch it on before FadeIn.
/// </summary>
public class Loading : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// The panel whose alpha is faded.
    /// </summary>
    [SerializeField]
    private Graphic m_oPanel;

    /// <summary>
    /// Seconds of a whole fade, in unscaled time.
    /// </summary>
    [SerializeField]
    private float m_fFadeTime = 0.5f;

    private float m_fTargetAlpha = 1f;
    private bool m_bFading;
    #endregion

    #region Methods
    /// <summary>
    /// Shows the panel: over m_fFadeTime when bFade is true, at once otherwise.
    /// </summary>
    public void FadeIn(bool bFade)
    {
        m_fTargetAlpha = 1f;
        m_bFading = true;

        if (!bFade)
        {
            SetAlpha(m_fTargetAlpha);
        }
    }

    public void FadeOut()
    {
        m_fTargetAlpha = 0f;
        m_bFading = true;
    }

    private void Update()
    {
        if (m_bFading)
        {
            SetAlpha(Mathf.MoveTowards(m_oPanel.color.a, m_fTargetAlpha, Time.unscaledDeltaTime / m_fFadeTime));
        }
    }

    /// <summary>
    /// Ends the fade on reaching its target; a faded-out panel switches its object off.
    /// </summary>
    private void SetAlpha(float fAlpha)
    {
        Color cColor = m_oPanel.color;
        cColor.a = fAlpha;
        m_oPanel.color = cColor;

        if (fAlpha == m_fTargetAlpha)
        {
            m_bFading = false;

            if (fAlpha == 0f)
            {
                gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region Properties
    /// <summary>
    /// True while a fade runs.
    /// </summary>
    public bool IsFading
    {
        get { return m_bFading; }
    }
    #endregion
}
