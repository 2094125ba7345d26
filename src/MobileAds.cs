using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

/// <summary>
/// Singleton ad service: creates banner, interstitial and rewarded video ads, and shows them in
/// response to static request flags polled every frame.
/// </summary>
public class MobileAds : MonoBehaviour {

    [SerializeField] private AdSizes adSize;
    [SerializeField] private AdPosition bannerPosition;

    [Header("Android")]
    [SerializeField] private string bannerAndroid;
    [SerializeField] private string interAndroid;
    [SerializeField] private string videoAndroid;

    [Header("iOS")]
    [SerializeField] private string bannerApple;
    [SerializeField] private string interApple;
    [SerializeField] private string videoApple;
    [SerializeField] private int videoAdReward = 5;

    private string testBanner = "ca-app-pub-3940256099942544/2934735716";
    private string testInter = "ca-app-pub-3940256099942544/4411468910";
    private string testVideo = "ca-app-pub-3940256099942544/1712485313";

    private enum Initializations {
        Manual,
        Auto
    };

    enum AdSizes {
        Banner,
        SmartBanner
    };

    public bool admobTestMode = true;

    // used for telling that we want show the banner
    public static bool showingBanner = false;
    /// <summary>
    /// Set true in Start after the ads are created, so the first Update after that shows the
    /// banner.
    /// </summary>
    public static bool bannerNeeded;


    // used for defining whether the reward is needed on the video
    public static bool rewardNeeded = false;
    /// <summary>
    /// Request flags, set from any caller through the static Need* methods and consumed once by
    /// Update.
    /// </summary>
    private static bool interstitialNeeded = false, videoNeeded = false, videoAdmobNeeded = false;

    // the ads that we want to show
    private BannerView banner;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd video;
    // set when the SDK rewards the user for the video being shown
    private bool videoRewarded;

    public static MobileAds instance;

    // if we don't want to show ads, we'll se it to false
    public static bool AdsNeeded {
        get {
            return PlayerPrefs.GetInt ("adsNeeded", 1) == 1;
        }
        set {
            if (value)
                PlayerPrefs.SetInt ("adsNeeded", 1);
            else
                PlayerPrefs.SetInt ("adsNeeded", 0);
            // Writes to disk at once, so the choice survives even if the app is killed before a
            // normal quit.
            PlayerPrefs.Save ();
        }
    }

    /// <summary>
    /// The instance is set in Awake, before any Start or Update, so static callers see it from the
    /// first frame.
    /// </summary>
    private void Awake () {
        instance = this;

        InitializeOneSignal ();
    }

    public void InitializeOneSignal () {
        // Push registration runs in Awake, independent of AdsNeeded, so disabling ads does not
        // stop notifications.
        OneSignal.StartInit ("YOUR_ONESIGNAL_APP_ID")
            .HandleNotificationOpened (HandleNotificationOpened)
            .EndInit ();
        // Notifications that arrive while the app is in the foreground are still shown in the
        // notification area.
        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
    }

    private static void HandleNotificationOpened (OSNotificationOpenedResult result) {
    }

    /// <summary>
    /// Only the stored flag changes here. Update then hides a visible banner on its next frame, and
    /// the Create and Show methods return early from then on.
    /// </summary>
    public void DisableAds () {
        AdsNeeded = false;
    }

    private void Start () {
        // create the ads we want to show
        CreateAds ();
        bannerNeeded = true;
    }

    /// <summary>
    /// Each creator checks AdsNeeded again itself, because each is also reached by a delayed
    /// Invoke.
    /// </summary>
    private void CreateAds () {
        if (!AdsNeeded)
            return;

        // create one of each
        CreateBanner ();
        CreateInterstitial ();
        CreateVideo ();
    }

    // returns a request for creating Ads
    // we are using child-directed for content aproppriate ads, you can drop it
    public AdRequest CreateAdRequest () {
        return new AdRequest.Builder ()
            .AddKeyword("Game")
            .TagForChildDirectedTreatment(true)
            .Build();
    }

