/*
 * Drives MenuMain through its level map, plot, sign-in calendar, shop, head bar, sound button,
 * older level select and hub panels. Each test reaches the menu with ToMenu, clicks objects by
 * name, and compares sprite names, label texts, positions and PlayerInfo fields with expected
 * values. Where a test seeds PlayerInfo or the TestGame.Server record, it calls Menu.Reload so the
 * scene's start-up reads the new state. The Menu helpers go through TestGame.Find: Stars and Shown
 * treat a missing object as an answer, while Sprite expects the object to exist. The one test that
 * shifts the engine clock restores it in a finally block.
 */
using System;
using UnityEngine;
using Xunit;
using static TestGame;

static class Menu
{
	/// <summary>Loads MenuMain anew, as the game does coming back from a level.</summary>
	public static void Reload()
	{
		// Uses the same async loader as the game, so MenuMain's start-up runs again over the
		// current PlayerInfo and server data. The wait lets the load finish before the scene name
		// is checked.
		LoadingMono.LoadingSceneAsync(LoadingMono.SceneName.MenuMain);
		Do("wait 3");
		Assert.Equal("MenuMain", EngineHost.CurrentScene);
	}

	public static string Sprite(string name)
	{
		return Find(name).GetComponent<UISprite>().spriteName;
	}

	/// <summary>
	/// The three star sprite names are joined in order, so a star row compares as one 15-character
	/// string. For example, 600186001860017 means Star1 and Star2 show 60018 and Star3 shows 60017.
	/// A node that is not in the scene yields hidden instead of throwing.
	/// </summary>
	public static string Stars(string node)
	{
		GameObject go = Find(node);
		return go == null ? "hidden" : Sprite(node + "/Star1") + Sprite(node + "/Star2") + Sprite(node + "/Star3");
	}

	public static bool Shown(string name)
	{
		return Find(name) != null;
	}
}

public class MenuMapTests
{
	[Fact]
	public void MapShowsLevelsOpensGateSheetAndStartsLevel()
	{
		// Zeroes this static so the hero's start spot does not depend on earlier tests; the hero
		// is then expected at passItem_0's x.
		SetStatic(typeof(PassControllerMono), "lastPrevPassID", 0);
		ToMenu();
		// Show returns the scene as text. passItem_0 is listed with sprite 60234 and a Name child
		// reading 1, while passItem_1 keeps 60235 until level 1 earns a star.
		Assert.Contains("passItem_0 [60234]\n            Name: 1\n", Show());
		Assert.Equal("60235", Menu.Sprite("passItem_1"));
		Vector3 hero = Find("hero").transform.localPosition;
		Assert.Equal(Find("passItem_0").transform.localPosition.x, hero.x);

		// The locked node only raises a message. At 4 energy the open node is refused too, and at
		// 30 energy it opens the gate sheet.
		Assert.Contains("关卡尚未解锁!", Do("click passItem_1", "show"));
		PlayerInfo.Get.PhysicalNum = 4;
		Assert.Contains("体力不足，请去购买体力！", Do("click passItem_0", "show"));
		PlayerInfo.Get.PhysicalNum = 30;
		Do("click passItem_0", "wait 0.5");
		Assert.Equal("第1关", Text("gateInfo"));
		Assert.Equal("找到3个物品", Text("Condition1/Text"));
		// Level 1 has a single condition, so the sheet has no Condition2.
		Assert.False(Menu.Shown("Condition2"));

		// Stars the server holds arrive on the next visit and open the next level; the hero walks there.
		TestGame.Server.Find(PlayerInfo.Get.UserId).Stars[1] = 2;
		Menu.Reload();
		// The two server stars for level 1 show as 60018, 60018, 60017. passItem_1 switches to
		// 60234, and MaxPassID becomes 1.
		Assert.Equal("600186001860017", Menu.Stars("passItem_0"));
		Assert.Equal("60234", Menu.Sprite("passItem_1"));
		Assert.Equal(1, PlayerInfo.Get.MaxPassID);
		// passItem_1 sits under Bottom, so its position in the hero's frame is its own local
		// position plus Bottom's. After 3 seconds the hero's x must match it, with y between 69
		// and 101 above the node.
		Vector3 node = Find("passItem_1").transform.localPosition + Find("Bottom").transform.localPosition;
		Do("wait 3");
		hero = Find("hero").transform.localPosition;
		Assert.Equal(node.x, hero.x);
		Assert.InRange(hero.y, node.y + 69, node.y + 101);

		// Starting from level 1's sheet loads GameMain with passID 1 and isActivity false.
		Do("click passItem_0", "wait 0.5", "click StartGame", "wait 3");
		Assert.Equal("GameMain", EngineHost.CurrentScene);
		Assert.Equal(1, GameInfo.passID);
		Assert.False(GameInfo.isActivity);
	}

