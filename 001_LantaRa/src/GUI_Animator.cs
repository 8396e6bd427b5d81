/*
 * Plays a legacy Animation's in, out and idle clips for a GUI panel, each with an optional sound,
 * and switches the panel's active state around them. Each public play call stops any running clip
 * coroutine before starting PlayClip. PlayClip waits out the clip length and then runs a callback:
 * the in clip moves on to idle, and the out clip deactivates the object.
 */
using UnityEngine;
using System.Collections;
using LantaRa;

public class GUI_Animator : MonoBehaviour
{
	#region Serialized Fields

	[SerializeField]
	private AnimationClip m_aAnimationIn;

	[SerializeField]
	private AnimationClip m_aAnimationOut;

	[SerializeField]
	private AnimationClip m_aAnimationIdle;

	[SerializeField]
	private string m_sAnimationInSound = "sfx_gui_zoom_in";

	[SerializeField]
	private string m_sAnimationOutSound = "sfx_gui_zoom_out";

	[SerializeField]
	private string m_sAnimationIdleSound = string.Empty;

	#endregion

	#region Private Fields

	private Animation m_oAnimator;

	#endregion

	#region Public Methods

	private void Awake()
	{
		// Expects a legacy Animation component on the same object; every play call and IsPlaying
		// go through it.
		m_oAnimator = GetComponent<Animation>();
	}

	public void PlayIn()
	{
		// Activation comes first because a coroutine cannot start on an inactive object.
		gameObject.SetActive(true);
		StopAllCoroutines();

		if (m_aAnimationIn != null)
		{
			StartCoroutine(PlayClip(m_aAnimationIn.name, m_sAnimationInSound, OnPlayInCompleted));
		}
		else
		{
			OnPlayInCompleted();
		}
	}

	private void OnPlayInCompleted()
	{
		if (m_aAnimationIdle != null)
		{
			m_oAnimator.Play(m_aAnimationIdle.name);
		}
	}

	public void PlayOut()
	{
		if (!gameObject.activeInHierarchy)
		{
			// Skipped when inactive, since StartCoroutine would fail and the panel is already
			// hidden.
			return;
		}

		if (m_aAnimationOut != null)
		{
			StopAllCoroutines();
			StartCoroutine(PlayClip(m_aAnimationOut.name, m_sAnimationOutSound, OnPlayOutCompleted));
		}
		else
		{
			OnPlayOutCompleted();
		}
	}

	private void OnPlayOutCompleted()
	{
		gameObject.SetActive(false);
	}

	public void PlayIdle()
	{
		if (!gameObject.activeInHierarchy)
		{
			return;
		}

		if (m_aAnimationIdle != null)
		{
			StopAllCoroutines();
			StartCoroutine(PlayClip(m_aAnimationIdle.name, m_sAnimationIdleSound));
		}
	}

	private IEnumerator PlayClip(string sClipName, string sSoundName, System.Action onComplete = null)
	{
		var animState = m_oAnimator[sClipName];

		m_oAnimator.Play(sClipName);
		m_oAnimator.Sample();

		if(!string.IsNullOrEmpty(sSoundName))
		{
			AudioManager.PlaySound(sSoundName, transform.position);
		}

		bool bPlaying = true;
		float fTimeElapsed = 0f;

		while(bPlaying)
		{
			// Unscaled time lets the wait finish even while Time.timeScale is 0. A 0.5 s clip
			// completes on the first frame where the summed deltas reach 0.5.
			fTimeElapsed += Time.unscaledDeltaTime;

			if(fTimeElapsed >= animState.length)
			{
				bPlaying = false;
			}

			yield return new WaitForEndOfFrame();
		}
		
		if(onComplete != null)
		{
			onComplete();
		}
	}

	#endregion

	#region Properties

	public bool IsPlaying
	{
		get
		{
			return m_oAnimator.isPlaying;
		}
	}

	#endregion
}
