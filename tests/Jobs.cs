// The game's start and play, run as a player runs the game: the host's scenes in their own
// process, the server stand-in on a loopback port, typed commands.
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Each test builds its own Game, which means its own host process, its own test server and its own
/// PlayerPrefs file. The `using` declaration disposes the Game when the test ends, and Dispose
/// stops the host and the server and deletes the prefs file.
/// </summary>
public class StartJobs
{
    [Fact]
    public void LaunchLogsInThenReusesTheLoginAndSendsOtherScenesToLoading()
    {
        // StartMain returns once the ring text is on screen. Start set the mark, and Screen does
        // not move it, so Saw looks at every line since the launch.
        using var game = new Game().StartMain();
        Assert.True(game.Saw("Android device: abcdefggg"));
        game.Stop();
        // The prefs file from the first run is kept, so the host starts from Main holding a saved
        // login.
        game.Start("Main");
        game.Until("添加埋点：25623");              // Load.Start: InitializeOnLoad went back to Loading
        game.Screen("MoneyUiView/ring_text: 10/10");
        // Until and Screen leave the mark where Start put it. Saw therefore checks this whole
        // second launch.
        Assert.False(game.Saw("Android device:"));  // the saved login, no device login

        game.Stop();                                 // a saved token that has expired: device login again
        // Replaces the saved token wherever it appears in the prefs JSON, while the host is
        // stopped. The launch that follows is expected to log in by device again.
        File.WriteAllText(game.Prefs, File.ReadAllText(game.Prefs).Replace(game.Token, "expired"));
        game.StartMain();
        Assert.True(game.Saw("Android device:"));
    }

    [Fact]
    public void LoadingButtonsLogInAgainAndClearTheSavedData()
    {
        using var game = new Game().StartMain();
        // Read from the prefs file, so this is the token that was saved, not one the host holds in
        // memory.
        string first = game.Token;
        // The half-second wait lets the toggle reach PlayerPrefs before Stop sends quit. The check
        // then reads the file on disk.
        game.Send("tap MainUiView ChangeAudio").Wait(0.5).Stop();
        Assert.Contains("AudioSource", File.ReadAllText(game.Prefs));

        // Until only sees output after the tap, so the device-login line must come from
        // ResetStartGame and not from the launch.
        game.Start().Send("tap Load ResetStartGame").Until("Android device:");
        game.Screen("MoneyUiView/ring_text: 10/10");
        Assert.NotEqual(first, game.Token);
        game.Stop();

        // Waits for the host's own reply to the tap before reading the file, so the clear has
        // already run.
        game.Start().Send("tap Load ClearData").Until("ok Load.ClearData");
        Assert.DoesNotContain("AudioSource", File.ReadAllText(game.Prefs));
    }

    [Fact]
    public void MainScreenIsSetUp()
    {
        using var game = new Game().StartMain();
        game.Screen("MoneyUiView/coin_text: 0");
        // The substring "09:5" matches any countdown from 09:50 to 09:59.
        game.Screen("MoneyUiView/online_text: 09:5");
        game.Screen("tixian_tip: ", "再解锁10个物品");
        // Slots 0 and 22 of item_Box hold different items, so these two checks also test the order
        // in which the slots are filled.
        game.Send("tap item_Box/0/0 ToString").Until("= 宝箱");
        game.Send("tap item_Box/22/0 ToString").Until("= coin");
        // A new player has never toggled sound, so the background audio plays from the start.
        game.Send("tap audioSource_audio get_isPlaying").Until("= True");
        game.Send("tap RedPackView get_name").Until("= RedPackView");   // pop-ups registered: new-user packet open
    }

    [Fact]
    public void NewPlayerGetsTheRedPacketThenTheTutorial()
    {
        using var game = new Game().StartMain();
        game.Send("tap RedPackView OpenClick").Screen("GetRedView/money_lab: 6.66元");
        game.Send("tap GetRedView BtnClick").Screen("GuideView/tip_des: 点击套圈开始游戏");
        // The packet is on the server before the tutorial goes on, with the same 6.66 that was
        // shown.
        Assert.Equal("6.66", (string)game.Api("Gameapi/getRedBalance")["data"]["money"]);
        game.Send("press start_pos").Send("release").Until("新手引导第二步");
        game.Send("press right").Until("新手引导第三步");
        // Release, press the start button again, hold it for one second, then release.
        game.Send("release").Send("press start_pos").Wait(1).Send("release").Until("新手引导第三步2");
        game.Until("新手引导第四步");
        // The 1.6 s pause comes before the close tap. Until only looks at lines after that tap.
        game.Wait(1.6).Send("tap GuideView CanCloseGuid").Until("新手引导第五步");
    }

    [Fact]
    public void RoundStartsAndReturnsToTheMainScreen()
    {
        using var game = Game.Returning();
        // Round returns 1.3 s after the release. By then the return button shows and the music
        // button is hidden.
        Assert.True(game.Round().Active("return_btn"));
        Assert.False(game.Active("music_btn"));
        game.Send("tap MainUiView ReturnGame").Wait(1.2);
        Assert.True(game.Active("music_btn"));
        Assert.False(game.Active("return_btn"));
        game.Round().Wait(2.5);
        // The second round launches guide spheres as the first did: one every 0.25 s, each 2 s aloft.
        int Count(string tap, string result) => int.Parse(game.Send(tap).Until(result).Split('=')[1]);
        // Children under guide_box minus those resting in the pool gives the spheres in flight. At
        // 2 s aloft and one every 0.25 s, about 8 fly at once, so the range 1 to 12 leaves room
        // for timing.
        int flying = Count("tap guide_box get_childCount", "get_childCount = ") - Count("tap ObjectPoolModel Size guide_sphere", "Size = ");
        Assert.InRange(flying, 1, 12);
    }