	[Fact]
	public void NodesUpToTheHighestPassedShowStarsTheNextIsOpenAndLaterOnesLocked()
	{
		ToMenu();
		// Three stars on level 1 and one on level 2 make nodes 0 and 1 show stars, node 2 open
		// with no stars and node 3 keep the 60235 sprite.
		PlayerInfo.Get.SetPassStar(1, 3);
		PlayerInfo.Get.SetPassStar(2, 1);
		Menu.Reload();
		Assert.Equal("600186001860018", Menu.Stars("passItem_0"));
		Assert.Equal("600186001760017", Menu.Stars("passItem_1"));
		Assert.Equal("60234", Menu.Sprite("passItem_2"));
		Assert.False(Menu.Shown("passItem_2/Star1"));
		Assert.Equal("60235", Menu.Sprite("passItem_3"));
		Assert.False(Menu.Shown("passItem_3/Star1"));
		// Node labels count from 1, so passItem_9 reads 10.
		Assert.Equal("10", Text("passItem_9/Name"));
		Do("click passItem_2", "wait 0.5");
		Assert.Equal("第3关", Text("gateInfo"));
		// Level 3's sheet adds a second condition that caps mistakes at 3.
		Assert.Equal("错误次数不能超过3次", Text("Condition2/Text"));
		Do("click ExitGateSelect", "wait 0.5");
		Assert.False(Menu.Shown("GateShadow"));
	}
}

public class MenuPlotTests
{
	[Fact]
	public void PlotTypesEachLineWithItsSpeakerThenHandsOnToTheGateSheet()
	{
		ToMenu();
		PlayerInfo.Get.SetPassStar(1, 3);
		// Once level 1 is passed, level 2's node opens its plot first. After 0.2 seconds the first
		// line is still being typed.
		Do("click passItem_1", "wait 0.2");
		Assert.NotEqual("今天我们去公园找东西吧！", Text("Content"));
		// The first click on PlotBg finishes the typing line at once instead of moving to the next
		// line; speaker 0 and the girl at x -355 go with it.
		Do("click PlotBg");
		Assert.Equal("今天我们去公园找东西吧！", Text("Content"));
		Assert.Equal(0, LAppLive2DManager.Instance.CurrentModel);
		Assert.Equal(-355, Find("girl").transform.localPosition.x);
		// The next click plus a wait shows line two with speaker 1 and the boy at x 150.
		Do("click PlotBg", "wait 2");
		Assert.Equal("好啊，我来帮你找。", Text("Content"));
		Assert.Equal(1, LAppLive2DManager.Instance.CurrentModel);
		Assert.Equal(150, Find("boy").transform.localPosition.x);
		// Skip closes the plot, puts the model back to 0 and opens level 2's gate sheet.
		Do("click SkipBtn", "wait 0.5");
		Assert.False(Menu.Shown("PlotBg"));
		Assert.Equal(0, LAppLive2DManager.Instance.CurrentModel);
		Assert.Equal("第2关", Text("gateInfo"));

		// Reopening the node replays the plot from its first line. Three clicks reach the last
		// line, which plays the tap motion, and the gate sheet opens only after one more click.
		Do("click ExitGateSelect", "wait 0.5", "click passItem_1", "wait 2", "click PlotBg", "wait 2", "click PlotBg", "wait 2");
		Assert.Equal("那就出发吧！", Text("Content"));
		Assert.Equal("tap", LAppLive2DManager.Instance.Motion);
		Assert.False(Menu.Shown("GateShadow"));
		Do("click PlotBg", "wait 0.5");
		Assert.False(Menu.Shown("PlotBg"));
		Assert.Equal("第2关", Text("gateInfo"));
	}
}

