/*
 * Runs the host straight onto a track with --scene, or through the menu, and feeds it race events
 * as steps: drift with points and a multiplier, hit, slide with a sideways speed, wait for game
 * time, and finish. The screens show the drift texts, tyre smoke, the race clock and the finish
 * panel. The saved file shows coins, bests and what reached Play Games.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>A race on a track, the showroom spin and the keep-alive sound.</summary>
public class TrackTests
{
    [Fact]
    public void ABarrierHitBanksTheComboAndResetsTheLookTwoSecondsLater()
    {
        using Game game = new Game();
        // 200 points at a 2.7 multiplier bank 200 × 2 = 400 on the hit. The total stays green at
        // scale 1.5 through 1.9 s and is reset at 2 s, when LiveDrift empties.
        string[] screen = game.Run("--scene", "1", "drift:200:2.7", "hit", "wait:1.9", "wait:0.1");
        Assert.Contains("DriftTotal: \"400\" colour RGBA(0, 1, 0, 1) scale 1.5\n    LiveDrift: \"200\"\n    Multiplier: \"\"\n", screen[2]);
        Assert.Contains("DriftTotal: \"400\" colour RGBA(0, 1, 0, 1) scale 1.5", screen[3]);
        Assert.Contains("DriftTotal: \"400\"\n    LiveDrift: \"\" colour RGBA(0.984, 1, 0.737, 1)\n", screen[4]);
    }

    [Fact]
    public void ABarrierHitBanksOnlyTheMultipliersWholePartAndOnlyOnce()
    {
        using Game game = new Game();
        // 200 at 1.9 banks 200 × 1. The second hit finds nothing left to bank, and 300 at 0.5
        // banks 300 × 0, so the total stays 200.
        string[] screen = game.Run("--scene", "1", "drift:200:1.9", "hit", "hit", "drift:300:0.5", "hit");
        Assert.Contains("DriftTotal: \"200\"", screen[2]);
        Assert.Contains("DriftTotal: \"200\"", screen[3]);
        Assert.Contains("DriftTotal: \"200\"", screen[5]);
    }

    [Fact]
    public void TheFinishSettlesCoinsBestsAndLeaderboards()
    {
        using Game game = new Game();
        // DriftCoins 1500 is the 1000 score × 1.5. TimeCoins 1199 is 119.921875 s × 10, shown as a
        // whole number. The saved total 7500 + 1500 + 1199.21875 = 10199.21875 is written as
        // 10199.219.
        string[] screen = game.Run("--online", "ParaSatinAl", "WatchVideo", "CarSelect", "LevelSelect", "wait:2.5", "drift:1000:1", "finish");
        // The finish comes 0.078125 s into the run: 119.921875 s under the limit of 120.
        Assert.Contains("Play Games: LEADERBOARD_ID_DRIFT_TRACK_1 gets 1000\nPlay Games: LEADERBOARD_ID_DRIFT_TIME_1 gets 0\n", screen[7]);
        Assert.Contains("FinishPanel\n    Score: \"1000\"\n    ScoreShadow: \"1000\"\n    Time: \"0:00:000\"\n    BestTime: \"0:00:000\"\n    BestDrift: \"1000\"\n"
            + "    Coins: \"2699\"\n    TimeCoins: \"1199\"\n    DriftCoins: \"1500\"\n", screen[7]);
        Assert.Equal("10199.219", game.Saved("ToplamPara"));
        Assert.Equal("1000", game.Saved("BestDrift1"));
        Assert.Equal("0.078125", game.Saved("BestTime1"));
    }

    [Fact]
    public void NoTimeCoinsAtTheTimeLimit()
    {
        using Game game = new Game();
        // At this wait the clock reaches the limit, so only the 100 × 1.5 drift coins are paid.
        string[] screen = game.Run("--scene", "1", "drift:100:1", "wait:119.9375", "finish");
        Assert.Contains("Coins: \"150\"\n    TimeCoins: \"0\"\n    DriftCoins: \"150\"\n", screen[3]);
        Assert.Equal("150", game.Saved("ToplamPara"));
    }

    [Fact]
    public void ABestDriftIsKeptWhenNotBeaten()
    {
        using Game game = new Game();
        game.Save("BestDrift1=5000");
        // A 1000 drift under the saved 5000 neither goes to the track board nor changes the saved
        // best.
        string[] screen = game.Run("--scene", "1", "drift:1000:1", "finish");
        Assert.Contains("BestDrift: \"5000\"", screen[2]);
        Assert.DoesNotContain("DRIFT_TRACK_1", game.Output);
        Assert.Equal("5000", game.Saved("BestDrift1"));
    }

    [Fact]
    public void ABestTimeIsReplacedWhenBeatenAndKeptWhenNot()
    {
        using Game game = new Game();
        game.Save("BestTime1=75.5");
        // The board gets the time in whole seconds, 15, while the file keeps 15.03125.
        string[] screen = game.Run("--scene", "1", "wait:15", "finish");
        Assert.Contains("Play Games: LEADERBOARD_ID_DRIFT_TIME_1 gets 15", screen[2]);
        Assert.Contains("Time: \"0:15:000\"\n    BestTime: \"0:15:000\"", screen[2]);
        Assert.Equal("15.03125", game.Saved("BestTime1"));

        game.Save("BestTime1=5.5");
        // Ten seconds does not beat 5.5, so the old best stays and no time is sent.
        screen = game.Run("--scene", "1", "wait:10", "finish");
        Assert.Contains("Time: \"0:10:000\"\n    BestTime: \"0:05:000\"", screen[2]);
        Assert.DoesNotContain("DRIFT_TIME_1", game.Output);
        Assert.Equal("5.5", game.Saved("BestTime1"));
    }

    [Fact]
    public void LeaderboardsTakeScoresOnlyFromScenesOneToFifteen()
    {
        using Game game = new Game();
        // Scene 15 sends to Play Games. Scene 16 sends nothing, yet still saves BestDrift16.
        game.Run("--scene", "15", "drift:100:1", "finish");
        Assert.Contains("Play Games: LEADERBOARD_ID_DRIFT_TRACK_15 gets 100\nPlay Games: LEADERBOARD_ID_DRIFT_TIME_15 gets 0\n", game.Output);

        game.Run("--scene", "16", "drift:100:1", "finish");
        Assert.DoesNotContain("Play Games", game.Output);
        Assert.Equal("100", game.Saved("BestDrift16"));
    }

    [Fact]
    public void TheRaceClockCountsGameTime()
    {
        using Game game = new Game();
        // The clock reads 1.03125 after one second and 2.03125 after two, so each wait adds
        // exactly its length.
        string[] screen = game.Run("--scene", "1", "wait:1", "wait:1");
        Assert.Contains("GameController: clock 1.03125\n", screen[1]);
        Assert.Contains("GameController: clock 2.03125\n", screen[2]);
    }

    [Fact]
    public void TyresSmokeOnlyAboveASidewaysSpeedOfFourAndAHalf()
    {
        using Game game = new Game();
        // 4.51 smokes, 4.5 does not, and -5 does, so the sideways speed counts by size, not sign.
        string[] screen = game.Run("--scene", "1", "slide:4.51", "slide:4.5", "slide:-5");
        Assert.Contains("SmokeLeft: smoking\n    SmokeRight: smoking\n", screen[1]);
        Assert.Contains("SmokeLeft: no smoke\n    SmokeRight: no smoke\n", screen[2]);
        Assert.Contains("SmokeLeft: smoking\n    SmokeRight: smoking\n", screen[3]);
    }

    [Fact]
    public void AShowroomCarSpinsTwentyFiveDegreesASecond()
    {
        using Game game = new Game();
        // The car stands at 0.78 degrees at start and at 25.78 one second later.
        string[] screen = game.Run("wait:1");
        Assert.Contains("Car0: angle 0.78\n", screen[0]);
        Assert.Contains("Car0: angle 25.78\n", screen[1]);
    }

    [Fact]
    public void TheFirstSoundSurvivesTheLoadAndTheTracksCopyGoes()
    {
        using Game game = new Game();
        // After scene 1 loads through the menu, exactly one Sound line is left, at volume 0.4.
        string[] screen = game.Run("CarSelect", "LevelSelect", "wait:2.5");
        Assert.Contains("(scene 1)", screen[3]);
        Assert.Single(Regex.Matches(screen[3], "^  Sound", RegexOptions.Multiline));
        Assert.Contains("  Sound: volume 0.4\n", screen[3]);
    }
}
