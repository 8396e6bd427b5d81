/*
 * An advice dialog with a title, body text, a Yes button and an optional No button, shown and
 * hidden through an animator. ShowAdvice stores a callback that CloseAdvice calls once with the
 * player's choice. When the OS cursor is hidden, ShowAdvice also turns on the joystick cursor and
 * selects the first selectable. ShowBlockAdvice shows text with both buttons hidden and no
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GUI_Advice : MonoBehaviour
{
	[SerializeField]
	private GameObject m_oAdvice;

	[SerializeField]
	private GUI_Animator m_oAdviceAnimator;

	[SerializeField]
	private Text m_txtTitle;

	[SerializeField]
	private Text m_txtContent;

	[SerializeField]
	private GameObject m_oBTN_Yes;

	[SerializeField]
	private GameObject m_oBTN_No;

	[SerializeField]
	private GUI_ButtonNavigation m_oFirstSelectable;

	private Action<bool> m_aCallback;

	private JoystickNavigation m_oJoystickNavigation;

	/// <summary>
	/// Zero means the position has not been read yet; Start fills it in.
	/// </summary>
	private Vector3 m_v3FirstSelectable = Vector3.zero;

	private void Awake()
	{
		// The dialog object is inactive at load.
		m_oAdvice.SetActive(false);
	}

	private void Start()
	{
		if (m_v3FirstSelectable == Vector3.zero)
		{
			m_v3FirstSelectable = m_oFirstSelectable.gameObject.transform.position;
		}
	}

	private void ShowBlockAdvice(string sTitle, string sContent)
	{
		m_txtTitle.text = sTitle;
		m_txtContent.text = sContent;
		m_oBTN_Yes.SetActive(value: false);
		m_oBTN_No.SetActive(value: false);
		m_oAdviceAnimator.PlayIn();
	}

	public void ShowAdvice(string sTitle, string sContent, Action<bool> aCallback, bool bNoBtn = true)
	{
		m_aCallback = aCallback;
		m_txtTitle.text = sTitle;
		m_txtContent.text = sContent;
		m_oBTN_Yes.SetActive(value: true);
		// bNoBtn defaults to true; passing false gives a dialog with only Yes.
		m_oBTN_No.SetActive(bNoBtn);
		// JoystickNavigation is looked up on each call and the field is cleared afterwards, so no
		// reference is kept between dialogs.
		if (!Cursor.visible)
		{
			m_oJoystickNavigation = UnityEngine.Object.FindObjectOfType<JoystickNavigation>();
			m_oJoystickNavigation.ActivateCursor(activate: true);
			m_oJoystickNavigation.SetMenuFirstSelectedObject(m_oFirstSelectable, m_v3FirstSelectable, removeOldSelection: true);
			m_oJoystickNavigation = null;
		}
		m_oAdviceAnimator.PlayIn();
	}

	public void CloseAdvice(bool bChoice)
	{
		m_oAdviceAnimator.PlayOut();
		if (m_aCallback != null)
		{
			// The callback is cleared before its single call, so a second Close only plays the out
			// animation and a dialog that the callback opens keeps its own callback and stays shown.
			Action<bool> aCallback = m_aCallback;
			m_aCallback = null;
			aCallback(bChoice);
		}
	}

	private void CloseBlockAdvice()
	{
		// Only plays the out animation; any stored callback from ShowAdvice is left in place.
		m_oAdviceAnimator.PlayOut();
	}

	public GameObject GetAdviceNOBtn()
	{
		return m_oBTN_No;
	}
}
