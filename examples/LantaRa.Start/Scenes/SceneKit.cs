// Small helpers of the start's scene builders: objects, panels, buttons, texts, inspector fields.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LantaRa.Start
{
	/// <summary>
	/// Creates scene objects under a parent, as a scene file would hold them.
	/// </summary>
	public static class SceneKit
	{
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
		/// A button whose click calls the handler (null: none), with an Image as its graphic.
		/// </summary>
		public static Button Button(string sName, GameObject oParent, UnityAction oOnClick)
		{
			GameObject oObject = Child(sName, oParent);
			Image oImage = oObject.AddComponent<Image>();
			Button oButton = oObject.AddComponent<Button>();
			oButton.targetGraphic = oImage;
			if (oOnClick != null)
			{
				oButton.onClick.AddListener(oOnClick);
			}
			return oButton;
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
