/*
 * Lets the player grab rifts in god state. A press, when the sun cannot rotate, takes the cursor
 * rift or the rift under the pointer. If that rift is not already selected, the press selects it
 * with its ID and adds it to a list. Each release goes to every listed rift, and rifts that no
 * longer report IsSelected are removed. Input deactivation resets every listed rift and empties
 * the list.
 */
using System.Collections.Generic;
using LantaRa.InputSystem;
using UnityEngine;
using UnityEngine.EventSystems;

public class RiftPower : BasePower
{
	[SerializeField]
	private LayerMask m_iRiftLayer;

	[SerializeField]
	private Sun m_oSun;

	private Rift m_oCurrentCursorRift;

	private List<Rift> m_aoRiftSelected = new List<Rift>();

	protected override void OnEnable()
	{
		base.OnEnable();
		InputSystem.InputDispatcher.RegisterTo(eInputState.GODSTATE, eInputType.DOWN, eInputCommand.DOWN, SelectRift);
		InputSystem.InputDispatcher.RegisterTo(eInputState.GODSTATE, eInputType.UP, eInputCommand.UP, DeselectRift);
		InputSystem.OnInputDeactivate += Reset;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		InputSystem.InputDispatcher.DeregisterTo(eInputState.GODSTATE, eInputType.DOWN, eInputCommand.DOWN, SelectRift);
		InputSystem.InputDispatcher.DeregisterTo(eInputState.GODSTATE, eInputType.UP, eInputCommand.UP, DeselectRift);
		InputSystem.OnInputDeactivate -= Reset;
	}

	private void SelectRift(Vector3 v3Point, int iID)
	{
		// A missing sun skips the sun check.
		if (m_bActive && (!(m_oSun != null) || !m_oSun.SunCanRotate))
		{
			CheckRiftSelection(v3Point, iID);
		}
	}

	private bool CheckRiftSelection(Vector3 v3Point, int iID)
	{
		Rift rift = ((m_oCurrentCursorRift != null) ? m_oCurrentCursorRift : Misc.GetSelectedObject<Rift>(v3Point, m_iRiftLayer, 100f));
		// The IsSelected test keeps a rift from being listed twice.
		if (rift && !rift.IsSelected)
		{
			rift.SelectRift(v3Point, iID);
			m_aoRiftSelected.Add(rift);
			return true;
		}
		return false;
	}

	private void DeselectRift(Vector3 v3Point, int iID)
	{
		for (int i = 0; i < m_aoRiftSelected.Count; i++)
		{
			// Every listed rift gets each release with its ID; matching the ID to a selection
			// happens inside Rift.
			m_aoRiftSelected[i].DeselectRift(v3Point, iID);
		}
		// Removal runs after the loop, so the list is not changed while indexed.
		m_aoRiftSelected.RemoveAll(RemoveNotSelected);
	}

	private void Reset()
	{
		for (int i = 0; i < m_aoRiftSelected.Count; i++)
		{
			m_aoRiftSelected[i].Reset();
		}
		m_aoRiftSelected.Clear();
	}

	private bool RemoveNotSelected(Rift oRift)
	{
		return !oRift.IsSelected;
	}

	public void SetCursorRift(Rift oRift)
	{
		// Unlike RainPower, this sets the cursor rift without a god-state check.
		m_oCurrentCursorRift = oRift;
	}

	public void ResetCursorRift(Rift oRift)
	{
		// Clears only when the same rift asks, so a newer cursor rift stays in place.
		if (m_oCurrentCursorRift == oRift)
		{
			m_oCurrentCursorRift = null;
		}
	}
}