public class MenuSignInTests
{
	/// <summary>
	/// Day of the month from TimeUTCUtils; LastSignDay is compared against it.
	/// </summary>
	static int Today { get { return TimeUTCUtils.DayOfMonth; } }

	[Fact]
	public void SignTodayGivesTheDaysRewardAndTappingADayShowsItsTip()
	{
		ToMenu();
		int gold = PlayerInfo.Get.GlodNum;
		Do("click OpenSignInBtn", "wait 0.5");
		// A fresh player has no signed day, so the sign button shows and the close button does
		// not.
		Assert.True(Menu.Shown("SignBtn"));
		Assert.False(Menu.Shown("CloseSignBtn"));
		// Signing day 1 pays 20 gold, stores today, swaps the sign button for the close button,
		// and turns item1 to 60011 while item2 stays 60010.
		Assert.Contains("获得金币x20", Do("click SignBtn", "show"));
		Assert.Equal(1, PlayerInfo.Get.TotalSignInDays);
		Assert.Equal(Today, PlayerInfo.Get.LastSignDay);
		Assert.Equal(gold + 20, PlayerInfo.Get.GlodNum);
		Assert.False(Menu.Shown("SignBtn"));
		Assert.True(Menu.Shown("CloseSignBtn"));
		Assert.Equal("60011", Menu.Sprite("item1"));
		Assert.Equal("60010", Menu.Sprite("item2"));

		// Tapping day 5 shows its reward tip, Rewards3, which is gone again after 3 seconds.
		Do("click item5");
		Assert.True(Menu.Shown("Rewards3"));
		Assert.Equal("60001", Menu.Sprite("Rewards3/Icon0"));
		Assert.Equal("x50", Text("Rewards3/Icon0/Num"));
		Assert.Equal("60004", Menu.Sprite("Rewards3/Icon2"));
		Do("wait 3");
		Assert.False(Menu.Shown("Rewards3"));
	}

	[Fact]
	public void ANewDayAddsOneAndANewMonthRestarts()
	{
		ToMenu();
		PlayerInfo.Get.LastSignMonth = TimeUTCUtils.MonthOfYear;
		// Today % 28 + 1 always differs from today yet exists in every month: the 5th gives 6, the
		// 28th gives 1 and the 31st gives 4. In the same month this counts as a new day, so the
		// total goes from 5 to 6, day 6 pays one clock and the wave icon moves to item6.
		PlayerInfo.Get.LastSignDay = Today % 28 + 1;
		PlayerInfo.Get.TotalSignInDays = 5;
		int clock = PlayerInfo.Get.ClockNum;
		Do("click OpenSignInBtn", "wait 0.5", "click SignBtn", "wait 1.5");
		Assert.Equal(6, PlayerInfo.Get.TotalSignInDays);
		Assert.Equal(clock + 1, PlayerInfo.Get.ClockNum);
		Assert.Equal(Find("item6").transform.localPosition.x, Find("waveIcon").transform.localPosition.x);
		Assert.False(Menu.Shown("SignBtn"));

		// MonthOfYear % 12 + 1 is the next month (12 wraps to 1), so the stored month differs from
		// now. Signing then restarts the count at 1, even from a full 30, and stores the current
		// month.
		PlayerInfo.Get.LastSignMonth = TimeUTCUtils.MonthOfYear % 12 + 1;
		PlayerInfo.Get.TotalSignInDays = 30;
		Menu.Reload();
		Do("click OpenSignInBtn", "wait 0.5", "click SignBtn");
		Assert.Equal(1, PlayerInfo.Get.TotalSignInDays);
		Assert.Equal(TimeUTCUtils.MonthOfYear, PlayerInfo.Get.LastSignMonth);
	}

