/// <summary>
/// Board skins of this game: which skin each player's board shows in the open game.
/// </summary>
public class PXWDLCManager : DLCManagerBase
{
    public const string DefaultSkin = "com.ixmetia.pxw.default";

    public string SkinPlayer1 = DefaultSkin;
    public string SkinPlayer2 = DefaultSkin;

    /// <summary>
    /// Sets the skin each player's board shows; with fallBackToDefault an empty name shows the
    /// default skin.
    /// </summary>
    public void SetSkins(string skinPlayer1, string skinPlayer2, bool fallBackToDefault)
    {
        SkinPlayer1 = fallBackToDefault && string.IsNullOrEmpty(skinPlayer1) ? DefaultSkin : skinPlayer1;
        SkinPlayer2 = fallBackToDefault && string.IsNullOrEmpty(skinPlayer2) ? DefaultSkin : skinPlayer2;
    }
}
