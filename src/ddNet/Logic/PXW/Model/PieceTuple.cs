namespace ddNet.Logic.PXW.Model
{
    /// <summary>
    /// A piece lying on a board: its id, the field of its anchor, and how it is turned.
    /// </summary>
    public class PieceTuple
    {
        public int PieceId { get; set; }
        public Coordinate Coordinate { get; set; }
        public int Orientation { get; set; }
        public bool Flipped { get; set; }
    }
}
