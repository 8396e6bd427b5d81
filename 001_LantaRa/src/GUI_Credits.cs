/*
 * Scrolls a credits panel upward at a constant speed and pauses while any key or touch is held. It
 * snaps back to its starting height on enable and on reaching the end, raising
 * OnCreditsScrollFinished at each wrap.
 */
using System;
using UnityEngine;

public class GUI_Credits : MonoBehaviour
{
	#region Serialized Fields

	[SerializeField]
	private float m_fTimePerPage = 1f;

	#endregion

	#region Private Fields

	private RectTransform m_kRectTransform;
	private float m_fSpeed;
	private float m_fOriginalPosition;

	#endregion
	
	#region Events

	public Action OnCreditsScrollFinished;

	#endregion

	#region Private Methods
	
	private void Awake()
	{
		m_kRectTransform = GetComponent<RectTransform>();
		// The speed covers one screen height per m_fTimePerPage seconds and is taken once in
		// Awake: 1080 pixels and 2 s give 540 units per second.
		m_fSpeed = Screen.height / m_fTimePerPage;
		m_fOriginalPosition = m_kRectTransform.anchoredPosition.y;
	}
	
	private void OnEnable()
	{
		var anchoredPosition = m_kRectTransform.anchoredPosition;
		anchoredPosition.y = m_fOriginalPosition;
		
		m_kRectTransform.anchoredPosition = anchoredPosition;
	}
	
	private void Update()
	{
		//Don't wanna move when the user is pressing something
		if(Input.anyKey || Input.touchCount > 0)
		{
			return;
		}

		var anchoredPosition = m_kRectTransform.anchoredPosition;
		anchoredPosition.y += m_fSpeed * Time.deltaTime;
		
		// The end mirrors the start: from y = -2000 the panel wraps once y reaches 2000, then
		// scrolls again from -2000.
		if(anchoredPosition.y >= Mathf.Abs(m_fOriginalPosition))
		{
			anchoredPosition.y = m_fOriginalPosition;

			if(OnCreditsScrollFinished != null)
			{
				OnCreditsScrollFinished();
			}
		}

		m_kRectTransform.anchoredPosition = anchoredPosition;
	}
	#endregion
}
