/*
 * Drives the example host through Game by naming the buttons to press as arguments, and checks
 * what the menu prints. Each test gets a fresh save folder. screen[0] is what printed at start,
 * and screen[i] is what followed the i-th step. Values written with Save are read when the run
 * starts. A second Run in the same Game starts a new process over the same saved file, which shows
 * whether choices persist. Play Games and the ads only respond when the run has --online.
 */
using Xunit;

/// <summary>The main menu: shops, settings, leaderboards, coin videos, paint, back key and ads.</summary>
public class MenuTests
{
    [Fact]
    public void MenuStartReadsSavedValuesAndChecksTheConnection()
    {
        using Game game = new Game();
        // Ses=1 and SesEfect=1 start music and effects off (volume 0, ticks hidden), and Oynama=1
        // picks ButtonControl. The coin total 1234.9 is shown cut to 1234, not rounded.
        game.Save("Ses=1", "SesEfect=1", "Oynama=1", "ToplamPara=1234.9");
        string[] screen = game.Run("--online", "SettingButton", "SiralamaButton");
        Assert.Equal(new[] { "CarSelectPanel" }, Game.Panels(screen[0]));
        Assert.Contains("Sound: volume 0\n", screen[0]);
        Assert.Contains("Coins: \"1234\"", screen[0]);
        Assert.Contains("Play Games: connected", screen[0]);
        Assert.Contains("MusicCheck: Tick hidden", screen[1]);
        Assert.Contains("EffectsCheck: Tick hidden", screen[1]);
        Assert.Contains("ControlPicture: ButtonControl", screen[1]);
        Assert.Contains("LeaderboardsPanel", screen[2]);

        // The same saves run without --online: no connection is reported, and SiralamaButton no
        // longer opens the leaderboards.
        screen = game.Run("SiralamaButton");
        Assert.DoesNotContain("Play Games: connected", game.Output);
        Assert.DoesNotContain("LeaderboardsPanel", screen[1]);
    }

    [Fact]
    public void SavedSettingsOtherThanZeroOrOneAreLeftAlone()
    {
        using Game game = new Game();
        // Values of 2 match neither the on nor the off case. The ticks stay shown, ControlPicture
        // has no picture even after ControlButton, and Oynama is not rewritten.
        game.Save("Ses=2", "SesEfect=2", "Oynama=2");
        string[] screen = game.Run("SettingButton", "ControlButton");
        Assert.Contains("Sound: volume 0\n", screen[0]);
        Assert.Contains("MusicCheck: Tick\n", screen[1]);
        Assert.Contains("EffectsCheck: Tick\n", screen[1]);
        Assert.Contains("ControlPicture\n", screen[2]);
        Assert.Equal("2", game.Saved("Oynama"));
    }

    [Fact]
    public void CarBrowsingShowsOneCarItsFiguresAndTheEndArrows()
    {
        using Game game = new Game();
        // Nine Sag steps walk from Car0 to Car9, and the Sol step returns to Car8. One car is
        // shown at a time, Car0 lacks LeftArrow and Car9 lacks RightArrow.
        string[] screen = game.Run("Sag", "Sag", "Sag", "Sag", "Sag", "Sag", "Sag", "Sag", "Sag", "Sol");
        Assert.DoesNotContain("LeftArrow", screen[0]);
        Assert.Equal(new[] { "Car1" }, Game.Cars(screen[1]));
        Assert.Contains("DriftBar: fill 0.2\n    SpeedBar: fill 0.52\n    AccelerationBar: fill 0.52\n", screen[1]);
        Assert.Contains("LeftArrow\n    RightArrow\n", screen[1]);
        Assert.Equal(new[] { "Car9" }, Game.Cars(screen[9]));
        Assert.Contains("DriftBar: fill 0.8\n    SpeedBar: fill 0.85\n    AccelerationBar: fill 0.74\n", screen[9]);
        Assert.DoesNotContain("RightArrow", screen[9]);
        Assert.Equal(new[] { "Car8" }, Game.Cars(screen[10]));
        Assert.Contains("LeftArrow\n    RightArrow\n", screen[10]);
    }

