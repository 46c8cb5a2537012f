// The windows of the main screen and the calls that come from outside it, run as a player runs
// the game.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// Each test drives a main-screen window or an outside call through one host and checks the server
/// after it.
/// </summary>
public class ScreenJobs
{
    /// <summary>A returning player (packet taken); `before` runs on the server before the second start.</summary>
    static Game Returning(Action<Game> before)
    {
        // The first start takes the new-user packet, so the second start has no packet and no
        // tutorial.
        var game = new Game().StartMain();
        game.Send("tap RedPackView OpenClick").Screen("GetRedView/money_lab: 6.66元");
        // Runs before Stop, so server changes and Locale take effect at the second start.
        before(game);
        game.Stop();
        return game.StartMain();
    }

    /// <summary>Opens a main-screen window and waits until it is shown.</summary>
    static Game Open(Game game, string method, string window)
    {
        // Waits for the window's open line, then checks that the window object is active.
        game.Send("tap MainUiView " + method).Until(window + "-----打开的弹窗");
        Assert.True(game.Active(window));
        return game;
    }

    [Fact]
    public void SignInGivesTodaysRingsAndTheServerKeepsItSigned()
    {
        using var game = Open(Game.Returning(), "OpenWinSign", "SignView");
        // Day 1 offers 5 rings before signing in.
        game.Screen("SignView/sign_Box/Day1/SignDes: X5");
        game.Send("tap SignView SignClick").Screen("GetRewardView/reward_num: X5");
        Assert.False(game.Active("SignView"));
        var day1 = game.Api("api/getSginList")["data"][0];
        // The server marks day 1 with state "1".
        Assert.Equal("1", (string)day1["state"]);
        // 10 rings plus 5 for signing in gives 15.
        game.Screen("MoneyUiView/ring_text: 15/10");
    }

    [Fact]
    public void LoginTaskIsClaimedForItsRings()
    {
        using var game = Open(Game.Returning(), "OpenWinTask", "TaskView");
        // Row 0 is the daily login task.
        game.Screen("taskContent/taskItem(Clone)/des: 每日登录游戏");
        game.Send("tap TaskView/taskContent/0 BtnClick").Screen("GetRewardView/reward_num: X10");
        Assert.False(game.Active("TaskView"));
        // Status 2 on the server: the task has been claimed.
        Assert.Equal(2, (int)game.Api("api/getDayTaskList", "&task_type=day_list")["data"][0]["status"]);
    }

    [Fact]
    public void AlbumShowsProgressTurnsPagesAndOpensACaughtItemsRedPacket()
    {
        // Item 1 is marked caught on the server before the second start, so the album shows it.
        using var game = Returning(g => g.Api("Qwbtl/updateMapCount", "&mapid=1&count=1"));
        Open(game, "OpenWinGoods", "ExhibitionView");
        // Any line under ExhibitionView with ": 1/" shows one item caught.
        game.Screen("ExhibitionView/", ": 1/");
        string first = game.Send("tap ExhibitionView/content get_anchoredPosition").Until("get_anchoredPosition = ");
        // The page slide takes time, so the position is read after 1.3 s.
        game.Send("tap ExhibitionView RightBtn").Wait(1.3);
        string second = game.Send("tap ExhibitionView/content get_anchoredPosition").Until("get_anchoredPosition = ");
        Assert.NotEqual(first, second);
        game.Send("tap ExhibitionView LeftBtn").Wait(1.3);
        // Compares the text after '=', so the content is back where the first page was.
        game.Send("tap ExhibitionView/content get_anchoredPosition").Until(first.Split('=')[1].Trim());
        game.Send("tap ExhibitionView/content/0/0 BtnClick").Until("RedPackView-----打开的弹窗");
        // The red packet opened from the album carries open_type 11.
        game.Until("11open_type");
        Assert.False(game.Active("ExhibitionView"));
        game.Send("tap RedPackView OpenClick").Screen("GetRedView/money_lab: ");
        game.Send("tap GetRedView BtnClick").Wait(0.5);
        string balance = (string)game.Api("Gameapi/getRedBalance")["data"]["money"];
        // The packet for this item has been taken, so the tap opens nothing and the balance stays
        // the same.
        game.Send("tap ExhibitionView/content/0/0 BtnClick").Wait(1);   // claimed: opens nothing
        Assert.False(game.Saw("RedPackView-----打开的弹窗"));
        Assert.True(game.Active("ExhibitionView"));
        Assert.Equal(balance, (string)game.Api("Gameapi/getRedBalance")["data"]["money"]);
    }

