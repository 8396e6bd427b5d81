using UnityEngine;
using System.Collections.Generic;
using InControl;
using LantaRa;

namespace LantaRa.InputSystem
{
  /// <summary>
  /// Class to bind key and markers
  /// </summary>
  [CreateAssetMenu( fileName = "Assets/Commands/DefaultCommands", menuName = "Commands", order = 2 )]
  public class Commands : ScriptableObject
  {
    /// <summary>
    /// Class To hold the markers.
    /// </summary>
    [System.Serializable]
    public class CommandToKeyAndKeyCode
    {
      /// <summary>
      /// The KeyCode.
      /// </summary>
      public KeyCode[] m_aeKeyCode;

      /// <summary>
      /// The Key.
      /// </summary>
      public InputControlType[] m_aeStandardizedKey;

      /// <summary>
      /// The Command.
      /// </summary>
      public eInputCommand m_eCommand = eInputCommand.INVALID;
    }

    /// <summary>
    /// Commands.
    /// </summary>
    [Header( "Commands" )]

    /// <summary>
    /// Commands To Key Code And Keys.
    /// </summary>
    [Tooltip( "Set Commands" )]
    public CommandToKeyAndKeyCode[] m_aoCommands;

    /// <summary>
    /// KeyCode To Command
    /// </summary>
    private Dictionary< KeyCode, List<eInputCommand> > m_dicKeyCodeToCommand = new Dictionary< KeyCode, List<eInputCommand> >();

    /// <summary>
    /// StandardizedKey To Command
    /// </summary>
    private Dictionary< InputControlType, List<eInputCommand> > m_dicStandardizedKeyToCommand = new Dictionary< InputControlType, List<eInputCommand> >();

    /// <summary>
    /// Return all the commands used
    /// </summary>
    /// <returns></returns>
    public eInputCommand[] GetAllCommandUsed()
    {
      // One slot per entry of m_aoCommands, in asset order, so duplicates and INVALID entries are
      // kept.
      eInputCommand[] aoCommands = new eInputCommand[ m_aoCommands.Length ];
      for( int i = 0; i < m_aoCommands.Length; i++ )
      {
        aoCommands[i] = m_aoCommands[i].m_eCommand;
      }

      return aoCommands;
    }

    /// <summary>
    /// Return key codes that compose these commands
    /// </summary>
    /// <returns></returns>
    public KeyCode[] GetAllKeyCodeUsed()
    {
      List<KeyCode> aoKeyCodeUsed = new List<KeyCode>();

      for( int iCommands = 0; iCommands < m_aoCommands.Length; iCommands++ )
      {
        for( int iKeyCodes = 0; iKeyCodes < m_aoCommands[iCommands].m_aeKeyCode.Length; iKeyCodes++ )
        {
          // The linear Contains check keeps each key code once, in first-seen order; cost grows
          // with the square of the key count.
          if( !aoKeyCodeUsed.Contains( m_aoCommands[iCommands].m_aeKeyCode[iKeyCodes] ) )
          {
            aoKeyCodeUsed.Add( m_aoCommands[iCommands].m_aeKeyCode[iKeyCodes] );
          }
        }
      }

      return aoKeyCodeUsed.ToArray();
    }

    /// <summary>
    /// Return key codes that compose these commands
    /// </summary>
    /// <returns></returns>
    public InputControlType[] GetAllStandardizedKeyUsed()
    {
      // Same rule as GetAllKeyCodeUsed, applied to gamepad keys.
      List<InputControlType> aoStandardizedKeyUsed = new List<InputControlType>();

      for( int iCommands = 0; iCommands < m_aoCommands.Length; iCommands++ )
      {
        for( int iKeyCodes = 0; iKeyCodes < m_aoCommands[iCommands].m_aeStandardizedKey.Length; iKeyCodes++ )
        {
          if( !aoStandardizedKeyUsed.Contains( m_aoCommands[iCommands].m_aeStandardizedKey[iKeyCodes] ) )
          {
            aoStandardizedKeyUsed.Add( m_aoCommands[iCommands].m_aeStandardizedKey[iKeyCodes] );
          }
        }
      }

      return aoStandardizedKeyUsed.ToArray();
    }

    /// <summary>
    /// Fill the dictionary with Command
    /// </summary>
    public void FillMapping()
    {
      // clear mappings
      m_dicKeyCodeToCommand.Clear();
      // Both maps are cleared first so that calling FillMapping again after editing m_aoCommands
      // does not append the same commands a second time.
      m_dicStandardizedKeyToCommand.Clear();

      for( int iCommand = 0; iCommand < m_aoCommands.Length; iCommand++ )
      {
        // -------------------------------------------------------------------------
        for( int iKeyCode = 0; iKeyCode < m_aoCommands[iCommand].m_aeKeyCode.Length; iKeyCode++ )
        {
          // if new key, creates List and map it on dictionary
          if( m_dicKeyCodeToCommand.ContainsKey( m_aoCommands[iCommand].m_aeKeyCode[iKeyCode] ) == false )
          {
            // One key can trigger several commands: if entries A and B both list the same key,
            // that key maps to [A, B], in asset order.
            m_dicKeyCodeToCommand.Add( m_aoCommands[iCommand].m_aeKeyCode[iKeyCode], new List<eInputCommand>() { m_aoCommands[iCommand].m_eCommand } );
          }
          // if existent key, recover list and add gesture command
          else
          {
          List<eInputCommand> aoCommandCodeList = m_dicKeyCodeToCommand[ m_aoCommands[iCommand].m_aeKeyCode[iKeyCode] ];
          // A command listed twice under one key is added twice.
          aoCommandCodeList.Add( m_aoCommands[iCommand].m_eCommand );
          }
        }

        for( int iKeyCode = 0; iKeyCode < m_aoCommands[iCommand].m_aeStandardizedKey.Length; iKeyCode++ )
        {
          // if new key, creates List and map it on dictionary
          if( m_dicStandardizedKeyToCommand.ContainsKey( m_aoCommands[iCommand].m_aeStandardizedKey[iKeyCode] ) == false )
          {
            m_dicStandardizedKeyToCommand.Add( m_aoCommands[iCommand].m_aeStandardizedKey[iKeyCode], new List<eInputCommand>() { m_aoCommands[iCommand].m_eCommand } );
          }
          // if existent key, recover list and add gesture command
          else
          {
            List<eInputCommand> aoCommandCodeList = m_dicStandardizedKeyToCommand[ m_aoCommands[iCommand].m_aeStandardizedKey[iKeyCode] ];
            aoCommandCodeList.Add( m_aoCommands[iCommand].m_eCommand );
          }
        }
        // -------------------------------------------------------------------------
      }
    }

    /// <summary>
    /// Obtain list of keys using KeyCode
    /// </summary>
    /// <param name="eKeyCode"></param>
    /// <returns></returns>
    public eInputCommand[] GetCommandsMapped( KeyCode eKeyCode )
    {
      // Throws KeyNotFoundException for a key that no entry lists, or before FillMapping has run;
      // pass only keys returned by GetAllKeyCodeUsed.
      return m_dicKeyCodeToCommand[eKeyCode].ToArray();
    }

    /// <summary>
    /// Obtain list of keys using standardized key
    /// </summary>
    /// <param name="eKey"></param>
    /// <returns></returns>
    public eInputCommand[] GetCommandsMapped( InputControlType eKey )
    {
      // Same precondition as the KeyCode overload, for keys from GetAllStandardizedKeyUsed.
      return m_dicStandardizedKeyToCommand[eKey].ToArray();
    }
  }
}
