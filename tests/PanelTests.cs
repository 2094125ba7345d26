/*
 * Checks panel switching, screen fades, the toast and sound by sending UIManager, FadeManager,
 * Toast and SoundsManager commands, then reading active objects, alphas and printed text after
 * simulated waits. A fade goes to black, changes panels or the camera while the screen is black,
 * then fades back, and the fader is hidden only when the fade back ends. The waits are chosen to
 * land inside a particular phase, so each asserted range pins down that effect's timing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests : GameTest
{
    /// <summary>
    /// The three panels, in the order ShownPanels reports them.
    /// </summary>
    static readonly string[] panels = { "Selection", "Play", "GameOver" };
    static string[] ShownPanels() { return panels.Where(Shown).ToArray(); }
    static float FaderAlpha() { return Obj("Fader").GetComponent<Image>().color.a; }
    static float ToastAlpha() { return Obj("Toast").GetComponent<CanvasGroup>().alpha; }

    [Fact]
    public void AFadeGoesToBlackShowsThePanelAloneThenFadesBackAndHidesTheFader()
    {
        Start();
        // At 0.3 s the fader is on its way to black and the old panel is still up.
        Run("UIManager.ActivePanelForThisKeyWithFadding GameOver", "wait 0.3");
        Assert.InRange(FaderAlpha(), 0.5f, 0.99f);
        Assert.Equal(new[] { "Selection" }, ShownPanels());
        // By 0.6 s the new panel has replaced it, while the fader still shows.
        Run("wait 0.3");
        Assert.Equal(new[] { "GameOver" }, ShownPanels());
        Assert.True(Shown("Fader"));
        // Another half second finishes the fade back and hides the fader.
        Run("wait 0.5");
        Assert.False(Shown("Fader"));
        Assert.Equal(new[] { "GameOver" }, ShownPanels());
    }

    [Fact]
    public void PanelsAreShownHiddenAndLookedUpByKey()
    {
        Start();
        Run("UIManager.ActivePanelForThisKeyWithoutFadding Play");
        Assert.Equal(new[] { "Play" }, ShownPanels());
        Assert.False(Shown("Fader"));
        // ActivatePanel adds a panel next to the current one instead of replacing it.
        Run("UIManager.ActivatePanel GameOver");
        Assert.Equal(new[] { "Play", "GameOver" }, ShownPanels());
        // The last two commands print the panel object, then a line naming the current panel, then
        // the returned key.
        Run("UIManager.DeactivatePanel GameOver", "UIManager.GetPanelGameobject Play", "UIManager.GetCurrentPanelKey");
        Assert.Equal(new[] { "Play" }, ShownPanels());
        Assert.EndsWith("Play (UnityEngine.GameObject)" + System.Environment.NewLine + "current panel is Play" + System.Environment.NewLine + "Play" + System.Environment.NewLine, Output());
        // Fading everything out leaves no panel shown and no current key.
        Run("UIManager.InactiveAllWithFaddingEffect", "wait 1");
        Assert.Empty(ShownPanels());
        Assert.Equal("", Find<UIManager>().GetCurrentPanelKey());
    }

    [Fact]
    public void UnknownKeysThrowAndTheGameGoesOn()
    {
        Start();
        // The fading call puts the unknown key after the message and DeactivatePanel does not;
        // both errors are caught and printed.
        Run("UIManager.ActivePanelForThisKeyWithFadding Nope", "UIManager.DeactivatePanel Nope");
        string printed = Output();
        Assert.Contains("Error: Exception: key does not existNope", printed);
        Assert.Contains("Error: Exception: key does not exist" + System.Environment.NewLine, printed);
        Run("UIManager.ActivePanelForThisKeyWithoutFadding Play");
        Assert.Equal(new[] { "Play" }, ShownPanels());
    }

    [Fact]
    public void TheCameraChangesWhileBlackAndCanPlayTurnsTrueDuringTheFadeBack()
    {
        Start();
        // The arguments are the key, orthographic size 8, euler angles (0,90,0) and local position
        // (1,2,−10).
        Run("UIManager.InactiveAllWithFaddingEffect_andChangeCamera Play 8 0,90,0 1,2,-10");
        var fader = Find<FadeManager>();
        Assert.False(fader.CanPlay);
        // By 0.75 s the screen is black and the camera already has its new size, position and
        // rotation.
        Run("wait 0.75");
        Assert.Equal(8, Camera.main.orthographicSize);
        Assert.Equal(new Vector3(1, 2, -10), Camera.main.transform.localPosition);
        Assert.Equal(90, Camera.main.transform.localEulerAngles.y, 3);
        Assert.Empty(ShownPanels());
        // Steps frame by frame: CanPlay stays false while the fader's alpha is 0.5 or more, and
        // turns true once it drops below.
        while (FaderAlpha() >= 0.5f) { Assert.False(fader.CanPlay); Engine.Step(); }
        Assert.True(fader.CanPlay);
        Run("wait 0.5");
        Assert.False(Shown("Fader"));
    }

    [Fact]
    public void StartBlackAndFadeHoldsBlackThenFadesAndHidesTheFader()
    {
        Start();
        // The fader holds full black for the given second, so just before the second ends the
        // colour is still exactly black.
        Run("UIManager.StartBlackAndFade 1", "wait 0.95");
        Assert.Equal(Color.black, Obj("Fader").GetComponent<Image>().color);
        Run("wait 0.2");
        Assert.InRange(FaderAlpha(), 0.01f, 0.99f);
        Run("wait 0.5");
        Assert.False(Shown("Fader"));
    }

    [Fact]
    public void TextFadesShowBothLabelsOverTheBlack()
    {
        Start();
        // The fader is switched on first, because an effect cannot start on an inactive fader.
        Run("Fader.SetActive true", "FadeManager.ActiveThisWithFaddingEffectShowingText Play \"Level 1\" \"Go\"", "wait 0.8");
        Assert.Equal(new[] { "Play" }, ShownPanels());
        Assert.Equal("Level 1", Obj("Label").GetComponent<Text>().text);
        // The second label fades along with the fader.
        Assert.Equal(FaderAlpha(), Obj("Label2").GetComponent<Text>().color.a);
        // FadeShowingText 1 with labels A and B has both labels at full alpha half a second in,
        // and the fader ends up hidden.
        Run("wait 0.5", "Fader.SetActive true", "FadeManager.FadeShowingText 1 A B", "wait 0.5");
        Assert.True(Shown("Label") && Shown("Label2"));
        Assert.Equal(1, Obj("Label2").GetComponent<Text>().color.a);
        Run("wait 1.1");
        Assert.False(Shown("Fader"));
        // The slow variant, run without arguments, hides every panel and then the fader within 1.5
        // s.
        Run("Fader.SetActive true", "FadeManager.ActiveThisWithFaddingEffectSlow", "wait 1.5");
        Assert.Empty(ShownPanels());
        Assert.False(Shown("Fader"));
    }

    [Fact]
    public void AnEffectStartedOnTheInactiveFaderStartsNothing()
    {
        Start();
        // The fader starts inactive, so the effect reports an error and does nothing.
        Run("FadeManager.Fade 1");
        Assert.Contains("Error: Coroutine couldn't be started because the the game object 'Fader' is inactive!", Output());
        Assert.False(Shown("Fader"));
    }

    [Fact]
    public void AToastFadesInHoldsAndFadesOutAndANewOneRestartsIt()
    {
        Start();
        // The toast shows "Hello" for 2 s and is fully faded in by 0.4 s.
        Run("Toast.Show Hello 2", "wait 0.4");
        Assert.True(ToastAlpha() >= 1);
        Assert.Equal("Hello", Obj("Text").GetComponent<Text>().text);
        // At 1.9 s it is still being held.
        Run("wait 1.5");
        Assert.True(ToastAlpha() >= 1);
        // A new toast restarts from nearly transparent with the new text.
        Run("Toast.Show Again 2");
        Assert.True(ToastAlpha() < 0.2f);
        Assert.Equal("Again", Obj("Text").GetComponent<Text>().text);
        // After 3 s the toast has faded out completely.
        Run("wait 3");
        Assert.True(ToastAlpha() <= 0);
        Object.DestroyImmediate(Obj("Toast"));
        Output();
        // With the toast object gone, the call reports that instead of failing.
        Run("Toast.Show Hello 2");
        Assert.Contains("There is no toast object in the scene.", Output());
    }

    [Fact]
    public void SoundPlaysMusicAndTapsAndKeepsCappedVolumesAcrossRuns()
    {
        Start();
        AudioSource music = Obj("Music").GetComponent<AudioSource>(), sfx = Obj("Sfx").GetComponent<AudioSource>();
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal("music", music.clip.name);
        Run("SoundsManager.PlayTap");
        Assert.True(sfx.isPlaying);
        Assert.Equal("tap", sfx.clip.name);
        Run("SoundsManager.PauseMusic");
        Assert.False(music.isPlaying);
        Run("SoundsManager.ResumeMusic");
        Assert.True(music.isPlaying);
        // After a stop, ResumeMusic does not restart the music; only PlayMusic does.
        Run("SoundsManager.StopMusic", "SoundsManager.ResumeMusic");
        Assert.False(music.isPlaying);
        Run("SoundsManager.PlayMusic");
        Assert.True(music.isPlaying);
        var sounds = Find<SoundsManager>();
        // With a cap of 0.8, the music toggle alternates between 0 and 0.8.
        SetField(sounds, "musicMaxVol", 0.8f);
        Assert.Equal(0, sounds.ToggleMusicVolumeOnOff());
        Assert.Equal(0.8f, sounds.ToggleMusicVolumeOnOff());
        Assert.Equal(0.5f, sounds.SetSfxVolume(0.5f));
        // The sound icon string changes when the master toggle mutes the listener.
        Assert.Equal("\uf028", SoundsManager.SoundString);
        Assert.Equal(0, sounds.ToggleMaterVolumeOnOff());
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("\uf026", SoundsManager.SoundString);
        // A new run restores music at 0.8, effects at 0.5 and the muted master volume from the
        // data folder, and the next master toggle turns the volume back to 1.
        Start();
        music = Obj("Music").GetComponent<AudioSource>();
        Assert.Equal(0.8f, music.volume);
        Assert.Equal(0.5f, Obj("Sfx").GetComponent<AudioSource>().volume);
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(1, Find<SoundsManager>().ToggleMaterVolumeOnOff());
    }
}