    [Fact]
    public void WheelSpinsToAPrizeThenTheWindowComesBack()
    {
        using var game = Open(Game.Returning(), "OpenWinTurnTable", "TurntableView");
        // Waits for any window-open line, because the prize decides which window opens.
        game.Send("tap TurntableView TurnClick").Until("-----打开的弹窗");   // after the ~4 s spin
        Assert.False(game.Active("TurntableView"));
        // The prize window is GetRewardView, or RedPackView if not.
        string window = game.Active("GetRewardView") ? "GetRewardView" : "RedPackView";
        Assert.True(game.Active(window));
        // Closing the prize window brings the wheel window back.
        game.Send("tap " + window + " CloseWin").Wait(0.5);
        Assert.True(game.Active("TurntableView"));
        Assert.Equal(3, (int)game.Api("api/luckyDraw")["data"]["left"]);
    }

    [Fact]
    public void WithdrawalAsksToBindThenPaysAfterTheSignInAndLogsIt()
    {
        using var game = Returning(g =>
        {
            for (int id = 1; id <= 10; id++) g.Api("qwbtl/updateMapCount", "&mapid=" + id + "&count=1");
            // LC_ALL applies from the second start, so amounts are written with a decimal comma.
            g.Locale = "de_DE.UTF-8";   // the player's device writes 0,3
        });
        Open(game, "OpenWinTixian", "RMBView");
        game.Send("tap RMBView TiXianClick").Wait(0.3);
        // No account is bound yet, so the withdraw tap opens the bind window.
        Assert.True(game.Active("winBindWX"));
        game.Send("tap AndroidCallUnityMethod bindWXSuccess {\"openid\":\"w\",\"name\":\"n\",\"country\":\"CN\",\"iconurl\":\"u\"}").Screen("TipText: 绑定微信成功");
        // The second command is sent in the same write, before the sign-in reply comes back.
        game.Send("tap RMBView SignClick\ntap RMBView ChooseClick2");   // another amount chosen before the reply
        // Choosing 0.3 again must show the sign-in as done.
        game.Send("tap RMBView ChooseClick1").Screen("tj_sign_prog_lab: 1/1");
        game.Send("tap RMBView TiXianClick").Screen("TipText: 提现申请已提交");
        // 6.66 − 0.3 = 6.36 on the server, even with the device writing 0,3.
        Assert.Equal(6.36m, (decimal)game.Api("gameapi/getRedBalance")["data"]["money"]);
        game.Send("tap RMBView openWinLog").Screen("winLog/logBox/logItem1", "金额  0.3");
        game.Send("tap RMBView openWinHelp").Wait(0.2);
        Assert.True(game.Active("winHelp"));
    }

    [Fact]
    public void MoreGamesCarouselLoadsImagesAndDownloadsThroughAndroid()
    {
        using var game = Open(Game.Returning(), "OpenWinMoreGame", "MoreGameView");
        // The carousel starts on the first game, and ClickBtn 1 moves it to the second.
        game.Screen("MoreGameView/", "欢乐消消乐");
        game.Send("tap MoreGameView ClickBtn 1").Screen("MoreGameView/", "疯狂赛车");
        // The half second lets the picture load into a Texture2D.
        game.Wait(0.5).Send("tap MoreGameView/gameBigImage get_texture").Until("get_texture = ", "Texture2D");
        // The download goes to Android with the second game's apk and name.
        game.Send("tap MoreGameView ClickDown").Until("AndroidJavaObject.Call downloadApk(", "game2.apk", "疯狂赛车");
    }

    [Fact]
    public void OnlineRedPacketIsReadyAtZeroAndTheCountdownStartsAgain()
    {
        using var game = Returning(g => { });
        game.Stop();
        // Edited while the host is stopped, so the next start reads online count 0 and online time
        // 2.
        var prefs = JObject.Parse(File.ReadAllText(game.Prefs));
        prefs["loginDataOnlinecount"] = 0;
        prefs["loginDataOnlinetime"] = 2;
        File.WriteAllText(game.Prefs, prefs.ToString());
        game.StartMain().Screen("MoneyUiView/online_text: 可领取");
        // The online red packet opens with open_type 4.
        game.Send("tap MainUiView OpenWinOnlineRed").Until("4open_type");
        game.Send("tap RedPackView OpenClick").Until("GetRedView-----打开的弹窗");
        // Taking it starts the countdown again, from 09:5x.
        game.Send("tap GetRedView BtnClick").Screen("MoneyUiView/online_text: 09:5");
    }

