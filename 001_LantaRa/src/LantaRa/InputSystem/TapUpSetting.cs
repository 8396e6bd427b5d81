using UnityEngine;

namespace LantaRa.InputSystem
{
  /// <summary>
  /// TapUp Setting.
  /// </summary>
  [System.Serializable]
  public class TapUpSetting : BaseSetting
  {
    /// <summary>
    /// TapUp Setting.
    /// </summary>
    [Header( "Tap Up Setting" )]

    /// <summary>
    /// Tap time.
    /// </summary>
    [Tooltip( "Time by which tap is valid" )]
    [Range( 0, 1 )]
    public float m_fTapTime = 0.5f;
  }
}
