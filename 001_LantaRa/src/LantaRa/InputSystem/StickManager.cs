/*
 * Merges up to three direction sources into one stick reading that Update publishes through
 * OnStick every active frame: a touch virtual stick on the left half of the screen, key-style
 * direction commands, and a physical analog stick. Each source has its own StickInput slot,
 * indexed by InputPriority. Press and release callbacks registered on the InputManager's
 * dispatcher fill those slots and record, in order, which non-preferred sources are active. Update
 * picks the preferred source if it is in use, else the earliest still-active one, else the empty
 * NONE slot, and shows or hides the virtual stick GUI to match. ActivateAndResetStick must run
 * once before an active Update, since it creates the slots.
 */
using UnityEngine;
using System;

namespace LantaRa.InputSystem {
	public class StickManager : MonoBehaviour {
		/// <summary>
		/// Values double as indexes into m_aoStickInputs: NONE is 0 and TOUCH is 3, so the
		/// four-element array has a slot for every value but COUNT.
		/// </summary>
		public enum InputPriority { NONE, JOYSTICK, KEYBOARD, TOUCH, COUNT }
		/// <summary>
		/// One reading per source; the instances are shared and changed in place by the handlers,
		/// Update and Reset.
		/// </summary>
		[Serializable]
		private class StickInput {
			public bool m_bUsed = false;
			/// <summary>
			/// -1 means no finger or device owns the slot; the touch code compares against it to
			/// know whether the slot is free.
			/// </summary>
			public int m_iID = -1;
			/// <summary>
			/// Only the touch slot sets this, to where its finger first went down; Update centers
			/// the virtual stick GUI on it.
			/// </summary>
			public Vector3 m_v3CenterPosition = Vector3.zero;
			/// <summary>
			/// Keyboard-style slots hold the running sum of held keys with each axis clamped to
			/// [-1, 1]; the joystick slot holds the raw device vector; the touch slot holds the
			/// vector returned by the GUI.
			/// </summary>
			public Vector3 m_v3StickDirection = Vector3.zero;
		}
		/// <summary>
		/// Raised with the chosen slot's center, id and direction, even when NONE is chosen (zero
		/// vectors and id -1).
		/// </summary>
		public event Action<Vector3, int, Vector3> OnStick;

		[SerializeField] private InputManager m_oInputManager;
		private StickGUIInterface m_oStickGUIInterface;
		/// <summary>
		/// Wins whenever its slot is in use; it is never put into the ordered list, so Update
		/// checks it first instead.
		/// </summary>
		[SerializeField] private InputPriority m_eInputPriority = InputPriority.JOYSTICK;
		/// <summary>
		/// Update runs and the callbacks are registered only for this InputManager state.
		/// </summary>
		[SerializeField] private eInputState m_eInputState = eInputState.HUMANSTATE;
		/// <summary>
		/// Compared against the squared length, so 0.05 leaves sticks shorter than about 0.224
		/// unused.
		/// </summary>
		[SerializeField] private float m_fPhysicStickSqrDeadzone = 0.05f;

		/// <summary>
		/// Finger id of a touch on the right half of the screen; it keeps TOUCH in the ordered list
		/// but does not move the stick.
		/// </summary>
		private int m_iOtherTouchID = -1;
		/// <summary>
		/// Entries stay null until ActivateAndResetStick creates them.
		/// </summary>
		private StickInput[] m_aoStickInputs = new StickInput[4];
		/// <summary>
		/// Unit steps added on key press and subtracted on release, so opposite keys cancel: Left +
		/// Right gives x = 0.
		/// </summary>
		private readonly Vector3 m_kv3KeyboardLeftStick = new Vector3(-1, 0, 0);
		private readonly Vector3 m_kv3KeyboardRightStick = new Vector3(1, 0, 0);
		private readonly Vector3 m_kv3KeyboardUpStick = new Vector3(0, 1, 0);
		private readonly Vector3 m_kv3KeyboardDownStick = new Vector3(0, -1, 0);

