/*
 * Drives the host as the console would, one command string at a time, while capturing everything
 * printed through Console.SetOut. Tests check the returned status lines, the printed log and the
 * saved preferences. Each test seeds the Mute, MaxScore and GameCount preferences before building
 * a Host, because those values live in one temp file that every Host reads. A new Host reloads the
 * menu through Load, which replaces the static scene list, so a test that calls Start again begins
 * from a fresh menu.
 */
using SkiaSharp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test types commands into the host, as a user would, and reads what it prints.
public class JobTests
{
    /// <summary>
    /// Collects everything the scripts and stubs print. It is never cleared, so later checks search
    /// the whole test's output so far.
    /// </summary>
    readonly StringWriter output = new();
    Host host;

    /// <summary>
    /// Preferences are written before the Host is built so the menu's scripts read them in their
    /// first Awake and Start. Output is redirected first so the sign-in line is caught. The
    /// defaults mean unmuted, a best of 0 and one game played.
    /// </summary>
    void Start(float mute = 0, float best = 0, float games = 1)
    {
        PlayerPrefs.SetFloat("Mute", mute);
        PlayerPrefs.SetFloat("MaxScore", best);
        PlayerPrefs.SetFloat("GameCount", games);
        Console.SetOut(output);
        host = new Host();
    }

    /// <summary>
    /// Runs the commands in order and returns only the status after the last one.
    /// </summary>
    string Run(params string[] commands) => commands.Aggregate("", (_, command) => host.Run(command));

    /// <summary>
    /// The named object must be active, since Find skips inactive ones.
    /// </summary>
    bool Playing(string name) => GameObject.Find(name).GetComponent<AudioSource>().isPlaying;

