/*
 * Checks MenuMain's friends, mail and event panels against TestGame.Server. Other players are
 * created through the server's HTTP API, and their records and mails are edited directly. The
 * panels are opened by clicks, and the tests read back the rows they build and the mails, friend
 * lists and requests that their buttons leave on the server. Col reads rows in ordinal name order,
 * and the zero-padded row names make that match display order. Back reproduces the return from an
 * event level so the menu's result handling runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using GameServer;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>Friends, find and nearby, mail, asking for energy, the challenge event, my activity, event icon in MenuMain.</summary>
public class SocialTests
{
	static readonly HttpClient http = new HttpClient();
	static readonly StandInServer Stand = TestGame.Server;
	/// <summary>
	/// The server record for this device's id, looked up again on each use.
	/// </summary>
	static Player Me { get { return Stand.Find(PlayerInfo.Get.UserId); } }

	/// <summary>
	/// Blocks on the request and returns the response body.
	/// </summary>
	static string Call(string query) { return http.GetStringAsync(Url + "?" + query).Result; }

	/// <summary>Registers another player through the server's API; by default a friend of the player, in no one's scene.</summary>
	static Player Add(string nick, int gate = 0, int star = 0, bool friend = true, int scene = 0)
	{
		// o plus 11 hex characters from a Guid, unique for each call.
		string id = "o" + Guid.NewGuid().ToString("N").Substring(0, 11);
		Call("command=1&id=" + id + "&nickname=" + nick + "&usertype=1");
		Player p = Stand.Find(id);
		p.Gate = gate; p.Star = star; p.SceneId = scene;
		// Friendship is written on both records.
		if (friend) { p.Friends.Add(Me.Id); Me.Friends.Add(id); }
		return p;
	}

	/// <summary>The other player sends the player a mail by command (101 add, 105 ask, 106 gift, 107 gate), dated hours ago.</summary>
	static void Send(Player from, int command, int hoursAgo)
	{
		// The same gate and sprint values go with every command. The newest mail is then
		// back-dated hoursAgo hours plus a minute, so 24 gives 86460 seconds ago.
		Call("command=" + command + "&id=" + from.Id + "&friendid=" + Me.Id + "&sprint=1&gate=7");
		Stand.Mails.Last().Time = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - hoursAgo * 3600 - 60;
	}

	static IEnumerable<Mail> Mails(string to, int type) { return Stand.Mails.Where(m => m.To == to && m.Type == type); }

	/// <summary>The named label's text in each active row under the grid, in row-name order.</summary>
	static string[] Col(string grid, string label)
	{
		// Hidden rows are skipped, but the label is searched among inactive children too.
		return Find(grid).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).OrderBy(t => t.name, StringComparer.Ordinal)
			.Select(t => t.GetComponentsInChildren<UILabel>(true).First(l => l.name == label).text).ToArray();
	}

	static string Answer(string row)
	{
		// Reports whether the row shows an agreed mark, an ignored mark, or neither.
		return Find(row + "/AgreeResult") != null ? "agreed" : Find(row + "/IgnoreResult") != null ? "ignored" : "open";
	}

	static string Sprite(string path) { return Find(path).GetComponent<UISprite>().spriteName; }
	static string[] Boxes() { return new[] { "Box1/Icon", "Box2/Icon", "Box3/Icon" }.Select(Sprite).ToArray(); }

	/// <summary>Comes back from an event level with the result, as the level's end panel loads the menu.</summary>
	static void Back(GameInfo.GamePassResult result)
	{
		// The flags are set before the load so the menu's start-up sees an event result, and reset
		// afterwards so later loads are plain.
		GameInfo.isActivity = true;
		GameInfo.passResult = result;
		LoadingMono.LoadingSceneAsync(LoadingMono.SceneName.MenuMain);
		Do("wait 3");
		GameInfo.isActivity = false;
		GameInfo.passResult = GameInfo.GamePassResult.none;
	}

	[Fact]
	public void FriendsListRanksSelectsDeletesAndSendsEnergy()
	{
		ToMenu();
		Player amy = Add("Amy", 2, 5), bob = Add("Bob", 3, 1);
		Do("click FriendBtn", "wait 1");
		// Rank goes by gate, so Bob (gate 3) comes before Amy (gate 2), and the player is last as
		// 我.
		Assert.Equal(new[] { "Bob", "Amy", "我" }, Col("FriendList", "UserName"));
		// Row 00002 is Amy. The first click selects her (60014 background, delete button scale 1),
		// and a second click deselects (60093, scale 0).
		Do("click 00002_FriendItem(Clone)");
		Assert.Equal(new object[] { "60014", 1f }, new object[] { Sprite("00002_FriendItem(Clone)/background"), Find("DelFriendBtn").transform.localScale.x });
		Do("click 00002_FriendItem(Clone)");
		Assert.Equal(new object[] { "60093", 0f }, new object[] { Sprite("00002_FriendItem(Clone)/background"), Find("DelFriendBtn").transform.localScale.x });
		Do("click 00002_FriendItem(Clone)", "click DelFriendBtn", "wait 1");
		Assert.Equal("是否删除好友\"Amy\"?", Text("DelConfirmSheet/Message"));
		// Confirming removes Amy from the server list and the panel, and closes the dialog.
		Do("click ConfirmDelBtn", "wait 1");
		Assert.DoesNotContain(amy.Id, Me.Friends);
		Assert.Equal(new[] { "Bob", "我" }, Col("FriendList", "UserName"));
		Assert.Null(Find("DelConfirmShadow"));
		// Sending energy to Bob leaves one type-2 mail from the player and removes the button.
		Do("click 00001_FriendItem(Clone)/EnergyBox/SendEnergy", "wait 1");
		Assert.Single(Mails(bob.Id, 2), m => m.From == Me.Id);
		Assert.Null(Find("00001_FriendItem(Clone)/EnergyBox/SendEnergy"));
	}

	[Fact]
	public void FindByDeviceNumberAndNearbyAddFriends()
	{
		ToMenu();
		// A random scene above 1000 keeps other tests' players out of the nearby list.
		int scene = 1000 + new System.Random().Next(1000000);
		PlayerInfo.Get.SceneId = scene;
		Add("Amy", scene: scene);
		Player[] near = new[] { "Bob", "Cid", "Dan", "Eve", "Fay" }.Select(n => Add(n, 2, 7, false, scene)).ToArray();
		Do("click FriendBtn", "wait 1", "click OpenFindBtn", "wait 1");
		Assert.Equal(PlayerInfo.Get.UserId, Text("MyAccount"));
		// Amy is a friend and not listed, and only four of the five strangers show.
		Assert.Equal(new[] { "Bob", "Cid", "Dan", "Eve" }, Col("NearByTable", "UserName"));
		// Searching by Bob's id shows his gate and stars. Adding him sends a type-3 mail and
		// resets the input to its hint.
		Do("type InputLabel " + near[0].Id, "click FindBtn", "wait 1");
		Assert.Equal(new[] { "Bob", "第2关", "7" }, new[] { "Name", "LevelInfo", "StarNum" }.Select(n => Text("AddFoundBtn/" + n)));
		Do("click AddFoundBtn", "wait 1");
		Assert.Single(Mails(near[0].Id, 3));
		Assert.Equal(new object[] { null, "玩家设备号" }, new object[] { Find("FindResult"), Text("InputLabel") });
		Do("type InputLabel nobody", "click FindBtn", "wait 1");
		Assert.Equal("没有找到该玩家", Text("FindFail"));
		// An empty search and the player's own id each raise a message, and no mail reaches the
		// player.
		Do("type InputLabel", "click FindBtn", "wait 0.2");
		Assert.Contains("请输入正确的设备号！", Show());
		Do("type InputLabel " + Me.Id, "click FindBtn", "wait 1", "click AddFoundBtn", "wait 0.2");
		Assert.Contains("请输入合法的设备号！", Show());
		Assert.Empty(Mails(Me.Id, 3));
		Do("click 3_peopleNearByItem(Clone)/AddFriend", "wait 1");
		Assert.Single(Mails(near[1].Id, 3));
		Assert.Equal(new[] { "Bob", "Dan", "Eve" }, Col("NearByTable", "UserName"));
		near[3].SceneId = 0;
		// Cid only has a request pending, so he is listed again after the search refreshes. Eve
		// has left the scene, and Fay takes the fourth place.
		Do("click ReSearchBtn", "wait 1");
		Assert.Equal(new[] { "Bob", "Cid", "Dan", "Fay" }, Col("NearByTable", "UserName"));
	}

	[Fact]
	public void MailSortsIntoTabsAndAnswersReachTheServer()
	{
		ToMenu();
		Player amy = Add("Amy", friend: false), bob = Add("Bob", friend: false);
		Send(amy, 105, 24);
		Send(bob, 106, 72);
		Send(amy, 101, 1);
		PlayerInfo.Get.PhysicalNum = 10;
		Do("click MailBtn", "wait 1");
		// The gift is 72 hours old and the ask 24, so Bob's row comes first with 4 days left
		// against 6.
		Assert.Equal(new[] { "Bob", "Amy" }, Col("EnergyListGrid", "UserName"));
		Assert.Equal(new[] { "剩余时间：4天", "剩余时间：6天" }, Col("EnergyListGrid", "LeftTime"));
		Assert.Equal(new[] { "赠送了你一个初级精力瓶。", "请你赠送一个初级精力瓶。" }, Col("EnergyListGrid", "MsgInfo"));
		Assert.Equal(new[] { "请求添加你为好友。" }, Col("FriendListGrid", "MsgInfo"));
		Assert.Equal("暂无关卡邮件", Text("GateNoContent"));
		// Agreeing the gift lifts energy from 10 to 11, and agreeing Amy's ask sends her one
		// type-2 mail.
		Do("click 00001_EnergyItem(Clone)/Buttons/AgreeBtn", "click 00002_EnergyItem(Clone)/Buttons/AgreeBtn", "wait 1");
		Assert.Equal(11, PlayerInfo.Get.PhysicalNum);
		Assert.Single(Mails(amy.Id, 2), m => m.From == Me.Id);
		Assert.Equal(new[] { "agreed", "agreed" }, new[] { Answer("00001_EnergyItem(Clone)"), Answer("00002_EnergyItem(Clone)") });
		// Agree-all makes Amy a friend, and every mail to the player is gone from the server.
		Do("click AgreeAllFriendBtn", "wait 1");
		Assert.Contains(amy.Id, Me.Friends);
		Assert.DoesNotContain(Stand.Mails, m => m.To == Me.Id);
	}

	[Fact]
	public void AskForEnergyListsFriendsTogglesAndSendsToTheSelected()
	{
		ToMenu();
		Do("click MailBtn", "click OpenAskEnergyBtn", "wait 1");
		Assert.Equal("还没有好友", Text("NoFriend"));
		Player[] friends = Enumerable.Range(0, 11).Select(i => Add("F" + i)).ToArray();
		LoadingMono.LoadingSceneAsync(LoadingMono.SceneName.MenuMain);
		// Eleven friends are added, then MenuMain is reloaded so the list is rebuilt; only 10 rows
		// show.
		Do("wait 3", "click MailBtn", "click OpenAskEnergyBtn", "wait 1");
		Assert.Equal(10, Col("FriendTable", "Name").Length);
		Assert.Null(Find("NoFriend"));
		Do("click SendAskBtn", "wait 0.2");
		Assert.Contains("还没有选中任何好友，不能发送请求！", Show());
		// Clicking row 3 twice deselects it, so only row 2, friends[1], gets a type-1 request. Its
		// mark clears after sending.
		Do("click FriendTable/00002_FriendItem(Clone)", "click FriendTable/00003_FriendItem(Clone)", "click FriendTable/00003_FriendItem(Clone)");
		Assert.Equal(new object[] { "60014", null }, new object[] { Sprite("00002_FriendItem(Clone)/selectState"), Find("00003_FriendItem(Clone)/selectState") });
		Do("click SendAskBtn", "wait 1");
		Assert.Equal(new[] { friends[1].Id }, Stand.Mails.Where(m => m.From == Me.Id && m.Type == 1).Select(m => m.To));
		Assert.Null(Find("00002_FriendItem(Clone)/selectState"));
	}

	[Fact]
	public void EventMenuRankingRulesKeysMapAndStart()
	{
		ToMenu();
		Add("Amy").ActivityPoint = 50;
		PlayerInfo.Get.ActivityPoint = 12;
		Do("click ActivityMenu", "wait 1");
		// No keys and 12 points; Amy's 50 points rank the player second.
		Assert.Equal(new[] { "X0", "12" }, new[] { Text("MyKey"), Text("MyPoints") });
		Assert.Equal(new[] { "60147", "60248", "60249" }, Boxes());
		Assert.Equal(new[] { "Amy", "我" }, Col("MyFriendListContent", "Name"));
		Assert.Equal("2", Text("MyRank"));
		Do("click RulesBtn", "wait 1");
		// The rules panel hides the enter button until it closes.
		Assert.Equal(new object[] { true, null }, new object[] { Find("RulesText") != null, Find("EnterBtn") });
		Do("click CloseRulesBtn", "wait 1");
		Assert.Equal(new object[] { null, true }, new object[] { Find("RulesText"), Find("EnterBtn") != null });
		// Buying a key fails; with one key, Gate1 spends it, marks the player as in the event and
		// opens level 1's sheet.
		Do("click EnterBtn", "wait 1", "click BuyKeyBtn", "wait 0.2");
		Assert.Contains("购买失败!", Show());
		Do("click CloseBuyKeyBtn", "wait 1");
		Assert.Null(Find("BuyKeyText"));
		PlayerInfo.Get.ActivitieKeys = 1;
		Do("click EnterBtn", "wait 1", "click Gate1", "wait 1");
		Assert.Equal(new object[] { 0, true, "第1关" }, new object[] { PlayerInfo.Get.ActivitieKeys, PlayerInfo.Get.IsInActivityParty, Text("Title") });
		// Server's private address field on its singleton, swapped in the try and restored in the
		// finally.
		FieldInfo ip = typeof(Server).GetField("ip", BindingFlags.Instance | BindingFlags.NonPublic);
		string url = (string)ip.GetValue(Server.Get);
		try
		{
			Stand.EventOpen = false;
			// A closed event gives one message, and an unreachable port gives the network message.
			Do("click StartChallengeBtn", "wait 0.2");
			Assert.Contains("很抱歉，活动暂时关闭，请一个小时后再来玩", Show());
			ip.SetValue(Server.Get, "http://127.0.0.1:1");
			Do("click StartChallengeBtn", "wait 0.2");
			Assert.Contains("网络未开启，请检查你的网络", Show());
		}
		finally
		{
			Stand.EventOpen = true;
			ip.SetValue(Server.Get, url);
		}
		// With the server restored, the challenge loads GameMain on pass 101 as an event level;
		// isActivity is reset for later tests.
		Do("click StartChallengeBtn", "wait 3");
		Assert.Equal(new object[] { "GameMain", 101, true }, new object[] { EngineHost.CurrentScene, GameInfo.passID, GameInfo.isActivity });
		GameInfo.isActivity = false;
	}

	[Fact]
	public void LotteryBoxChangesAndGiftBoxPaysUnpaid()
	{
		ToMenu();
		PlayerInfo.Get.EyeNum = 2;
		// Clicking the box turns it to 60131, and reopening the lottery shows 60130 again.
		Do("click StartLotteryBtn", "wait 1", "click Box");
		Assert.Equal("60131", Sprite("Box"));
		Do("click ExitLotteryBtn", "wait 1");
		Assert.Null(Find("LotteryContainer"));
		Do("click StartLotteryBtn", "wait 1");
		Assert.Equal("60130", Sprite("Box"));
		// The gift asks for 8 yuan. Confirming closes the dialog and calls the device's Pay once,
		// while EyeNum stays 2.
		Do("click ExitLotteryBtn", "wait 1", "click StartGiftBtn", "wait 1", "click AcceptGiftBtn");
		Assert.Contains("TitleObj: 提示\n", Show());
		Assert.Contains("MsgObj: 是否花费8元购买礼包？\n", Show());
		int pays = Device.Calls.Count(c => c == "Pay");
		Do("click ConfirmBtn", "wait 1");
		Assert.Equal(new object[] { null, pays + 1, 2 }, new object[] { Find("TitleObj"), Device.Calls.Count(c => c == "Pay"), PlayerInfo.Get.EyeNum });
	}

	[Fact]
	public void EventIconShowsOnlyWhenTheEventIsOpen()
	{
		ToMenu();
		Assert.NotNull(Find("ActivityMenu"));
		try
		{
			// With the event closed, a reload leaves no event icon; the finally reopens it.
			Stand.EventOpen = false;
			LoadingMono.LoadingSceneAsync(LoadingMono.SceneName.MenuMain);
			Do("wait 3");
			Assert.Equal("MenuMain", EngineHost.CurrentScene);
			Assert.Null(Find("ActivityMenu"));
		}
		finally { Stand.EventOpen = true; }
	}

	[Fact]
	public void FriendRankingIsGateThenStarsWithThePlayerAsMe()
	{
		ToMenu();
		// Gate outranks stars: Mid at gate 3 with 0 stars beats Low at gate 2 with 999, and Top
		// beats Mid on stars.
		Add("Low", 2, 999); Add("Top", 3, 1); Add("Mid", 3, 0);
		Do("click FriendBtn", "wait 1");
		Assert.Equal(new[] { "Top", "Mid", "Low", "我" }, Col("FriendList", "UserName"));
		Assert.Equal(new[] { "1", "2", "3", "4" }, Col("FriendList", "Rank"));
		Assert.Equal(new[] { "第3关", "第3关", "第2关", "第0关" }, Col("FriendList", "GameLevelInfo"));
		// The player's own row uses 60096 and has no send button, and selecting it does not enable
		// delete.
		Assert.Equal(new object[] { "60096", null }, new object[] { Sprite("00004_FriendItem(Clone)/background"), Find("00004_FriendItem(Clone)/EnergyBox/SendEnergy") });
		Do("click 00004_FriendItem(Clone)", "click DelFriendBtn");
		Assert.Equal(0f, Find("DelFriendBtn").transform.localScale.x);
		Assert.Null(Find("DelConfirmShadow"));
	}

	[Fact]
	public void MailSortsSoonestFirstAndAnswerAllSkipsAnsweredRows()
	{
		ToMenu();
		Player amy = Add("Amy", friend: false), bob = Add("Bob", friend: false), cid = Add("Cid", friend: false);
		Send(bob, 101, 2);
		Send(amy, 101, 30);
		Send(cid, 101, 5);
		Send(cid, 105, 1);
		Send(amy, 106, 1);
		Send(bob, 107, 1);
		PlayerInfo.Get.PhysicalNum = 10;
		Do("click MailBtn", "wait 1");
		// Friend requests are 30, 5 and 2 hours old, listed as Amy, Cid, Bob, oldest first.
		Assert.Equal(new[] { "Amy", "Cid", "Bob" }, Col("FriendListGrid", "UserName"));
		// Agreeing Cid and then ignoring all marks only the other two rows, so Cid is the sole
		// friend.
		Do("click 00002_FriendItem(Clone)/Buttons/AgreeBtn", "click IgnoreAllFriendBtn", "wait 1");
		Assert.Equal(new[] { "ignored", "agreed", "ignored" }, new[] { 1, 2, 3 }.Select(i => Answer("FriendListGrid/0000" + i + "_FriendItem(Clone)")));
		Assert.Equal(new[] { cid.Id }, Me.Friends);
		// Agree-all answers Cid's ask with one type-2 mail and takes Amy's gift, 10 to 11.
		Do("click AgreeAllEnergyBtn", "wait 1");
		Assert.Equal(new object[] { 11, 1 }, new object[] { PlayerInfo.Get.PhysicalNum, Mails(cid.Id, 2).Count() });
		Do("click 00001_GateItem(Clone)/Buttons/IgnoreBtn", "wait 1");
		// Ignore-all on the already-answered gate row sends no further 501 request; the count is
		// taken before it to show this.
		int answers = Stand.Requests.Count(r => r == "501");
		Do("click IgnoreAllGateBtn", "click IgnoreAllEnergyBtn", "wait 1");
		Assert.Equal(answers, Stand.Requests.Count(r => r == "501"));
		Assert.Equal("ignored", Answer("00001_GateItem(Clone)"));
		Assert.DoesNotContain(Stand.Mails, m => m.To == Me.Id);
		Assert.Empty(bob.Friends);
	}

	[Fact]
	public void BoxesAreLockedOpenOrTakenByPointsAndTakenFlags()
	{
		ToMenu();
		PlayerInfo.Get.ActivityPoint = 30;
		PlayerInfo.Get.GetBox2Reward = 1;
		int eye = PlayerInfo.Get.EyeNum, clock = PlayerInfo.Get.ClockNum;
		Do("click ActivityMenu", "wait 1");
		// Box thresholds are 10, 30 and 60. At 30 points, Box2 is already flagged taken and Box3
		// is locked.
		Assert.Equal(new[] { "60147", "60238", "60249" }, Boxes());
		Assert.Equal(new[] { "10", "30", "60" }, new[] { "Box1/Money", "Box2/Money", "Box3/Money" }.Select(Text));
		// Across the four clicks EyeNum and ClockNum each rise by one and Box1's flag becomes 1,
		// so a second Box1 click adds nothing.
		Do("click Box1/Icon", "click Box1/Icon", "click Box2/Icon", "click Box3/Icon");
		Assert.Equal(new[] { "60237", "60238", "60249" }, Boxes());
		Assert.Equal(new[] { eye + 1, clock + 1, 1 }, new[] { PlayerInfo.Get.EyeNum, PlayerInfo.Get.ClockNum, PlayerInfo.Get.GetBox1Reward });
	}

	[Fact]
	public void EventMapOpensOnlyTheLevelAfterTheBestPassed()
	{
		ToMenu();
		PlayerInfo.Get.SetPassStar(101, 3);
		PlayerInfo.Get.SetPassStar(102, 1);
		PlayerInfo.Get.IsInActivityParty = true;
		Do("click ActivityMenu", "wait 1", "click EnterBtn", "wait 1");
		// Already in the event, entering spends no key.
		Assert.Equal(0, PlayerInfo.Get.ActivitieKeys);
		Assert.Equal(new[] { "60018", "60018", "60018", "60018", "60017", "60017" },
			new[] { "Gate1/Star1", "Gate1/Star2", "Gate1/Star3", "Gate2/Star1", "Gate2/Star2", "Gate2/Star3" }.Select(Sprite));
		// Levels 101 and 102 passed make gates 1 to 3 use 55001 and gates 4 to 5 use 55003.
		Assert.Equal(new[] { "55001", "55001", "55001", "55003", "55003" }, Enumerable.Range(1, 5).Select(i => Sprite("Gate" + i)));
		// Gate2 is passed and Gate4 is locked, so neither opens a sheet; only Gate3, the level
		// after the best passed, does.
		Do("click Gate2", "click Gate4", "wait 1");
		Assert.Null(Find("Title"));
		Do("click Gate3", "wait 1");
		Assert.Equal(new[] { "第3关", UIMessageUtils.GetMessage(GameUIMessage.ERROR_TASK_TIP_1, 3) }, new[] { Text("Title"), Text("Condition2") });
		Do("click CloseGateSelectBtn", "wait 1");
		Assert.Null(Find("Title"));

		foreach (int id in new[] { 103, 104, 105 })
			PlayerInfo.Get.SetPassStar(id, 2);
		Menu.Reload();
		Do("click ActivityMenu", "wait 1", "click EnterBtn", "wait 1", "click Gate5", "wait 1");
		Assert.Equal(new[] { "60018", "60018", "60017" }, new[] { "Gate5/Star1", "Gate5/Star2", "Gate5/Star3" }.Select(Sprite));
		Assert.Null(Find("Title"));
	}

	[Fact]
	public void EventLevelWinGoesBackInLastWinShowsVictoryLossOrStopClears()
	{
		ToMenu();
		PlayerInfo.Get.IsInActivityParty = true;
		PlayerInfo.Get.SetPassStar(101, 2);
		Back(GameInfo.GamePassResult.success);
		// A win on an earlier level returns straight to the event map with Gate2 clickable and
		// party music.
		Assert.Equal(new object[] { null, "55001", "55003" }, new object[] { Find("EnterBtn"), Sprite("Gate2"), Sprite("Gate3") });
		Assert.NotNull(Find("Gate2").GetComponent<UIButtonMessage>());
		Assert.Equal("party menu_ music", Find("Sound").GetComponent<AudioSource>().clip.name);
		PlayerInfo.Get.SetPassStar(105, 1);
		PlayerInfo.Get.ActivityPoint = 45;
		PlayerInfo.Get.ActivitySumCodes = 20;
		// A win with 105 passed shows the victory sheet with the points. Closing it clears the
		// event progress, the party flag and the panel.
		Back(GameInfo.GamePassResult.success);
		Assert.Equal(new[] { "45", "20" }, new[] { Text("VictorySheet/ActivityPoint"), Text("VictorySheet/TotalPoint") });
		Do("click VictoryCloseBtn", "wait 2");
		Assert.Equal(new object[] { 0, false, null }, new object[] { PlayerInfo.Get.MaxPassActivityID, PlayerInfo.Get.IsInActivityParty, Find("ChallengePanel") });
		// A failed or stopped level clears the same state, including level 101's stars.
		foreach (GameInfo.GamePassResult end in new[] { GameInfo.GamePassResult.fail, GameInfo.GamePassResult.stop })
		{
			PlayerInfo.Get.SetPassStar(101, 3);
			PlayerInfo.Get.IsInActivityParty = true;
			Back(end);
			Assert.Equal(new object[] { 0, false, 0, null }, new object[] { PlayerInfo.Get.MaxPassActivityID, PlayerInfo.Get.IsInActivityParty,
				PlayerInfo.Get.GetPassStar(101), Find("ChallengePanel") });
		}
	}
}
