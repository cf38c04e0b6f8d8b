using System.Collections.Generic;

namespace ddNet.Logic.PXW.Model
{
    /// <summary>
    /// A player's 9x9 board: the fields by [x, y] and the pieces placed on it, in order.
    /// </summary>
    public class GameBoard
    {
        public const int Size = 9;

        public Field[,] Fields { get; set; }
        public List<PieceTuple> PieceTuples { get; set; } = new List<PieceTuple>();

        public GameBoard()
        {
            Fields = new Field[Size, Size];
            for (int x = 0; x < Size; x++)
            {
                for (int y = 0; y < Size; y++)
                {
                    Fields[x, y] = new Field();
                }
            }
        }
    }
}
