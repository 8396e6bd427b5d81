/*
 * While the parent GUI_Animator is playing, marks the Image dirty every frame so its graphic,
 * including the animated colour, is rebuilt.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GUI_ColorUpdate : UIBehaviour
{
	private Image m_gImage;
	private GUI_Animator m_kAnimator;

	protected override void Awake()
	{
		m_gImage = GetComponent<Image>();
		m_kAnimator = GetComponentInParent<GUI_Animator>();
	}

	private void Update()
	{
		//Fix color not animating in Android/iOS builds
		if(m_kAnimator != null && m_kAnimator.IsPlaying)
		{
			m_gImage.SetAllDirty();
		}
	}
}