	[Fact]
	public void MakeUpSignCostsMoreEachTimeTheSameDayAfterAConfirm()
	{
		ToMenu();
		PlayerInfo.Get.LastSignMonth = TimeUTCUtils.MonthOfYear;
		PlayerInfo.Get.LastSignDay = Today;
		PlayerInfo.Get.LastResignMonth = TimeUTCUtils.MonthOfYear;
		// Today is already signed, and the last make-up was on another day.
		PlayerInfo.Get.LastResignDay = Today % 28 + 1;
		PlayerInfo.Get.ResignTimes = 5;
		PlayerInfo.Get.GlodNum = 50;
		Do("click OpenSignInBtn", "wait 0.5");
		Assert.True(Menu.Shown("ReSignBtn"));
		// With only 50 gold the make-up is refused for want of 100. Because the last make-up was
		// on another day, the stale count of 5 drops to 0.
		Assert.Contains("金币不足100,无法补签!", Do("click ReSignBtn", "show"));
		Assert.Equal(0, PlayerInfo.Get.ResignTimes);

		PlayerInfo.Get.ResignTimes = 2;
		PlayerInfo.Get.GlodNum = 1000;
		// At a count of 2 the asked price rises to 121.
		Assert.Contains("补签需要花费121金币,是否补签?", Do("click ReSignBtn", "wait 0.5", "show"));
		Do("click okBtn", "wait 1");
		// Gold ends at 1000 - 121 + 20 = 899: the make-up price paid plus that day's 20 gold. The
		// server record matches, and the time scale is back to 1 once the dialog closes.
		Assert.Equal(1000 - 121 + 20, PlayerInfo.Get.GlodNum);
		Assert.Equal(1, PlayerInfo.Get.TotalSignInDays);
		Assert.Equal(3, PlayerInfo.Get.ResignTimes);
		Assert.Equal(1000 - 121 + 20, TestGame.Server.Find(PlayerInfo.Get.UserId).Money);
		Assert.Equal(1f, Time.timeScale);

		// The device's clock on the next 31st, the calendar's 30 days all signed.
		System.Reflection.FieldInfo real = typeof(Time).GetField("real", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
		double was = (double)real.GetValue(null);
		// The target starts at today's date at noon and steps forward one day at a time until the
		// day of the month is 31; if today is the 31st, it stays on today.
		DateTime now = DateTimeOffset.FromUnixTimeSeconds(TimeUTCUtils.UniversalTime).UtcDateTime, day = now.Date.AddHours(12);
		while (day.Day != 31) day = day.AddDays(1);
		// Adds the gap between that moment and now to Time's private real field. The finally puts
		// the old value back, so later tests run on the unshifted clock.
		real.SetValue(null, was + (day - now).TotalSeconds);
		try
		{
			PlayerInfo.Get.LastSignMonth = TimeUTCUtils.MonthOfYear;
			PlayerInfo.Get.LastSignDay = 31;
			PlayerInfo.Get.TotalSignInDays = 30;
			Do("click OpenSignInBtn", "wait 0.5");
			// On the 31st with all 30 calendar days signed, no make-up button is offered.
			Assert.False(Menu.Shown("ReSignBtn"));
		}
		finally { real.SetValue(null, was); }
	}
}

public class MenuShopTests
{
	/// <summary>
	/// The grid's i-th child in transform order; rows are then addressed by that name for clicks
	/// and label reads.
	/// </summary>
	static string Row(string grid, int i)
	{
		return Find(grid).transform.GetChild(i).name;
	}

