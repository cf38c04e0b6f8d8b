namespace ddNet.Logic.PXW.Model
{
    /// <summary>
    /// One field of a board; PieceID 0 is empty.
    /// </summary>
    public class Field
    {
        public int PieceID { get; set; }
    }
}
