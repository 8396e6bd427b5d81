/// <summary>
/// Base of the in-game UI objects that the gamepad navigation selects (the map's spawn points).
/// </summary>
public class IngameUISelectable : BaseComponent
{
    #region Methods
    public virtual void SetSelected(bool bSelected)
    {
    }

    public virtual void ShowAndActivate()
    {
    }

    public virtual void Hide()
    {
    }
    #endregion
}