	[Fact]
	public void ShopSellsToolsForGoldAndGoldForPayment()
	{
		ToMenu();
		PlayerInfo.Get.GlodNum = 100;
		int eye = PlayerInfo.Get.EyeNum;
		Do("click ShopBtn", "wait 0.5");
		// The first tool row is the telescope.
		string tool = Row("ToolGrid", 0);
		Assert.Equal("望远镜", Text(tool + "/TypeName"));
		// Buying it at 100 gold costs 30 and adds 3 to EyeNum. Both the tool count, under key
		// 75001, and the gold reach the server record.
		Do("click " + tool + "/BuyBtn", "wait 0.5");
		Assert.Equal(70, PlayerInfo.Get.GlodNum);
		Assert.Equal(eye + 3, PlayerInfo.Get.EyeNum);
		Assert.Equal("70", Text("ShopGold"));
		Assert.Contains("成功购买！", Show());
		Assert.Equal(eye + 3, TestGame.Server.Find(PlayerInfo.Get.UserId).Tools["75001"]);
		Assert.Equal(70, TestGame.Server.Find(PlayerInfo.Get.UserId).Money);

		PlayerInfo.Get.GlodNum = 10;
		// At 10 gold the same purchase is refused and EyeNum is unchanged.
		Assert.Contains("金币不足，请购买金币！", Do("click " + tool + "/BuyBtn", "show"));
		Assert.Equal(eye + 3, PlayerInfo.Get.EyeNum);

		// The first gold row asks for 1 yuan for 100 gold. Confirming ends in the pay-failed
		// message, gold stays 10 and the time scale returns to 1.
		Assert.Contains("确定要花费1人民币\\n购买金币x100?", Do("click " + Row("GoldGrid", 0) + "/BuyBtn", "wait 0.5", "show"));
		Assert.Contains("支付失败!", Do("click okBtn", "wait 0.5", "show"));
		Assert.Equal(10, PlayerInfo.Get.GlodNum);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void EachTableRowBecomesAnItemInItsGridInFileOrder()
	{
		ToMenu();
		Do("click ShopBtn", "wait 0.5");
		// The shop table gives 3 tool rows, 5 gold rows and no role rows, in table order.
		Assert.Equal(3, Find("ToolGrid").transform.childCount);
		Assert.Equal(5, Find("GoldGrid").transform.childCount);
		Assert.Equal(0, Find("RoleGrid").transform.childCount);
		string[] amounts = { "100", "600", "1200", "2500", "7000" };
		for (int i = 0; i < 5; i++)
		{
			string row = Row("GoldGrid", i);
			Assert.Equal(amounts[i], Text(row + "/BuyBtn/Amount"));
			// Gold row i carries shop id 70007 + i (row 0 is 70007, row 4 is 70011) and sits at y
			// = -200·i, so row 3 is at -600.
			Assert.Equal((70007 + i).ToString(), Text(row + "/BuyBtn/ShopItemId").Trim());
			Assert.Equal("75000", Text(row + "/BuyBtn/ToolItemId"));
			Assert.Equal("元", Text(row + "/BuyBtn/MoneyType"));
			Assert.Equal("", Text(row + "/TypeInfo"));
			Assert.Equal(-i * 200f, Find(row).transform.localPosition.y);
		}
		string clock = Row("ToolGrid", 1);
		Assert.Equal("闹钟", Text(clock + "/TypeName"));
		Assert.Equal("增加30秒", Text(clock + "/TypeInfo"));
		Assert.Equal("60003", Menu.Sprite(clock + "/Icon"));
		Assert.Equal("40", Text(clock + "/BuyBtn/Money"));
		Assert.Equal("金币", Text(clock + "/BuyBtn/MoneyType"));

		Menu.Reload();
		// The true argument includes inactive children, so the Shop is found while its panel is
		// closed. Its table gets one more \r-separated line of type 角色, and the next shop open
		// builds a RoleGrid row from it.
		Shop shop = UnityEngine.Object.FindObjectOfType<EnterGame>().ShopShadow.GetComponentsInChildren<Shop>(true)[0];
		shop.ShopConfigTable = new TextAsset(shop.ShopConfigTable.text.TrimEnd() + "\r70020,角色,75000,60001,1,元,6,role,none");
		Do("click ShopBtn", "wait 0.5");
		Assert.Equal("角色", Text(Row("RoleGrid", 0) + "/TypeName"));
	}
}

public class MenuHeadTests
{
	[Fact]
	public void HeadShowsGoldStarsEnergyAndTheFullEnergyPanelAnswersUnpaid()
	{
		ToMenu();
		PlayerInfo.Get.GlodNum = 250;
		Do("wait 0.1");
		Assert.Equal("250", Text("GoldNum"));
		Assert.Equal(PlayerInfo.Get.StarNum.ToString(), Text("StarNum"));
		// At full energy the head shows 满 and hides both the countdown and the add button.
		Assert.Equal("满", Text("EnergyNum"));
		Assert.False(Menu.Shown("EnergyTime"));
		Assert.False(Menu.Shown("AddEnergyBtn"));

		PlayerInfo.Get.PhysicalNum = 21;
		// At 21 energy the add button appears; its panel reads 21/30, and buying there fails with
		// energy unchanged.
		Do("wait 0.1", "click AddEnergyBtn", "wait 0.5");
		Assert.Equal("21/30", Text("EnergyNum"));
		Assert.Equal("当前体力21/30", Text("FullInfo"));
		Assert.Contains("补充失败!", Do("click BuyEnergyBtn", "show"));
		Assert.Equal(21, PlayerInfo.Get.PhysicalNum);
		Do("click CloseFullEnergyBtn", "wait 0.5");
		Assert.False(Menu.Shown("FullEnergySheet"));
	}

