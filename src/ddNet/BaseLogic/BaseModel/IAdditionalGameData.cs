namespace ddNet.BaseLogic.BaseModel
{
    /// <summary>
    /// Game-specific data that travels with a game (PXWAdditionalGameData for this game).
    /// </summary>
    public interface IAdditionalGameData
    {
    }
}
