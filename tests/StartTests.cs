/*
 * Checks the state after the first frame and the error path of ServicesInitializer: only the
 * selection panel shows, one Services object exists, the banner is up, music plays and the frame
 * rate target is 60.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void TheFirstFrameShowsSelectionAloneWithOneServicesObjectAndTheBanner()
    {
        Start();
        Assert.True(Shown("Selection"));
        Assert.False(Shown("Play"));
        Assert.False(Shown("GameOver"));
        Assert.False(Shown("Fader"));
        Assert.Single(Engine.All(), go => go.name == "Services" && go.activeInHierarchy);
        Assert.Equal(GameSettings.Platforms.Android, GameSettings.instance.platform);
        Assert.True(MobileAds.showingBanner);
        Assert.Contains("Banner ad shown", Output());
        Assert.True(Obj("Music").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(60, Application.targetFrameRate);
    }

    [Fact]
    public void AServicesInitializerWithoutAPrefabLogsItsError()
    {
        Start();
        Output();
        // A second initializer on a fresh object with no prefab assigned logs the missing-prefab
        // error.
        new GameObject("Another").AddComponent<ServicesInitializer>();
        Assert.Contains("Error: There is no services prefab available.", Output());
    }
}
