using UnityEngine;

namespace LantaRa.InputSystem
{
  /// <summary>
  /// Base Setting.
  /// </summary>
  [System.Serializable]
  public class BaseSetting
  {
    /// <summary>
    /// Command Setting.
    /// </summary>
    [Header( "Command Setting" )]

    /// <summary>
    /// Name.
    /// </summary>
    [Tooltip( "Name string. Just for Designer support" )]
    public string m_sName;

    /// <summary>
    /// Command.
    /// </summary>
    [Tooltip( "KeyCode. Refers to KeyCode on Unity Scripting API" )]
    public eInputCommand m_eCommand = eInputCommand.INVALID;
  }
}
