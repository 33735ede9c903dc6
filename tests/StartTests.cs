/*
 * These tests drive the game from a first launch through its start scenes using typed TestGame
 * commands, and check both the screen text and the server's request log. Game statics and the
 * server's player table carry over between tests. Each test therefore starts with Fresh or
 * Relaunch, and resets in finally blocks any static it changes. Request-log checks record the
 * log's Count first, so that only requests sent after that point are compared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>The start (Loading, Login), login and register, version check, back key, the server calls.</summary>
public class StartTests
{
	/// <summary>
	/// Looks up the server's player by the client's user id; this is null when no login reached the
	/// server.
	/// </summary>
	static Player Me { get { return TestGame.Server.Find(PlayerInfo.Get.UserId); } }

	/// <summary>
	/// Skips the entries logged before index from, so a test compares only the request codes its
	/// own steps produced.
	/// </summary>
	static string[] NewRequests(int from)
	{
		return TestGame.Server.Requests.Skip(from).ToArray();
	}

	[Fact]
	public void StartsInLoadingThenShowsLogin()
	{
		TestGame.Fresh();
		Assert.Equal("Loading", EngineHost.CurrentScene);
		string loading = TestGame.Do("wait 0.5", "show");
		Assert.Contains("Logo [logo]", loading);
		Assert.DoesNotContain("HelpTip", loading);
		TestGame.Do("wait 2");
		Assert.Equal("Login", EngineHost.CurrentScene);
		Assert.Contains("StartBtn [btn_start]\n      Label: 开始游戏", TestGame.Show());
	}

	[Fact]
	public void FirstLaunchRegistersNextLaunchLogsInAsTheSamePlayer()
	{
		TestGame.Fresh();
		TestGame.Do("wait 3");
		Player p = Me;
		Assert.Equal(p.SqlId, PlayerInfo.Get.SqlId);
		p.Money = 300;
		p.Gate = 4;
		p.Star = 9;
		p.Tools["75001"] = 6;
		p.Tools["75003"] = 2;
		PlayerInfo.Get.PhysicalNum = 10;
		// Six hundred seconds offline at one point per 120-second interval adds 5, so PhysicalNum
		// goes from 10 to 15 below.
		PlayerInfo.Get.LastLoginSeconds = TimeUTCUtils.UniversalTime - 600;
		int from = TestGame.Server.Requests.Count;
		TestGame.Relaunch();
		TestGame.Do("wait 3");
		// Code "1" is a register request, and the relaunch must not send one: the prefs file alone
		// identifies the same player.
		Assert.DoesNotContain("1", NewRequests(from));
		PlayerInfo me = PlayerInfo.Get;
		// The server tool ids map to the client fields as 75001 to EyeNum and 75003 to CleanNum.
		Assert.Equal(new object[] { p.SqlId, 300, 4, 9, 6, 2, 15 },
			new object[] { me.SqlId, me.GlodNum, me.MaxGate, me.StarNum, me.EyeNum, me.CleanNum, me.PhysicalNum });
	}

	[Fact]
	public void SettingsOpenAndCloseChooseHeroAndStartGoesThroughLoading()
	{
		TestGame.Fresh();
		Assert.DoesNotContain("ChooseHeroBtn", TestGame.Do("wait 3", "show"));
		Assert.Contains("ChooseHeroBtn", TestGame.Do("click SettingBtn", "wait 1", "show"));
		Assert.Equal(Vector3.one, TestGame.Find("AboutBtn").transform.localScale);
		Assert.Contains("Shadow [shadow]", TestGame.Do("click ChooseHeroBtn", "show"));
		Assert.DoesNotContain("Shadow", TestGame.Do("click BackBtn", "show"));
		TestGame.Do("click SettingBtn", "wait 1");
		// The closed settings panel leaves its buttons at zero scale, so they drop out of show and
		// click.
		Assert.Equal(Vector3.zero, TestGame.Find("AboutBtn").transform.localScale);
		Assert.DoesNotContain("ChooseHeroBtn", TestGame.Do("show"));
		Assert.Equal("nothing to click: ChooseHeroBtn\n", TestGame.Do("click ChooseHeroBtn"));
		TestGame.Do("click StartBtn", "wait 0.5");
		Assert.Equal("Loading", EngineHost.CurrentScene);
		string tip = TestGame.Text("HelpTip");
		// \r is stripped and a trailing \n appended so the tip also matches as the last field of
		// the file's last row.
		Assert.Contains("," + tip + "\n", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "GameText.csv")).Replace("\r", "") + "\n");
		TestGame.Do("wait 3");
		Assert.Equal("MenuMain", EngineHost.CurrentScene);
	}

	[Fact]
	public void VersionCheckReadsChannelAndServerAndTheAlertOpensTheAddress()
	{
		// Version and channel are statics, so the finally block restores the defaults the other
		// tests expect.
		TestGame.Server.Version = "100002";
		Device.ChannelCode = "9";
		try
		{
			TestGame.Fresh();
			TestGame.Do("wait 3");
			Assert.Equal(new[] { "9", "100002", TestGame.Server.UpdateUrl },
				new[] { GameInfo.GameChannelID, GameInfo.MaxGameVersion, GameInfo.GameUpdateUrl });
			GameUpdateAlertMono.Show();
			Assert.Contains("发现新版本", TestGame.Do("wait 0.5", "show"));
			TestGame.Do("click UpdateBtn");
			Assert.Equal(TestGame.Server.UpdateUrl, EngineHost.OpenedUrls.Last());
		}
		finally
		{
			TestGame.Server.Version = "100000";
			Device.ChannelCode = "1";
		}
	}

	[Fact]
	public void EscapeAsksToExitCancelClosesOkExits()
	{
		TestGame.Fresh();
		Assert.Contains("Content: 您确定要退出游戏?", TestGame.Do("wait 3", "key Escape", "wait 0.5", "show"));
		// The exit dialog pauses the game, and cancel must set timeScale back to 1.
		Assert.Equal(0f, Time.timeScale);
		Assert.DoesNotContain("退出游戏", TestGame.Do("click cancelBtn", "wait 0.5", "show"));
		Assert.Equal(1f, Time.timeScale);
		Device.Calls.Clear();
		TestGame.Do("key Escape", "wait 0.5", "click okBtn", "wait 0.5");
		Assert.Contains("Exit", Device.Calls);
		Assert.True(EngineHost.QuitRequested);
		// Cleared so that later tests do not inherit a quit request.
		EngineHost.QuitRequested = false;
	}

	[Fact]
	public void ServerCallsNoScreenReachesLandWhereServerPutsThem()
	{
		TestGame.Fresh();
		TestGame.Do("wait 3");
		Player me = Me, friend;
		string friendId = Guid.NewGuid().ToString("N");
		// Registers a second player straight through command 1, bypassing the game client.
		new WWW(TestGame.Url + "?command=1&id=" + friendId + "&nickname=F");
		friend = TestGame.Server.Find(friendId);
		me.Money = 100;
		bool? bought = null;
		List<string> logs = new List<string>();
		Action<string, LogType> log = (text, type) => logs.Add(text);
		int from = TestGame.Server.Requests.Count;
		EngineHost.LogMessage += log;
		try
		{
			Server.Get.ChangeScene(null, 1, 3);
			Server.Get.QueryForOpenGate(null, friendId, friend.SqlId.ToString(), 5);
			Server.Get.QuerySingleGateInfo(null, me.SqlId, 5);
			Server.Get.BuyTool(ok => bought = ok, "70001", 2);
			Server.Get.GetProvince(null);
			TestGame.Do("wait 0.2");
		}
		finally { EngineHost.LogMessage -= log; }
		// These are the codes from this batch of calls, in order; GetProvince adds no entry to
		// this log.
		Assert.Equal(new[] { "2", "107", "200", "301" }, NewRequests(from));
		Assert.Equal(3, me.SceneId);
		Assert.Contains(TestGame.Server.Mails, m => m.To == friendId && m.From == me.Id && m.Type == 4 && m.Value2 == 5);
		Assert.True(bought);
		// Money falls from 100 to 40, and the server and client copies must agree.
		Assert.Equal(new[] { 40, 40, 6 }, new[] { me.Money, PlayerInfo.Get.GlodNum, me.Tools["75001"] });
		Assert.Contains("local : local", logs);
	}

	[Fact]
	public void UnknownDeviceRegistersWithTheStoredNameThenLogsIn()
	{
		int from = TestGame.Server.Requests.Count;
		TestGame.Fresh();
		// A name with a space and an ampersand checks that the register request keeps it intact in
		// the query string.
		PlayerInfo.Get.UserName = "Amy & Bo";
		TestGame.Do("wait 3");
		Assert.Equal(new[] { "0", "1", "0", "50", "300", "10000" }, NewRequests(from));
		Assert.Equal("Amy & Bo", Me.Nickname);
	}

	[Fact]
	public void EnergyCatchUpCountsWholeIntervalsAndKeepsTheRemainder()
	{
		TestGame.Fresh();
		TestGame.Do("wait 3");
		PlayerInfo.Get.PhysicalNum = 20;
		PlayerInfo.Get.LastLoginSeconds = TimeUTCUtils.UniversalTime - 230;
		TestGame.Relaunch();
		TestGame.Do("wait 3");
		Assert.Equal(21, PlayerInfo.Get.PhysicalNum);
		// The old stamp lies 230 seconds back; one whole 120-second interval is counted and 110
		// seconds stay pending. The upper bound of 113 allows for the wait and slack.
		Assert.InRange(TimeUTCUtils.UniversalTime - PlayerInfo.Get.LastLoginSeconds, 110, 113);
	}

	[Fact]
	public void ServerTrimsTextAroundTheJsonAnswer()
	{
		TestGame.Fresh();
		// Binds port 0 to learn a free port, then stops so HttpListener can take that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener http = new HttpListener();
		http.Prefixes.Add(url + "/");
		http.Start();
		Task.Run(() =>
		{
			HttpListenerContext c = http.GetContext();
			// The JSON arrives wrapped in markup and trailing text, which the client has to cut
			// away before it parses.
			c.Response.OutputStream.Write(Encoding.UTF8.GetBytes("<p>ad</p>{\"code\":0,\"param\":{\"version\":\"7\",\"update_url\":\"u\"}}<i>x</i>\n"));
			c.Response.Close();
		});
		string answer = null;
		try
		{
			Build.Set(Server.Get, "ip", url);
			// The answer is asserted right after this call, so the callback must already have run.
			Server.Get.GetGameVersion((version, updateUrl) => answer = version + " " + updateUrl, "1");
		}
		finally
		{
			http.Close();
			Build.Set(Server.Get, "ip", TestGame.Url.TrimEnd('/'));
		}
		Assert.Equal("7 u", answer);
	}

	[Fact]
	public void UnreachableServerLeavesTheLoginScreenAsItWas()
	{
		TestGame.Fresh();
		// Pointing the prefab asset at port 1 makes the Server spawned on the next launch fail to
		// connect.
		Server asset = Resources.Load<GameObject>("Prefabs/Server/ServerPrrfabs").GetComponent<Server>();
		Build.Set(asset, "ip", "http://127.0.0.1:1");
		Build.Set(asset, "provinceUrl", "http://127.0.0.1:1/province");
		List<LogType> logs = new List<LogType>();
		Action<string, LogType> log = (text, type) => logs.Add(type);
		EngineHost.LogMessage += log;
		string screen;
		try { screen = TestGame.Do("wait 3", "show"); }
		finally { EngineHost.LogMessage -= log; }
		Assert.Contains(LogType.Error, logs);
		Assert.DoesNotContain(LogType.Exception, logs);
		Assert.Null(Me);
		Assert.Equal(0, PlayerInfo.Get.SqlId);
		TestGame.Fresh();
		// A normal launch must draw the same screen that the failed launch drew.
		Assert.Equal(TestGame.Do("wait 3", "show"), screen);
	}
}
