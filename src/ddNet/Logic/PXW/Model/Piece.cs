namespace ddNet.Logic.PXW.Model
{
    /// <summary>
    /// A piece with its price and how it is turned. Shape holds its rows split by '/', '#' for a cell; the first '#'
    /// read row by row is the anchor. Orientation counts quarter turns (0..3), Flipped mirrors it.
    /// </summary>
    public class Piece
    {
        public int ID { get; set; }
        public int ButtonCost { get; set; }
        public int TimeCost { get; set; }
        public int ButtonIncome { get; set; }
        public string Shape { get; set; }
        public int Orientation { get; set; }
        public bool Flipped { get; set; }
    }
}
