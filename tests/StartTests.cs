using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The start as a new user sees it: the intro, Continue, the main menu behind its two start-up checks.</summary>
public class StartTests
{
    /// <summary>Builds the example's scene for a new user (fresh data folder) and lets the intro load.</summary>
    internal static StringWriter NewUserScene(string serverFile = null)
    {
        string data = Path.Combine(Path.GetTempPath(), "PXWTests", Path.GetRandomFileName());
        Scene.Build(serverFile, data);
        Host.Run(Commands.Settle, Commands.FrameTime);
        return new StringWriter();
    }

    [Fact]
    public void IntroThenContinueShowsMainMenuWithLicenceAndExpiryBlocks()
    {
        StringWriter output = NewUserScene();
        Assert.Contains("Theme", SoundManager.Instance.Playing.Keys);

        Commands.Run("call PXWIntroManager.ContinueClicked", output);
        Assert.Contains("ExitSideBars", zfTransitionQueueManager.Instance.PlayedTransitions);
        Assert.Equal(new[]
        {
            "Pirated App detected. Please purchase the app if you enjoy it.",
            "Your test version has expired. Please buy the game to continue playing"
        }, LoadingBlockerManager.Instance.ShownMessages);
        Assert.Empty(Host.Exceptions);

        Commands.Run("show LoadingBlockerManager", output);
        Assert.Contains("Your test version has expired", output.ToString());
        Assert.False(Host.QuitRequested);
        Commands.Run("click LoadingBlockerManager/Button", output);
        Assert.True(Host.QuitRequested);
    }
}