    [Fact]
    public void ArrowsMoveTheRingWithinTen()
    {
        using var game = Game.Returning().Round();
        // Holding right for 6 s drives the ring to its limit. The check that follows reads the x
        // coordinate only.
        game.Send("press right").Wait(6).Send("release");
        string position = game.Send("tap PlayerControl get_localPosition").Until("get_localPosition = (");
        // From "(10.00, 2.79, -11.29)", splitting at '(' and then at ',' gives "10.00".
        Assert.InRange(float.Parse(position.Split('(')[1].Split(',')[0]), 9.9f, 10.1f);
    }
}

public class PlayJobs
{
    /// <summary>Holds the ring to charge and lets go: a ring is thrown.</summary>
    static Game Throw(Game game)
    {
        // Each Wait also fails the test if any fault line has been printed so far.
        game.Send("press PlayerControl").Wait(1);
        return game.Send("release").Wait(0.2);
    }

    [Fact]
    public void ThrowSpendsARingAndAMissResetsTheRingAndTheCamera()
    {
        using var game = Game.Returning().Round();
        // Two throws in a row, so the ring count is expected to go to 9 and then to 8.
        for (int rings = 9; rings >= 8; rings--)
        {
            Throw(game).Screen("MoneyUiView/ring_text: " + rings + "/10");
            // The server's tili must match the count on screen after each throw.
            Assert.Equal(rings, (int)game.Api("api/getUserInfo")["data"]["tili"]);
            game.Until("未套中");
            game.Wait(3);
            Assert.True(game.Active("right"));
            // After the miss, the ring is back at its start position.
            Assert.Contains("(0.00, 2.79, -11.29)", game.Send("tap PlayerControl get_localPosition").Until("get_localPosition = ("));
            // End eases the camera back over 1.5 s, to within a few hundredths of the way.
            string camera = game.Send("tap CameraFollow get_position").Until("get_position = (");
            // Strips the parentheses and splits on ", " to get the camera's three coordinates.
            float[] xyz = camera.Split('(')[1].TrimEnd(')').Split(", ").Select(float.Parse).ToArray();
            var start = Contants.CAMERA_INIT_POS;
            // The distance is summed over x, y and z, and the check passes below 1. The camera
            // text is printed on failure.
            Assert.True(System.Math.Abs(xyz[0] - start.x) + System.Math.Abs(xyz[1] - start.y) + System.Math.Abs(xyz[2] - start.z) < 1, camera);
        }
    }

    [Fact]
    public void CatchingANewItemOpensItsRewardAndTellsTheServer()
    {
        using var game = Throw(Game.Returning().Round());
        // Calling OnTriggerStay with slot 18's object acts as if the thrown ring landed on that
        // item.
        game.Send("tap ItemCollision OnTriggerStay item_Box/18/0").Until("误差距离");
        game.Until("RewardView-----打开的弹窗");
        // The handbook counts add up to 1 across all groups: one item caught.
        Assert.Equal(1, game.Api("Qwbtl/getHandbookConfig")["data"].Sum(g => (int)g["count"]));
        Assert.Contains(game.Api("api/getDayTaskList", "&task_type=day_list")["data"], t => (string)t["type"] == "pass_level" && (int)t["pass_count"] == 1);
        Assert.True(game.Active("RewardView"));
    }

    [Fact]
    public void RewardedVideoAddsRingsUnlessFull()
    {
        using var game = Game.Returning();
        // With all 10 rings held, AddRing only shows a tip.
        game.Send("tap MainUiView AddRing").Screen("TipText: 套圈满满，快去套吧！");
        Throw(game.Round()).Screen("MoneyUiView/ring_text: 9/10");
        // 9 rings plus 10 from the video gives 19. The display may go past the cap of 10.
        game.Send("tap MainUiView AddRing").Screen("MoneyUiView/ring_text: 19/10");
        Assert.Equal(19, (int)game.Api("api/getUserInfo")["data"]["tili"]);

        game.Send("tap MoneyUiControl SpendRing 19").Wait(6);   // no rings left, the missed ring back
        game.Send("press PlayerControl").Screen("MoneyUiView/ring_text: 10/10");
        // The half second lets any second reward reach the server before the count is read.
        game.Wait(0.5);
        Assert.Equal(10, (int)game.Api("api/getUserInfo")["data"]["tili"]);   // one video for the whole press
    }

    [Fact]
    public void SoundSwitchIsRemembered()
    {
        using var game = new Game().StartMain();
        game.Send("tap MainUiView ChangeAudio").Send("tap audioSource_audio get_isPlaying").Until("= False");
        game.Stop();
        // Sound stays off after a restart, which can only come from the saved prefs.
        game.StartMain().Send("tap audioSource_audio get_isPlaying").Until("= False");
    }
}
