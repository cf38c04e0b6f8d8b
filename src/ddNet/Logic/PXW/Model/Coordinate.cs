namespace ddNet.Logic.PXW.Model
{
    /// <summary>
    /// A field of a board: X grows to the right, Y downwards, both 0..8.
    /// </summary>
    public class Coordinate
    {
        public int X { get; set; }
        public int Y { get; set; }
    }
}