		private InputPriority m_eCurrentInputUsed = InputPriority.NONE;
		private bool m_bActive = false, m_bInit = false, m_bResetLeft = false, m_bResetRight = false, m_bResetUp = false, m_bResetDown = false;

		/// <summary>
		/// Scratch holders reused by every method; each reassigns them before reading, so they
		/// carry nothing between calls.
		/// </summary>
		private PointExtraData m_oTempPointExtraData;
		private StickInput m_oTempStickInput;
		/// <summary>
		/// Active non-preferred sources in the order they became active; index 0 is Update's
		/// fallback.
		/// </summary>
		private System.Collections.Generic.List<InputPriority> m_liOrderedInputUsed = new System.Collections.Generic.List<InputPriority>();

		void Update() {
			// OnStick is not raised at all while inactive or while the InputManager is in another
			// state.
			if (m_bActive && m_oInputManager.InputState == m_eInputState) {
				// Refreshed first, so a touch stick's direction follows the finger's latest
				// position in this frame's event.
				UpdateTouchData();

				// Example with JOYSTICK preferred: the analog stick is inside the deadzone, and
				// the keyboard and then touch became active, so KEYBOARD, at list[0], is chosen.
				if (m_aoStickInputs[(int)m_eInputPriority].m_bUsed) {
					m_eCurrentInputUsed = m_eInputPriority;
				} else if (m_liOrderedInputUsed.Count > 0) {
					m_eCurrentInputUsed = m_liOrderedInputUsed[0];
				} else {
					m_eCurrentInputUsed = InputPriority.NONE;
				}

				// With NONE chosen this reads slot 0, which no handler writes, so it gives zero
				// vectors and id -1.
				m_oTempStickInput = m_aoStickInputs[(int)m_eCurrentInputUsed];

				if (m_oStickGUIInterface != null) {
					// A right-half touch alone keeps TOUCH listed with m_bUsed false, so the GUI
					// stays hidden until a left-half finger is held.
					if (m_eCurrentInputUsed == InputPriority.TOUCH && m_oTempStickInput.m_bUsed) {
						m_oStickGUIInterface.ShowVirtualStick(m_oTempStickInput.m_v3CenterPosition);
					} else {
						m_oStickGUIInterface.HideVirtualStick();
					}
				}

				if (OnStick != null) {
					OnStick(m_oTempStickInput.m_v3CenterPosition, m_oTempStickInput.m_iID, m_oTempStickInput.m_v3StickDirection);
				}
			}
		}

		public void Reset() {
			// Before the first ActivateAndResetStick the slots do not exist, so only the four
			// flags below are set.
			if (m_bInit) {
				// Clears every slot, the preferred one included, and empties the list, so Update
				// falls back to NONE until input arrives again.
				for (int i = 0; i < 4; ++i) {
					m_oTempStickInput = m_aoStickInputs[i];
					m_oTempStickInput.m_iID = -1;
					m_oTempStickInput.m_bUsed = false;
					m_oTempStickInput.m_v3CenterPosition = Vector3.zero;
					m_oTempStickInput.m_v3StickDirection = Vector3.zero;
				}

				m_aoStickInputs[(int)InputPriority.KEYBOARD].m_iID = -1;
				m_aoStickInputs[(int)InputPriority.JOYSTICK].m_iID = -1;
				m_iOtherTouchID = -1;
				m_liOrderedInputUsed.Clear();
			}

			// These flags make each key's next release skip its subtraction until that key is
			// pressed again. A key held across a Reset would otherwise leave the opposite value:
			// 0 - (-1) = +1 after releasing Left.
			m_bResetLeft = true;
			m_bResetRight = true;
			m_bResetUp = true;
			m_bResetDown = true;
		}

		public void ActivateAndResetStick() {
			// The first call allocates the four slots in the same cleared state Reset produces;
			// later calls clear the existing ones instead.
			if (!m_bInit) {
				for (int i = 0; i < 4; ++i) {
					m_aoStickInputs[i] = new StickInput();
				}

				m_bInit = true;
			} else {
				Reset();
			}

			ActivateStick();
		}

