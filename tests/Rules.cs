// Rule tests: the rules the game rests on. Pure rules run in this process on their own instances;
// the engine's statics are touched by one class only (collection "engine"); rules that need the
// game and its server run in a fresh host process per test (Game).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test here makes its own instances in the test process; no host and no server.
/// </summary>
public class RulesInProcess
{
    [Fact]
    public void EventDispatcherCallsInOrderRemovesAndStillReportsARemovedType()
    {
        var d = new EventDispatcher();
        var seen = new List<string>();
        EventListener.EventListenerDelegate a = e => seen.Add("a:" + e.eventParams), b = e => seen.Add("b:" + e.eventParams);
        Assert.False(d.hasListener("x"));
        d.addEventListener("x", a);
        d.addEventListener("x", b);
        d.addEventListener("y", a);
        // Listeners for "x" run in the order they were added.
        d.dispatchEvent(new Event("x", 1));
        // A type with no listeners calls nothing and throws nothing.
        d.dispatchEvent(new Event("none", 2));
        Assert.Equal(new[] { "a:1", "b:1" }, seen);

        d.removeEventListener("x", a);
        // Only b remains for "x", so only b sees event 3.
        d.dispatchEvent(new Event("x", 3));
        d.removeEventListener("x", b);
        // With both listeners removed, event 4 reaches nobody.
        d.dispatchEvent(new Event("x", 4));
        Assert.Equal(new[] { "a:1", "b:1", "b:3" }, seen);
        // hasListener still reports the type after its last listener is gone.
        Assert.True(d.hasListener("x"));
    }

    [Fact]
    public void WithdrawalConditionsPairEachAmountWithItsUnlocksAndSignDays()
    {
        // The withdrawal table is keyed by amount. Each entry's unlock count and sign-in days are
        // compared as one pair.
        var config = new GameData().tixian_config;
        var expected = new Dictionary<float, (int, int)> {
            // For example, 0.3 needs 10 unlocked items and 1 sign-in day, and 100 needs 50 items
            // and 30 days.
            [0.3f] = (10, 1), [0.5f] = (15, 2), [0.8f] = (25, 3), [1f] = (45, 5), [100f] = (50, 30),
            [150f] = (60, 60), [200f] = (70, 80), [300f] = (80, 100), [500f] = (90, 150), [800f] = (100, 180) };
        Assert.Equal(expected, config.ToDictionary(kv => kv.Key, kv => (kv.Value.count, kv.Value.sign_day)));
    }

    [Fact]
    public void ServerRefusesUnboundOrOverdrawnWithdrawalsSecondClaimsAndRingsNotHeld()
    {
        // The Game constructor starts only the server on a free port; Start is never called.
        using var game = new Game();   // the server alone, on a free port; no host
        var http = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + game.Port + "/") };
        // Every call carries the same type and gid query that the game sends.
        JObject Call(string path, string query) => JObject.Parse(http.GetStringAsync(path + "?type=android&gid=56&" + query).Result);
        // A device login gives the token that every later call uses.
        string token = "token=" + Call("userapp/getwxToken", "device=rules&game=qwbtl")["userinfo"]["token"];
        void Refused(JObject answer)
        {
            // A refusal is any code other than 1, with a message that is not empty.
            Assert.NotEqual(1, (int)answer["code"]);
            Assert.False(string.IsNullOrEmpty((string)answer["msg"]), answer.ToString());
        }

        // 3000 coins become a balance of 0.3, as the balance check below shows.
        Call("qwbtl/coinExchangeRed", token + "&coin=3000");
        // The first refusal comes because no openid is bound yet.
        Refused(Call("gameapi/withdrawalForWx", token + "&money=0.3"));
        Call("gameapi/bindOpenid", token + "&openid=o1");
        // Now bound, but 0.5 is more than the 0.3 held.
        Refused(Call("gameapi/withdrawalForWx", token + "&money=0.5"));
        // Neither refused withdrawal took anything from the balance.
        Assert.Equal(0.3m, (decimal)Call("gameapi/getRedBalance", token)["data"]["money"]);

        // Claiming the same task twice: the first claim succeeds and the second is refused.
        Assert.Equal(1, (int)Call("api/getTaskReward", token + "&taskId=1")["code"]);
        Refused(Call("api/getTaskReward", token + "&taskId=1"));

        // Asks to change tili by 11 with updateType 2 while the user holds 10. After the refusal
        // the count is still 10.
        Refused(Call("api/updateUserInfo", token + "&key=tili&updateType=2&value=11"));
        Assert.Equal(10, (int)Call("api/getUserInfo", token)["data"]["tili"]);
    }
}

