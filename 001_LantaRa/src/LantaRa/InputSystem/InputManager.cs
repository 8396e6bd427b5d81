using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using InControl;
using LantaRa;
using LantaRa.Debugging;

namespace LantaRa.InputSystem
{
  /// <summary>
  /// Class where instance a list of all commands available, the active commands sets and some helper methods.
  /// </summary>
  public class InputManager : MonoBehaviour
  {
    /// <summary>
    /// New input state is different from current input state
    /// </summary>
    private const string m_ksInputStateValueError = "InputManager - Current InputState is {0} and new InputState is {1}";

    /// <summary>
    /// Some error on HandleState - Name of the handler here.
    /// </summary>
    private const string m_ksTouchInputControllerNullError = "InputManager - m_oTouchInputController value is ";

    /// <summary>
    /// Some error on HandleState - Name of the handler here.
    /// </summary>
    private const string m_ksEventSystemNullError = "InputManager - m_oEventSystem value is null";

    /// <summary>
    /// Some error on HandleState - Name of the handler here.
    /// </summary>
    private const string m_ksInputDispatcherNullError = "InputManager - InputDispatcher value is null";

    /// <summary>
    /// Some error on HandleState - Name of the handler here.
    /// </summary>
    private const string m_ksInputStateAlreadyChangedError = "InputManager - InputState already changed, current InputState is {0}, new InputState will be {1} at next update and you asked to change again in {2}";

    /// <summary>
    /// Input Dispatcher.
    /// </summary>
    [SerializeField]
    private InputDispatcher m_oInputDispatcher;

    /// <summary>
    /// Controls The EventSystem
    /// </summary>
    [SerializeField]
    private EventSystem m_oEventSystem;

    /// <summary>
    /// Touch data cloud process "controller" of each FingerInfo
    /// </summary>
    [SerializeField]
    [Header("Input Controllers")]
    private TouchInputController m_oTouchInputController;

    /// <summary>
    /// Mouse data process "controller"
    /// </summary>
    [SerializeField]
    private MouseInputController m_oMouseInputController;

    /// <summary>
    /// Keyboard data process "controller"
    /// </summary>
    [SerializeField]
    private KeyboardInputController m_oKeyboardInputController;

    /// <summary>
    /// Joystick data process "controller" of each FingerInfo
    /// </summary>
    [SerializeField]
    private JoystickInputController m_oJoystickInputController;

    /// <summary>
    /// Define Input State.
    /// </summary>
    private eInputState m_eInputState;

    /// <summary>
    /// Update State
    /// </summary>
    private bool m_bUpdateState;

    /// <summary>
    /// New Input State
    /// </summary>
    private eInputState m_eNewInputState = eInputState.INVALID;

    /// <summary>
    /// On State Changed Callback.
    /// </summary>
    public event Action OnStateChanged;

	public event Action OnInputDeactivate;

    /// <summary>
    /// Awake.
    /// </summary>
    void Awake()
    {
    }

    /// <summary>
    /// MonoBehaviour's Update Method.
    /// </summary>
    void Update()
    {
       // if we need check input state changing
      if( m_bUpdateState )
      {
        // new state
        m_eInputState = m_eNewInputState;

        // change input dispatcher
        m_oInputDispatcher.UpdateState( m_eInputState );

        // if we have observer
        if( OnStateChanged != null )
        {
          OnStateChanged();
        }

        m_bUpdateState = false;
      }
    }

    /// <summary>
    /// Common function to get the point data with arguments from individual input controlers to use with event system input modules
    /// </summary>
    bool GetPointExtraData( BaseInputController oBaseInputController, int iID, out PointExtraData oPointExtraData )
    {
      //Check if the GET POINT DATA PREREQUISITES are met
      // i isn't link to touch but numer of finger
      if( m_oEventSystem.enabled == true && m_oEventSystem.currentInputModule != null )
      {
        return oBaseInputController.GetPointExtraData( iID, out oPointExtraData );
      }

      oPointExtraData = null;
      return false;
    }

    /// <summary>
    /// Public Method - Get the point data with arguments from touch informations
    /// </summary>
    public bool GetTouchPointExtraData( int iID, out PointExtraData oPointExtraData )
    {
      return GetPointExtraData( m_oTouchInputController, iID, out oPointExtraData );
    }