	[Fact]
	public void UnderThirtyEnergyTheCountdownAddsAPointEach120Seconds()
	{
		ToMenu();
		// The countdown is set to 120 seconds from now, so the point should arrive after about 120
		// seconds of waiting.
		TestGame.SetStatic(typeof(MainHeadMono), "leftSeconds", 120f);
		TestGame.SetStatic(typeof(MainHeadMono), "preSeconds", TimeUTCUtils.UniversalTime);
		PlayerInfo.Get.PhysicalNum = 28;
		Do("wait 60.5");
		// After 60.5 seconds about a minute is left. At 118.5 seconds energy is still 28, and by
		// 121.5 seconds it is 29 with the countdown restarted near 1:59.
		Assert.Matches("^(00:59|01:00)$", Text("EnergyTime"));
		Do("wait 58");
		Assert.Equal(28, PlayerInfo.Get.PhysicalNum);
		Do("wait 3");
		Assert.Equal(29, PlayerInfo.Get.PhysicalNum);
		Assert.Equal("29/30", Text("EnergyNum"));
		Assert.Matches("^01:5[789]$", Text("EnergyTime"));
		// At 30 the count stops and the timer hides. After 130 idle seconds, dropping to 29 starts
		// a fresh 120-second count instead of adding a point at once.
		PlayerInfo.Get.PhysicalNum = 30;
		Do("wait 0.1");
		Assert.Equal("满", Text("EnergyNum"));
		Assert.False(Menu.Shown("EnergyTime"));
		Do("wait 130");
		PlayerInfo.Get.PhysicalNum = 29;
		Do("wait 0.1");
		Assert.Equal(29, PlayerInfo.Get.PhysicalNum);
		Assert.Matches("^01:5[789]$", Text("EnergyTime"));
	}
}

public class MenuSoundTests
{
	[Fact]
	public void SoundButtonMutesAcrossLaunchesAndTheEventPlaysPartyMusic()
	{
		ToMenu();
		AudioSource music = Find("Sound").GetComponent<AudioSource>();
		Assert.Equal("60280", Menu.Sprite("SoundBtn"));
		// One click switches the sprite and mutes PlayerInfo, the menu's AudioSource and NGUI
		// together.
		Do("click SoundBtn");
		Assert.Equal("60281", Menu.Sprite("SoundBtn"));
		Assert.True(PlayerInfo.Get.IsMute);
		Assert.True(music.mute);
		Assert.True(NGUITools.isMute);

		// IsMute is stored, so after a relaunch the button and music start muted.
		Relaunch();
		Do("wait 3", "click StartBtn", "wait 3");
		music = Find("Sound").GetComponent<AudioSource>();
		Assert.Equal("60281", Menu.Sprite("SoundBtn"));
		Assert.True(music.mute);
		Do("click SoundBtn");
		Assert.False(music.mute);
		Assert.Equal("menu_music", music.clip.name);

		// With one key, entering the event swaps the menu music for the party clip and plays it.
		PlayerInfo.Get.ActivitieKeys = 1;
		Do("click ActivityMenu", "wait 0.5", "click EnterBtn", "wait 0.5");
		Assert.Equal("party menu_ music", music.clip.name);
		Assert.True(music.isPlaying);
	}
}

public class MenuOldSelectTests
{
	[Fact]
	public void OlderSelectNumbersStarsAndOpensLevelsAndTheStoryDialogStartsALevel()
	{
		ToMenu();
		PlayerInfo.Get.SetPassStar(1, 3);
		PlayerInfo.Get.SetPassStar(2, 1);
		Menu.Reload();
		// Buttons are numbered from 1, there is no GateBtn_11, and star rows follow the same
		// 60018/60017 pattern as the map.
		Assert.Equal("1", Text("GateBtn_1/ShowId"));
		Assert.Equal("600186001860018", Menu.Stars("GateBtn_1"));
		Assert.Equal("600186001760017", Menu.Stars("GateBtn_2"));
		Assert.False(Menu.Shown("GateBtn_3/Star1"));
		Assert.Equal("60235", Menu.Sprite("GateBtn_4"));
		Assert.False(Menu.Shown("GateBtn_11"));
		Transform btn = Find("GateBtn_3").transform;
		// WaveHero's x is GateBtn_3's x in its parent's frame, which places it on the first open
		// level.
		Assert.Equal(btn.localPosition.x + btn.parent.localPosition.x, Find("WaveHero").transform.localPosition.x);

		// The locked GateBtn_4 opens no sheet.
		Do("click GateBtn_4", "wait 0.5");
		Assert.False(Menu.Shown("GateShadow"));
		Do("click GateBtn_1", "wait 0.5");
		Assert.Equal("第1关", Text("gateInfo"));

		// The story dialog starts with 小美 on the left and no right role; one click plus a wait
		// moves to 小明 on the right.
		Do("click OpenDialogBtn");
		Assert.Equal("小美", Text("LeftRole/Name"));
		Assert.Equal("60101", Menu.Sprite("LeftRole/RoleIcon"));
		Assert.False(Menu.Shown("RightRole"));
		Do("click ScenerioPanel", "wait 1");
		Assert.Equal("我跟着你。", Text("typeWriteMsg"));
		Assert.Equal("小明", Text("RightRole/Name"));
		Assert.False(Menu.Shown("LeftRole"));
		Do("click SkipMsgBtn", "wait 0.5");
		// Skipping the dialog leads to level 5's task sheet, whose target count comes from
		// QGameDataMgr's pass data. Cancel closes the dialog, and Accept starts level 5.
		Assert.Equal("第5关", Text("TaskSheet/GateInfo"));
		Assert.Equal("1.找到" + QGameDataMgr.Get.FindPassData(5).SumCount + "个物体", Text("Target"));
		Do("click CancleTaskBtn", "wait 0.5");
		Assert.False(Menu.Shown("DialogPanel"));
		Do("click OpenDialogBtn", "click SkipMsgBtn", "wait 0.5", "click AccpetTaskBtn", "wait 3");
		Assert.Equal("GameMain", EngineHost.CurrentScene);
		Assert.Equal(5, GameInfo.passID);
		Assert.False(GameInfo.isActivity);
	}
}

public class MenuHubTests
{
	[Fact]
	public void HubOpensAndClosesPanelsGoesBackToLoginAndStartsLevelOne()
	{
		ToMenu();
		EnterGame hub = UnityEngine.Object.FindObjectOfType<EnterGame>();
		Do("click ShopBtn", "wait 0.5");
		Assert.True(hub.ShopShadow.activeSelf);
		// The shop closes with a delay: it is still active right after the click and gone after
		// 0.5 seconds. Mail and friends close at once.
		Do("click CloseShopBtn");
		Assert.True(hub.ShopShadow.activeSelf);
		Do("wait 0.5");
		Assert.False(hub.ShopShadow.activeSelf);
		Do("click MailBtn");
		Assert.True(hub.MyMailPanel.activeSelf);
		Do("click CloseMailBtn");
		Assert.False(hub.MyMailPanel.activeSelf);
		Do("click FriendBtn");
		Assert.True(hub.FriendPanel.activeSelf);
		Do("click CloseFriendBtn");
		Assert.False(hub.FriendPanel.activeSelf);

		Do("click BackLoginBtn");
		Assert.Equal("Login", EngineHost.CurrentScene);
		Do("click StartBtn", "wait 3");
		// isActivity is set before Play so the assert shows that starting level 1 clears it.
		GameInfo.isActivity = true;
		Do("click PlayBtn", "wait 3");
		Assert.Equal("GameMain", EngineHost.CurrentScene);
		Assert.Equal(1, GameInfo.passID);
		Assert.False(GameInfo.isActivity);
	}
}
