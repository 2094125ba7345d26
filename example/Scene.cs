// The host's layout of the game's scene, as the Unity editor's scene file would hold it (both "Main" and "GamePlay").
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static class Scene
{
    /// <summary>
    /// Runs while Engine.loading is set; Engine.Load then wakes the active roots, after all the
    /// fields below are assigned.
    /// </summary>
    public static void Build(GameSettings.Platforms platform)
    {
        // Camera.main finds the camera by this tag.
        Make("Main Camera").AddComponent<Camera>().tag = "MainCamera";
        // EventSystem.current finds this object, which Program.Click needs to set the selection.
        Make("EventSystem").AddComponent<EventSystem>();

        var background = Make("Background").AddComponent<SpriteRenderer>();
        var doll = Make("Doll");
        doll.AddComponent<SpriteRenderer>();
        var randomizer = doll.AddComponent<Randomizer>();
        var combinations = new[] { new Combination(), new Combination(), new Combination() };
        foreach (string part in new[] { "jacket", "pent", "pullOver", "scarf", "shoes", "tops" })
        {
            Set(randomizer, (part, Make(part, doll).AddComponent<SpriteRenderer>()));
            // Each part gets a child renderer, stored in the Randomizer field of the same name.
            // Each of the three combinations gets a sprite named part plus index, e.g. jacket0,
            // jacket1 and jacket2.
            for (int i = 0; i < combinations.Length; i++) Set(combinations[i], (part, Art(part + i)));
        }
        Set(randomizer, ("combinations", combinations));

        var line = Make("Line");
        line.AddComponent<SpriteRenderer>().sprite = Art("line");
        var lineAnimator = line.AddComponent<Animator>();
        // The animator starts disabled; GameplayManager gets it as line.
        lineAnimator.enabled = false;

        var assets = Make("Assets");
        // Assets stays inactive, so Services and its children get no Awake, OnEnable, Start or
        // Update while under it; Services is handed to ServicesInitializer as servicesPrefab.
        assets.SetActive(false);
        var services = Make("Services", assets);
        Set(services.AddComponent<GameSettings>(), ("rewardOnLike", 10), ("rewardOnRate", 10), ("rewardOnShare", 10),
            ("rewardStringLike", "You got 10 coins for the like."), ("rewardStringRate", "You got 10 coins for rating."),
            ("rewardStringShare", "You got 10 coins for sharing."), ("shareSubject", "My doll"),
            ("shareMessage", "Look at the doll I dressed!"), ("appleRateURL", "https://apps.apple.com/app/id000000000"),
            ("sharedTexture", new Texture2D(4, 4) { name = "ShareTexture" }));
        Set(services.AddComponent<MobileAds>(), ("bannerAndroid", "android-banner"), ("interAndroid", "android-interstitial"),
            ("videoAndroid", "android-video"), ("bannerApple", "ios-banner"), ("interApple", "ios-interstitial"), ("videoApple", "ios-video"));
        Set(services.AddComponent<SoundsManager>(), ("tapClip", new AudioClip { name = "tap" }), ("musicClip", new AudioClip { name = "music" }));
        Make("Music", services).AddComponent<AudioSource>();
        Make("Sfx", services).AddComponent<AudioSource>();
        // biuldPlateform is the field's own spelling; the platform comes from the command line.
        Set(Make("ServicesInitializer").AddComponent<ServicesInitializer>(), ("biuldPlateform", platform), ("servicesPrefab", services));

        var canvas = Make("Canvas");
        var selection = Make("Selection", canvas);
        var selectionPanel = selection.AddComponent<SelectionPanel>();
        // The first background sprite and the Background renderer go to the selection panel.
        selectionPanel.FirstBg = Art("background0");
        selectionPanel.Bg = background;

        var play = Make("Play", canvas);
        var playPanel = play.AddComponent<PlayPanel>();
        playPanel.dollImages = new[] { Art("doll0"), Art("doll1"), Art("doll2"), Art("doll3") };
        playPanel.Object = doll;
        // Both Object and doll point at the same Doll object.
        playPanel.doll = doll;
        var categories = Make("Categories", play);
        categories.AddComponent<Accordion>();
        var grids = new GameObject[6];
        // Grid0 to Grid5 match GridManager.mainPanelButtonClicked indexes 0 to 5: index 2 shows
        // Grid2 and hides the other five, and an index outside that range hides all six.
        for (int i = 0; i < grids.Length; i++) grids[i] = Make("Grid" + i, categories);
        play.AddComponent<GridManager>().grids = grids;

        var gameOver = Make("GameOver", canvas);
        // Score and stars start hidden with text 0 and become the gameplay objects below.
        var score = Label("Score", canvas, "0");
        var stars = Label("Stars", canvas, "0");
        var screenshotPanel = Make("ScreenshotPanel", canvas);
        screenshotPanel.SetActive(false);
        var redPanel = Make("RedPanel", canvas);
        // Half-transparent red.
        redPanel.AddComponent<Image>().color = new Color(1, 0, 0, 0.5f);
        var menu = Make("Menu", canvas);
        menu.AddComponent<MenuManager>();

        var fader = Make("Fader", canvas);
        var fadeManager = fader.AddComponent<FadeManager>();
        fadeManager.imageBlack = fader.AddComponent<Image>();
        fadeManager.TextLabel = Label("Label", fader, "");
        fadeManager.TextLabel2 = Label("Label2", fader, "");

        var toast = Make("Toast", canvas);
        toast.AddComponent<Toast>();
        Make("Text", toast).AddComponent<Text>();

        // The keys are the names UIManager is asked for, e.g. "Selection" by GridManager's back
        // button.
        Make("UIManager").AddComponent<UIManager>().listOfPanels = new List<UIManager.PanelDetail> {
            new UIManager.PanelDetail { key = "Selection", panel = selection },
            new UIManager.PanelDetail { key = "Play", panel = play },
            new UIManager.PanelDetail { key = "GameOver", panel = gameOver } };

        var gameplay = Make("GameplayManager").AddComponent<GameplayManager>();
        gameplay.score = score;
        gameplay.stars = stars;
        gameplay.redPanel = redPanel;
        gameplay.line = lineAnimator;
        gameplay.mainMenuObjects = new[] { menu };
        gameplay.gamePLayObjects = new[] { score.gameObject, stars.gameObject };
        gameplay.panel = canvas;
        gameplay.screenshotPanel = screenshotPanel;
        gameplay.selectionPanel = selection;
    }

    static GameObject Make(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        // The local transform is kept as created (worldPositionStays false).
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    // A text that starts hidden.
    static Text Label(string name, GameObject parent, string text)
    {
        var go = Make(name, parent);
        go.SetActive(false);
        var label = go.AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A sprite with a name and no image; Show prints the name.
    /// </summary>
    static Sprite Art(string name) { return new Sprite { name = name }; }

    // Sets serialized fields, private ones included, as the inspector does.
    static void Set(object target, params (string field, object value)[] values)
    {
        // GetField sees the type's own public and private fields, but not private fields of a base
        // class. A name that matches no field makes SetValue throw on null, and a value of the
        // wrong type throws too.
        foreach (var (field, value) in values)
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
