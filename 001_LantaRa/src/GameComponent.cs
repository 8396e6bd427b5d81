/*
 * Adds an overridable empty per-frame Update hook to BaseComponent.
 */
using UnityEngine;

public class GameComponent : BaseComponent
{
    #region Monobehaviour events
	protected virtual void Update() {}
    #endregion
}
