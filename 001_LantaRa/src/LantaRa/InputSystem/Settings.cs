using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using LantaRa;

namespace LantaRa.InputSystem
{
  /// <summary>
  /// Setting.
  /// </summary>
  [CreateAssetMenu( fileName = "Assets/Settings/DefaultSettings", menuName = "Settings", order = 1 )]
  public class Settings : ScriptableObject
  {
    /// <summary>
    /// Down.
    /// </summary>
    [Tooltip( "Down setting variants" )]
    [Header( "Down" )]
    public BaseSetting[] m_aoDownSettings;

    /// <summary>
    /// Up.
    /// </summary>
    [Header( "Up" )]
    [Tooltip( "Up setting variants" )]
    public BaseSetting[] m_aoUpSettings;

    /// <summary>
    /// TapUp.
    /// </summary>
    [Header( "Tap Up" )]
    [Tooltip( "Tap Up setting variants" )]
    public TapUpSetting[] m_aoTapUpSettings;

    /// <summary>
    /// Flick.
    /// </summary>
    [Tooltip( "Flick setting variants" )]
    [Header( "Flick" )]
    public FlickSetting[] m_aoFlickSettings;

    /// <summary>
    /// Stick.
    /// </summary>
    [Tooltip( "Stick setting variants" )]
    [Header( "Stick" )]
    public BaseSetting[] m_aoStickSettings;

    /// <summary>
    /// Get all commands setting for any states.
    /// </summary>
    /// <returns>The command set.</returns>
    public eInputCommand[] GetAllCommandUsed()
    {
      // Only tap-up, flick and stick settings count; down and up settings are left out. The
      // HashSet drops duplicates across the three arrays, and the order of the result is not
      // defined.
      HashSet<eInputCommand> oHashSet = new HashSet<eInputCommand>();

      oHashSet.UnionWith( GetCommandUsedFromSettings( m_aoTapUpSettings ) );
      oHashSet.UnionWith( GetCommandUsedFromSettings( m_aoFlickSettings ) );
      oHashSet.UnionWith( GetCommandUsedFromSettings( m_aoStickSettings ) );

      eInputCommand[] aoCommands = new eInputCommand[oHashSet.Count];
      oHashSet.CopyTo( aoCommands );

      return aoCommands;
    }

    /// <summary>
    /// Get all commands setting for any states.
    /// </summary>
    /// <returns>The command set.</returns>
    public eInputCommand[] GetAllCommand()
    {
      // Unlike GetAllCommandUsed, this keeps duplicates and INVALID. The layout is tap-up, then
      // flick, then stick: 2 tap-up, 1 flick and 3 stick fill indexes 0-1, 2 and 3-5.
      eInputCommand[] aoCommands = new eInputCommand[m_aoTapUpSettings.Length + m_aoFlickSettings.Length + m_aoStickSettings.Length];

      // Subclass arrays pass as BaseSetting[] through array covariance.
      GetCommandFromSettings( m_aoTapUpSettings ).CopyTo( aoCommands, 0 );
      GetCommandFromSettings( m_aoFlickSettings ).CopyTo( aoCommands, m_aoTapUpSettings.Length );
      GetCommandFromSettings( m_aoStickSettings ).CopyTo( aoCommands, m_aoTapUpSettings.Length + m_aoFlickSettings.Length );


      return aoCommands;
    }

    /// <summary>
    /// Gets the commands used from settings.
    /// </summary>
    /// <returns>The commands use from settings.</returns>
    /// <param name="aoSettings">A commands settings.</param>
    public eInputCommand[] GetCommandUsedFromSettings( BaseSetting[] aoSettings )
    {
      List<eInputCommand> aoCommands = new List<eInputCommand>();

      for( int i = 0; i < aoSettings.Length; i++ )
      {
        // INVALID is skipped, and each command is kept once in first-seen order.
        if( aoSettings[i].m_eCommand != eInputCommand.INVALID &&
            !aoCommands.Contains( aoSettings[i].m_eCommand ) )
        {
          aoCommands.Add( aoSettings[i].m_eCommand );
        }
      }

      return aoCommands.ToArray();
    }

    /// <summary>
    /// Gets the commands enum from settings.
    /// </summary>
    /// <returns>The command from settings.</returns>
    /// <param name="aoSettings">A commands settings.</param>
    public eInputCommand[] GetCommandFromSettings( BaseSetting[] aoSettings )
    {
      eInputCommand[] aoCommands = new eInputCommand[aoSettings.Length];

      for( int i = 0; i < aoSettings.Length; i++ )
      {
        aoCommands[i] = aoSettings[i].m_eCommand;
      }

      return aoCommands;
    }
  }
}
