/*
 * Draws a debug overlay each GUI pass: platform, joystick names and count, and held joystick
 * buttons on the left half, axes past a small dead zone on the right.
 */
using System;
using UnityEngine;
using InControl;
using LantaRa;
using LantaRa.InputSystem;


public class TestJoystick : MonoBehaviour
{
  void OnGUI()
  {
    string sMsg = string.Empty;
    string sMsg2 = string.Empty;

    // '''''''''''''''''''''''''''''''''''''
    // Info Platform
    sMsg += "Platform:\n";

    sMsg += ( Utility.GetWindowsVersion() + " " + SystemInfo.deviceModel ).ToUpper() + "\n";
    
    // Starts from every reported entry and subtracts the empty names below, so only named
    // joysticks are counted.
    int iJoystickCount = Input.GetJoystickNames().Length;
    foreach( var joystickName in Input.GetJoystickNames() )
    {
      if( !string.IsNullOrEmpty( joystickName ))
      {
        sMsg += "Joystick: " + joystickName + "\n";
      }
      else
      {
        iJoystickCount--;
      }      
    }    

    sMsg += "\n JoystickCount: " + iJoystickCount + "\n";

    // '''''''''''''''''''''''''''''''''''''
    // Unity Key codes
    sMsg += "\n Buttons: \n";
    // Walks each KeyCode value from Joystick1Button0 through Joystick8Button19 and lists only the
    // buttons held this frame.
    for( int i = (int) KeyCode.Joystick1Button0; i <= (int) KeyCode.Joystick8Button19; i++ )
    {
      if( Input.GetKey( (KeyCode) i ) )
      {
        sMsg += (KeyCode) i + ": " + Input.GetKey( (KeyCode) i ) + "\n";
      }
    }

    // '''''''''''''''''''''''''''''''''''''
    // Unity Axis
    sMsg2 += "Axis:\n";
    // Reads axes named "joystick i analog j" for joysticks 1 to 10 and axes 0 to 19; values within
    // 0.05 of zero are skipped as resting noise.
    for( int i = 1; i < 11; i++ )
    {
      for( int j = 0; j < 20; j++ )
      {
        if( Mathf.Abs( Input.GetAxis( "joystick " + i + " analog " + j ) ) > 0.05f )
        {
          sMsg2 += "joystick " + i + " analog " + j + ": " + Input.GetAxis( "joystick " + i + " analog " + j ) + "\n";
        }
      }
    }

    PrintOnGui( sMsg, sMsg2 );
  }

  /// <summary>
  /// Prints the on GUI.
  /// </summary>
  /// <param name="sMsg">String message.</param>
  void PrintOnGui( string sMsg, string sMsg2 )
  {
    GUI.Label( new Rect( 0, 0, Screen.width / 2, Screen.height ), sMsg );
    GUI.Label( new Rect( Screen.width / 2, 0, Screen.width / 2, Screen.height ), sMsg2 );
  }
}