    [Fact]
    public void StartGameButtonLoadsGame()
    {
        Start();
        Assert.StartsWith("Game: score 0,", Run("click start_game_button"));
        Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));
    }

    [Fact]
    public void MuteFlipsThePrefAndSilencesSoundsAndVibration()
    {
        Start();
        Assert.Equal("Main_menu: mute label MUTE", host.Status());
        Assert.Equal("Main_menu: mute label Unmute", Run("click mute_button"));
        // A second Host, with no new Start, reads the mute value the click saved, so its label
        // shows that the setting persisted.
        host = new Host();
        Assert.Equal("Main_menu: mute label UNMUTE", host.Status());
        Run("click rate_button");
        Assert.False(Playing("rate_button"));
        Assert.Contains("swim off", Run("click start_game_button", "touch 540 480", "drag 800 300", "wait 1"));
        Run("hit");
        Assert.False(Playing("lose_menu"));
        Assert.DoesNotContain("vibrate", output.ToString());
        Assert.Equal("Main_menu: mute label Mute", Run("click main_menu_button", "click mute_button"));
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        Start();
        Run("click rate_button");
        Assert.Contains("open URL: https://play.google.com/store/apps/details?id=", output.ToString());
    }

    [Fact]
    public void ExitAndBackQuitFromTheMenuAndBackReturnsToItElsewhere()
    {
        Start();
        Assert.Equal("Main_menu: quit", Run("click exit_button"));
        Start();
        Assert.Equal("Main_menu: quit", Run("back"));
        Start();
        Assert.Equal("Main_menu: mute label MUTE", Run("click start_game_button", "hit", "back"));
        Assert.Equal("Record", Run("click start_game_button", "hit", "click sharescene_button"));
        Assert.Equal("Main_menu: mute label MUTE", Run("back"));
        Assert.False(host.quit);
    }

    [Fact]
    public void PlayGamesSignsInAndTheLeaderboardShowsTheReportedBest()
    {
        Start();
        Assert.True(Social.localUser.authenticated);
        // 199 frames at 0.1 s is 19.9 s of play before the hit. The best shown comes from the Play
        // Games stub's in-memory record of reported scores.
        Run("click start_game_button", "touch 540 480", "wait 199", "hit", "click main_menu_button", "click records_button");
        Assert.Contains("leaderboard YOUR_LEADERBOARD_ID, best 20", output.ToString());
    }

    [Fact]
    public void TouchesInTheLowerHalfSteerAndTheScoreCountsFromTheFirst()
    {
        Start();
        Assert.StartsWith("Game: score 0,", Run("click start_game_button", "wait 10"));
        Assert.StartsWith("Game: score 1,", Run("touch 540 480", "wait 10"));
        Assert.Contains("boat (0.82, 1.93) heading -62, controller (0.82, -3.07), stay True", Run("drag 800 300"));
        Assert.Contains("stay False, swim on", Run("wait 1"));
        Assert.Contains("heading 0, controller (0.82, -3.07), stay True, swim off", Run("wait 20"));
    }

    [Fact]
    public void TouchesOutsideTheLowerHalfOfTheViewAreIgnored()
    {
        Start();
        const string still = "boat (0.00, 2.50) heading 0, controller (0.00, -2.50)";
        // y 1500 is above the screen's middle at 960.
        Assert.Contains(still, Run("click start_game_button", "touch 540 1500"));
        // x 1100 lies beyond the 1080-pixel width.
        Assert.Contains(still, Run("drag 1100 300"));
        // y -10 lies below the bottom of the screen.
        Assert.Contains(still, Run("drag 540 -10"));
        Assert.Contains("boat (0.00, 3.50) heading 0, controller (0.00, -1.50)", Run("drag 540 960"));
    }

    [Fact]
    public void HintsFadeOnceTheRunStarts()
    {
        Start();
        Assert.Contains("hints alpha 1.00/1.00", Run("click start_game_button", "wait 5", "touch 540 480"));
        Assert.Contains("hints alpha 0.10/0.10", Run("wait 3"));
        Assert.Contains("hints alpha 0.00/0.00", Run("wait 1"));
    }

    [Fact]
    public void HitEndsTheRunAndShowsTheLoseMenu()
    {
        // A game count seeded as 4 must read 5 once the run has ended.
        Start(games: 4);
        Run("click start_game_button", "touch 540 480", "wait 19", "hit");
        Assert.Matches("score 2, .* controller hidden, stay True \\(stopped\\), .* lose menu: score 2, best 2$", Run("drag 800 300", "hit", "wait 10"));
        Assert.True(Playing("lose_menu"));
        Assert.Contains("vibrate\nPlay Games: score 2 reported", output.ToString());
        Assert.Equal((2, 5), (PlayerPrefs.GetFloat("MaxScore"), PlayerPrefs.GetFloat("GameCount")));
    }

    [Fact]
    public void TheBestIsKeptWhenNotBeaten()
    {
        Start(best: 5);
        Assert.EndsWith("lose menu: score 0, best 5", Run("click start_game_button", "hit"));
        Assert.Equal(5, PlayerPrefs.GetFloat("MaxScore"));
        Assert.DoesNotContain("reported", output.ToString());
    }

    [Fact]
    public void AdsShowTheInterstitialOnTheFirstOfEveryTenLosses()
    {
        // A game count of 0 makes this first loss show the interstitial; after the restart, the
        // next loss shows only the banner.
        Start(games: 0);
        Run("click start_game_button", "hit");
        Assert.Contains("Ads: interstitial loaded", output.ToString());
        Assert.EndsWith("Ads: banner shown\nads show\nTrue\nAds: interstitial shown\ninertitial show\n", output.ToString());
        Run("click restart_button", "hit");
        Assert.Contains("Ads: banner hidden", output.ToString());
        Assert.EndsWith("Ads: banner shown\nads show\n", output.ToString());
    }

    [Fact]
    public void LoseMenuRestartsOrLeaves()
    {
        Start();
        Assert.Equal("Game: score 0, boat (0.00, 2.50) heading 0, controller (0.00, -2.50), stay False, swim off, hints alpha 1.00/1.00",
            Run("click start_game_button", "touch 540 480", "wait 20", "hit", "click restart_button"));
        Assert.StartsWith("Main_menu:", Run("hit", "click main_menu_button"));
        Assert.Equal("Record", Run("click start_game_button", "hit", "click sharescene_button"));
    }

    [Fact]
    public void ShareWritesAPngOfTheScreenAndSharesTheBest()
    {
        Start(best: 7);
        // The file is deleted first so DecodeBounds cannot read one left by an earlier run. The
        // expected 1080 by 1920 size is the Screen size the Host sets.
        string file = Path.Combine(Path.GetTempPath(), "shared img.png");
        File.Delete(file);
        Run("click start_game_button", "hit", "click sharescene_button", "click share_button");
        SKImageInfo png = SKBitmap.DecodeBounds(file);
        Assert.Equal((1080, 1920), (png.Width, png.Height));
        Assert.Contains("share: My record in Elusive Swimmer | My record in the Elusive Swimmer is 7! Download: https://play.google.com/store/apps/details?id=com.velrotix.elusiveswimmer | " + file, output.ToString());
        Assert.Equal(255, GameObject.Find("share_button icon").GetComponent<Image>().color.a);
    }
}
