/*
 * Covers the round loop and the shared services: score, stars and turns with their events, the
 * delayed game-over sequence, the stored high score, scene loading, the services check, the
 * double-press quit, frame-rate and aspect figures, and two-finger pinch input. Tests drive
 * commands and waits through Run and read results from shown objects, UI texts, static
 * GameSettings values and the printed output.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : GameTest
{
    static string TextOf(string name) { return Obj(name).GetComponent<Text>().text; }
    static GameplayManager Gameplay { get { return Find<GameplayManager>(); } }

    [Fact]
    public void ARoundCountsScoreSavedStarsAndTurnsAndRaisesItsEvents()
    {
        Start();
        var events = new List<string>();
        GameplayManager.OnGameStarted += () => events.Add("started");
        GameplayManager.OnTurnStarted += () => events.Add("turn started");
        GameplayManager.OnTurnEnded += () => events.Add("turn ended");
        GameplayManager.OnGameContinue += () => events.Add("continue");
        // Listeners are added before StartGame so the four events can be checked in the order they
        // were raised.
        Run("GameplayManager.StartGame", "GameplayManager.IncreaseScore 5", "GameplayManager.IncreaseStar 2", "GameplayManager.TurnStarted");
        Assert.True(Shown("Score") && Shown("Stars"));
        Assert.False(Shown("Menu"));
        Assert.Equal("5", TextOf("Score"));
        Assert.Equal("2", TextOf("Stars"));
        Assert.True(Gameplay.roundRunning);
        Run("GameplayManager.TurnEnded", "GameplayManager.ContinueGame");
        Assert.Equal(2, Gameplay.TurnNumber);
        Assert.False(Gameplay.roundRunning);
        Assert.Equal(new[] { "started", "turn started", "turn ended", "continue" }, events);
        // After a restart the stars add onto the 2 saved earlier, giving 4, while the turn count
        // starts over at 1.
        Start();
        Run("GameplayManager.StartGame", "GameplayManager.IncreaseStar 2");
        Assert.Equal("4", TextOf("Stars"));
        Assert.Equal(1, Gameplay.TurnNumber);
    }

    [Fact]
    public void TheFirstGameOverShowsTheLineAndOneAndAHalfSecondsLaterTheGameOverPanel()
    {
        Start();
        Run("GameplayManager.StartGame", "GameplayManager.GameOver");
        Assert.True(Gameplay.line.enabled);
        // At 1.4 s the red panel is still up, and the game-over panel replaces it only once 1.5 s
        // have passed.
        Run("wait 1.4");
        Assert.False(Shown("GameOver"));
        Assert.True(Shown("RedPanel"));
        Run("wait 0.1");
        Assert.True(Shown("GameOver"));
        Assert.False(Shown("RedPanel"));
        Assert.False(Gameplay.line.enabled);
        Assert.Equal(Color.grey, Obj("Line").GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void ALaterGameOverShowsThePanelAtOnceAndRaisesOnGameOverASecondLaterOnlyWithListeners()
    {
        Start();
        // The first game over has run its full 1.5 s before the replay, so the second one shows
        // its panel at once.
        Run("GameplayManager.StartGame", "GameplayManager.GameOver", "wait 1.5", "MenuManager.Playbtn", "GameplayManager.GameOver");
        Assert.True(Shown("GameOver"));
        int raised = 0;
        GameplayManager.OnGameOver += () => raised++;
        Run("wait 1.5", "GameplayManager.GameOver", "wait 0.9");
        // The count is still zero after both waits: the game over made before subscribing raises
        // nothing even 1.5 s later, and the new one waits a full second.
        Assert.Equal(0, raised);
        Run("wait 0.1");
        Assert.Equal(1, raised);
    }

    [Fact]
    public void TheHighScoreKeepsTheBestRoundAcrossRuns()
    {
        Start();
        Run("GameplayManager.StartGame", "GameplayManager.IncreaseScore 5", "GameplayManager.GameOver");
        Run("GameplayManager.StartGame", "GameplayManager.IncreaseScore 3", "GameplayManager.GameOver");
        // Rounds of 5 and then 3 leave the high score at 5, and it is still 5 after a restart.
        Assert.Equal(5, Gameplay.getHighScore());
        Start();
        Assert.Equal(5, Gameplay.getHighScore());
    }

    [Fact]
    public void ScenesLoadByNameAndIndexKeepingOneServicesObject()
    {
        Start();
        Run("GameplayManager.RestartButton");
        Assert.Equal("GamePlay", GameSettings.SceneName);
        Run("GameplayManager.QuittButton");
        Assert.Equal(0, GameSettings.SceneNumber);
        Run("GameSettings.LoadScene GamePlay", "wait 0.1");
        Assert.Equal(1, GameSettings.sceneProgress);
        Assert.Equal(1, GameSettings.SceneNumber);
        Run("GameSettings.LoadScene 0", "wait 0.1", "GameSettings.RestartScene", "wait 0.1");
        Assert.Equal("Main", GameSettings.SceneName);
        // The five loads, in order: RestartButton to GamePlay, QuittButton to Main, then LoadScene
        // by name, LoadScene by index 0, and RestartScene of Main.
        Assert.Equal(new[] { "GamePlay loaded.", "Main loaded.", "GamePlay loaded.", "Main loaded.", "Main loaded." },
            Output().Split('\n').Select(l => l.Trim()).Where(l => l.EndsWith(" loaded.")));
        Assert.Single(Engine.All(), go => go.name == "Services" && go.activeInHierarchy);
        // An unknown scene name only logs an error, the current scene stays Main, and input still
        // works afterwards.
        Run("GameSettings.LoadScene Nope", "wait 0.1");
        Assert.Contains("Error: Scene 'Nope' couldn't be loaded", Output());
        Assert.Equal("Main", GameSettings.SceneName);
        Run("SelectionPanel.OnImageClick 0");
        Assert.True(Shown("Play"));
    }

    [Fact]
    public void TheServicesCheckReportsTestModeShareMessageUrlAndTexture()
    {
        Start();
        // Empties the earlier output so the exact comparison below sees only the check's four
        // lines.
        Output();
        Run("ServicesInitializer.Check");
        Assert.Equal(new[] { "Error: Test mode is ON for Admob Ads.", "Share Message: Look at the doll I dressed!",
            "iOS Rate URL: https://apps.apple.com/app/id000000000", "ShareTexture texture is readable." }, Output().Trim().Split(System.Environment.NewLine));
    }

    [Fact]
    public void TheServicesCheckLogsEachMissingSetting()
    {
        Start();
        // The check reports the values on the first child of Assets, so the fields are changed on
        // that prefab's components.
        GameObject prefab = Obj("Assets").transform.GetChild(0).gameObject;
        var settings = prefab.GetComponent<GameSettings>();
        SetField(prefab.GetComponent<MobileAds>(), "admobTestMode", false);
        SetField(settings, "shareMessage", "");
        SetField(settings, "appleRateURL", "");
        settings.sharedTexture.isReadable = false;
        Output();
        Run("ServicesInitializer.Check");
        Assert.Equal(new[] { "Test mode is OFF for Admob Ads.", "Error: Share message is empty.", "Error: iOS Rate URL is empty.",
            "Error: Please enable read/write on texture [ShareTexture]" }, Output().Trim().Split(System.Environment.NewLine));
        // With no texture set at all, the check reports the missing texture.
        settings.sharedTexture = null;
        Run("ServicesInitializer.Check");
        Assert.Contains("Error: No share texture is set.", Output());
    }

    [Fact]
    public void TryToQuitQuitsOnlyOnTwoCallsWithinTheWait()
    {
        Start();
        Run("GameSettings.TryToQuit");
        Assert.DoesNotContain("not quitting", Output());
        // Presses 1 s and 1.1 s apart don't quit and give two 'not quitting' messages; the final
        // press comes with no wait after the previous one, so that pair quits.
        Run("wait 1", "GameSettings.TryToQuit", "wait 1.1", "GameSettings.TryToQuit");
        Assert.Equal(2, Output().Split("not quitting").Length - 1);
        Assert.False(Engine.quit);
        Run("GameSettings.TryToQuit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void FpsAspectRatioAndTheClickedButtonFollowTheFrames()
    {
        Start();
        Run("wait 2.1");
        // After 2.1 s of frames the measured rate lands near the 60 frames per second target.
        Assert.InRange(GameSettings.currentFps, 59, 61);
        Assert.Equal(1280f / 720f, GameSettings.AspectRatio);
        Output();
        // Running the property name prints the clicked object, here Services, and afterwards the
        // field reads null.
        Run("GameSettings.clickedButton");
        Assert.Contains("Services (UnityEngine.GameObject)", Output());
        Assert.Null(GameSettings.clickedButton);
    }

    /// <summary>
    /// Places two touches at the given x positions with the mouse on the left one, then advances
    /// one frame so the input is read.
    /// </summary>
    static void Touch(float left, float right, TouchPhase phase)
    {
        Input.touches = new[] { new Touch { phase = phase, position = new Vector2(left, 0) }, new Touch { phase = phase, position = new Vector2(right, 0) } };
        Input.mousePosition = new Vector3(left, 0, 0);
        Engine.Step();
    }

    [Fact]
    public void APinchGivesTheZoomDirectionAndLiftingClearsIt()
    {
        Start();
        Touch(100, 200, TouchPhase.Began);
        Assert.Equal(0, GameSettings.instance.pinchZoomDirection);
        Assert.True(GameSettings.instance.usingMultiTouch);
        Touch(50, 250, TouchPhase.Moved);
        // The finger distance goes from 100 to 200, and the direction is the old distance minus
        // the new, 100 − 200 = −100; moveDir matches the mouse's x moving from 100 to 50, a
        // difference of 50.
        Assert.Equal(-100, GameSettings.instance.pinchZoomDirection);
        Assert.Equal(new Vector2(50, 0), GameSettings.instance.moveDir);
        Touch(100, 200, TouchPhase.Moved);
        // Closing from 200 back to 100 gives 200 − 100 = 100.
        Assert.Equal(100, GameSettings.instance.pinchZoomDirection);
        // With no touches left, one frame clears the direction, the move and the multi-touch flag.
        Input.touches = new Touch[0];
        Engine.Step();
        Assert.Equal(0, GameSettings.instance.pinchZoomDirection);
        Assert.Equal(Vector2.zero, GameSettings.instance.moveDir);
        Assert.False(GameSettings.instance.usingMultiTouch);
    }
}
