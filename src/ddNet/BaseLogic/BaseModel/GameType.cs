namespace ddNet.BaseLogic.BaseModel
{
    /// <summary>
    /// The kind of a game: online against another person, local against the AI or another person on the same device,
    /// training, the tutorial, or a recorded game played back.
    /// </summary>
    public enum GameType
    {
        OnlinePvP,
        AI,
        Hotseat,
        Training,
        TutorialGame,
        Reloaded
    }
}