    [Fact]
    public void ACarIsBoughtOnlyAbovePriceAndStaysBought()
    {
        using Game game = new Game();
        // The first video gives 7500 coins and Car3 costs 7500, so CarSelect at step 6 opens
        // CoinsPanel instead of buying: having exactly the price is not enough. The second video
        // offers 6500, making 14000, so step 9 buys Car3, leaving 6500 and saving Car3=1.
        string[] screen = game.Run("--online", "ParaSatinAl", "WatchVideo", "Sag", "Sag", "Sag", "CarSelect", "ParaSatinAl", "WatchVideo", "CarSelect");
        Assert.Contains("CarPriceText: \"7500\"", screen[5]);
        Assert.Contains("CarButton: BuyButton\n      CarButtonText: \"Car Buy\"", screen[5]);
        Assert.Contains("CoinsPanel", screen[6]);
        Assert.Contains("Coins: \"7500\"", screen[6]);
        Assert.Contains("CarButtonText: \"Car Select\"", screen[9]);
        Assert.Contains("Coins: \"6500\"", screen[9]);
        Assert.Equal("1", game.Saved("Car3"));

        // A new process over the same save finds Car3 already bought, so selecting it costs
        // nothing and moves on to TrackSelectPanel.
        screen = game.Run("Sag", "Sag", "Sag", "CarSelect");
        Assert.Contains("CarButtonText: \"Car Select\"", screen[3]);
        Assert.Contains("Coins: \"6500\"", screen[3]);
        Assert.Equal(new[] { "TrackSelectPanel" }, Game.Panels(screen[4]));
    }

    [Fact]
    public void TrackBrowsingShowsPictureBestsAndEndArrows()
    {
        using Game game = new Game();
        // Best times of 9.5 and 75.5 seconds show as 0:09 and 1:15, with the last field 000 for
        // both.
        game.Save("BestDrift1=300", "BestTime1=9.5", "BestDrift2=1400", "BestTime2=75.5");
        string[] screen = game.Run("CarSelect", "Sag", "Sag", "Sag", "Sag", "Sag", "Sag", "Sag", "Sag", "Sag", "Sag", "Sag", "Sag", "Sag", "Sag");
        Assert.Contains("TrackPicture: Track0\n    BestDrift: \"300\"\n    BestTime: \"0:09:000\"", screen[1]);
        Assert.DoesNotContain("LeftArrow", screen[1]);
        Assert.Contains("TrackPicture: Track1\n    BestDrift: \"1400\"\n    BestTime: \"1:15:000\"", screen[2]);
        Assert.Contains("LeftArrow\n    RightArrow\n", screen[2]);
        Assert.Contains("TrackPicture: Track14", screen[15]);
        Assert.DoesNotContain("RightArrow", screen[15]);
    }

    [Fact]
    public void ATrackIsBoughtOnlyAbovePriceAndStaysBought()
    {
        using Game game = new Game();
        // Tracks follow the same price rule. 7500 coins cannot buy Track3 at 7500, so LevelSelect
        // at step 7 opens CoinsPanel. After the 6500 video the total is 14000, and step 10 buys
        // the track, saving 6500 coins and Level3=1.
        string[] screen = game.Run("--online", "ParaSatinAl", "WatchVideo", "CarSelect", "Sag", "Sag", "Sag", "LevelSelect", "ParaSatinAl", "WatchVideo", "LevelSelect");
        Assert.Contains("TrackPriceText: \"7500\"", screen[6]);
        Assert.Contains("TrackButton: BuyButton\n      TrackButtonText: \"Level Buy\"", screen[6]);
        Assert.Contains("CoinsPanel", screen[7]);
        Assert.Contains("TrackButtonText: \"Play!\"", screen[10]);
        Assert.Equal("6500", game.Saved("ToplamPara"));
        Assert.Equal("1", game.Saved("Level3"));

        screen = game.Run("CarSelect", "Sag", "Sag", "Sag");
        Assert.Contains("TrackButtonText: \"Play!\"", screen[4]);
    }

    [Fact]
    public void PlayShowsTheLoadingPanelThenLoadsTheTrack()
    {
        using Game game = new Game();
        // After 1.9 s the bar has no fill, and after 2.2 s it is at 0.5. By 2.7 s Track1 has
        // loaded as scene 2, with its race clock running.
        string[] screen = game.Run("CarSelect", "Sag", "LevelSelect", "wait:1.9", "wait:0.3", "wait:0.5");
        Assert.Equal(new[] { "LoadingPanel" }, Game.Panels(screen[3]));
        Assert.Contains("LoadingBar\n", screen[4]);
        Assert.Contains("LoadingBar: fill 0.5", screen[5]);
        Assert.Contains("(scene 2)", screen[6]);
        Assert.Contains("GameController: clock", screen[6]);
    }

    [Fact]
    public void BackFromTrackSelectOpensCarSelect()
    {
        using Game game = new Game();
        string[] screen = game.Run("CarSelect", "LevelSelectBack");
        Assert.Equal(new[] { "CarSelectPanel" }, Game.Panels(screen[2]));
    }

