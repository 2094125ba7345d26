/*
 * Acts as a central scene component that exposes static helpers for the coin balance, scene info,
 * FPS and quitting, plus instance methods that reward the player and then open the Like, Rate and
 * Share flows. Each social action first grants a coin reward that is paid once and tracked by a
 * PlayerPrefs flag. Outside the editor, it then switches on the inspector-chosen platform to open
 * a URL, build an Android share intent or call the iOS bridge. Update drives the per-frame state:
 * it counts frames for the FPS figure, recomputes drag and pinch input, and shifts the current
 * scene name into the previous one. The static instance is assigned in Awake, so it stays null
 * until this component has awoken.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.EventSystems;
using System.IO;
using System;

public class GameSettings : MonoBehaviour {

	public enum Platforms {
		Android,
		iOS
	}

	public Platforms platform;

	public Texture2D sharedTexture;

	[SerializeField] int rewardOnLike;
	[SerializeField] int rewardOnRate;
	[SerializeField] int rewardOnShare;

	[SerializeField] string shareSubject;
	[SerializeField] string shareMessage;

	[SerializeField] string appleRateURL;

	[SerializeField] string rewardStringLike;
	[SerializeField] string rewardStringRate;
	[SerializeField] string rewardStringShare;

	/// <summary>
	/// Frames counted in the last measuring window; with fpsMeasurePeriod at 1, 60 frames counted
	/// gives 60.
	/// </summary>
	public static int currentFps;
	int fpsAccumulator = 0;
	float fpsNextPeriod = 0;
	const float fpsMeasurePeriod = 1;

	public static float sceneProgress;
	public static Transform sceneFollowTarget;

	/// <summary>
	/// Returns the selected UI object only on the frame the left mouse button is released, and null
	/// on every other frame.
	/// </summary>
	public static GameObject clickedButton {
		get {
			return Input.GetMouseButtonUp(0) ? EventSystem.current.currentSelectedGameObject : null;
		}
	}

	/// <summary>
	/// Height divided by width, so a 1080x1920 portrait screen gives about 1.78 and a landscape
	/// screen gives a value below 1.
	/// </summary>
	public static float AspectRatio {
		get {
			return (float)Screen.height / Screen.width;
		}
	}

	/// <summary>
	/// Reads 100 when no value is stored yet; every set is written to disk at once through Save.
	/// </summary>
	public static int Coins {
		get {
			return PlayerPrefs.GetInt("Coins", 100);
		}
		set {
			PlayerPrefs.SetInt("Coins", value);
			PlayerPrefs.Save();
		}
	}

	public static int SceneNumber {
		get { return SceneManager.GetActiveScene().buildIndex; }
	}

	public static string SceneName {
		get { return SceneManager.GetActiveScene().name; }
	}

	string currentSceneName;
	string previousSceneName;

	public static GameSettings instance;

	MobileAds ads;

	void Awake () {
		// Each Awake overwrites the static reference, so with several instances the last one to
		// wake is kept.
		instance = this;
	}

	void Start () {
		currentSceneName = SceneName;
		// Starts the first FPS window one real-time second from now, so timeScale does not affect
		// it.
		fpsNextPeriod = Time.realtimeSinceStartup + fpsMeasurePeriod;
		SceneManager.sceneLoaded += SceneLoadCallback;
	}

	void SceneLoadCallback (Scene scene, LoadSceneMode sceneMode) {
		print(scene.name + " loaded.");
	}

	void OnApplicationQuit () {
		print("Application is closing.");
	}

	/// <summary>
	/// Logs whether the inspector share message, iOS rate URL and share texture are set, and checks
	/// that the texture is readable by sampling one pixel.
	/// </summary>
	public void Check () {
		if (string.IsNullOrEmpty(shareMessage)) {
			Debug.LogError("Share message is empty.");
		} else {
			Debug.Log("Share Message: " + shareMessage);
		}

		if (string.IsNullOrEmpty(appleRateURL)) {
			Debug.LogError("iOS Rate URL is empty.");

		} else {
			Debug.Log("iOS Rate URL: " + appleRateURL);
		}


		if (!sharedTexture) Debug.LogError("No share texture is set.");
		else {
			// Try to read pixel from texture.
			// If exception is triggered, then R/W is not enabled.
			try {
				sharedTexture.GetPixel(0, 0);
				Debug.Log(sharedTexture.name + " texture is readable.");
			} catch (UnityException e) {
				// Only a not-readable message for this texture is reported; any other
				// UnityException is caught and ignored.
				if (e.Message.StartsWith("Texture '" + sharedTexture.name + "' is not readable")) {
					Debug.LogError("Please enable read/write on texture [" + sharedTexture.name + "]");
				}
			}
		}
	}

	void SceneViewFollow () {
	}

	static float quitTime;

	/// <summary>
	/// With the default wait of 1, a call at time 5 only records 5, and a second call at 5.4 quits
	/// because 0.4 is under 1; calls in the first second after start do nothing.
	/// </summary>
	public static void TryToQuit (float quitWaitTime = 1) {
		// Not in quit mode if game just started.
		if (Time.time < quitWaitTime) return;

		// If game is in quit mode then quit, if not try to go into it.
		if (Time.time - quitTime < quitWaitTime) {
			Quit();
		} else {
			print("not quitting");
		}

		// Every call that gets past the start-up check is stamped, so quitting needs two such
		// calls within quitWaitTime of each other.
		quitTime = Time.time;
	}

	public static void Quit () {
		Application.Quit();
	}

	AsyncOperation sceneOperation;

	/// <summary>
	/// Starts an asynchronous load that activates as soon as it finishes, then tracks it in
	/// sceneProgress.
	/// </summary>
	public void LoadScene (string name) {
		sceneOperation = SceneManager.LoadSceneAsync(name);
		sceneOperation.allowSceneActivation = true;

		StartCoroutine(LoadSceneRoutine());
	}

	public void LoadScene (int buildIndex) {
		sceneOperation = SceneManager.LoadSceneAsync(buildIndex);
		sceneOperation.allowSceneActivation = true;

		// Unlike the name overload, this overload starts the coroutine only when instance is set.
		if (instance) StartCoroutine(LoadSceneRoutine());
	}

	public void RestartScene () {
		sceneOperation = SceneManager.LoadSceneAsync(SceneName);
		sceneOperation.allowSceneActivation = true;

		if (instance) StartCoroutine(LoadSceneRoutine());
	}

	IEnumerator LoadSceneRoutine () {
		sceneProgress = 0;
		while (!sceneOperation.isDone) {
			// Unity reports progress as 0.9 once loading is finished and the scene is waiting to
			// activate, so adding 0.1 makes that point read as 1.0.
			sceneProgress = sceneOperation.progress + 0.1f;
			yield return null;
		}
	}

	/// <summary>
	/// 1 means the like reward has not been paid yet; it becomes 0 once paid, so the reward is
	/// given at most once per stored PlayerPrefs.
	/// </summary>
	int LikeStatus {
		get {
			return PlayerPrefs.GetInt("Like", 1);
		}
		set {
			PlayerPrefs.SetInt("Like", value);
			PlayerPrefs.Save();
		}
	}

	public void Like () {

		// The reward is paid before the platform action, whether or not the page opens; a zero or
		// negative rewardOnLike leaves the flag unchanged.
		if (LikeStatus == 1 && rewardOnLike > 0) {
			LikeStatus = 0;
			Toast.Show(rewardStringLike, 2);
			Coins += rewardOnLike;
		}

		if (Application.isEditor) {
			print("Liking on " + platform);
		} else {
			switch (platform) {
				case Platforms.Android:
					AndroidLike();
					break;
				case Platforms.iOS:
					iOSLike();
					break;
				default:
					break;
			}
		}
	}

	string facebookAppUrl = "fb://page/000000000000000";
	string facebookBrowserUrl = "https://www.facebook.com/Example-Studio-000000000000000/";

	void AndroidLike () {
		// Opens the Facebook app page when the package check returns true, and otherwise opens the
		// browser page.
		Application.OpenURL(Methods.CheckPackageInstallation("com.facebook.katana") ? facebookAppUrl : facebookBrowserUrl);
	}

	void iOSLike () {
		Application.OpenURL(facebookBrowserUrl);
	}

	int RateStatus {
		get {
			return PlayerPrefs.GetInt("Rate", 1);
		}
		set {
			PlayerPrefs.SetInt("Rate", value);
			PlayerPrefs.Save();
		}
	}

	public void Rate () {
		// Uses the same one-time reward scheme as Like, with its own Rate flag.
		if (RateStatus == 1 && rewardOnRate > 0) {
			RateStatus = 0;
			Toast.Show(rewardStringRate, 2);
			Coins += rewardOnRate;
		}

		if (Application.isEditor) {
			print("Rating on " + platform);
		} else {
			switch (platform) {
				case Platforms.Android:
					GoogleRateUs();
					break;
				case Platforms.iOS:
					iosRateUs();
					break;
				default:
					break;
			}
		}
	}

	void GoogleRateUs () {
		// Builds the Play Store deep link from the running app's identifier.
		Application.OpenURL("market://details?id=" + Application.identifier);
	}

	void iosRateUs () {
		Application.OpenURL(appleRateURL);
	}

	int ShareStatus {
		get { return PlayerPrefs.GetInt("Share", 1); }
		set {
			PlayerPrefs.SetInt("Share", value);
			PlayerPrefs.Save();
		}
	}

	public void Share (Texture2D texture) {

		// Kept in the field so that Check and ShareImage later read this texture.
		sharedTexture = texture;

		if (ShareStatus == 1 && rewardOnShare > 0) {
			ShareStatus = 0;
			Toast.Show(rewardStringShare, 2);
			Coins += rewardOnShare;
		}

		if (Application.isEditor) {
			print("Sharing on " + platform);
		} else {
			switch (platform) {
				case Platforms.Android:
					ShareImage(texture);
					break;
				case Platforms.iOS:
					iOSShare();
					break;
				default:
					break;
			}
		}


	}

	/// <summary>
	/// Saves the texture as a PNG under persistentDataPath and wraps the file in a java.io.File. It
	/// then builds an ACTION_SEND image intent with a stream URI and text, and opens a chooser
	/// titled with shareSubject; any exception ends the share silently.
	/// </summary>
	void ShareImage (Texture2D texture) {
		try {
			// Set default share subject and message.
			if (string.IsNullOrEmpty(shareSubject)) shareSubject = Application.productName;
			// The defaults are written back into the fields, so they stay in place for later
			// shares and for iOSShare.
			if (string.IsNullOrEmpty(shareMessage)) shareMessage = "Check out this wonderful game.";

			// Encode share texture.
			var pngBytes = texture.EncodeToPNG();

			// Create a new file path with date and time as name.
			var filePath = Path.Combine(Application.persistentDataPath, DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");

			// Save the png to a file.
			File.WriteAllBytes(filePath, sharedTexture.EncodeToPNG());

			// Write all bytes to file on the created path.
			File.WriteAllBytes(filePath, pngBytes);

			// Create a new Java file object on that created path.
			var imageFile = new AndroidJavaObject("java.io.File", filePath);

			// Check if image file is there and file is real and it does exist in the path.
			var imageFileExist = imageFile.Call<bool>("exists");

			// If file not exist, then do nothing.
			if (!imageFileExist) {
				Debug.Log("Sharing failed: image file not found.");
				return;
			}

			// Create a new intent.
			var intentClass = new AndroidJavaClass("android.content.Intent");
			var intentObject = new AndroidJavaObject("android.content.Intent");

			// Set intent action to send image.
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

			// Set share type to image.
			intentObject.Call<AndroidJavaObject>("setType", "image/*");

			// Create Android URI class object.
			var uriClass = new AndroidJavaClass("android.net.Uri");
			// Pass the path of the file to that URI instance.
			var uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", imageFile);

			// Put received data into intent.
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			// The text extra carries the share message, then a line break, then a Play Store link
			// built from this app's identifier.
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMessage + Environment.NewLine + "https://play.google.com/store/apps/details?id=" + Application.identifier);

			// Create an instance of unity player.
			var unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			// Unity's current Android activity is used to start the chooser.
			var currentActivityObject = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

			// Create a new chooser activity.
			var chooserIntent = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, shareSubject);

			// Start the activity with intent chooser.
			currentActivityObject.Call("startActivity", chooserIntent);
		} catch (Exception) {
			// Do nothing if it fails. Don't want game to crash. 
		}
	}

	void iOSShare () {
		// Hands the share message and the rate URL to the native iOS bridge.
		iOSBridge.AddSharing(shareMessage, appleRateURL);
	}

	public float pinchZoomDirection;
	public Vector2 moveDir; // to control sideways movement, relative to elevation
	public bool usingMultiTouch;
	Vector2 currPos, lastPos;
	float currDist, lastDist;

	/// <summary>
	/// In the editor, a right-mouse drag fills moveDir with the pointer delta for each frame. On
	/// device, two touches fill both moveDir and the pinch distance change, and fewer touches reset
	/// the values.
	/// </summary>
	void CalculateZoomData2D () {
		if (Application.isEditor) {
			if (Input.GetMouseButtonDown(1)) {
				currPos = lastPos = Input.mousePosition;
			} else if (Input.GetMouseButton(1)) {
				lastPos = currPos;
				currPos = Input.mousePosition;
				moveDir.x = (lastPos - currPos).x;
				moveDir.y = (lastPos - currPos).y; // control y for camera
			}
			if (Input.GetMouseButtonUp(1)) {
				moveDir = Vector2.zero;
			}
		} else if (Input.touchCount == 2) { // if it's a pinch zoom
			usingMultiTouch = true;
			if (Input.touches[1].phase == TouchPhase.Began) {
				lastPos = currPos = Input.mousePosition;
			}
			lastPos = currPos;
			currPos = Input.mousePosition;
			moveDir = lastPos - currPos;

			// A zero distance marks the first pinch frame, so both distances are seeded equal and
			// no jump appears. Later, fingers going from 300 to 250 pixels apart give a
			// pinchZoomDirection of 50, so pinching inward is positive.
			if (currDist == 0) {
				lastDist = currDist = Vector3.Distance(Input.touches[0].position, Input.touches[1].position);
			} else {
				lastDist = currDist;
				currDist = Vector3.Distance(Input.touches[0].position, Input.touches[1].position);

				// Get the difference between last distance and current distance.
				if (Input.touches[0].phase == TouchPhase.Moved || Input.touches[1].phase == TouchPhase.Moved)
					pinchZoomDirection = lastDist - currDist;
				else
					pinchZoomDirection = 0;
			}
		} else if (Input.touchCount == 1) {
			// One finger clears the motion and distance values but leaves usingMultiTouch set;
			// only zero touches clears it.
			moveDir = currPos = lastPos = Vector2.zero;
			pinchZoomDirection = currDist = lastDist = 0;
		} else if (Input.touchCount == 0) {
			moveDir = currPos = lastPos = Vector2.zero;
			pinchZoomDirection = currDist = lastDist = 0;
			usingMultiTouch = false;
		}
	}

	void Update () {
		// Calculate FPS.
		fpsAccumulator++;
		if (Time.realtimeSinceStartup > fpsNextPeriod) {
			// Adding the period instead of restarting from the current time keeps the windows back
			// to back.
			currentFps = (int)(fpsAccumulator / fpsMeasurePeriod);
			fpsAccumulator = 0;
			fpsNextPeriod += fpsMeasurePeriod;
		}

		CalculateZoomData2D();
		SceneViewFollow();

		// previousSceneName lags one Update behind, so after a scene change the two names differ
		// for a single Update.
		previousSceneName = currentSceneName;
		currentSceneName = SceneName;
	}

}
