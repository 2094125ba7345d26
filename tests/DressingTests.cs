/*
 * Checks choosing a doll, dressing it and moving between panels by driving the game's commands and
 * reading which objects are active and which sprites they show. Clothing sprites are named after
 * their part plus a combination index, so "jacket3" belongs to combination 3. A valid outfit shows
 * the same index on all six parts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DressingTests : GameTest
{
    /// <summary>
    /// The six clothing renderers; each sprite name is one of these plus the index that Outfit
    /// strips off.
    /// </summary>
    static readonly string[] parts = { "jacket", "pent", "pullOver", "scarf", "shoes", "tops" };

    static string Sprite(string name) { return Obj(name).GetComponent<SpriteRenderer>().sprite.name; }

    // The index of the combination that all six clothing renderers show.
    static int Outfit()
    {
        // Cuts the part name off each sprite, so "pent3" leaves "3"; Assert.Single fails if any
        // part shows a different combination.
        var shown = parts.Select(p => Sprite(p).Substring(p.Length)).Distinct().ToArray();
        Assert.Single(shown);
        return int.Parse(shown[0]);
    }

    /// <summary>
    /// Names of the category grids, out of the six, that are active right now.
    /// </summary>
    static string[] ShownGrids() { return Enumerable.Range(0, 6).Select(i => "Grid" + i).Where(Shown).ToArray(); }

    [Fact]
    public void ChoosingADollShowsItDressedOnThePlayPanelAndAnInterstitialNextFrame()
    {
        Start();
        var timeScaleAtClose = new List<float>();
        // Records the time scale at the moment the interstitial closes, which shows whether the
        // game was paused while the ad was up.
        Application.logMessageReceived += (text, stack, type) => { if (text == "InterstitialClosed event received") timeScaleAtClose.Add(Time.timeScale); };
        Output();
        // The interstitial is not shown in the frame of the click, only after one engine step.
        Find<SelectionPanel>().OnImageClick(2);
        Assert.DoesNotContain("Interstitial ad shown", Output());
        Engine.Step();
        Assert.Contains("Interstitial ad shown", Output());
        // Time was stopped while the ad was open and runs again once it closes.
        Assert.Equal(new[] { 0f }, timeScaleAtClose);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("Play"));
        Assert.False(Shown("Selection"));
        Assert.False(Shown("GameOver"));
        Assert.Equal("doll2", Sprite("Doll"));
        Assert.Equal("background0", Sprite("Background"));
        Assert.Equal(new[] { "Grid0" }, ShownGrids());
        // Fails unless the doll starts out in one whole combination.
        Outfit();
    }

    [Fact]
    public void AMissingDollImageIsLoggedAndTheGameGoesOn()
    {
        Start();
        // Doll 9 has no image: the exception is logged, the Play panel still opens on the first
        // grid, and the grid buttons keep working.
        Run("SelectionPanel.OnImageClick 9");
        Assert.Contains("Error: IndexOutOfRangeException", Output());
        Assert.True(Shown("Play"));
        Assert.Equal(new[] { "Grid0" }, ShownGrids());
        Run("GridManager.mainPanelButtonClicked 1");
        Assert.Equal(new[] { "Grid1" }, ShownGrids());
    }

    [Fact]
    public void ACategoryButtonShowsItsGridAlone()
    {
        Start();
        Run("SelectionPanel.OnImageClick 0", "GridManager.mainPanelButtonClicked 4");
        Assert.Equal(new[] { "Grid4" }, ShownGrids());
    }

    [Fact]
    public void EachRandomOutfitIsOneWholeCombination()
    {
        Start();
        Run("SelectionPanel.OnImageClick 0");
        var seen = new HashSet<int>();
        // Twenty draws, each of which must be whole; taken together, they must not all be the same
        // combination.
        for (int i = 0; i < 20; i++)
        {
            Run("Randomizer.Create");
            seen.Add(Outfit());
        }
        Assert.True(seen.Count > 1);
    }

    [Fact]
    public void BackGoesToSelectionFromPlayAndGameOverAndQuitsFromSelection()
    {
        Start();
        // Escape from Play or from GameOver returns to Selection; only Escape from Selection
        // quits.
        Run("SelectionPanel.OnImageClick 1", "key Escape");
        Assert.True(Shown("Selection"));
        Assert.False(Shown("Play"));
        Run("UIManager.ActivePanelForThisKeyWithoutFadding GameOver", "key Escape");
        Assert.True(Shown("Selection"));
        Assert.False(Shown("GameOver"));
        Assert.False(Engine.quit);
        Run("key Escape");
        Assert.True(Engine.quit);
        Assert.Contains("Application is closing.", Output());
    }

    [Fact]
    public void MenuPlayShowsSelection()
    {
        Start();
        Run("SelectionPanel.OnImageClick 1", "MenuManager.Playbtn");
        Assert.True(Shown("Selection"));
        Assert.False(Shown("Play"));
    }

    [Fact]
    public void TheChosenDollIsKeptInGameManagerAcrossSceneLoads()
    {
        Start();
        GameManager manager = GameManager.Instance;
        // Quitting the gameplay scene keeps the same GameManager instance and its chosen doll.
        Run("SelectionPanel.OnImageClick 3", "GameplayManager.QuittButton");
        Assert.Same(manager, GameManager.Instance);
        Assert.Equal(3, GameManager.Instance.Character);
        // The flag is set by hand before Play is shown again, and showing Play then puts the kept
        // doll 3 back on screen.
        GameplayManager.Instance.isGameStarted = true;
        Run("UIManager.ActivePanelForThisKeyWithoutFadding Play");
        Assert.Equal("doll3", Sprite("Doll"));
    }
}
