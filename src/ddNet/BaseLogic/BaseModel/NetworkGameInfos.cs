/*
 * Holds only the game-specific additional data attached to a game.
 */
namespace ddNet.BaseLogic.BaseModel
{
    public class NetworkGameInfos
    {
        public IAdditionalGameData AdditionalGameData { get; set; }
    }
}