    private void CreateBanner () {
        if (!AdsNeeded)
            return;

        // where are the ads
        string id = "unused";
        if (!Application.isEditor) {
            if (admobTestMode) {
                id = testBanner;
            } else {
                switch (GameSettings.instance.platform) {
                    case GameSettings.Platforms.Android:
                        id = bannerAndroid;
                        break;

                    case GameSettings.Platforms.iOS:
                        id = bannerApple;
                        break;
                }
            }
        }

        // create the banner, inform the user
        Debug.Log ("Create Banner Request Sent");
        // AdSizes.Banner gives AdSize.Banner; any other value gives SmartBanner.
        banner = new BannerView (id, adSize == AdSizes.Banner ? AdSize.Banner : AdSize.SmartBanner, bannerPosition);

        if (banner == null) {
            Debug.Log ("Banner not created. Trying again.");

            // try again later
            this.Invoke ("CreateBanner", 1f);

            // leave this
            return;
        }

        // Called when an ad request has successfully loaded.
        banner.OnAdLoaded += AdLoaded;
        // Called when an ad request failed to load.
        banner.OnAdFailedToLoad += AdFailedToLoad;
        // Called when an ad is clicked.
        banner.OnAdOpening += AdOpened;
        // Called when the user returned from the app after an ad click.
        banner.OnAdClosed += AdClosed;
        // Called when the ad click caused the user to leave the application.
        banner.OnAdLeavingApplication += AdLeftApplication;

        // create the request
        banner.LoadAd (CreateAdRequest ());
    }

    private void ShowBanner () {
        Debug.Log ("Show Banner Request Sent");
        // Only reached from Update, once bannerNeeded is true and no banner is showing.
        banner.Show ();
        showingBanner = true;
    }

    private void HideBanner () {
        banner.Hide ();
        Debug.Log ("Hide Banner Request Sent");
        showingBanner = false;
    }

    // events from banner
    private void AdLoaded (object sender, System.EventArgs args) {
        Debug.Log ("AdLoaded event received.");
    }

    private void AdFailedToLoad (object sender, AdFailedToLoadEventArgs args) {
        Debug.Log ("FailedToReceiveAd event received with message: " + args.Message);
    }

    private void AdOpened (object sender, System.EventArgs args) {
        Debug.Log ("AdOpened event received");
    }

    private void AdClosed (object sender, System.EventArgs args) {
        Debug.Log ("AdClosed event received");
    }

    private void AdClosing (object sender, System.EventArgs args) {
        Debug.Log ("AdClosing event received");
    }

    private void AdLeftApplication (object sender, System.EventArgs args) {
        Debug.Log ("AdLeftApplication event received");
    }

    // INTERSTITIAL ADS
    private void CreateInterstitial () {
        if (!AdsNeeded)
            return;

        Debug.Log ("Create Interstitial Request Sent");

        string id = "unused";
        // interstitials are only created outside the editor
        if (!Application.isEditor) {
            if (admobTestMode) {
                id = testInter;
            } else {
                switch (GameSettings.instance.platform) {
                    case GameSettings.Platforms.Android:
                        id = interAndroid;
                        break;

                    case GameSettings.Platforms.iOS:
                        id = interApple;
                        break;
                }
            }

            // Each call builds a new InterstitialAd, so every show is followed by a fresh load for
            // the next one.
            interstitial = new InterstitialAd (id);

            if (interstitial == null) {
                this.Invoke ("CreateInterstitial", 1f);
                return;
            }

            // Called when an ad request has successfully loaded.
            interstitial.OnAdLoaded += InterstitialLoaded;
            // Called when an ad request failed to load.
            interstitial.OnAdFailedToLoad += InterstitialFailedToLoad;
            // Called when an ad is shown.
            interstitial.OnAdOpening += InterstitialOpened;
            // Called when the ad is closed.
            interstitial.OnAdClosed += InterstitialClosed;
            // Called when the ad click caused the user to leave the application.
            interstitial.OnAdLeavingApplication += InterstitialLeftApplication;

            // create the request 
            interstitial.LoadAd (CreateAdRequest ());
        }
    }

