/*
 * Turns stick, touch and jump input into movement and jump commands for the character controller.
 * While enabled, it registers handlers with the input dispatcher and the stick manager. Stick
 * events store the last stick position, which drives ground movement through a mapping curve and
 * sets the direction of later jumps. A mask check sends input that lands on the character itself
 * into stopping movement and suspending the stick until the touch is released. God mode and pause
 * turn the handlers into no-ops through an active flag, and the saved input type decides which
 * tutorial objects are shown.
 */
namespace TBR
{
   using UnityEngine;
   using LantaRa.InputSystem;
   using LantaRa;

   public class TrampPlayerInput : BaseCharacterInput
   {
		  public static string TouchInputTypeKey
		  {
				get { return mk_sTouchInputType; }
		  }
		  /// <summary>
		  /// Save key read by CheckType. The stored int is cast to InputType, and 0 is used when
		  /// the key is missing.
		  /// </summary>
		  private static string mk_sTouchInputType = "InputType";

		  [SerializeField]
		  [Header("Character")]
		  private FSMTrampController m_oTrampController;

		  [SerializeField]
		  private Transform m_oTransform;

		  [SerializeField]
		  private Collider m_oCollider;

		  /// <summary>
		  /// Offset added to the character position to make a distant target point toward the
		  /// right. It is scaled, or negated, to aim left.
		  /// </summary>
		  readonly private Vector3 mk_vPointSMoveDistance = new Vector3(100f, 100f, 0f);

		  [SerializeField]
		  [Header("Stick Tuning")]
		  private AnimationCurve m_acVSGroundMoveMapping;

		  [SerializeField]
		  private float m_fMinVSDistanceForTapVerticalJump = 1f;

		  [SerializeField]
		  [Header("Stick Manager")]
		  private StickManager m_oStickManager;

		  [SerializeField]
		  [Header("Tutorial")]
		  [Header("Mouse & Keyboard")]
		  private GameObject[] m_aoTouchTutorialObjects;

		  [SerializeField]
		  private GameObject[] m_aoSecondTouchTutorialObjects;

		  [SerializeField]
		  private GameObject[] m_aoOtherTouchTutorialObjects;

		  [SerializeField]
		  [Header("GamePad")]
		  private GameObject[] m_aoVSTutorialObjects;

		  [SerializeField]
		  private GameObject[] m_aoSecondVSTutorialObjects;

		  [SerializeField]
		  private GameObject[] m_aoOtherVSTutorialObjects;

		  [SerializeField]
		  private TriggerFXByTramp m_oTrampFXSystem;

		  [SerializeField]
		  private BasedOnSpawnPoint m_oFirstReferenceProgression;

		  [SerializeField]
		  private BasedOnSpawnPoint m_oSecondReferenceProgression;

		  [SerializeField]
		  [Header("Misc")]
		  private NewMaskInput m_oMaskInput;

		  [SerializeField]
		  private bool m_bDebug = false;

		  /// <summary>
		  /// The dispatcher and stick handlers return early while this is false.
		  /// </summary>
		  private bool m_bActive = true;

		  private InputType m_eCurrentInput;

		  protected override void Awake()
		  {
				base.Awake();
				// Starting from INVALID makes the first CheckType apply a tutorial layout, unless
				// the stored value is itself INVALID.
				m_eCurrentInput = InputType.INVALID;
				m_vLastSPosition = Vector3.zero;
				m_oTrampController.ActivateVirtualStick();
		  }

		  protected override void OnEnable()
		  {
				base.OnEnable();
				InputSystem.InputDispatcher.RegisterTo(eInputState.HUMANSTATE, eInputType.DOWN, eInputCommand.TOUCH_VIRTUAL_STICK, DownTouch);
				InputSystem.InputDispatcher.RegisterTo(eInputState.HUMANSTATE, eInputType.DOWN, eInputCommand.JUMP, DownJump);
				InputSystem.InputDispatcher.RegisterTo(eInputState.HUMANSTATE, eInputType.UP, eInputCommand.TOUCH_VIRTUAL_STICK, UpTouch);
				// A state change and an input deactivation both drop any held stick or jump touch
				// through Reset.
				InputSystem.OnStateChanged += Reset;
				InputSystem.OnInputDeactivate += Reset;
				m_oStickManager.OnStick += MoveDir;
		  }

