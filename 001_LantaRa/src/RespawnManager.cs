using System;
using UnityEngine;

/// <summary>
/// Keeps the last spawn point fired on the level and brings the tramp back there.
/// </summary>
public class RespawnManager : MonoBehaviour
{
    #region Events
    public event Action OnRespawn;
    public event Action OnSpawnPointFired;
    #endregion

    #region Methods
    public bool CanBeRespawned()
    {
        return false;
    }

    public void Respawn()
    {
    }

    public void LoadLastSpawnPointOnCurrentLevel()
    {
    }

    /// <summary>
    /// Moves the tramp to the spawn point of that name on this level.
    /// </summary>
    public void MoveAtSpawnPoint(string sSpawnPointName)
    {
    }
    #endregion

    #region Properties
    public SpawnPoint LastSpawnPointFired
    {
        get { return null; }
    }
    #endregion
}
