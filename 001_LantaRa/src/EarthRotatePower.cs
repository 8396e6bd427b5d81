/// <summary>
/// The god-state power that turns the world, driven by the EarthRotateBase inputs.
/// </summary>
public class EarthRotatePower : BasePower
{
    #region Methods
    /// <summary>
    /// True while one of the inputs is turning the world.
    /// </summary>
    public bool IsEarthRotatePowerWorking()
    {
        return false;
    }

    /// <summary>
    /// True when neither the sun nor the moon is being handled, so the world may be turned.
    /// </summary>
    public bool CheckSunAndMoon()
    {
        return false;
    }
    #endregion
}
