/*
 * Drives the game's own scenes through Program.Run with scripted command lines and checks the
 * console transcript they print. Session redirects Console output to a fresh StringWriter on each
 * Play, so every returned string holds only that run's text. Tests then assert ordered fragments,
 * or read state left behind in PlayerPrefs, AudioListener or Main_Menu's static fields. Parallel
 * runs are disabled because Console.Out and these statics are shared across tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's own scenes with typed commands, as a player would, and reads what they print.
public static class Session
{
    /// <summary>
    /// Replaced on every Play, so it only ever holds the latest run's transcript.
    /// </summary>
    public static StringWriter Output;

    public static string Play(params string[] lines)
    {
        // Output is set before Run starts, so everything the session prints goes into this run's
        // writer.
        Console.SetOut(Output = new StringWriter());
        // Joining with newlines lets the reader hand Run one command per line.
        Program.Run(new StringReader(string.Join("\n", lines)));
        return Output.ToString();
    }

    /// <summary>
    /// A wait of 2.02 goes just past the two-second load delay that the loading test traces.
    /// </summary>
    public static string Level(params string[] lines) => Play(new[] { "click levelSelection 1", "wait 2.02" }.Concat(lines).ToArray());

    /// <summary>
    /// Returns null when no object has the name, and the first match when several share it.
    /// </summary>
    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);

    // Each part must stand in the output after the one before it.
    public static void InOrder(string output, params string[] parts)
    {
        // The search resumes at the previous match's start, not its end, so two identical parts
        // can be satisfied by the same occurrence.
        int at = 0;
        foreach (var part in parts)
            Assert.True((at = output.IndexOf(part, at, StringComparison.Ordinal)) >= 0, $"no '{part}' in order in:\n{output}");
    }
}

public class MenuTests
{
    [Fact]
    public void PanelButtonsNavigateAndCallTheirAds()
    {
        // Each panel button is expected to print its ad call before the panel state it changes.
        Session.InOrder(Session.Play("wait 0.1", "click buttonsarg Play", "show ShopPanel",
                "click buttonsarg addCash", "show BuyPanel", "click buttonsarg buyBack", "click buttonsarg Select",
                "click buttonsarg LevelSelectionBack", "show heliSound", "click buttonsarg ShopBack", "show ShopPanel",
                "click buttonsarg Setting", "show SettingPanel", "click buttonsarg Settingback",
                "click buttonsarg Quit", "show QuitPanel", "click buttonsarg No", "show MainMenuPanel"),
            "Ads: ShowBannerAtTopRight", "ShopPanel: active", "Ads: ShowBannerAtBottom", "BuyPanel: active",
            "Ads: ShowBannerAtTopRight", "Ads: HideBanner", "Ads: ShowAppLovin", "sound enabled playing",
            "Ads: ShowBannerAtTopLeft", "ShopPanel: inactive", "Ads: ShowBannerAtBottom", "SettingPanel: active",
            "Ads: nativeaddLarge", "Ads: ShowAppLovin", "QuitPanel: active", "MainMenuPanel: active");
    }

    [Fact]
    public void YesQuitsAndEndsTheSession()
    {
        // Once Yes quits, the later show command prints nothing, so no "Menu:" line appears.
        var output = Session.Play("click buttonsarg Quit", "click buttonsarg Yes", "show Menu");
        Assert.Contains("Application.Quit", output);
        Assert.DoesNotContain("Menu:", output);
    }

    [Fact]
    public void SoundButtonPausesAllAudio()
    {
        Session.InOrder(Session.Play("wait 0.1", "show SoundButton", "click buttonsarg SoundOnOff", "show SoundButton",
            "click levelSelection 1", "wait 2.1", "click BackToLevelSelection", "wait 0.1", "show SoundButton"), "SoundOn", "SoundOff", "scene 0", "SoundOff");
        // The pause set in the menu is still on after going to a level and back to scene 0.
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void ControlModeIsSavedAndRestored()
    {
        Session.InOrder(Session.Play("wait 0.1", "click buttonsarg Touch", "show TiltButton"), "interactable True");
        Assert.Equal(1, PlayerPrefs.GetInt("Control"));
        // A saved Control of 1 restored on load leaves TouchButton non-interactable.
        Assert.Contains("interactable False", Session.Play("pref Control 1", "wait 0.1", "show TouchButton"));
    }

    [Fact]
    public void ModelArrowsWrapBothWaysAndTheOutAnimationShowsTheModel()
    {
        // Prev from the first model wraps to Heli3, priced 3000, and Next from there wraps back to
        // Heli0.
        Session.InOrder(Session.Play("wait 0.1", "click NextPrevModel Prev", "show next", "wait 0.1", "show next",
                "show Heli3", "show Heli0", "show Buybtn", "show PriceText", "click NextPrevModel Next", "wait 0.1", "show Heli0", "show Selectbtn"),
            "next: inactive", "next: active", "Heli3: active", "Heli0: inactive", "Buybtn: active", "\"3000\"", "Heli0: active", "Selectbtn: active");
    }

    [Fact]
    public void BuyingSpendsCashOrOpensTheBuyPanel_SelectHandsTheModelOn()
    {
        // Two Next clicks land on model 2, priced 2000.
        string[] buy = { "wait 0.1", "click NextPrevModel Next", "click NextPrevModel Next", "wait 0.1", "click buttonsarg BuyModel", "wait 0.1", "show TotalCash" };
        // With 2500 cash, buying leaves 500, and Select sets currentPlayer to 2.
        Session.InOrder(Session.Play(new[] { "pref Cash 2500" }.Concat(buy).Append("click buttonsarg Select").Append("show LevelselectionPanel").ToArray()),
            "\"500\"", "LevelselectionPanel: active");
        Assert.Equal(2, Main_Menu.currentPlayer);
        // With 1999 cash, one short, the cash is unchanged, the buy panel opens and Heli2 stays 0.
        Session.InOrder(Session.Play(new[] { "pref Cash 1999" }.Concat(buy).Append("show BuyPanel").ToArray()), "\"1999\"", "BuyPanel: active");
        Assert.Equal(0, PlayerPrefs.GetInt("Heli2"));
    }

    [Fact]
    public void SavedLevelUnlocksThatManyLevelButtonsPlusOne()
    {
        // A saved level of 2 unlocks buttons through Level3 (2 + 1) and leaves Level4 locked.
        Session.InOrder(Session.Play("pref level 2", "wait 0.1", "show Level3", "show Level4"), "interactable True", "interactable False");
    }

    [Fact]
    public void LevelSelectionShowsLoadingAndLoadsTheNextSceneAfterTwoSeconds()
    {
        // After 1.9 seconds the menu is still active, and the next 0.1 seconds crosses the
        // two-second mark that loads scene 1.
        Session.InOrder(Session.Play("wait 0.1", "click levelSelection 2", "show LoadingPanel", "wait 1.9", "show Menu", "wait 0.1", "show Player"),
            "Ads: ShowInterstitial", "LoadingPanel: active", "Menu: active", "Loading scene 1", "Player: active");
        Assert.Equal(1000, Main_Menu.CurrentReward);
    }

    [Fact]
    public void TimerChoiceAndMoreGamesLink()
    {
        // levelTime 3 sets Currenttimer to 3, and gif opens the store link.
        Assert.Contains("Application.OpenURL https://play.google.com/", Session.Play("click levelTime 3", "click gif"));
        Assert.Equal(3, Main_Menu.Currenttimer);
    }
}
