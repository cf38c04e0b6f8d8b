namespace ddNet.BaseLogic.ddNetMessaging.Signals.Matchmaking
{
    /// <summary>
    /// Asks the server to create a game by invitation.
    /// </summary>
    public class CustomGameSignal
    {
        public CustomGameSignal()
        {
        }

        public CustomGameSignal(CustomGameDescription customGameDescription)
        {
            CustomGameDescription = customGameDescription;
        }

        public CustomGameDescription CustomGameDescription { get; set; }
    }
}