		  protected override void OnDisable()
		  {
				base.OnDisable();
				// Each registration made in OnEnable is removed here with the same arguments, so
				// the handlers stop firing once the component is disabled.
				InputSystem.InputDispatcher.DeregisterTo(eInputState.HUMANSTATE, eInputType.DOWN, eInputCommand.TOUCH_VIRTUAL_STICK, DownTouch);
				InputSystem.InputDispatcher.DeregisterTo(eInputState.HUMANSTATE, eInputType.DOWN, eInputCommand.JUMP, DownJump);
				InputSystem.InputDispatcher.DeregisterTo(eInputState.HUMANSTATE, eInputType.UP, eInputCommand.TOUCH_VIRTUAL_STICK, UpTouch);
				InputSystem.OnStateChanged -= Reset;
				InputSystem.OnInputDeactivate -= Reset;
				m_oStickManager.OnStick -= MoveDir;
		  }

		  protected override void Start()
		  {
				base.Start();
				CheckType();
		  }

		  protected override void GodModeStarted()
		  {
				// Entering god mode or pausing stops input handling and clears the stick selection
				// and the jump touch.
				InternalDisable();
		  }

		  protected override void GodModeFinished()
		  {
				InternalEnable();
		  }

		  protected override void Pause()
		  {
				InternalDisable();
		  }

		  protected override void UnPause()
		  {
				InternalEnable();
				// The input type is read again after unpausing, so a change saved while paused
				// updates the tutorial layout.
				CheckType();
		  }

		  private void MoveDir(Vector3 v3Point, int iID, Vector3 v3LastStickPos)
		  {
				if ((!m_bActive) || (m_oMaskInput.IsInTransitionToGodState))
				{
					 return;
				}

				// A point on the character itself halts movement and switches the stick off until
				// UpTouch sees the release and switches it back on.
				if (m_oMaskInput.IsTrampSelected(v3Point))
				{
					 m_bReactivateStick = true;
					 m_oStickManager.DeactivateStick();
					 m_oTrampController.StopMovement();
				}
				else
				{
					 if (m_bDebug)
					 {
						  Debug.Log("MoveDir v3Point.x = " + v3Point.x + " iID = " + iID + " m_vLastSPosition.x = " + m_vLastSPosition.x + " m_bSelected = " + m_bSelected);
					 }

					 // The first stick touch ID is kept; calls with another ID do not replace it
					 // until DeselectID runs.
					 SelectID(iID);
					 m_vLastSPosition = v3LastStickPos;
					 m_oTrampController.SetStickDirection(m_vLastSPosition);
					 // The curve maps the absolute stick x to a move strength, and a value below
					 // float.Epsilon sets no target. For example, x = -0.8 mapping to 0.5 targets
					 // position plus (-50, -50, 0), and x = 0.8 targets position plus (50, 50, 0).
					 float fSide = m_acVSGroundMoveMapping.Evaluate(Mathf.Abs(m_vLastSPosition.x));
					 if (fSide >= float.Epsilon)
					 {
						  Vector3 vPoint = m_oTransform.position + ((m_vLastSPosition.x >= 0f) ? (mk_vPointSMoveDistance * fSide) : (mk_vPointSMoveDistance * -fSide));
						  m_oTrampController.GoToPoint(vPoint);
					 }
				}
		  }

		  private void JumpPoint(Vector3 v3Point, int iID)
		  {
				if (!m_bActive)
				{
					 return;
				}

				if (m_oMaskInput.IsTrampSelected(v3Point))
				{
					 m_bReactivateStick = true;
					 m_oStickManager.DeactivateStick();
					 m_oTrampController.StopMovement();
				}
				else
				{
					 // Remembers which touch pressed jump, so ScreenDeselectVS can clear it when
					 // that touch lifts.
					 m_iJumpButtonID = iID;

					 // While a stick is held, the jump follows the stored stick direction;
					 // otherwise it goes straight up from the current position.
					 if (m_bSelected)
					 {
						  Jump();
					 }
					 else
					 {
						  m_oTrampController.JumpToDirection(FSMCharController.JumpDirection.UP, m_oTransform.position);
					 }
				}
		  }

		  // on touch down to jump with a secondary thumb
		  private void DownTouch(Vector3 v3Point, int iID)
		  {
				// A touch-down on the stick counts as a jump only when the processed controller is
				// the mouse.
				if ((m_bActive) &&
					 (InputSystem.GetCurrentInputControllerProcessed() == eInputController.MOUSE))
				{
					 JumpPoint(v3Point, iID);
				}
		  }

