/*
 * Holds one player's part of a game: buttons, button income, time-track space and their own board.
 */
using System;

namespace ddNet.Logic.PXW.Model
{
    public class PXWPlayer
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string ImageUrl { get; set; }
        public int Buttons { get; set; }
        public int ButtonIncome { get; set; }
        /// <summary>
        /// The player's space on the time track, 0..53.
        /// </summary>
        public int TimeIndex { get; set; }
        /// <summary>
        /// Each new player gets an empty 9x9 board.
        /// </summary>
        public GameBoard Board { get; set; } = new GameBoard();
    }
}
