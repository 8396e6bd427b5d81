// Small helpers of the start's scene builders: objects, panels, buttons, texts, inspector fields, pointer triggers.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LantaRa.Start
{
	/// <summary>
	/// Creates scene objects under a parent, as a scene file would hold them.
	/// </summary>
	public static class SceneKit
	{
		#region Constants
		/// <summary>
		/// The controls of a panel stand in columns of this many from the screen's top left, each this size and this far
		/// from the next (screen pixels).
		/// </summary>
		public const int mk_iButtonsPerColumn = 15;
		public const float mk_fButtonWidth = 300f;
		public const float mk_fButtonHeight = 60f;
		public const float mk_fButtonSpacing = 70f;
		#endregion

		#region Methods
		/// <summary>
		/// A new object under the parent (null: at the root).
		/// </summary>
		public static GameObject Child(string sName, GameObject oParent)
		{
			GameObject oObject = new GameObject(sName);
			if (oParent != null)
			{
				oObject.transform.SetParent(oParent.transform, false);
			}
			return oObject;
		}

		/// <summary>
		/// A new object under the parent holding one component of that type.
		/// </summary>
		public static T Add<T>(string sName, GameObject oParent) where T : Component
		{
			return Child(sName, oParent).AddComponent<T>();
		}

		/// <summary>
		/// A UI panel, shown or hidden, with a GUI_Animator whose in, out and idle clips are on its Animation (blank:
		/// in and out a quarter second, idle a second).
		/// </summary>
		public static GameObject Panel(string sName, GameObject oParent, bool bShown)
		{
			GameObject oPanel = Child(sName, oParent);
			Animation oAnimation = oPanel.AddComponent<Animation>();
			Set(oPanel.AddComponent<GUI_Animator>(), "m_aAnimationIn", Clip(oAnimation, sName + "_In", 0.25f),
				"m_aAnimationOut", Clip(oAnimation, sName + "_Out", 0.25f), "m_aAnimationIdle", Clip(oAnimation, sName + "_Idle", 1f));
			oPanel.SetActive(bShown);
			return oPanel;
		}

		/// <summary>
		/// A panel (Panel) shown over others: its first child is a full-screen image, as a scene's background image, so a
		/// press on the panel's empty part stops there and nothing beneath it is clicked.
		/// </summary>
		public static GameObject Overlay(string sName, GameObject oParent, bool bShown)
		{
			GameObject oPanel = Panel(sName, oParent, bShown);
			RectTransform oBackground = Add<RectTransform>(sName + "Background", oPanel);
			oBackground.pivot = Vector2.zero;
			oBackground.sizeDelta = new Vector2(Screen.width, Screen.height);
			oBackground.gameObject.AddComponent<Image>();
			return oPanel;
		}

		/// <summary>
		/// A blank animation clip of that length, added to the Animation under its name.
		/// </summary>
		private static AnimationClip Clip(Animation oAnimation, string sName, float fLength)
		{
			AnimationClip oClip = new AnimationClip();
			oClip.name = sName;
			EngineHost.SetField(oClip, "m_fLength", fLength);
			oAnimation.AddClip(oClip, sName);
			return oClip;
		}

		/// <summary>
		/// A button whose click calls the handler (null: none), with an Image as its graphic and its rect (PlaceRect).
		/// </summary>
		public static Button Button(string sName, GameObject oParent, UnityAction oOnClick)
		{
			GameObject oObject = Child(sName, oParent);
			PlaceRect(oObject);
			Image oImage = oObject.AddComponent<Image>();
			Button oButton = oObject.AddComponent<Button>();
			oButton.targetGraphic = oImage;
			if (oOnClick != null)
			{
				oButton.onClick.AddListener(oOnClick);
			}
			return oButton;
		}

		/// <summary>
		/// Gives the control a rect at the next place in its panel's columns: the n-th control (button or dropdown, from
		/// 0) of its parent is centred at x 160 + 320 * (n / 15), y 1040 - 70 * (n % 15), in screen pixels.
		/// </summary>
		public static RectTransform PlaceRect(GameObject oObject)
		{
			int iIndex = 0;
			Transform trParent = oObject.transform.parent;
			for (int i = 0; trParent != null && trParent.GetChild(i) != oObject.transform; i++)
			{
				iIndex += trParent.GetChild(i).GetComponent<Selectable>() != null ? 1 : 0;
			}
			RectTransform oRect = oObject.AddComponent<RectTransform>();
			oRect.sizeDelta = new Vector2(mk_fButtonWidth, mk_fButtonHeight);
			oRect.position = new Vector3(10f + mk_fButtonWidth / 2f + (mk_fButtonWidth + 20f) * (iIndex / mk_iButtonsPerColumn),
				Screen.height - 40f - mk_fButtonSpacing * (iIndex % mk_iButtonsPerColumn), 0f);
			return oRect;
		}

		public static Text Text(string sName, GameObject oParent)
		{
			return Add<Text>(sName, oParent);
		}

		public static Image Image(string sName, GameObject oParent)
		{
			return Add<Image>(sName, oParent);
		}

		/// <summary>
		/// An entry of the object's EventTrigger (added if it has none) calling the action on that pointer event.
		/// </summary>
		public static void OnPointer(GameObject oObject, EventTriggerType eType, UnityAction oAction)
		{
			EventTrigger oTrigger = oObject.GetComponent<EventTrigger>();
			if (oTrigger == null)
			{
				oTrigger = oObject.AddComponent<EventTrigger>();
			}
			EventTrigger.Entry oEntry = new EventTrigger.Entry();
			oEntry.eventID = eType;
			oEntry.callback.AddListener(delegate { oAction(); });
			oTrigger.triggers.Add(oEntry);
		}

		/// <summary>
		/// The pointer's enter, exit, down and up on the object call the cursor's Enter, Exit, Down and Up.
		/// </summary>
		public static void CursorEvents(GameObject oObject, CursorSelect oCursor)
		{
			OnPointer(oObject, EventTriggerType.PointerEnter, oCursor.Enter);
			OnPointer(oObject, EventTriggerType.PointerExit, oCursor.Exit);
			OnPointer(oObject, EventTriggerType.PointerDown, oCursor.Down);
			OnPointer(oObject, EventTriggerType.PointerUp, oCursor.Up);
		}

		/// <summary>
		/// What each button under the root has as a scene gives it: in a panel that animates (its GUI_Animator has an
		/// Animation), its image kept fresh while it plays (GUI_ColorUpdate); and an EventTrigger whose enter and exit highlight it (its GUI_*Transition) and whose
		/// enter, exit, down and up call its CursorSelect.
		/// </summary>
		public static void ButtonEvents(GameObject oRoot)
		{
			foreach (Button oButton in oRoot.GetComponentsInChildren<Button>(true))
			{
				GUI_Animator oPanel = oButton.GetComponentInParent<GUI_Animator>();
				if (oButton.GetComponent<Image>() != null && oPanel != null && oPanel.GetComponent<Animation>() != null)
				{
					oButton.gameObject.AddComponent<GUI_ColorUpdate>();
				}
				GUI_ButtonTransition oTransition = oButton.GetComponent<GUI_ButtonTransition>();
				if (oTransition != null)
				{
					OnPointer(oButton.gameObject, EventTriggerType.PointerEnter, oTransition.HighLightOn);
					OnPointer(oButton.gameObject, EventTriggerType.PointerExit, oTransition.HighLightOff);
				}
				CursorSelect oCursor = oButton.GetComponent<CursorSelect>();
				if (oCursor != null)
				{
					CursorEvents(oButton.gameObject, oCursor);
				}
			}
		}

		/// <summary>
		/// Links the named buttons (or dropdowns) under the root in the order given through their GUI_ButtonNavigation
		/// (added where there is none): each leads down to the next and up to the one before (bAcross: right and left).
		/// A name the scene doesn't hold is left out.
		/// </summary>
		public static void Links(GameObject oRoot, bool bAcross, params string[] asNames)
		{
			GUI_ButtonNavigation oLast = null;
			foreach (string sName in asNames)
			{
				GUI_ButtonNavigation oNext = null;
				foreach (Selectable oSelectable in oRoot.GetComponentsInChildren<Selectable>(true))
				{
					if (oSelectable.name == sName)
					{
						oNext = oSelectable.GetComponent<GUI_ButtonNavigation>();
						if (oNext == null)
						{
							oNext = oSelectable.gameObject.AddComponent<GUI_ButtonNavigation>();
						}
					}
				}
				if (oNext == null)
				{
					continue;
				}
				if (oLast != null)
				{
					Set(oLast, bAcross ? "m_oNextButtonRight" : "m_oNextButtonDown", oNext);
					Set(oNext, bAcross ? "m_oNextButtonLeft" : "m_oNextButtonUp", oLast);
				}
				oLast = oNext;
			}
		}

		/// <summary>
		/// Sets inspector fields by name, in pairs: name, value, name, value...
		/// </summary>
		public static void Set(object oTarget, params object[] aoNamesAndValues)
		{
			for (int i = 0; i + 1 < aoNamesAndValues.Length; i += 2)
			{
				EngineHost.SetField(oTarget, (string)aoNamesAndValues[i], aoNamesAndValues[i + 1]);
			}
		}
		#endregion
	}
}