    /// <summary>
    /// Public Method - Get the point data with arguments from mouse informations
    /// </summary>
    public bool GetMousePointExtraData( int iID, out PointExtraData oPointExtraData)
    {
      return GetPointExtraData( m_oMouseInputController, iID, out oPointExtraData );
    }

    /// <summary>
    /// Public Method - Get the point data with arguments from keyboard informations
    /// </summary>
    public bool GetKeyboardPointExtraData( int iID, out PointExtraData oPointExtraData  )
    {
      return GetPointExtraData( m_oKeyboardInputController, iID, out oPointExtraData );
    }

    /// <summary>
    /// Public Method - Get the point data with arguments from joystick informations
    /// </summary>
    public bool GetJoystickPointExtraData( int iID, out PointExtraData oPointExtraData  )
    {
      return GetPointExtraData( m_oJoystickInputController, iID, out oPointExtraData );
    }

    /// <summary>
    /// Get the type of active input
    /// </summary>
    public eInputController GetCurrentInputControllerProcessed()
    {
      PlatformPointerInputModule oPointerInputModule = m_oEventSystem.currentInputModule as PlatformPointerInputModule;
      return oPointerInputModule.GetCurrentInputControllerProcessed();
    }

    /// <summary>
    /// Common function get point event data with from each input data
    /// </summary>
    public bool GetPointerEventData( int iID, out PointerEventData oPointerEventData )
    {
      //Check if the GET POINT DATA PREREQUISITES are met
      // i isn't link to touch but numer of finger
      if( m_oEventSystem.enabled == true && m_oEventSystem.currentInputModule != null )
      {
        PlatformPointerInputModule oPointerInputModule = m_oEventSystem.currentInputModule as PlatformPointerInputModule;
        return oPointerInputModule.GetPointerData( iID, out oPointerEventData );
      }

      oPointerEventData = null;
      return false;
    }

    /// <summary>
    /// Activate inputs.
    /// </summary>
    public void ActivateInput()
    {
      m_oEventSystem.enabled = true;
    }

    /// <summary>
    /// Deactivate inputs.
    /// </summary>
    public void DeactivateInput()
    {
      m_oEventSystem.enabled = false;

      // if we have observer
      if( OnInputDeactivate != null )
      {
        OnInputDeactivate();
      }
    }

    /// <summary>
    /// Checks the InputState
    /// </summary>
    public bool CheckInputState( eInputState eInputState )
    {
      return ( eInputState != eInputState.INVALID &&
               eInputState != eInputState.COUNT &&
               eInputState != eInputState.NOSTATE );
    }

    /// <summary>
    /// Checks the InputType
    /// </summary>
    public bool CheckInputType( eInputType eInputType )
    {
      return (eInputType != eInputType.INVALID &&
              eInputType != eInputType.COUNT);
    }

    /// <summary>
    /// Checks the InputCommand
    /// </summary>
    public bool CheckInputCommand( eInputCommand eInputCommand )
    {
      return ( eInputCommand != eInputCommand.INVALID &&
               eInputCommand != eInputCommand.COUNT );
    }

    /// <summary>
    /// Sets the input state.
    /// </summary>
    public void SetInputState( eInputState eNewInputState )
    {
      // preconditions
      if( CheckInputState( eNewInputState ) )
      {
        if( m_eInputState != eNewInputState ) // if states are diferents
        {
          #if DEBUG
          if( m_bUpdateState )
          {
            DebugFileLogs.Log( string.Format( m_ksInputStateAlreadyChangedError, m_eInputState, m_eNewInputState, eNewInputState ) );
          }
          #endif

          // if we not expect any update here, update next update
          if( m_bUpdateState == false )
          {
            m_eNewInputState = eNewInputState;
            m_bUpdateState = true;
          }
        }
      }
    }

    /// <summary>
    /// Property to know if eventSystem Input is active
    /// </summary>
    public Boolean IsInputActive
    {
      get { return m_oEventSystem.enabled; }
    }

    /// <summary>
    /// Gets the input state.
    /// </summary>
    public eInputState InputState
    {
      get { return m_eInputState; }
    }

    /// <summary>
    /// Gets the Input Dispatcher.
    /// </summary>
    public InputDispatcher InputDispatcher
    {
      get { return m_oInputDispatcher; }
    }
  }
}
