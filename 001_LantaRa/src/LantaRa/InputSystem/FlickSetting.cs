using UnityEngine;

namespace LantaRa.InputSystem
{
  /// <summary>
  /// Flick Setting.
  /// </summary>
  [System.Serializable]
  public class FlickSetting : BaseSetting
  {
    /// <summary>
    /// Flick Setting.
    /// </summary>
    [Header( "Flick Setting" )]

    /// <summary>
    /// Wait up to check Flick.
    /// </summary>
    [Tooltip( "Wait Up To Check Gesture" )]
    public bool m_bWaitUpToCheckFlick = true;

    /// <summary>
    /// Flick Speed.
    /// </summary>
    [Tooltip( "Flick Speed" )]
    public float m_fFlickSpeed = 0.6f;

    /// <summary>
    /// Flick Min distance.
    /// </summary>
    [Tooltip( "Minimum flick distance by which flick is valid" )]
    public float m_fMinFlickDistance = 0.05f; // distance of displacement
  }
}
