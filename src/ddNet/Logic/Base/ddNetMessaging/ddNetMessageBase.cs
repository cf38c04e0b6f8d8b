namespace ddNet.Logic.Base.ddNetMessaging
{
    /// <summary>
    /// Base of the messages the server pushes and of the actions recorded in a turn step (the move signals).
    /// In JSON a list of them names each one's type with "$type"; LPManager hands each one to the game.
    /// </summary>
    public abstract class ddNetMessageBase
    {
    }
}