		public void ActivateStick() {
			m_bActive = true;
		}

		/// <summary>
		/// DeregisterInput removes the same eleven registrations and two event hooks. Call the two
		/// in pairs, with m_eInputState unchanged between them. Hooking Reset drops held directions
		/// when the state changes or input is deactivated.
		/// </summary>
		public void RegisterInput() {
			m_oInputManager.InputDispatcher.RegisterTo(m_eInputState, eInputType.DOWN, eInputCommand.TOUCH_VIRTUAL_STICK, DownTouch);
			m_oInputManager.InputDispatcher.RegisterTo(m_eInputState, eInputType.DOWN, eInputCommand.LEFT, DownLeft);
			m_oInputManager.InputDispatcher.RegisterTo(m_eInputState, eInputType.DOWN, eInputCommand.RIGHT, DownRight);
			m_oInputManager.InputDispatcher.RegisterTo(m_eInputState, eInputType.DOWN, eInputCommand.UP, DownUp);
			m_oInputManager.InputDispatcher.RegisterTo(m_eInputState, eInputType.DOWN, eInputCommand.DOWN, DownDown);
			m_oInputManager.InputDispatcher.RegisterTo(m_eInputState, eInputType.UP, eInputCommand.TOUCH_VIRTUAL_STICK, UpTouch);
			m_oInputManager.InputDispatcher.RegisterTo(m_eInputState, eInputType.UP, eInputCommand.LEFT, UpLeft);
			m_oInputManager.InputDispatcher.RegisterTo(m_eInputState, eInputType.UP, eInputCommand.RIGHT, UpRight);
			m_oInputManager.InputDispatcher.RegisterTo(m_eInputState, eInputType.UP, eInputCommand.UP, UpUp);
			m_oInputManager.InputDispatcher.RegisterTo(m_eInputState, eInputType.UP, eInputCommand.DOWN, UpDown);
			m_oInputManager.InputDispatcher.RegisterTo(m_eInputState, eInputType.STICK, eInputCommand.LEFT_STICK, PhysicStick);
			m_oInputManager.OnStateChanged += Reset;
			m_oInputManager.OnInputDeactivate += Reset;
		}

		public void DeactivateAndResetStick() {
			DeactivateStick();
			Reset();
		}

		public void DeactivateStick() {
			m_bActive = false;
		}

		public void DeregisterInput() {
			m_oInputManager.InputDispatcher.DeregisterTo(m_eInputState, eInputType.DOWN, eInputCommand.TOUCH_VIRTUAL_STICK, DownTouch);
			m_oInputManager.InputDispatcher.DeregisterTo(m_eInputState, eInputType.DOWN, eInputCommand.LEFT, DownLeft);
			m_oInputManager.InputDispatcher.DeregisterTo(m_eInputState, eInputType.DOWN, eInputCommand.RIGHT, DownRight);
			m_oInputManager.InputDispatcher.DeregisterTo(m_eInputState, eInputType.DOWN, eInputCommand.UP, DownUp);
			m_oInputManager.InputDispatcher.DeregisterTo(m_eInputState, eInputType.DOWN, eInputCommand.DOWN, DownDown);
			m_oInputManager.InputDispatcher.DeregisterTo(m_eInputState, eInputType.UP, eInputCommand.TOUCH_VIRTUAL_STICK, UpTouch);
			m_oInputManager.InputDispatcher.DeregisterTo(m_eInputState, eInputType.UP, eInputCommand.LEFT, UpLeft);
			m_oInputManager.InputDispatcher.DeregisterTo(m_eInputState, eInputType.UP, eInputCommand.RIGHT, UpRight);
			m_oInputManager.InputDispatcher.DeregisterTo(m_eInputState, eInputType.UP, eInputCommand.UP, UpUp);
			m_oInputManager.InputDispatcher.DeregisterTo(m_eInputState, eInputType.UP, eInputCommand.DOWN, UpDown);
			m_oInputManager.InputDispatcher.DeregisterTo(m_eInputState, eInputType.STICK, eInputCommand.LEFT_STICK, PhysicStick);
			m_oInputManager.OnStateChanged -= Reset;
			m_oInputManager.OnInputDeactivate -= Reset;
		}