/// <summary>
/// xUnit runs tests in one collection one at a time. This class is the one here that drives
/// EngineHost's static engine.
/// </summary>
[Collection("engine")]
public class RulesOnTheEngine
{
    [Fact]
    public void ObjectPoolReusesTheOldestDestroysUntaggedAndClearOnlyEmptiesTheTag()
    {
        // An empty registered scene gives the engine a running scene, so it can own objects and
        // run frames.
        EngineHost.RegisterScene("Empty", () => { });
        EngineHost.Start("Empty");
        var pool = new ObjectPoolModel();
        var prefab = new GameObject("prefab");
        // The pool for "t" is empty, so a and b are new copies of the prefab. loose never came
        // from the pool.
        GameObject a = pool.Get("t", prefab), b = pool.Get("t", prefab), loose = new GameObject("loose");
        pool.Put(a, "t");
        pool.Put(b, "t");
        pool.Put(loose);
        // Put deactivates every object it takes, including the one with no tag.
        Assert.False(a.activeSelf || b.activeSelf || loose.activeSelf);

        // a went in before b, so a comes out first, active again.
        Assert.Same(a, pool.Get("t", prefab));
        Assert.True(a.activeSelf);
        pool.Clear("t");
        // Destroy takes effect at the end of a frame. The destroyed objects compare equal to null
        // only after this frame.
        EngineHost.Frame(0.02f);
        Assert.True(b == null && loose == null);
        // a was handed out before Clear, so Clear leaves it alone.
        Assert.False(a == null);
        Assert.Equal(0, pool.Size("t"));

        // The tag can still be used after Clear; a goes back in and comes out again.
        pool.Put(a, "t");
        Assert.Equal(1, pool.Size("t"));
        Assert.Same(a, pool.Get("t", prefab));
    }
}

/// <summary>
/// Each test runs its own host and talks to it through typed commands and server calls.
/// </summary>
public class RulesInTheGame
{
    [Fact]
    public void AddCoinSendsAPendingGapOnceUpTo10000WithTheNextCallAndAbove10000Only10000()
    {
        using var game = new Game().StartMain();
        game.Send("tap NetModel get_Token");
        // The host replies "ok NetModel.get_Token = <token>". Splitting on "= " keeps the token.
        string token = game.Until("ok NetModel.get_Token = ").Split("= ")[1].Trim();
        void Refused(int coins)
        {
            // A bogus token makes the exchange call fail, so the coins stay pending. The real
            // token is put back afterwards.
            game.Send("tap NetModel set_Token bogus");
            game.Send("tap MoneyUiControl AddCoin " + coins);
            game.Until("金币兑换红包金额返回数据");   // refused: the gap stays pending
            game.Send("tap NetModel set_Token " + token);
        }

        Refused(3000);
        // 3000 pending plus 500 is sent as 3500 in one call.
        game.Send("tap MoneyUiControl AddCoin 500");
        game.Until("\"coin\": 3500");
        // 12000 pending plus 500 is 12500. Only 10000 goes out, which leaves 2500 pending.
        Refused(12000);
        game.Send("tap MoneyUiControl AddCoin 500");
        game.Until("\"coin\": 10000");
        // 2500 pending plus 100 is sent as 2600.
        game.Send("tap MoneyUiControl AddCoin 100");
        game.Until("\"coin\": 2600");
        // 3500 + 10000 + 2600 = 16100 on the server.
        Assert.Equal(16100, (int)game.Api("gameapi/getRedBalance")["data"]["game_coin"]);
        Refused(3000);
        // The newline splits this into two commands in one write, so the second add is sent before
        // the first reply comes back.
        game.Send("tap MoneyUiControl AddCoin 500\ntap MoneyUiControl AddCoin 500");   // the second before the first reply
        game.Until("\"coin\": 500");
        game.Wait(0.5);
        // 16100 + 3000 + 500 + 500 = 20100. The pending 3000 was sent once, not with both adds.
        Assert.Equal(20100, (int)game.Api("gameapi/getRedBalance")["data"]["game_coin"]);
    }

