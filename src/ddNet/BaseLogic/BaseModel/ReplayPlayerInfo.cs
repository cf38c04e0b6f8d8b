namespace ddNet.BaseLogic.BaseModel
{
    /// <summary>
    /// A player of a recorded game: name and picture.
    /// </summary>
    public class ReplayPlayerInfo
    {
        public string Name { get; set; }

        public string ProfilePic { get; set; }
    }
}