		public InputPriority CurrentInputUsed { get { return m_eCurrentInputUsed; } }
		/// <summary>
		/// The touch handlers and UpdateTouchData call this interface directly, so it has to be
		/// assigned before touch input arrives; only Update checks it for null.
		/// </summary>
		public StickGUIInterface StickGUIInterface { set { m_oStickGUIInterface = value; } }

		/// <summary>
		/// Runs only while the touch controller is processed. On a 1080-wide screen, a finger at x
		/// = 540 goes to the stick and one at x = 541 becomes the other touch, each only if that
		/// role is free.
		/// </summary>
		private void DownTouch(Vector3 v3ScreenPos, int iID) {
			if (m_oInputManager.GetCurrentInputControllerProcessed() == eInputController.TOUCH) {
				m_oTempStickInput = m_aoStickInputs[(int)InputPriority.TOUCH];

				m_oStickGUIInterface.EnableGUI();
				if (m_iOtherTouchID == -1 && v3ScreenPos.x > HalfScreenX) {
					m_iOtherTouchID = iID;
				} else if (m_oTempStickInput.m_iID == -1 && v3ScreenPos.x <= HalfScreenX) {
					m_oTempStickInput.m_iID = iID;

					// The slot is marked used only if the manager has extra data for this id;
					// otherwise the id is held while m_bUsed stays false until release.
					if (m_oInputManager.GetTouchPointExtraData(m_oTempStickInput.m_iID, out m_oTempPointExtraData)) {
						m_oTempStickInput.m_bUsed = true;
						m_oTempStickInput.m_v3CenterPosition = m_oTempPointExtraData.StartScreenPosition;
					}
				}

				// Added for either half, and even when both roles are already taken, since only
				// duplicates are skipped.
				AddInputToList(InputPriority.TOUCH);
			}
		}
		/// <summary>
		/// Adds (-1, 0, 0) to the slot picked by GetInputPriority; two Left presses without a
		/// release still clamp x at -1.
		/// </summary>
		private void DownLeft(Vector3 v3ScreenPos, int iID) {
			// Key commands are ignored while the mouse or a touch is the processed controller (a
			// pointer's press can give them too, and GetInputPriority has no slot for it).
			if (m_oInputManager.GetCurrentInputControllerProcessed() == eInputController.MOUSE || m_oInputManager.GetCurrentInputControllerProcessed() == eInputController.TOUCH) return;

			// A fresh press re-arms the release subtraction that Reset disabled.
			m_bResetLeft = false;
			InputPriority eInputPriority = GetInputPriority();

			m_oTempStickInput = m_aoStickInputs[(int)eInputPriority];
			m_oTempStickInput.m_v3StickDirection = m_oTempStickInput.m_v3StickDirection + m_kv3KeyboardLeftStick;
			m_oTempStickInput.m_v3StickDirection.x = Mathf.Clamp(m_oTempStickInput.m_v3StickDirection.x, -1, 1);

			// After Left then Right the sum is zero, so m_bUsed goes false but the source stays
			// listed, and Update can still choose it with a zero direction.
			AddInputPriority(eInputPriority);
		}
		/// <summary>
		/// Same steps as DownLeft, adding (1, 0, 0) on x.
		/// </summary>
		private void DownRight(Vector3 v3ScreenPos, int iID) {
			if (m_oInputManager.GetCurrentInputControllerProcessed() == eInputController.MOUSE || m_oInputManager.GetCurrentInputControllerProcessed() == eInputController.TOUCH) return;

			m_bResetRight = false;
			InputPriority eInputPriority = GetInputPriority();

			m_oTempStickInput = m_aoStickInputs[(int)eInputPriority];
			m_oTempStickInput.m_v3StickDirection = m_oTempStickInput.m_v3StickDirection + m_kv3KeyboardRightStick;
			m_oTempStickInput.m_v3StickDirection.x = Mathf.Clamp(m_oTempStickInput.m_v3StickDirection.x, -1, 1);

			AddInputPriority(eInputPriority);
		}
		/// <summary>
		/// Same steps on y, adding (0, 1, 0).
		/// </summary>
		private void DownUp(Vector3 v3ScreenPos, int iID) {
			// A pointer's press gives UP and DOWN too.
			if (m_oInputManager.GetCurrentInputControllerProcessed() == eInputController.MOUSE || m_oInputManager.GetCurrentInputControllerProcessed() == eInputController.TOUCH) return;

			m_bResetUp = false;
			InputPriority eInputPriority = GetInputPriority();

			m_oTempStickInput = m_aoStickInputs[(int)eInputPriority];
			m_oTempStickInput.m_v3StickDirection = m_oTempStickInput.m_v3StickDirection + m_kv3KeyboardUpStick;
			m_oTempStickInput.m_v3StickDirection.y = Mathf.Clamp(m_oTempStickInput.m_v3StickDirection.y, -1, 1);

			AddInputPriority(eInputPriority);
		}
		/// <summary>
		/// Same steps on y, adding (0, -1, 0).
		/// </summary>
		private void DownDown(Vector3 v3ScreenPos, int iID) {
			if (m_oInputManager.GetCurrentInputControllerProcessed() == eInputController.MOUSE || m_oInputManager.GetCurrentInputControllerProcessed() == eInputController.TOUCH) return;

			m_bResetDown = false;
			InputPriority eInputPriority = GetInputPriority();

			m_oTempStickInput = m_aoStickInputs[(int)eInputPriority];
			m_oTempStickInput.m_v3StickDirection = m_oTempStickInput.m_v3StickDirection + m_kv3KeyboardDownStick;
			m_oTempStickInput.m_v3StickDirection.y = Mathf.Clamp(m_oTempStickInput.m_v3StickDirection.y, -1, 1);

			AddInputPriority(eInputPriority);
		}
		/// <summary>
		/// Releases whichever role this finger held: the right-half touch, or the stick, which is
		/// cleared and its GUI hidden. A finger that held neither role leaves only the list check
		/// below to act.
		/// </summary>
		private void UpTouch(Vector3 v3ScreenPos, int iID) {
			if (m_oInputManager.GetCurrentInputControllerProcessed() == eInputController.TOUCH) {
				m_oTempStickInput = m_aoStickInputs[(int)InputPriority.TOUCH];

				if (m_iOtherTouchID != -1 && m_iOtherTouchID == iID) {
					m_iOtherTouchID = -1;
				} else if (m_oTempStickInput.m_iID == iID) {
					m_oTempStickInput.m_iID = -1;
					m_oTempStickInput.m_bUsed = false;
					m_oTempStickInput.m_v3CenterPosition = Vector3.zero;
					m_oTempStickInput.m_v3StickDirection = Vector3.zero;

					m_oStickGUIInterface.HideVirtualStick();
				}

				// TOUCH leaves the list only when neither role is held, matching DownTouch adding
				// it for either.
				if (m_iOtherTouchID == -1 && m_oTempStickInput.m_iID == -1) {
					RemoveInputToList(InputPriority.TOUCH);
				}
			}
		}
		/// <summary>
		/// Undoes DownLeft: releasing Left with only Left held gives x = -1 - (-1) = 0.
		/// </summary>
		private void UpLeft(Vector3 v3ScreenPos, int iID) {
			if (m_oInputManager.GetCurrentInputControllerProcessed() == eInputController.MOUSE || m_oInputManager.GetCurrentInputControllerProcessed() == eInputController.TOUCH) return;

			InputPriority eInputPriority = GetInputPriority();

			// A key held across a Reset added nothing since, so its release must not subtract.
			if (!m_bResetLeft) {
				m_oTempStickInput = m_aoStickInputs[(int)eInputPriority];
				m_oTempStickInput.m_v3StickDirection = m_oTempStickInput.m_v3StickDirection - m_kv3KeyboardLeftStick;
				m_oTempStickInput.m_v3StickDirection.x = Mathf.Clamp(m_oTempStickInput.m_v3StickDirection.x, -1, 1);
			}

			// Runs whether or not the subtraction happened; once the sum is back to zero it clears
			// m_bUsed and unlists the source.
			RemoveInputPriority(eInputPriority);
		}
		/// <summary>
		/// Mirror of UpLeft for Right on x.
		/// </summary>
		private void UpRight(Vector3 v3ScreenPos, int iID) {
			if (m_oInputManager.GetCurrentInputControllerProcessed() == eInputController.MOUSE || m_oInputManager.GetCurrentInputControllerProcessed() == eInputController.TOUCH) return;

			InputPriority eInputPriority = GetInputPriority();

			if (!m_bResetRight) {
				m_oTempStickInput = m_aoStickInputs[(int)eInputPriority];
				m_oTempStickInput.m_v3StickDirection = m_oTempStickInput.m_v3StickDirection - m_kv3KeyboardRightStick;
				m_oTempStickInput.m_v3StickDirection.x = Mathf.Clamp(m_oTempStickInput.m_v3StickDirection.x, -1, 1);
			}

			RemoveInputPriority(eInputPriority);
		}
		/// <summary>
		/// Mirror of UpLeft for Up on y.
		/// </summary>
		private void UpUp(Vector3 v3ScreenPos, int iID) {
			if (m_oInputManager.GetCurrentInputControllerProcessed() == eInputController.MOUSE || m_oInputManager.GetCurrentInputControllerProcessed() == eInputController.TOUCH) return;

			InputPriority eInputPriority = GetInputPriority();

			if (!m_bResetUp) {
				m_oTempStickInput = m_aoStickInputs[(int)eInputPriority];
				m_oTempStickInput.m_v3StickDirection = m_oTempStickInput.m_v3StickDirection - m_kv3KeyboardUpStick;
				m_oTempStickInput.m_v3StickDirection.y = Mathf.Clamp(m_oTempStickInput.m_v3StickDirection.y, -1, 1);
			}

			RemoveInputPriority(eInputPriority);
		}
		/// <summary>
		/// Mirror of UpLeft for Down on y.
		/// </summary>
		private void UpDown(Vector3 v3ScreenPos, int iID) {
			if (m_oInputManager.GetCurrentInputControllerProcessed() == eInputController.MOUSE || m_oInputManager.GetCurrentInputControllerProcessed() == eInputController.TOUCH) return;

			InputPriority eInputPriority = GetInputPriority();

			if (!m_bResetDown) {
				m_oTempStickInput = m_aoStickInputs[(int)eInputPriority];
				m_oTempStickInput.m_v3StickDirection = m_oTempStickInput.m_v3StickDirection - m_kv3KeyboardDownStick;
				m_oTempStickInput.m_v3StickDirection.y = Mathf.Clamp(m_oTempStickInput.m_v3StickDirection.y, -1, 1);
			}

			RemoveInputPriority(eInputPriority);
		}
		/// <summary>
		/// Writes the joystick slot whichever controller is processed, and replaces its whole
		/// direction rather than summing like the key handlers.
		/// </summary>
		private void PhysicStick(Vector3 v3Direction, int iID) {
			m_oTempStickInput = m_aoStickInputs[(int)InputPriority.JOYSTICK];

			// With the default deadzone, (0.2, 0.1, 0) has squared length 0.05, which is not above
			// it, so it is unused; (0.3, 0, 0) gives 0.09 and is used.
			m_oTempStickInput.m_bUsed = v3Direction.sqrMagnitude > m_fPhysicStickSqrDeadzone;
			m_oTempStickInput.m_iID = iID;
			// Stored even inside the deadzone; Update does not pick the slot then, because m_bUsed
			// is false and the slot is unlisted below.
			m_oTempStickInput.m_v3StickDirection = v3Direction;

			if (m_oTempStickInput.m_bUsed) {
				AddInputToList(InputPriority.JOYSTICK);
			} else {
				RemoveInputToList(InputPriority.JOYSTICK);
			}
		}

