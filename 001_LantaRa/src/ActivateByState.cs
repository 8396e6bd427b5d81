/*
 * Switches a set of objects' renderers, UI graphics and particle effects on or off depending on
 * whether god mode is running or the normal human state is in effect. Awake gathers every Renderer
 * and Graphic under the configured objects into two flat arrays once. GodModeStarted applies the
 * god flag to those arrays and to the particles, and GodModeFinished applies the human flag. Game
 * start, restart and spawn-point restore all call GodModeFinished, so each of those events returns
 * the objects to their human-state visibility.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivateByState : BaseComponent
{
	[SerializeField]
	private bool m_bHumanStateActive;

	[SerializeField]
	private bool m_bGodStateActive;

	[SerializeField]
	private GameObject[] m_aoGameObject;

	[SerializeField]
	private ParticleSystem[] m_aoParticles;

	[SerializeField]
	private FX_PlayOnVisibleNoManager[] m_aoVisibleParticles;

	private Renderer[] m_aoRenderer;

	private Graphic[] m_aoGraphic;

	protected override void Awake()
	{
		base.Awake();

		// The first pass only counts components, so each array can be allocated at its exact size
		// before anything is copied into it.
		int iCountNeededRenderers = 0;
		int iCountNeededGraphics = 0;

		for (int i = 0; i < m_aoGameObject.Length; ++i)
		{
			iCountNeededRenderers += m_aoGameObject[i].GetComponentsInChildren<Renderer>().Length;
			iCountNeededGraphics += m_aoGameObject[i].GetComponentsInChildren<Graphic>().Length;
		}

		m_aoRenderer = new Renderer[iCountNeededRenderers];
		m_aoGraphic = new Graphic[iCountNeededGraphics];

		// The counters are reset and reused as write offsets. For example, object A with 3
		// renderers and object B with 2 give a 5-slot array: A is copied in at index 0 and B at
		// index 3.
		iCountNeededRenderers = 0;
		iCountNeededGraphics = 0;

		for (int i = 0; i < m_aoGameObject.Length; ++i)
		{
			Renderer[] aoTempRender = m_aoGameObject[i].GetComponentsInChildren<Renderer>();
			aoTempRender.CopyTo(m_aoRenderer, iCountNeededRenderers);
			iCountNeededRenderers += aoTempRender.Length;

			Graphic[] aoTempImage = m_aoGameObject[i].GetComponentsInChildren<Graphic>();
			aoTempImage.CopyTo(m_aoGraphic, iCountNeededGraphics);
			iCountNeededGraphics += aoTempImage.Length;
		}
	}

	protected override void GameStarted()
	{
		base.GameStarted();

		GodModeFinished();
	}

	protected override void GameRestarted()
	{
		base.GameRestarted();

		GodModeFinished();
	}

	protected override void RestoreLastSpawnPointState()
	{
		base.RestoreLastSpawnPointState();

		GodModeFinished();
	}

	protected override void GodModeStarted()
	{
		base.GodModeStarted();

		// Only the components are enabled or disabled, not the GameObjects, so scripts on those
		// objects keep running in both states.
		for (int i = 0; i < m_aoRenderer.Length; ++i)
		{
			m_aoRenderer[i].enabled = m_bGodStateActive;
		}

		for (int i = 0; i < m_aoGraphic.Length; ++i)
		{
			m_aoGraphic[i].enabled = m_bGodStateActive;
		}

		for (int i = 0; i < m_aoParticles.Length; ++i)
		{
			if (m_bGodStateActive)
			{
				m_aoParticles[i].Play();
			}
			else
			{
				m_aoParticles[i].Stop();
			}
		}

		for (int i = 0; i < m_aoVisibleParticles.Length; ++i)
		{
			if (m_bGodStateActive)
			{
				m_aoVisibleParticles[i].Play();
			}
			else
			{
				m_aoVisibleParticles[i].Stop();
			}
		}
	}

	protected override void GodModeFinished()
	{
		base.GodModeFinished();

		for (int i = 0; i < m_aoRenderer.Length; ++i)
		{
			m_aoRenderer[i].enabled = m_bHumanStateActive;
		}

		for (int i = 0; i < m_aoGraphic.Length; ++i)
		{
			m_aoGraphic[i].enabled = m_bHumanStateActive;
		}

		for (int i = 0; i < m_aoParticles.Length; ++i)
		{
			if (m_bHumanStateActive)
			{
				m_aoParticles[i].Play();
			}
			else
			{
				m_aoParticles[i].Stop();
			}
		}

		// The visible-particle loop runs only while this component still exists (Unity's
		// overloaded null check) and the array is assigned.
		if ((this != null) && (m_aoVisibleParticles != null))
		{
			for (int i = 0; i < m_aoVisibleParticles.Length; ++i)
			{
				if (m_bHumanStateActive)
				{
					m_aoVisibleParticles[i].Play();
				}
				else
				{
					m_aoVisibleParticles[i].Stop();
				}
			}
		}
	}
}