    [Fact]
    public void AndroidCallsBindTheAccountReportAdsAndShowAToast()
    {
        using var game = Game.Returning();
        game.Send("tap AndroidCallUnityMethod bindWXSuccess {\"openid\":\"w\",\"name\":\"n\",\"country\":\"CN\",\"iconurl\":\"u\"}").Screen("TipText: 绑定微信成功");
        // The binding from the Android call reaches the server.
        Assert.Equal(1, (int)game.Api("api/getWxbinding")["data"]["isBind"]);
        game.Send("tap AndroidCallUnityMethod getAdstate 1").Until("视频回调：True");
        game.Wait(1);   // a watched video counts for the daily "ad" task
        Assert.Contains(game.Api("api/getDayTaskList", "&task_type=day_list")["data"], t => (string)t["type"] == "ad" && (int)t["pass_count"] == 1);
        // The test call goes back out to Android as a toast with the same text.
        game.Send("tap AndroidCallUnityMethod test hello").Until("AndroidJavaObject.Call showToast(hello)");
    }

    /// <summary>Whether the object at that path (which may be inactive) is shown.</summary>
    static bool Shown(Game game, string path) =>
        game.Send("tap " + path + " get_isActiveAndEnabled").Until("get_isActiveAndEnabled = ").EndsWith("True");

    static int Children(Game game, string path) =>
        int.Parse(game.Send("tap " + path + " get_childCount").Until("get_childCount = ").Split('=')[1]);

    [Fact]
    public void ObjectPoolButtonsHandOutReturnAndClear()
    {
        using var game = Game.Returning();
        // Hands out one object, then a second, so children 0 and 1 are both shown.
        game.Send("tap ObjectPoolView OnClick1").Send("tap ObjectPoolView OnClick3").Wait(0.2);
        Assert.True(Shown(game, "ObjectPoolView/0") && Shown(game, "ObjectPoolView/1"));
        // OnClick2 returns child 0 to the pool, which hides it.
        game.Send("tap ObjectPoolView OnClick2").Wait(0.2);
        Assert.False(Shown(game, "ObjectPoolView/0"));
        game.Send("tap ObjectPoolView OnClick1").Wait(0.2);
        Assert.True(Shown(game, "ObjectPoolView/0"));     // the returned one is handed out again
        // The object reused from the pool keeps the child count at 2.
        Assert.Equal(2, Children(game, "ObjectPoolView"));
        game.Send("tap ObjectPoolView OnClick4").Wait(0.2);
        Assert.False(Shown(game, "ObjectPoolView/1"));
        game.Send("tap ObjectPoolView OnClick7").Wait(0.3);
        // Clearing destroys the pooled child 1 and keeps child 0, which is still handed out.
        Assert.Equal(1, Children(game, "ObjectPoolView"));  // the pooled one is destroyed, the handed-out one kept
    }

    [Fact]
    public void ServerCallsWithoutAScreenMarkTheTryPlayAndCountOnlineTime()
    {
        using var game = Game.Returning();
        game.Send("tap DynamicNetRequest updatePromoteTryPlayStatus 2").Wait(1);
        // The game at list index 1 is marked tried, and the one at index 0 is not.
        Assert.Equal(1, (int)game.Api("gameapi/getAppGamePromoteConfig")["data"]["list"][1]["tryPlayStatus"]);
        Assert.Equal(0, (int)game.Api("gameapi/getAppGamePromoteConfig")["data"]["list"][0]["tryPlayStatus"]);
        game.Send("tap DynamicNetRequest updateOnlinedata").Until("修改在线时长成功!");
        // The online data the server sends back shows one online count.
        game.Until("获得在线时长红包数据", "\"online_count\":1");
        Assert.Equal(1, (int)game.Api("qwbtl/getOnlineData")["data"]["online_count"]);
    }
}