    [Fact]
    public void SaveDayStaticCountsShowsTellsTheServerAndMakesTheTaskClaimableOnce()
    {
        using var game = new Game().StartMain();
        const string row = "TaskView/taskContent/3";   // the "ad" task, counted by each finished video
        game.Send("tap MainUiView OpenWinTask");
        Shows(game, row, "slider_text: 0/3");
        // Reports one finished video, as the Android side would.
        game.Send("tap AndroidCallUnityMethod getAdstate 1");
        Shows(game, row, "slider_text: 1/3");   // the open window redrew on "task_update"
        // Polls the server until it counts the video, with the task not yet claimable.
        Eventually(() => (int)AdTask(game)["pass_count"] == 1 && (int)AdTask(game)["status"] == 0);

        game.Send("tap AndroidCallUnityMethod getAdstate 1");
        game.Send("tap AndroidCallUnityMethod getAdstate 1");
        Shows(game, row, "slider_text: 3/3");
        Eventually(() => (int)AdTask(game)["status"] == 1);
        // With three videos the task is claimable, and the tap claims it.
        game.Send("tap " + row + " BtnClick");
        game.Until("True-----完成每日任务");

        // Claimed: Status went 0 to 1 here and 1 to 2 on the claim, so the row asks no more.
        game.Send("tap MainUiView OpenWinTask");
        game.Send("tap " + row + " BtnClick");
        // The host confirms that the tap ran. Saw then only checks output since that tap.
        game.Until("ok TaskItem.BtnClick");
        game.Wait(1.5);
        Assert.False(game.Saw("完成每日任务"));
    }

    [Fact]
    public void WithdrawalAsksForUnlocksThenSignInsAndRefusesAmountsOf100AndMore()
    {
        using var game = new Game().StartMain();
        // Binds an openid on the server, then has the host fetch the binding again, so the window
        // does not ask to bind.
        game.Api("gameapi/bindOpenid", "&openid=rules");
        game.Send("tap NetControl getWxBindConfig");
        game.Until("获取微信绑定配置信息");
        // At 3000 coins to 0.3, 1000000 coins gives 100.
        game.Send("tap MoneyUiControl AddCoin 1000000");   // a balance of 100
        game.Until("\"coin\": 1000000");

        game.Send("tap MainUiView OpenWinTixian");         // chooses 0.3: 10 unlocks, 1 sign-in
        game.Screen("tj_level_prog_lab: 0/10");
        game.Send("tap RMBView TiXianClick");
        game.Screen("TipText: 累计解锁10个物品可提现");

        // Ten items are caught on the server, then the host reloads the handbook before the amount
        // is chosen again.
        for (int id = 1; id <= 10; id++) game.Api("qwbtl/updateMapCount", "&mapid=" + id + "&count=1");
        game.Send("tap NetControl GetHandbookConfig");
        game.Until("获取图鉴配置信息");
        game.Send("tap RMBView ChooseClick1");
        game.Screen("tj_level_prog_lab: 10/10");
        game.Screen("tj_sign_lab: 签到1次可提现");
        game.Screen("tj_sign_prog_lab: 0/1");
        // With the unlocks done, the next tip asks for the sign-in.
        game.Send("tap RMBView TiXianClick");
        game.Screen("TipText: 连续签到1天可提现");

        game.Send("tap RMBView ChooseClick5");              // 100
        // The tip comes from the window, which sends no withdrawal request even though the server
        // balance is at least 100.
        game.Send("tap RMBView TiXianClick");
        game.Screen("TipText: 余额不足");
        Assert.False(game.Saw("提现请求返回结果"));
        Assert.True((decimal)game.Api("gameapi/getRedBalance")["data"]["money"] >= 100);
    }

    /// <summary>
    /// Reads the daily "ad" task from the server's task list.
    /// </summary>
    static JToken AdTask(Game game) =>
        game.Api("api/getDayTaskList", "&task_type=day_list")["data"].First(t => (string)t["type"] == "ad");

    /// <summary>Prints that object's texts until one holds the text.</summary>
    static void Shows(Game game, string obj, string text)
    {
        // Each try prints the object again and waits 300 ms. Saw only checks output since that
        // print.
        Eventually(() => { game.Send("screen " + obj); Thread.Sleep(300); return game.Saw(text); });
    }

    /// <summary>
    /// Polls every 100 ms and fails once 20 s have passed. The condition is always checked at least
    /// once.
    /// </summary>
    static void Eventually(Func<bool> condition)
    {
        var clock = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 20, "not within 20 s");
            Thread.Sleep(100);
        }
    }
}