    // when we need an interstitial, we ask for it, then, it will be at order
    private void ShowInterstitial () {
        if (!AdsNeeded)
            return;

        if (Application.isEditor) {
            Debug.Log ("Show Interstitial");
        } else {
            Debug.Log ("Trying to Show Interstitial");

            if (interstitial == null) {
                Debug.Log ("Interstitial Ad not available");
                return;
            }

            Debug.Log ("Show Interstitial Request Sent");
            interstitial.Show ();

            // The next interstitial starts loading straight after Show is requested.
            CreateInterstitial ();
        }
    }

    // events from interstitial
    private void InterstitialLoaded (object sender, System.EventArgs args) {
        Debug.Log ("InterstitialLoaded event received.");
    }

    private void InterstitialFailedToLoad (object sender, AdFailedToLoadEventArgs args) {
        Debug.Log ("InterstitialFailedToLoad event received");
    }

    private void InterstitialOpened (object sender, System.EventArgs args) {

        Debug.Log ("InterstitialOpened event received");

        // The game is paused while the interstitial covers the screen. InterstitialClosed sets the
        // scale back to 1.
        Time.timeScale = 0;
    }

    private void InterstitialClosing (object sender, System.EventArgs args) {
        Debug.Log ("InterstitialClosing event received");
    }

    private void InterstitialClosed (object sender, System.EventArgs args) {
        Debug.Log ("InterstitialClosed event received");

        Time.timeScale = 1;
    }

    private void InterstitialLeftApplication (object sender, System.EventArgs args) {
        Debug.Log ("InterstitialLeftApplication event received");
    }

    // VIDEO ADS
    private void CreateVideo () {
        if (!AdsNeeded)
            return;

        // where are the ads
        string id = "unused";

        Debug.Log ("Create Video Request Sent");

        // build decides
        if (!Application.isEditor) {
            if (admobTestMode) {
                id = testVideo;
            } else {
                switch (GameSettings.instance.platform) {
                    case GameSettings.Platforms.Android:
                        id = videoAndroid;
                        break;

                    case GameSettings.Platforms.iOS:
                        id = videoApple;
                        break;
                }
            }
        }

        // get the shared ad instance
        video = RewardBasedVideoAd.Instance;

        // the instance is shared, so drop handlers added by an earlier call
        video.OnAdLoaded -= RewardBasedVideoLoaded;
        video.OnAdFailedToLoad -= RewardBasedVideoFailedToLoad;
        video.OnAdOpening -= RewardBasedVideoOpened;
        video.OnAdStarted -= RewardBasedVideoStarted;
        video.OnAdRewarded -= RewardBasedVideoRewarded;
        video.OnAdClosed -= RewardBasedVideoClosed;
        video.OnAdLeavingApplication -= RewardBasedVideoLeftApplication;

        // Called when an ad request has successfully loaded.
        video.OnAdLoaded += RewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        video.OnAdFailedToLoad += RewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        video.OnAdOpening += RewardBasedVideoOpened;
        // Called when the ad starts to play.
        video.OnAdStarted += RewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        video.OnAdRewarded += RewardBasedVideoRewarded;
        // Called when the ad is closed.
        video.OnAdClosed += RewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        video.OnAdLeavingApplication += RewardBasedVideoLeftApplication;

        // create the request
        video.LoadAd (CreateAdRequest (), id);
    }

    // shows the admob ad, returns 'false' otherwise to flag the custom video
    private bool ShowAdmobVideo () {
        // Read before the editor check. With ads disabled no video was created, and none is loaded.
        bool mustCreate = video != null && video.IsLoaded ();
        if (Application.isEditor) {
            Debug.Log ("Show Video");
            // In the editor this always reports success without showing anything.
            return true;
        }

        if (mustCreate) {
            Debug.Log ("Show Video Request Sent");
            video.Show ();

            // do this after 1 second
            this.Invoke ("CreateVideo", 1f);
        }

        // False tells the caller no video was loaded, so nothing was shown.
        return mustCreate;
    }

