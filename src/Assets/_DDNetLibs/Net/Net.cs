namespace Assets._DDNetLibs.Net
{
    /// <summary>
    /// The server hubs shared by every game (the game's own hub is MessageManager.GameHub).
    /// </summary>
    public static class Net
    {
        public static readonly ddNetSocialHub Social = new ddNetSocialHub();

        public static readonly ddNetAchievementsHub Achievements = new ddNetAchievementsHub();
    }
}
