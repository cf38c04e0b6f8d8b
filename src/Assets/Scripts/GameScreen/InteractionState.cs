namespace Assets.Scripts.GameScreen
{
    /// <summary>
    /// What the player on the game screen is doing: nothing yet, choosing a move, or placing a piece.
    /// </summary>
    public enum InteractionState
    {
        NONE,
        PlayerTurn,
        PiecePlacing
    }
}