    [Fact]
    public void SettingsSwitchAndSaveMusicEffectsAndControls()
    {
        using Game game = new Game();
        // In steps 1 to 6, settings opened after CostumizeButton leave only CarSelectPanel and
        // SettingsPanel open, with music and effects on and TiltControl by default. Each toggle
        // flips one value, and SettingSave closes the panel. Steps 7 to 12 turn both back on, then
        // off again, and close with SettingButton.
        string[] screen = game.Run("CostumizeButton", "SettingButton", "AudioMusic", "EffectMusic", "ControlButton", "SettingSave",
            "SettingButton", "AudioMusic", "EffectMusic", "AudioMusic", "EffectMusic", "SettingButton");
        Assert.Equal(new[] { "CarSelectPanel", "SettingsPanel" }, Game.Panels(screen[2]));
        Assert.Contains("MusicCheck: Tick\n    EffectsCheck: Tick\n    ControlPicture: TiltControl", screen[2]);
        Assert.Contains("Sound: volume 0\n", screen[3]);
        Assert.Contains("MusicCheck: Tick hidden", screen[3]);
        Assert.Contains("EffectsCheck: Tick hidden", screen[4]);
        Assert.Contains("ControlPicture: ButtonControl", screen[5]);
        Assert.Equal(new[] { "CarSelectPanel" }, Game.Panels(screen[6]));
        Assert.Contains("Sound: volume 0.4", screen[8]);
        Assert.Contains("MusicCheck: Tick\n    EffectsCheck: Tick\n", screen[9]);
        Assert.Equal(new[] { "CarSelectPanel" }, Game.Panels(screen[12]));

        // The next run reads music off, effects off and ButtonControl, the state left by steps 10
        // and 11, though that panel was closed by SettingButton rather than SettingSave.
        screen = game.Run("SettingButton");
        Assert.Contains("Sound: volume 0\n", screen[1]);
        Assert.Contains("MusicCheck: Tick hidden\n    EffectsCheck: Tick hidden\n    ControlPicture: ButtonControl", screen[1]);
    }

    [Fact]
    public void LeaderboardsOpenOnlineAndSayNoConnectionOffline()
    {
        using Game game = new Game();
        // Online, SiralamaButton toggles the leaderboards panel, SiralamaBack closes it, and a
        // leaderboard button passes its id to Play Games.
        string[] screen = game.Run("--online", "SiralamaButton", "SiralamaButonlari:LEADERBOARD_ID_DRIFT_TRACK_1", "SiralamaButton", "SiralamaButton", "SiralamaBack");
        Assert.Contains("LeaderboardsPanel", screen[1]);
        Assert.Contains("Play Games: shows LEADERBOARD_ID_DRIFT_TRACK_1", screen[2]);
        Assert.DoesNotContain("LeaderboardsPanel", screen[3]);
        Assert.Contains("LeaderboardsPanel", screen[4]);
        Assert.DoesNotContain("LeaderboardsPanel", screen[5]);

        // Offline the panel never opens. The leaderboard button only sets a notice, still shown
        // 2.9 s later and cleared by 3 s.
        screen = game.Run("SiralamaButton", "SiralamaButonlari:LEADERBOARD_ID_DRIFT_TRACK_1", "wait:2.9", "wait:0.1");
        Assert.DoesNotContain("LeaderboardsPanel", screen[1]);
        Assert.Contains("Notice: \"No Connection.\"", screen[3]);
        Assert.Contains("Notice: \"\"", screen[4]);
        Assert.DoesNotContain("Play Games: shows", game.Output);
    }

    [Fact]
    public void AVideoCreditsTheOfferOnlyWhenReady()
    {
        using Game game = new Game();
        // Online, the video plays, the panel closes, and the 7500 offer is added to the coins and
        // saved.
        string[] screen = game.Run("--online", "ParaSatinAl", "WatchVideo");
        Assert.Contains("Offer: \"WATCH A VIDEO TO EARN 7500 COINS!\"", screen[1]);
        Assert.Contains("Unity Ads: shows the bonues video", screen[2]);
        Assert.Equal(new[] { "CarSelectPanel" }, Game.Panels(screen[2]));
        Assert.Contains("Coins: \"7500\"", screen[2]);
        Assert.Equal("7500", game.Saved("ToplamPara"));

        // Offline, the same steps close the panel but credit nothing and show no ad.
        screen = game.Run("ParaSatinAl", "WatchVideo");
        Assert.Equal(new[] { "CarSelectPanel" }, Game.Panels(screen[2]));
        Assert.Contains("Coins: \"7500\"", screen[2]);
        Assert.DoesNotContain("Unity Ads", game.Output);
    }