		  private void Jump()
		  {
				// With the default threshold of 1, x = 1.2 jumps right toward position plus (100,
				// 100, 0), x = -1 jumps left toward position minus that offset, and x = 0.5 jumps
				// straight up.
				if (Mathf.Abs(m_vLastSPosition.x) >= m_fMinVSDistanceForTapVerticalJump)
				{
					 FSMCharController.JumpDirection eDirection;
					 eDirection = (m_vLastSPosition.x > 0) ?
						  FSMCharController.JumpDirection.RIGHT : FSMCharController.JumpDirection.LEFT;
					 Vector3 vPoint = m_oTransform.position + ((eDirection == FSMCharController.JumpDirection.RIGHT) ?
						  mk_vPointSMoveDistance : -mk_vPointSMoveDistance);
					 m_oTrampController.JumpToDirection(eDirection, vPoint);
				}
				else
				{
					 m_oTrampController.JumpToDirection(FSMCharController.JumpDirection.UP, m_oTransform.position);
				}
		  }

		  private void DownJump(Vector3 v3Point, int iID)
		  {
				if (m_bActive)
				{
					 Jump();
				}
		  }

		  private void UpTouch(Vector3 v3Point, int iID)
		  {
				if ((m_bActive) && (m_bReactivateStick))
				{
					 m_bReactivateStick = false;
					 // The stick stays off if god state began while the touch was held.
					 if (!MaskManager.IsInGodState)
					 {
						  m_oStickManager.ActivateStick();
					 }
				}
		  }

		  private void ScreenSelectVS(Vector3 v3Point, int iID)
		  {
				// Only presses on the right half of the screen are treated as jump presses.
				if (v3Point.x > m_oStickManager.HalfScreenX)
				{
					 JumpPoint(v3Point, iID);
				}
		  }

		  private void ScreenDeselectVS(Vector3 v3Point, int iID)
		  {
				// The lifted touch is checked against the stick ID first and then the jump ID, so
				// one release clears at most one of them.
				if (iID == m_iID)
				{
					 ResetStick();
				}
				else if (iID == m_iJumpButtonID)
				{
					 ResetSJumpButton();
				}
		  }

		  private void ResetStick()
		  {
				DeselectID();
				m_oTrampController.StopMovement();
				m_oTrampController.SetStickDirection(Vector3.zero);
				m_vLastSPosition = Vector3.zero;
		  }

		  private void ResetSJumpButton()
		  {
				m_iJumpButtonID = -1;
		  }

		  private void Reset()
		  {
				if (m_bSelected)
				{
					 ResetStick();
				}
				if (m_iJumpButtonID != -1)
				{
					 ResetSJumpButton();
				}
		  }

		  private void SelectID(int iID)
		  {
				if (!m_bSelected)
				{
					 m_iID = iID;
					 m_bSelected = true;
				}
		  }

		  private void DeselectID()
		  {
				if (m_bSelected)
				{
					 m_iID = -1;
					 m_bSelected = false;
				}
		  }

		  private void ScreenSelectG(Vector3 v3Point, int iID)
		  {
				SelectID(iID);
		  }

		  private void ScreenDeselectG(Vector3 v3Point, int iID)
		  {
				if (iID == m_iID)
				{
					 DeselectID();
				}
		  }

		  private Vector3 GetPosOnTapInputPlane(Vector3 v3Pos)
		  {
				// Projects a screen position onto m_oTapInputPlane by following the camera ray out
				// to the distance Raycast reports.
				Ray oRay = Camera.main.ScreenPointToRay(v3Pos);
				float fRayToPlane = 0f;
				m_oTapInputPlane.Raycast(oRay, out fRayToPlane);

				return oRay.GetPoint(fRayToPlane);
		  }

		  private void CheckType()
		  {
				InputType newInputType = (InputType)LantaRa.SaveLoad.GetInt(TouchInputTypeKey, 0);
				if (newInputType == m_eCurrentInput)
				{
					 return;
				}

				switch (newInputType)
				{
					 case InputType.JOYSTICK:
						  m_eCurrentInput = InputType.JOYSTICK;
						  ShowTutorial(true);
						  break;
					 // Any stored value other than JOYSTICK falls back to keyboard and mouse.
					 default:
						  m_eCurrentInput = InputType.KEYBOARD_MOUSE;
						  ShowTutorial(false);
						  break;
				}
		  }

