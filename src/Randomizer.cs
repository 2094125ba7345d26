/*
 * Picks a random outfit from a serialized list of sprite sets and puts each sprite on its matching
 * renderer, and keeps the latest screenshot texture for sharing. Start publishes this instance in
 * the static field and subscribes to the screenshot events, and OnDestroy removes those handlers.
 * SelectionPanel calls Create through the static field, so that field must be set before a
 * character is picked.
 */
using UnityEngine;

/// <summary>
/// One entry per outfit, with one sprite per clothing slot; Create copies each to the renderer of
/// the same name.
/// </summary>
[System.Serializable]
public class Combination {

    public Sprite jacket;
    public Sprite pent;
    public Sprite pullOver;
    public Sprite scarf;
    public Sprite shoes;
    public Sprite tops;
   
}


public class Randomizer : MonoBehaviour {
    [SerializeField]
    SpriteRenderer jacket;
    [SerializeField]
    SpriteRenderer pent;
    [SerializeField]
    SpriteRenderer pullOver;
    [SerializeField]
    SpriteRenderer scarf;
    [SerializeField]
    SpriteRenderer shoes;
    [SerializeField]
    SpriteRenderer tops;
   
    [SerializeField]
    Combination[] combinations;

    public static Randomizer randomizer;

    public Texture2D sharedTexture;
    // Use this for initialization
    void Start()
    {
        print("here");
        // Set in Start, not Awake, so the static field stays null until this object's Start has
        // run.
        randomizer = this;
        // These subscriptions are paired with the removals in OnDestroy, so the static events stop
        // calling this object once it is destroyed.
        ScreenshotManager.OnScreenshotTaken += OnScreenshotTaken;
        ScreenshotManager.OnScreenshotSaved += OnScreenshotSaved;
    }

    void OnDestroy()
    {
        ScreenshotManager.OnScreenshotTaken -= OnScreenshotTaken;
        ScreenshotManager.OnScreenshotSaved -= OnScreenshotSaved;
    }

    void OnScreenshotSaved(string path)
    {
        print("Screenshot saved on: " + path);
    }

    void OnScreenshotTaken(Texture2D screen)
    {
        // Each new screenshot replaces the previous one, so ShareWithOthers shares whichever
        // texture arrived last.
        sharedTexture = screen;
    }

    public void ShareWithOthers()
    {
        GameSettings.instance.Share(sharedTexture);
    }


    public void Create()
    {
        // The integer overload of Random.Range excludes the maximum, so with 4 combinations the
        // index is 0 to 3; an empty array makes the index fail.
        Combination c = combinations[Random.Range(0, combinations.Length)];
        jacket.sprite = c.jacket;
        pent.sprite = c.pent;
        scarf.sprite = c.scarf;
        shoes.sprite = c.shoes;
        pullOver.sprite = c.pullOver;
        tops.sprite = c.tops;
       
    }


}