    [Fact]
    public void TheVideoOfferFallsByAThousandThenStaysAtNineHundred()
    {
        using Game game = new Game();
        // Over ten openings without watching, the offer drops by 1000 from 7500 to 500, then jumps
        // to 900 and stays there.
        string[] screen = game.Run("ParaSatinAl", "ParaSatinAl", "ParaSatinAl", "ParaSatinAl", "ParaSatinAl", "ParaSatinAl", "ParaSatinAl", "ParaSatinAl", "ParaSatinAl", "ParaSatinAl");
        string[] offers = { "7500", "6500", "5500", "4500", "3500", "2500", "1500", "500", "900", "900" };
        for (int i = 0; i < offers.Length; i++)
        {
            Assert.Contains("EARN " + offers[i] + " COINS!", screen[i + 1]);
        }
    }

    [Fact]
    public void PaintColoursTheButtonsAndTheSelectedCar()
    {
        using Game game = new Game();
        // The paint panel colours its buttons (BTC0 red, BTC7 purple). Colour button 3 paints
        // Car1, the car reached by the Sag step, black, and the second CostumizeButton closes the
        // panel.
        string[] screen = game.Run("Sag", "CostumizeButton", "ArabaColorButton:3", "CostumizeButton");
        Assert.Contains("BTC0: colour RGBA(1, 0, 0, 1)", screen[2]);
        Assert.Contains("BTC7: colour RGBA(0.5, 0, 0.5, 1)", screen[2]);
        Assert.Matches(@"Car1: angle [\d.]+, paint RGBA\(0, 0, 0, 1\)", screen[3]);
        Assert.DoesNotContain("PaintPanel", screen[4]);
    }

    [Fact]
    public void BackKeyGoesBackThenQuits()
    {
        using Game game = new Game();
        // The first esc leaves track select for car select, and the second quits. The Sag sent
        // after the quit produces no screen, hence four entries.
        string[] screen = game.Run("CarSelect", "esc", "esc", "Sag");
        Assert.Equal(new[] { "CarSelectPanel" }, Game.Panels(screen[2]));
        Assert.Contains("Application.Quit", screen[3]);
        Assert.Equal(4, screen.Length);
    }

    [Fact]
    public void BackKeyClosesEachListedPanelCombinationAndIgnoresOthers()
    {
        using Game game = new Game();
        // Steps 1 to 8 open each panel over car select and close it with esc, and steps 9 to 15
        // repeat three of them over track select. Step 17 shows esc leaving PaintPanel open over
        // track select, and step 21 shows it leaving SettingsPanel and CoinsPanel open together.
        string[] screen = game.Run("--online",
            "SiralamaButton", "esc", "SettingButton", "esc", "ParaSatinAl", "esc", "CostumizeButton", "esc",
            "CarSelect", "SiralamaButton", "esc", "SettingButton", "esc", "ParaSatinAl", "esc",
            "CostumizeButton", "esc", "CostumizeButton", "SettingButton", "ParaSatinAl", "esc");
        string[] carSelect = { "CarSelectPanel" }, trackSelect = { "TrackSelectPanel" };
        foreach (int step in new[] { 2, 4, 6, 8 })
        {
            Assert.Equal(carSelect, Game.Panels(screen[step]));
        }
        foreach (int step in new[] { 11, 13, 15 })
        {
            Assert.Equal(trackSelect, Game.Panels(screen[step]));
        }
        Assert.Equal(new[] { "TrackSelectPanel", "PaintPanel" }, Game.Panels(screen[17]));
        Assert.Equal(new[] { "TrackSelectPanel", "SettingsPanel", "CoinsPanel" }, Game.Panels(screen[21]));
    }

    [Fact]
    public void RateUsOpensTheStorePage()
    {
        using Game game = new Game();
        string[] screen = game.Run("RateUs");
        Assert.Contains("Application.OpenURL: market://details?id=com.examplestudio.driftgame", screen[1]);
    }

    [Fact]
    public void MenuVisitsDecideTheAds()
    {
        using Game game = new Game();
        // With 2 visits online, a Unity Ads video shows at start and an AdMob interstitial at 3 s,
        // not yet at 2.9 s. With 5 visits online only AdMob shows, and with 7 visits offline
        // neither does.
        string[] screen = game.Run("--online", "--visits", "2", "wait:2.9", "wait:0.1");
        Assert.Contains("Unity Ads: shows the unnamed video", screen[0]);
        Assert.DoesNotContain("AdMob", screen[1]);
        Assert.Contains("AdMob: shows an interstitial ad", screen[2]);

        game.Run("--online", "--visits", "5", "wait:3");
        Assert.Contains("AdMob", game.Output);
        Assert.DoesNotContain("Unity Ads", game.Output);

        game.Run("--visits", "7", "wait:3");
        Assert.DoesNotContain("Unity Ads", game.Output);
        Assert.DoesNotContain("AdMob", game.Output);
    }
}
