/*
 * Creates one persistent services object from a prefab and reports the prefab's settings on
 * request. Awake creates it only once per run, guarded by a static flag. Check inspects the prefab
 * asset itself.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class ServicesInitializer : MonoBehaviour {
    [SerializeField] private GameSettings.Platforms biuldPlateform;
    [SerializeField] private GameObject servicesPrefab;
    public string      appName;
    public string      companyName;
    public string      bundleId;
    public string      bundleVersion;
    public int         versionCode;
    private static     bool          initialized;
    private            MobileAds     ads;
    private            GameSettings  services;

    private void Awake () {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        if (!servicesPrefab) {
            Debug.LogError ("There is no services prefab available.");
        } else {
            if (!initialized) {
                // The flag is static, so an initializer in a later-loaded scene finds it already
                // true and creates no second copy.
                initialized = true;
                var servicesObject = Instantiate (servicesPrefab);
                services = servicesObject.GetComponent<GameSettings> ();
                services.platform = biuldPlateform;
                // Removes the "(Clone)" suffix that Instantiate adds to the new object's name.
                servicesObject.name = servicesPrefab.name;
                DontDestroyOnLoad (servicesObject);
            }
        }
    }

    public void Check () {
        // Reads components from the prefab asset rather than from the spawned copy, so it reports
        // the configured values.
        ads = servicesPrefab.GetComponent<MobileAds> ();
        services = servicesPrefab.GetComponent<GameSettings> ();

        // Test mode being on is logged as an error so it stands out in the console.
        if (ads.admobTestMode) {
            Debug.LogError ("Test mode is ON for Admob Ads.");
        } else {
            Debug.Log ("Test mode is OFF for Admob Ads.");
        }

        services.Check ();
    }
}