		/// <summary>
		/// Acts only while a left-half finger is held; the GUI turns that finger's last screen
		/// position into the direction.
		/// </summary>
		private void UpdateTouchData() {
			m_oTempStickInput = m_aoStickInputs[(int)InputPriority.TOUCH];
			if (m_oTempStickInput.m_iID != -1) {
				m_oInputManager.GetTouchPointExtraData(m_oTempStickInput.m_iID, out m_oTempPointExtraData);
				m_oTempStickInput.m_v3StickDirection = m_oStickGUIInterface.MoveVirtualStickGUI(m_oTempPointExtraData.LastScreenPosition);
			}
		}

		/// <summary>
		/// The preferred source is never listed; skipping duplicates keeps each source once, at the
		/// position of its first activation.
		/// </summary>
		private void AddInputToList(InputPriority eElement) {
			if (m_eInputPriority != eElement && !m_liOrderedInputUsed.Contains(eElement)) {
				m_liOrderedInputUsed.Add(eElement);
			}
		}
		/// <summary>
		/// Mirror of AddInputToList; removing an entry lets the next-oldest source move to index 0.
		/// </summary>
		private void RemoveInputToList(InputPriority eElement) {
			if (m_eInputPriority != eElement && m_liOrderedInputUsed.Contains(eElement)) {
				m_liOrderedInputUsed.Remove(eElement);
			}
		}

