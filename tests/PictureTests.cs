/*
 * Drives the picture flow through the game's command runner: a screenshot saved as a numbered
 * JPEG, sharing it on Android and iOS for a one-time coin reward, and the like and rate pages on
 * each platform. Each test calls Start, sends commands and waits through Run, and then checks
 * files under the data folder, what is shown and the printed output.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PictureTests : GameTest
{
    [Fact]
    public void APictureIsSavedAsAJpgCountingAcrossRunsAndTheCanvasComesBack()
    {
        Start();
        // Picking the first image and pressing the camera button saves Girl0.jpg, and only the
        // file's leading two bytes are compared below.
        Run("SelectionPanel.OnImageClick 0", "GameplayManager.CameraButtonClicked");
        string path = Path.Combine(data, "DollGame", "Girl0.jpg");
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(path).Take(2));
        Assert.False(Shown("Canvas"));
        string printed = Output();
        Assert.Contains("Screenshot saved on: " + path, printed);
        Assert.Contains("Interstitial ad shown", printed);
        // The shared texture is as wide as the screen, so the capture spans the full screen width.
        Assert.Equal(Screen.width, Find<Randomizer>().sharedTexture.width);
        Run("wait 1");
        Assert.True(Shown("Canvas"));
        Assert.True(Shown("ScreenshotPanel"));
        // Restarting keeps the picture counter, so the next capture is Girl1.jpg and Girl0.jpg is
        // not overwritten.
        Start();
        Run("GameplayManager.CameraButtonClicked");
        Assert.True(File.Exists(Path.Combine(data, "DollGame", "Girl1.jpg")));
    }

    [Fact]
    public void AndroidSharesThePictureThroughAChooserAndPaysTheFirstShareOnly()
    {
        Start();
        Run("GameplayManager.CameraButtonClicked", "wait 1", "Randomizer.ShareWithOthers");
        // 110 is the balance before sharing plus the 10 coins the toast reports.
        Assert.Equal(110, GameSettings.Coins);
        Assert.Equal("You got 10 coins for sharing.", ToastText());
        string png = Directory.GetFiles(data, "*.png").Single();
        Assert.Contains("startActivity: chooser \"My doll\" for android.content.Intent{action=android.intent.action.SEND, type=image/*, " +
            "android.intent.extra.STREAM=file://" + png + ", android.intent.extra.TEXT=Look at the doll I dressed!" + System.Environment.NewLine +
            "https://play.google.com/store/apps/details?id=com.example.dollgame}", Output());
        // Once the subject is emptied, the chooser title falls back to DollGame, and this second
        // share pays no coins.
        SetField(GameSettings.instance, "shareSubject", "");
        Run("MenuManager.Sharebtn");
        Assert.Equal(110, GameSettings.Coins);
        Assert.Contains("startActivity: chooser \"DollGame\"", Output());
    }

    [Fact]
    public void SharingBeforeAnyPictureSharesNothingAndTheGameGoesOn()
    {
        Start();
        Run("Randomizer.ShareWithOthers");
        Assert.DoesNotContain("startActivity", Output());
        Assert.Empty(Directory.GetFiles(data, "*.png"));
        Run("SelectionPanel.OnImageClick 0");
        Assert.True(Shown("Play"));
    }

    [Fact]
    public void IOSHandsTheMessageAndRateUrlToTheShareSheet()
    {
        Start(GameSettings.Platforms.iOS);
        Run("MenuManager.Sharebtn");
        Assert.Contains("Share sheet: Look at the doll I dressed! https://apps.apple.com/app/id000000000", Output());
    }

    [Fact]
    public void AndroidLikeOpensTheAppPageWhenFacebookIsInstalledAndRateTheStore()
    {
        Start(packages: "com.example.other,com.facebook.katana");
        Run("GameSettings.Like");
        Assert.Equal("You got 10 coins for the like.", ToastText());
        Run("GameSettings.Like", "GameSettings.Rate", "MenuManager.RateUsbtn");
        // 120 is the starting 100 plus 10 for the first like and 10 for the first rate; the
        // repeated like and the menu rate button add nothing.
        Assert.Equal(120, GameSettings.Coins);
        Assert.Equal("You got 10 coins for rating.", ToastText());
        string printed = Output();
        // Splitting on the URL gives one more piece than there are matches, so 2 means both like
        // calls opened the Facebook app page.
        Assert.Equal(2, printed.Split("OpenURL fb://page/").Length - 1);
        Assert.Equal(2, printed.Split("OpenURL market://details?id=com.example.dollgame").Length - 1);
        // After a restart without the Facebook package, a like opens the web page and the total
        // stays at 120.
        Start();
        Run("GameSettings.Like");
        Assert.Equal(120, GameSettings.Coins);
        Assert.Contains("OpenURL https://www.facebook.com/", Output());
    }

    [Fact]
    public void IOSLikeOpensTheBrowserPageAndRateTheRateUrl()
    {
        Start(GameSettings.Platforms.iOS, "com.facebook.katana");
        Run("GameSettings.Like", "MenuManager.RateUsbtn");
        string printed = Output();
        Assert.Contains("OpenURL https://www.facebook.com/", printed);
        Assert.Contains("OpenURL https://apps.apple.com/app/id000000000", printed);
    }
}
