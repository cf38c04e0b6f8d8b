namespace ddNet.BaseLogic.ddNetMessaging.Signals
{
    /// <summary>
    /// A signal without content: sent where a call needs no argument, answered where a call returns nothing.
    /// </summary>
    public class EmptySignal
    {
    }
}
