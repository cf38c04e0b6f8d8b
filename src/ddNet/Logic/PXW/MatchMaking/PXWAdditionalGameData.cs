using System;
using System.Collections.Generic;
using ddNet.BaseLogic.BaseModel;

namespace ddNet.Logic.PXW.MatchMaking
{
    /// <summary>
    /// What a game of this kind carries besides the rules' state: the order of the pieces and the players' skins.
    /// </summary>
    public class PXWAdditionalGameData : IAdditionalGameData
    {
        public string ActiveSkin { get; set; }
        public List<int> Pieces { get; set; } = new List<int>();
        public Dictionary<Guid, string> SelectedSkins { get; set; } = new Dictionary<Guid, string>();
    }
}