    private void RewardBasedVideoLoaded (object sender, System.EventArgs args) {
        Debug.Log ("RewardBasedVideoLoaded event received.");
    }

    private void RewardBasedVideoFailedToLoad (object sender, AdFailedToLoadEventArgs args) {
        Debug.Log ("RewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }

    private void RewardBasedVideoOpened (object sender, System.EventArgs args) {
        Debug.Log ("RewardBasedVideoOpened event received");
    }

    private void RewardBasedVideoStarted (object sender, System.EventArgs args) {
        Debug.Log ("RewardBasedVideoStarted event received");
    }

    private void RewardBasedVideoClosed (object sender, System.EventArgs args) {
        Debug.Log ("RewardBasedVideoClosed event received");
        // The coins are granted when the ad closes, if the SDK rewarded the user and the caller set
        // rewardNeeded. The SDK's reward amount is only logged.
        if (rewardNeeded && videoRewarded) {
            Toast.Show ("You got " + videoAdReward + " free coins.", 2);
            // Each rewarded close with rewardNeeded set adds videoAdReward coins, 5 by default, so
            // watching twice gives 10.
            GameSettings.Coins += videoAdReward;
        }
        videoRewarded = false;
    }

    private void RewardBasedVideoRewarded (object sender, Reward args) {
        string type = args.Type;
        double amount = args.Amount;
        Debug.Log ("RewardBasedVideoRewarded event received for " + amount.ToString () + " " + type);
        videoRewarded = true;
    }

    private void RewardBasedVideoLeftApplication (object sender, System.EventArgs args) {
        Debug.Log ("RewardBasedVideoLeftApplication event received");
    }

    // video ad showing custom
    // we popup a message informing that there is no video available, and try again
    private void ShowAnyAvailableVideo () {
        // Like ShowAdmobVideo, this starts loading another video a second after showing.
        if (video != null && video.IsLoaded ()) {
            video.Show ();
            this.Invoke ("CreateVideo", 1f);
        } else {
            Toast.Show ("Video ad failed to load. TRY AGAIN.", 2);
        }
    }

    // we are going to tell that we need an interstitial
    public static void NeedInterstitial () {
        interstitialNeeded = true;
    }

    // we are going to tell that we need an video admob
    public static void NeedVideoAdmob (bool reward) {
        // The last caller's reward choice wins if two requests are made in the same frame.
        rewardNeeded = reward;
        videoAdmobNeeded = true;
    }

    // we are going to tell that we need a video
    public static void NeedVideo (bool reward) {
        rewardNeeded = reward;
        videoNeeded = true;
    }

    /// <summary>
    /// Ads are shown here on the main thread. Static Need* calls only set flags.
    /// </summary>
    private void Update () {
        // if the banner is needed but is not being displayed, we show it
        if (AdsNeeded && bannerNeeded) {
            if (!showingBanner)
                ShowBanner ();
        } else {
            // if it is not needed but being shown, we hide it
            if (showingBanner) {
                HideBanner ();
            }
        }

        // check for video
        if (videoNeeded) {
            // Each flag is cleared before the show attempt, so a failed attempt is not retried on
            // later frames.
            videoNeeded = false;
            if (instance) {
                ShowAnyAvailableVideo ();
            }
        }

        // check for interstitial
        if (interstitialNeeded) {
            interstitialNeeded = false;
            if (instance) {
                ShowInterstitial ();
            }
        }

        // check for video admob
        if (videoAdmobNeeded) {
            videoAdmobNeeded = false;
            if (instance) {
                if (!ShowAdmobVideo ())
                    ShowAnyAvailableVideo ();
            }
        }
    }
}
