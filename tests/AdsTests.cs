/*
 * Drives the ad and push setup through the game's command runner, then checks the printed output,
 * the toast text and the coin total. Each test starts a run on its own data folder through
 * GameTest, and a second Start in a test reruns the game on that same folder, which shows what was
 * saved. A rewarded video pays 5 coins, and the next one is ready only after a one-second wait; a
 * request made before then fails with a toast.
 */
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
    /// <summary>
    /// Counts occurrences by splitting: "x a x" split on "x" gives three pieces, so the count is 2.
    /// </summary>
    static int Count(string text, string part) { return text.Split(part).Length - 1; }

    [Fact]
    public void AnAdmobVideoPaysFiveCoinsAndTheNextLoadsASecondLaterAndCoinsAreKept()
    {
        Start();
        Assert.Equal(100, GameSettings.Coins);
        // The game starts at 100 coins, and one rewarded video brings the total to 105.
        Run("MobileAds.NeedVideoAdmob true");
        Assert.Contains("Rewarded video ad shown", Output());
        Assert.Equal(105, GameSettings.Coins);
        Assert.Equal("You got 5 free coins.", ToastText());
        // Without the one-second wait, the next video would not be loaded yet.
        Run("wait 1", "MobileAds.NeedVideoAdmob true");
        Assert.Equal(110, GameSettings.Coins);
        // A new run on the same data folder still reads 110, so the coins were saved.
        Start();
        Assert.Equal(110, GameSettings.Coins);
    }

    [Fact]
    public void AVideoLoadsTheNextOneASecondLaterAndARequestBeforeThatToastsTheFailure()
    {
        Start();
        // Passing false still shows the video but leaves the coins at 100.
        Run("MobileAds.NeedVideo false");
        Assert.Contains("Rewarded video ad shown", Output());
        Assert.Equal(100, GameSettings.Coins);
        Run("wait 1", "MobileAds.NeedVideo true");
        Assert.Contains("Rewarded video ad shown", Output());
        Assert.Equal(105, GameSettings.Coins);
        // Asked again at once, before the next video has had its second to load, nothing is shown
        // and the coins stay at 105.
        Run("MobileAds.NeedVideo true");
        Assert.DoesNotContain("Rewarded video ad shown", Output());
        Assert.Equal("Video ad failed to load. TRY AGAIN.", ToastText());
        Assert.Equal(105, GameSettings.Coins);
    }

    [Fact]
    public void AVideoClosedBeforeItsRewardPaysNothing()
    {
        Start();
        MobileAds.NeedVideo(true);
        // Reads the private OnAdClosed handler off the shared rewarded-video instance by
        // reflection and raises it directly, as if the ad were closed before any reward.
        var closed = (System.EventHandler<System.EventArgs>)typeof(GoogleMobileAds.Api.Ad)
            .GetField("OnAdClosed", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .GetValue(GoogleMobileAds.Api.RewardBasedVideoAd.Instance);
        closed(null, System.EventArgs.Empty);
        Assert.Equal(100, GameSettings.Coins);
    }

    [Fact]
    public void AdIdsFollowTestModeAndPlatformAndAnEmptyIdFailsToLoad()
    {
        // On iOS with test mode still on, the banner and the video use the test ids.
        Start(GameSettings.Platforms.iOS);
        Run("MobileAds.NeedVideoAdmob false");
        string printed = Output();
        Assert.Contains("Banner ad shown: ca-app-pub-3940256099942544/2934735716", printed);
        Assert.Contains("Rewarded video ad shown: ca-app-pub-3940256099942544/1712485313", printed);
        // Set as the inspector would: with test mode off, the next video uses the iOS id, and the
        // iOS interstitial id is emptied.
        SetField(MobileAds.instance, "admobTestMode", false);
        SetField(MobileAds.instance, "interApple", "");
        Run("wait 1", "MobileAds.NeedVideoAdmob false");
        Assert.Contains("Rewarded video ad shown: ios-video", Output());
        // The interstitial that was already loaded is shown, and loading its replacement with the
        // empty id fails.
        Run("MobileAds.NeedInterstitial");
        printed = Output();
        Assert.Contains("Interstitial ad shown: ca-app-pub-3940256099942544/4411468910", printed);
        Assert.Contains("InterstitialFailedToLoad event received", printed);
        // With no interstitial loaded, a further request shows nothing.
        Run("MobileAds.NeedInterstitial");
        Assert.DoesNotContain("Interstitial ad shown", Output());
    }

    [Fact]
    public void DisablingAdsHidesTheBannerShowsNoAdAndIsKeptAcrossRuns()
    {
        Start();
        // Disabling hides the banner at once and blocks interstitials.
        Run("MobileAds.DisableAds");
        Assert.Contains("Banner ad hidden", Output());
        Assert.False(MobileAds.showingBanner);
        Run("MobileAds.NeedInterstitial");
        Assert.DoesNotContain("Interstitial ad shown", Output());
        // The choice is saved: a new run sends no banner request and shows no banner.
        Start();
        string printed = Output();
        Assert.DoesNotContain("Create Banner Request Sent", printed);
        Assert.DoesNotContain("Banner ad shown", printed);
        // With ads disabled, video requests neither throw nor show; both end in the failure toast.
        Run("MobileAds.NeedVideo true", "MobileAds.NeedVideoAdmob true");
        Assert.DoesNotContain("NullReferenceException", Output());
        Assert.Equal("Video ad failed to load. TRY AGAIN.", ToastText());
    }

    [Fact]
    public void PushIsStartedOnceWithItsHandlerAndInFocusOption()
    {
        Start();
        // Loading the GamePlay scene and letting a tenth of a second pass must not start the push
        // service a second time.
        Run("GameSettings.LoadScene GamePlay", "wait 0.1");
        Assert.Equal(1, Count(Output(), "OneSignal started for YOUR_ONESIGNAL_APP_ID with a notification handler"));
        Assert.Equal(OneSignal.OSInFocusDisplayOption.Notification, OneSignal.inFocusDisplayType);
    }
}