		/// <summary>
		/// Maps the processed controller to the slot that key commands write, so a LEFT command
		/// while the joystick controller is processed goes to the JOYSTICK slot. Any other
		/// controller logs an error and returns COUNT.
		/// </summary>
		private InputPriority GetInputPriority() {
			switch (m_oInputManager.GetCurrentInputControllerProcessed()) {
				case eInputController.KEYBOARD:
					return InputPriority.KEYBOARD;
				case eInputController.JOYSTICK:
					return InputPriority.JOYSTICK;
				default:
					Debug.LogError("You set a Command related to an input controller not belonging to KEYBOARD or JOYSTICK that is " + m_oInputManager.GetCurrentInputControllerProcessed());
					return InputPriority.COUNT;
			}
		}

		/// <summary>
		/// m_bUsed follows whether the summed direction is non-zero, and the source is listed only
		/// when it is.
		/// </summary>
		private void AddInputPriority(InputPriority eInputPriority) {
			m_aoStickInputs[(int)eInputPriority].m_bUsed = (m_aoStickInputs[(int)eInputPriority].m_v3StickDirection != Vector3.zero);
			if (m_aoStickInputs[(int)eInputPriority].m_bUsed) {
				AddInputToList(eInputPriority);
			}
		}
		/// <summary>
		/// A source stays listed while other keys keep the sum non-zero: releasing Up with Left
		/// held leaves x = -1 and KEYBOARD listed.
		/// </summary>
		private void RemoveInputPriority(InputPriority eInputPriority) {
			m_aoStickInputs[(int)eInputPriority].m_bUsed = (m_aoStickInputs[(int)eInputPriority].m_v3StickDirection != Vector3.zero);
			if (!m_aoStickInputs[(int)eInputPriority].m_bUsed) {
				RemoveInputToList(eInputPriority);
			}
		}

		/// <summary>
		/// Touches with x above this value go to the right-half touch; x equal to it counts as the
		/// left (stick) side. Read from the screen's current width.
		/// </summary>
		public float HalfScreenX { get { return Screen.width / 2f; } }
	}
}