		  private void ShowTutorial(bool VS)
		  {
				// The first and second tutorial sets change only while their spawn point has not
				// fired; the other sets change on every call.
				if ((m_oFirstReferenceProgression != null) && (!m_oFirstReferenceProgression.IsSpawnPointFired))
				{
					 for (int i = 0; i < m_aoTouchTutorialObjects.Length; ++i)
					 {
						  if (m_aoTouchTutorialObjects[i] != null)
						  {
								m_aoTouchTutorialObjects[i].SetActive(!VS);
						  }
					 }

					 for (int i = 0; i < m_aoVSTutorialObjects.Length; ++i)
					 {
						  if (m_aoVSTutorialObjects[i] != null)
						  {
								m_aoVSTutorialObjects[i].SetActive(VS);
						  }
					 }

					 if (m_oTrampFXSystem != null)
					 {
						  // The character's tutorial effect plays for the keyboard-and-mouse
						  // layout and stops for the gamepad layout.
						  if (VS)
						  {
								m_oTrampFXSystem.StopFX();
						  }
						  else
						  {
								m_oTrampFXSystem.PlayFX();
						  }
					 }
				}
				if ((m_oSecondReferenceProgression != null) && (!m_oSecondReferenceProgression.IsSpawnPointFired))
				{
					 for (int i = 0; i < m_aoSecondTouchTutorialObjects.Length; ++i)
					 {
						  if (m_aoSecondTouchTutorialObjects[i] != null)
						  {
								m_aoSecondTouchTutorialObjects[i].SetActive(!VS);
						  }
					 }

					 for (int i = 0; i < m_aoSecondVSTutorialObjects.Length; ++i)
					 {
						  if (m_aoSecondVSTutorialObjects[i] != null)
						  {
								m_aoSecondVSTutorialObjects[i].SetActive(VS);
						  }
					 }
				}

				for (int i = 0; i < m_aoOtherTouchTutorialObjects.Length; ++i)
				{
					 if (m_aoOtherTouchTutorialObjects[i] != null)
					 {
						  m_aoOtherTouchTutorialObjects[i].SetActive(!VS);
					 }
				}

				for (int i = 0; i < m_aoOtherVSTutorialObjects.Length; ++i)
				{
					 if (m_aoOtherVSTutorialObjects[i] != null)
					 {
						  m_aoOtherVSTutorialObjects[i].SetActive(VS);
					 }
				}
		  }

		  #region Debug Mode

		  public void Enable()
		  {
				// The public Enable and Disable also reset the stick in the stick manager, which
				// the internal versions used for pause and god mode leave untouched.
				InternalEnable();
				m_oStickManager.ActivateAndResetStick();
		  }

		  private void InternalEnable()
		  {
				m_bActive = true;
				DeselectID();
				ResetSJumpButton();
		  }

		  public void Disable()
		  {
				InternalDisable();
				m_oStickManager.DeactivateAndResetStick();
		  }

		  private void InternalDisable()
		  {
				m_bActive = false;
				DeselectID();
				ResetSJumpButton();
				m_vLastSPosition = Vector3.zero;
				m_oTrampController.SetStickDirection(Vector3.zero);
		  }

		  /// <summary>
		  /// Clears the selection and stick state like InternalDisable, but leaves the active flag
		  /// unchanged.
		  /// </summary>
		  public void Discard()
		  {
				DeselectID();
				ResetSJumpButton();
				m_vLastSPosition = Vector3.zero;
				m_oTrampController.SetStickDirection(Vector3.zero);
		  }

		  #endregion

		  public bool IsValidVSDirectionForMove()
		  {
				// True when the curve gives a nonzero value for the last stick's absolute x. This
				// is the same mapping MoveDir uses to decide whether to move.
				return ((m_acVSGroundMoveMapping.Evaluate(Mathf.Abs(m_vLastSPosition.x)) != 0f));
		  }

		  private bool m_bSelected;
		  /// <summary>
		  /// Touch ID that owns the stick, or -1 once deselected; m_iJumpButtonID uses -1 the same
		  /// way.
		  /// </summary>
		  private int m_iID;
		  private bool m_bReactivateStick;
		  private Vector3 m_vLastSPosition;

		  private int m_iJumpButtonID;
   }
}
