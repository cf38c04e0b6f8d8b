namespace ddNet.Logic.PXW.AI
{
    /// <summary>
    /// What AIHolder keeps per selectable AI: the AI itself.
    /// </summary>
    public interface IAIObject<TAI>
    {
        TAI AI { get; }
    }
}
