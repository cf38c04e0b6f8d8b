using System;

namespace ddNet.BaseLogic.BaseModel
{
    /// <summary>
    /// Names, ids and pictures of the two players of a new game.
    /// </summary>
    public class TwoPlayerGameParameters
    {
        public Guid Id1 { get; set; }
        public Guid Id2 { get; set; }
        public string Name1 { get; set; }
        public string Name2 { get; set; }
        public string Pic1 { get; set; }
        public string Pic2 { get; set; }
    }
}
