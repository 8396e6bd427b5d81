/*
 * Shows and hides a black-bands overlay through its GUI_Animator and swaps it with the in-game
 * menu. Showing hides the menu, and hiding brings the menu back unless SetDontShowInGame(true) was
 * called.
 */
using UnityEngine;

public class GUI_BlackBands : MonoBehaviour
{
	#region Serialized Fields

	[SerializeField]
	private GUI_IngameMenu m_scpInGameMenu;

	[SerializeField]
	private GameObject m_oBlackBandsCanvas;

	[SerializeField]
	private GUI_Animator m_oBlackBandAnimator;

	#endregion

	#region Private Fields

	private bool m_bDontShowInGame;

	#endregion

	#region Public Methods

	private void Awake()
	{
		m_oBlackBandsCanvas.SetActive(false);
	}

	public void SetDontShowInGame(bool bValue)
	{
		m_bDontShowInGame = bValue;
	}

	public void Show()
	{
		// A call is ignored when the canvas is already in the wanted state, so repeated calls
		// replay nothing.
		if(m_oBlackBandsCanvas.activeInHierarchy)
		{
			return;
		}

		m_oBlackBandAnimator.PlayIn();
		
		m_scpInGameMenu.HideInGame();
	}

	public void Hide()
	{
		if(!m_oBlackBandsCanvas.activeInHierarchy)
		{
			return;
		}

		m_oBlackBandAnimator.PlayOut();

		if(!m_bDontShowInGame)
		{
			m_scpInGameMenu.ShowInGame();
		}
	}

	#endregion
}
