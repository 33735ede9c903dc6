/*
 * Drives scene GameMain the way a user does, through TestGame's Do, Find, Text, Show, ToMenu and
 * PlayLevel, and uses reflection to read and set MapController's private board state. Level.Play
 * must come first in each test: it clears the guide flag, returns to the menu, starts the pass and
 * waits out the countdown. The MapController, GameControllerScene and PlayerInfo singletons, and
 * EngineHost's counters, carry over from earlier actions. For that reason, tests record a value
 * before an action and compare against it afterwards. LevelPlayTests cover play, LevelEndTests the
 * end panels, and BoardRuleTests cell placement, type counts, tasks and stars.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>A level in scene GameMain, driven through the player's scene as a user plays it.</summary>
static class Level
{
	/// <summary>
	/// These flags let Get, Set and Call reach MapController's private instance members.
	/// </summary>
	const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	public static MapController Map { get { return MapController.Get; } }
	public static GameControllerScene Ctl { get { return GameControllerScene.Get; } }

	/// <summary>A fresh player goes from the menu into the level and waits out the 3-2-1.</summary>
	public static void Play(int passID, bool isActivity = false, float wait = 4)
	{
		GameInfo.isGuiding = false; // a new launch starts with no guide running
		ToMenu();
		PlayLevel(passID, isActivity);
		// The default 4 seconds covers the 3-2-1 countdown: the board shows about 3.5 seconds
		// after start.
		Do("wait " + wait);
	}

	public static T Get<T>(object o, string field) { return (T)o.GetType().GetField(field, Any).GetValue(o); }
	public static void Set(object o, string field, object v) { o.GetType().GetField(field, Any).SetValue(o, v); }
	public static object Call(string method, params object[] args)
	{
		// The overload is picked from the runtime types of the arguments, so each argument must be
		// non-null and boxed as the exact parameter type, such as int rather than long.
		return typeof(MapController).GetMethod(method, Any, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(Map, args);
	}

	public static IEnumerable<ZoneInfo> Zones { get { return Get<Dictionary<string, ZoneInfo>>(Map, "zoneList").Values; } }
	public static bool Is(ZoneInfo z, GAME_DATA_ARRAY t) { return Array.IndexOf(z.elementData.elementTypes, t) >= 0; }
	public static bool IsTask(ZoneInfo z) { return Ctl.CurrentTasks.Any(t => t != GAME_DATA_ARRAY.none && Is(z, t)); }
	/// <summary>
	/// OrderBy(Flat) puts false before true, so a piece that has already grown is preferred. First
	/// throws when no piece of that type is on the board.
	/// </summary>
	public static ZoneInfo Piece(GAME_DATA_ARRAY t) { return Zones.Where(z => Is(z, t)).OrderBy(Flat).First(); }
	/// <summary>A new piece stays at scale zero, out of the player's reach, until it grows in.</summary>
	public static bool Flat(ZoneInfo z) { return GamePlayer.Flat(z.transform); }
	public static int Count(GAME_DATA_ARRAY t) { return Zones.Count(z => Is(z, t)); }

	/// <summary>An ordinary piece that no task asks for and no blast has blackened.</summary>
	public static bool Plain(ZoneInfo z) { return !IsTask(z) && !z.unWillRefresh && !z.elementData.elementTypes.Intersect(GameDataArray.GameTypes).Any(); }
	public static ZoneInfo Other() { return Zones.Where(Plain).OrderBy(Flat).First(); }

	/// <summary>Swaps a one-cell plain piece for the element, as if the board had drawn it there.</summary>
	public static ZoneInfo Put(int elementID)
	{
		// The old piece is removed first so its cell is free, and the element is then created at
		// that cell's top-left corner.
		ZoneInfo old = Zones.First(z => Plain(z) && z.cellRect.Width == 1 && z.cellRect.Height == 1);
		Call("RemoveElement", old);
		return (ZoneInfo)Call("createElement", QGameDataMgr.Get.FindGameElement(elementID), old.cellRect.Top, old.cellRect.Left, false);
	}

	/// <summary>
	/// A piece still at scale zero can't be tapped, so the tap waits in 0.1-second steps until it
	/// has grown.
	/// </summary>
	public static void Tap(ZoneInfo z) { while (Flat(z)) Do("wait 0.1"); Do("click " + z.Name); }

	/// <summary>Taps task pieces until the level is won, waiting out each new task's help.</summary>
	public static void Win(int leave = 0)
	{
		// The guard caps a run at 60 taps. leave stops the loop with that many finds still to go;
		// for example, Win(1) stops before the last find.
		for (int guard = 0; guard < 60 && Ctl.CurrentFindNum > leave; guard++)
		{
			GAME_DATA_ARRAY task = Ctl.CurrentTasks.First(t => t != GAME_DATA_ARRAY.none);
			Tap(Piece(task));
			// Finishing a task opens HelpPanel for the next one, and 2 seconds is enough for it to
			// close before the next tap.
			if (Find("HelpPanel") != null)
				Do("wait 2");
		}
	}

	public static bool Active(string name) { return Find(name) != null; }
	public static int Int(string label) { return int.Parse(Text(label)); }
	/// <summary>
	/// Reads "mm:ss"; for example, "01:28" gives 88.
	/// </summary>
	public static int Seconds(string label) { string[] p = Text(label).Split(':'); return int.Parse(p[0]) * 60 + int.Parse(p[1]); }
	/// <summary>
	/// The fake server's record for this user, used to check what the game reported.
	/// </summary>
	public static GameServer.Player Me { get { return TestGame.Server.Find(PlayerInfo.Get.UserId); } }
}

public class LevelPlayTests
{
	[Fact]
	public void TapsFindPiecesCostTimeAndDrawTasksUntilSuccess()
	{
		Level.Play(2);
		GAME_DATA_ARRAY task = Level.Ctl.CurrentTasks[0];
		// The label shows the type's name followed by "x3", and pass 2 starts with 10 finds.
		Assert.StartsWith(QDataGameElement.GetTypeLanguage(task) + "x3", Text("TaskLbl"));
		Assert.True(Level.Count(task) >= 3);
		Assert.Equal("10", Text("FindLbl"));

		ZoneInfo piece = Level.Piece(task);
		int time = Level.Ctl.timeStep;
		Level.Tap(piece);
		Assert.True(piece.IsDestroy);
		// A found piece is marked destroyed but stays in zoneList under its name.
		Assert.Contains(Level.Zones, z => z.Name == piece.Name);
		Assert.Equal("9", Text("FindLbl"));
		Assert.Equal(2, Level.Ctl.CurrentTaskCount[0]);
		Assert.Contains("LblAdd(Clone): +2秒", Show());
		// The label shows +2, but only 1 second is required, because the timer may tick down while
		// the tap runs.
		Assert.True(Level.Ctl.timeStep >= time + 1);

		time = Level.Ctl.timeStep;
		Level.Tap(Level.Other());
		Assert.Equal(1, GameInfo.errorCount);
		Assert.Contains("LblReduction(Clone): -3秒", Show());
		// A wrong tap counts one error and takes 3 seconds off.
		Assert.True(Level.Ctl.timeStep <= time - 3);

		Level.Tap(Level.Piece(task));
		time = Level.Ctl.timeStep;
		Level.Tap(Level.Piece(task));
		// The third find completes the task. It adds at least 5 seconds, draws a new type asking
		// for 3, and opens HelpPanel.
		Assert.True(Level.Ctl.timeStep >= time + 5);
		Assert.NotEqual(task, Level.Ctl.CurrentTasks[0]);
		Assert.Equal(3, Level.Ctl.CurrentTaskCount[0]);
		Assert.True(Level.Active("HelpPanel"));
		Do("wait 2");
		Assert.False(Level.Active("HelpPanel"));
		Level.Win();
		Assert.True(Level.Active("SuccessPanel"));
		// FindLbl is empty once the level is won.
		Assert.Equal("", Text("FindLbl"));
	}

	[Fact]
	public void SpecialItemsActOnTap()
	{
		Level.Play(2);
		int time = Level.Ctl.timeStep, shake = EngineHost.VibrateCount, gold = Level.Int("GoldLbl"), keys = PlayerInfo.Get.ActivitieKeys;
		// Each element is put on the board and tapped. 2045 takes 10 seconds off and vibrates
		// once, 2051 adds 15 (14 allows one tick), 2049 gives 5 gold, 2050 gives one event key,
		// and 2048 shows the waterfall.
		Level.Tap(Level.Put(2045));
		Assert.True(Level.Ctl.timeStep <= time - 10);
		Assert.Equal(shake + 1, EngineHost.VibrateCount);
		Assert.Contains("LblReduction(Clone): -10秒", Show());
		time = Level.Ctl.timeStep;
		Level.Tap(Level.Put(2051));
		Assert.True(Level.Ctl.timeStep >= time + 14);
		Assert.Contains("LblAdd(Clone): +15秒", Show());
		Level.Tap(Level.Put(2049));
		Assert.Equal(gold + 5, Level.Int("GoldLbl"));
		Assert.Equal("+5金币", Text("GoldAddLbl"));
		Level.Tap(Level.Put(2050));
		Assert.Equal(keys + 1, PlayerInfo.Get.ActivitieKeys);
		Assert.Contains("活动钥匙+1", Show());
		Level.Tap(Level.Put(2048));
		Assert.True(Level.Map.WaterfallSp.IsShow && Level.Active("Map/Waterfall"));

		ZoneInfo missile = Level.Put(2047);
		// The band is every piece whose top row lies within 5 rows of the missile's middle row.
		// For example, top 6 and height 2 give middle 7, so the band is rows 2 to 11. Task pieces
		// in it only spin; every other piece turns black, loses its collider and is marked
		// unWillRefresh.
		int mid = missile.cellRect.Top + missile.cellRect.Height / 2;
		List<ZoneInfo> band = Level.Zones.Where(z => z != missile && z.cellRect.Top >= mid - 5 && z.cellRect.Top < mid + 5).ToList();
		Level.Tap(missile);
		Assert.True(missile.IsDestroy);
		Assert.True(Level.Active("Effects/Bomb(Clone)"));
		Assert.All(band, z => Assert.True(Level.IsTask(z) ? z.GetComponent<TweenRotation>().enabled
			: z.GetComponent<UISprite>().color == Color.black && !z.GetComponent<Collider>().enabled && z.unWillRefresh));

		ZoneInfo tornado = Level.Put(2052);
		mid = tornado.cellRect.Top + tornado.cellRect.Height / 2;
		band = Level.Zones.Where(z => z.cellRect.Top >= mid - 5 && z.cellRect.Top < mid + 5).ToList();
		Level.Tap(tornado);
		Assert.True(Find("Effects/Tornado(Clone)/Wind").GetComponent<ParticleSystem>().isPlaying);
		// The tornado destroys exactly the non-task pieces in its band and leaves task pieces
		// spinning. The last check counts more pieces in the band than the task pieces kept, which
		// requires new pieces to have been drawn into it.
		Assert.All(band, z => Assert.Equal(!Level.IsTask(z), z.IsDestroy));
		Assert.All(band.Where(Level.IsTask), z => Assert.True(z.GetComponent<TweenRotation>().enabled));
		Assert.True(Level.Zones.Count(z => z.cellRect.Top >= mid - 5 && z.cellRect.Top < mid + 5) > band.Count(Level.IsTask));

		ZoneInfo chest = Level.Put(2046);
		Level.Tap(chest);
		Assert.True(chest.IsDestroy);
		// Tapping the chest opens it and does not count as an error.
		Assert.Equal(0, GameInfo.errorCount);
	}

	[Fact]
	public void ToolsMarkAddTimeAndSweepSyncedOrOpenTheStore()
	{
		Level.Play(2);
		// With no eyes, the eye button opens the store and sets timeScale to 0. The buy button
		// closes the store and sets it back to 1, and the eye count stays 0.
		Do("click YanBtn");
		Assert.True(Level.Active("MessageStore(Clone)"));
		Assert.Equal(0f, Time.timeScale);
		Do("click MessageStore(Clone)/buyBtn", "wait 1");
		Assert.False(Level.Active("MessageStore(Clone)"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, PlayerInfo.Get.EyeNum);

		PlayerInfo.Get.EyeNum = PlayerInfo.Get.ClockNum = PlayerInfo.Get.CleanNum = 2;
		// The counts are set directly, so updateProp is needed before the labels and buttons see
		// them.
		Level.Ctl.updateProp();
		ZoneInfo target = Level.Piece(Level.Ctl.CurrentTasks[0]);
		Do("click YanBtn");
		Assert.True(target.GetComponent<TweenRotation>().enabled);
		Assert.True(Level.Active("Effects/Eye"));
		// The scroll bar jumps to the target's top row divided by 12, clamped to 0..1; for
		// example, row 6 gives 0.5.
		Assert.Equal(Mathf.Clamp01(target.cellRect.Top / 12f), Find("ScrollBar").GetComponent<UIScrollBar>().value);
		Assert.Equal("1", Text("EyeNum"));
		int time = Level.Ctl.timeStep;
		Do("click TimeBtn");
		Assert.True(Level.Ctl.timeStep >= time + 29);
		Assert.Equal("1", Text("ClockNum"));
		Do("click CleanBtn");
		// With nothing to clean, a message shows and no clean is spent. After the waterfall
		// appears, one clean clears it.
		Assert.Contains("没有障碍物!", Show());
		Assert.Equal(2, PlayerInfo.Get.CleanNum);
		Level.Tap(Level.Put(2048));
		Do("click CleanBtn", "wait 1");
		Assert.False(Level.Active("Map/Waterfall"));
		Assert.Equal(1, PlayerInfo.Get.CleanNum);
		Assert.Equal("1", Text("CleanNum"));
		// Each of the three tools was reported to the server as used once.
		Assert.Equal(new[] { 1, 1, 1 }, new[] { "75001", "75002", "75003" }.Select(id => Level.Me.Tools[id]));
	}

	[Fact]
	public void FirstLevelOnePlaysTheGuideBoardAndDialogsOnce()
	{
		Level.Play(1, wait: 1);
		// Pass 1 with its guide uses a fixed board of 60 pieces, beginning with element 2001.
		Assert.Equal(60, Level.Zones.Count());
		Assert.Equal(2001, Level.Zones.First().elementData.ID);
		Assert.True(PlayerInfo.Get.GetPassGuide(1));
		Assert.Equal("欢迎！找到任务里的物品就能过关。", Text("GuideDialog/Content"));
		Do("wait 3");
		// The countdown numbers don't appear while the guide dialog is open.
		Assert.DoesNotContain("Num3 [3]", Show());
		Do("click GuideBg", "wait 1");
		Assert.Equal("倒计时结束后开始游戏。", Text("GuideDialog/Content"));
		Do("click GuideBg", "wait 4");
		Assert.True(Level.Active("MapBg"));
		Assert.Equal("向上拖动地图看看。", Text("GuideDialog/Content"));
		Do("drag GuideBg 100", "wait 1.5");
		// Dragging the guide background by 100 scrolls the board to 0.2.
		Assert.Equal(0.2f, Find("ScrollBar").GetComponent<UIScrollBar>().value, 3);
		Assert.Equal("点一下苹果试试吧！", Text("GuideDialog/Content"));
		Do("click YanBtn", "wait 1");
		// Using the eye during this step ends the guide.
		Assert.False(Level.Active("GuideDialog") || GameInfo.isGuiding);
		Assert.Equal(0, PlayerInfo.Get.EyeNum);
		Level.Win();
		Do("wait 1");
		// After the win only one guide dialog exists, holding the final message.
		Assert.Single(GamePlayer.FindAll("GuideDialog"));
		Assert.Equal("恭喜过关！", Text("GuideDialog/Content"));
		Do("click GuideBg", "wait 1");
		Assert.False(Level.Active("GuideDialog"));
		PlayLevel(1);
		Do("wait 1");
		Assert.False(Level.Active("GuideDialog"));
		// Replaying pass 1 runs no guide and builds an ordinary board with more than 60 pieces.
		Assert.True(Level.Zones.Count() > 60);
	}

	[Fact]
	public void AGuideWhoseNextEntryIsMissingEndsAndCallsBackOnClickOrDrag()
	{
		Level.Play(2);
		foreach (var step in new[] { Tuple.Create(110001, "click GuideBg"), Tuple.Create(110006, "drag GuideBg 100") })
		{
			QGameGuideDialog entry = QGameDataMgr.Get.FindValue<QGameGuideDialog>(GAME_DATA_TYPE.eGuideDialog, step.Item1);
			int next = entry.nextID, called = -1;
			// 999999 is taken to be absent from the table, so the dialog ends at this entry. The
			// table is shared, so nextID is restored in finally.
			entry.nextID = 999999;
			try
			{
				// The second delegate runs the callback at once. The asserts then expect the
				// callback to receive 0 and no guide to remain, whether the step ends on a click
				// or a drag.
				GuideDialogMono.Show(step.Item1, id => called = id, back => back());
				Do("wait 3", step.Item2, "wait 1");
			}
			finally { entry.nextID = next; }
			Assert.Equal(0, called);
			Assert.False(Level.Active("GuideDialog") || GameInfo.isGuiding);
		}
	}

	[Fact]
	public void EffectsSitAtThePieceTweenerShakesVibrateAndShot()
	{
		Level.Play(2);
		ZoneInfo z = Level.Zones.First();
		EffectUtils.Get.BombShow(z);
		EffectUtils.Get.TornadoShow(z);
		EffectUtils.Get.EyeShow(z);
		// The bomb effect sits 0.15 and the tornado effect 0.35 below the piece.
		Assert.Equal(z.transform.position.y - 0.15f, Find("Effects/Bomb(Clone)").transform.position.y, 3);
		Assert.Equal(z.transform.position.y - 0.35f, Find("Effects/Tornado(Clone)").transform.position.y, 3);
		Assert.True(Find("Effects/Eye").GetComponent<ParticleSystem>().isPlaying);
		EffectUtils.Get.EyeHide();
		Assert.False(Level.Active("Effects/Eye"));

		GameObject lbl = Find("GoldLbl");
		lbl.transform.localPosition = new Vector3(lbl.transform.localPosition.x, 30, 0);
		float x = lbl.transform.localPosition.x;
		GameUtils.Tweener(lbl);
		Do("wait 0.9");
		TweenPosition tw = lbl.GetComponent<TweenPosition>();
		Assert.True(tw.enabled && tw.style == UITweener.Style.PingPong);
		// The ping-pong tween moves only x, staying within 10 left and 9 right of where it
		// started, while y stays 30.
		Assert.InRange(lbl.transform.localPosition.x, x - 10, x + 9);
		Assert.Equal(30, lbl.transform.localPosition.y);
		int shakes = EngineHost.VibrateCount;
		MobileUtils.Vibrate();
		MobileUtils.Shot();
		Assert.Equal(shakes + 1, EngineHost.VibrateCount);
		// The screenshot is named after the current UTC time with ".png" added.
		Assert.Equal(TimeUTCUtils.UniversalTime + ".png", EngineHost.Screenshots.Last());
	}
}

public class LevelEndTests
{
	[Fact]
	public void CountdownRevealsBoardTimerWarnsTimeOutFailsRetryCosts5()
	{
		Level.Play(2, wait: 0);
		Assert.Contains("Num3 [3]", Show());
		Assert.False(Level.Active("MapBg"));
		Do("wait 1");
		Assert.Contains("Num2 [2]", Show());
		Do("wait 1");
		Assert.Contains("Num1 [1]", Show());
		Do("wait 1.5");
		Assert.False(Level.Active("HelpPanel"));
		Assert.True(Level.Active("MapBg"));
		// Pass 2 gives 90 seconds, and about 1 to 3 of them have passed by the time the board
		// shows.
		Assert.InRange(Level.Seconds("TimeLbl"), 87, 89);

		Level.Ctl.setTimeNum(12);
		TweenColor warn = Find("TimeLbl").GetComponent<TweenColor>();
		while (Level.Ctl.timeStep > 11) Do("wait 0.1");
		// The warning colour is still off at 11 seconds and comes on at 10.
		Assert.False(warn.enabled);
		while (Level.Ctl.timeStep > 10) Do("wait 0.1");
		Assert.True(warn.enabled);
		Do("wait 10");
		Assert.Equal("00:00", Text("TimeLbl"));
		Assert.Contains("PassLbl: 第2关\n      FoundLbl: 已找到物品:0/10\n      CloseBtn [close]\n      TryBtn [retry]\n", Show());
		// Pass 2 has no error limit, so its fail panel shows no error row and offers retry instead
		// of exit.
		Assert.False(Level.Active("ErrorRow") || Level.Active("ExitBtn"));

		int energy = PlayerInfo.Get.PhysicalNum;
		ZoneInfo old = Level.Zones.First();
		Do("click TryBtn", "wait 1");
		Assert.False(Level.Active("FailPanel"));
		Assert.Equal(energy - 5, PlayerInfo.Get.PhysicalNum);
		Assert.True(old.IsDestroy);
		// A retry costs 5 energy, destroys the old pieces and starts the timer again at 90. The
		// new countdown ends without HelpPanel showing.
		Assert.Equal(90, Level.Ctl.timeStep);
		Do("wait 3");
		Assert.False(Level.Active("HelpPanel"));

		Level.Ctl.updateTimeNum(-100);
		Do("wait 1");
		// With exactly 5 energy the retry is refused and the panel stays. Closing it goes to the
		// menu and still charges 5, leaving 0.
		PlayerInfo.Get.PhysicalNum = 5;
		Do("click TryBtn");
		Assert.Contains("体力不足!", Show());
		Assert.True(Level.Active("FailPanel"));
		Do("click FailPanel/CloseBtn", "wait 3");
		Assert.Equal("MenuMain", EngineHost.CurrentScene);
		Assert.Equal(0, PlayerInfo.Get.PhysicalNum);
	}

	[Fact]
	public void ErrorLimitFailsAndPauseShowsCountsContinuesAndGoesHome()
	{
		Level.Play(3);
		Level.Tap(Level.Other());
		Level.Tap(Level.Other());
		Do("click PauseBtn");
		// Pass 3 asks for 11 finds and fails at its third error.
		Assert.Contains("FoundLbl: 已找到物品:0/11\n        ErrorLbl: 错误次数:2/3\n", Show());
		Assert.True(Level.Ctl.isPause);
		int time = Level.Ctl.timeStep;
		Do("wait 2");
		// The timer does not move while the game is paused.
		Assert.Equal(time, Level.Ctl.timeStep);
		Do("click ContinueBtn", "wait 1");
		Assert.False(Level.Ctl.isPause || Level.Active("PausePanel"));
		Level.Tap(Level.Other());
		Do("wait 1");
		Assert.True(Level.Active("FailPanel"));
		Assert.Equal("错误次数:3/3", Text("FailPanel/ErrorRow/ErrorLbl"));
		Do("click TryBtn", "wait 4");
		// A retry resets the error count.
		Assert.Equal(0, GameInfo.errorCount);

		int energy = PlayerInfo.Get.PhysicalNum;
		Do("click PauseBtn", "click HomeBtn", "wait 3");
		Assert.Equal("MenuMain", EngineHost.CurrentScene);
		// Going home from the pause menu costs 5 energy.
		Assert.Equal(energy - 5, PlayerInfo.Get.PhysicalNum);
	}

	[Fact]
	public void EventLevelAsksBeforeHomeAndFailOffersOnlyExit()
	{
		Level.Play(101, true);
		Do("click PauseBtn", "click HomeBtn", "wait 1");
		// In an event level, home asks for confirmation first, and cancelling resumes the game in
		// scene GameMain.
		Assert.Contains("游戏中返回主菜单,则视为本次活动失败,是否继续退出?", Show());
		Do("click cancelBtn", "wait 1");
		Assert.False(Level.Ctl.isPause);
		Assert.Equal("GameMain", EngineHost.CurrentScene);

		Level.Ctl.updateTimeNum(-200);
		Do("wait 1");
		// A failed event level offers only close and exit. Exit costs 5 energy and records the
		// result as a fail.
		Assert.Contains("FoundLbl: 胜败乃兵家常事!\n      CloseBtn [close]\n      ExitBtn [exit]\n", Show());
		int energy = PlayerInfo.Get.PhysicalNum;
		Do("click ExitBtn", "wait 3");
		Assert.Equal("MenuMain", EngineHost.CurrentScene);
		Assert.Equal(energy - 5, PlayerInfo.Get.PhysicalNum);
		Assert.Equal(GameInfo.GamePassResult.fail, GameInfo.passResult);
	}

	[Fact]
	public void SuccessShowsTimeLeftStarsAndAwardsKeptAndSent()
	{
		Level.Play(2);
		// The level is won up to its last find, so that 45 seconds can be set before the last tap.
		// This gives 2 stars, 15 gold and one clock (60003), both kept locally and sent to the
		// server.
		Level.Win(1);
		int gold = PlayerInfo.Get.GlodNum, clocks = PlayerInfo.Get.ClockNum;
		Level.Ctl.setTimeNum(45);
		Level.Win();
		Do("wait 1");
		Assert.Contains("PassLbl: 第2关\n      LeftTimeLbl: 剩余时间:45\n        Star1 [starFull]\n        Star2 [starFull]\n        EmptyStar3 [starEmpty]\n"
			+ "      AwardGoldLbl: +15\n      ToolSp [60003]\n      ToolLbl: x1\n", Show());
		Assert.Equal(gold + 15, PlayerInfo.Get.GlodNum);
		Assert.Equal(clocks + 1, PlayerInfo.Get.ClockNum);
		Assert.Equal(2, PlayerInfo.Get.GetPassStar(2));
		Assert.Equal(2, Level.Me.Stars[2]);
		Do("click SuccessPanel/NextBtn", "wait 3");
		Assert.Equal("MenuMain", EngineHost.CurrentScene);
		Assert.Equal(GameInfo.GamePassResult.success, GameInfo.passResult);
	}
}

public class BoardRuleTests
{
	static void CountsMatchBoard()
	{
		// tableMap's count for each type equals the number of board pieces carrying that type. A
		// piece with two types counts once for each.
		foreach (var kv in Level.Get<Dictionary<GAME_DATA_ARRAY, int>>(Level.Map, "tableMap"))
			Assert.Equal(Level.Zones.Sum(z => z.elementData.elementTypes.Count(t => t == kv.Key)), kv.Value);
	}

	[Fact]
	public void PiecesStayInBoundsNeverOverlapAndFailedPlacementsChangeNothing()
	{
		Level.Play(2);
		int rows = Level.Map.PassItem.sumRows;
		bool[] items = Level.Get<bool[]>(Level.Map, "items"), before = (bool[])items.Clone();
		int[] cover = new int[items.Length];
		foreach (ZoneInfo z in Level.Zones)
		{
			// The board is 9 columns wide, and cell (r, c) is index r * 9 + c in items.
			Assert.True(z.cellRect.Left >= 0 && z.cellRect.Right <= 9 && z.cellRect.Top >= 0 && z.cellRect.Bottom <= rows);
			for (int r = z.cellRect.Top; r < z.cellRect.Bottom; r++)
				for (int c = z.cellRect.Left; c < z.cellRect.Right; c++)
					cover[r * 9 + c]++;
		}
		Assert.Equal(items, cover.Select(n => n == 1));
		// items marks exactly the cells covered once, no cell is covered twice, and more than
		// three quarters of the board is filled.
		Assert.True(cover.Max() == 1 && items.Count(b => b) > items.Length * 3 / 4);

		QDataGameElement big = QGameDataMgr.Get.FindGameElement(2004), small = QGameDataMgr.Get.FindGameElement(2001);
		ZoneInfo taken = Level.Zones.First();
		// A big piece on the last row runs past the bottom, at column 8 past the right edge, and a
		// small piece on a taken cell collides. Each placement gives null and leaves items
		// unchanged.
		Assert.Null(Level.Call("createElement", big, rows - 1, 0, false));
		Assert.Null(Level.Call("createElement", big, 0, 8, false));
		Assert.Null(Level.Call("createElement", small, taken.cellRect.Top, taken.cellRect.Left, false));
		Assert.Equal(before, items);
	}

	[Fact]
	public void GetMaxRectGrowsOverFreeCellsOnlyUpToTheEdges()
	{
		Level.Play(2);
		int rows = Level.Map.PassItem.sumRows;
		bool[] items = new bool[9 * rows];
		Level.Set(Level.Map, "items", items);
		// The rectangle reads (left, top, width, height). On an empty board a 1×1 seed grows to
		// the whole board, (0, 0, 9, rows).
		Assert.True(((ZoneCellRect)Level.Call("GetMaxRect", new ZoneCellRect(4, 5, 1, 1))).Equals(new ZoneCellRect(0, 0, 9, rows)));
		for (int i = 0; i < items.Length; i++)
			items[i] = !(i / 9 >= 3 && i / 9 < 5 && i % 9 >= 2 && i % 9 < 5);
		Assert.True(((ZoneCellRect)Level.Call("GetMaxRect", new ZoneCellRect(3, 4, 1, 1))).Equals(new ZoneCellRect(2, 3, 3, 2)));
	}

	[Fact]
	public void TypeCountsFollowThePiecesThroughRemovalsAndRefills()
	{
		Level.Play(2);
		CountsMatchBoard();
		GAME_DATA_ARRAY task = Level.Ctl.CurrentTasks[0];
		Level.Tap(Level.Piece(task));
		CountsMatchBoard();
		Level.Tap(Level.Put(2052));
		CountsMatchBoard();
		Level.Tap(Level.Put(2047));
		CountsMatchBoard();
		for (int n = Level.Ctl.CurrentTaskCount[0]; n > 0; n--)
			Level.Tap(Level.Piece(task));
		// Once the task is completed, no blackened piece is left on the board.
		Assert.DoesNotContain(Level.Zones, z => z.unWillRefresh);
		CountsMatchBoard();
	}

	[Fact]
	public void MakeNewTaskCarriesTheShortfallOnceAndAnswersFalseWhenRoundsRunOut()
	{
		Level.Play(2);
		GAME_DATA_ARRAY[] tasks = Level.Ctl.CurrentTasks;
		Level.Set(Level.Map, "curTaskErrorNum", 2);
		// The shortfall of 2 is added once, so this task asks for 5. The next asks for 4 with no
		// carry. After that the rounds run out: the call answers false, and the slot becomes none
		// with a count of 0.
		Assert.True(Level.Map.MakeNewTask(0, 1, 1, tasks));
		Assert.Equal(5, Level.Ctl.CurrentTaskCount[0]);
		Assert.True(Level.Count(tasks[0]) >= 5);
		Assert.True(Level.Map.MakeNewTask(0, 1, 1, tasks));
		Assert.Equal(4, Level.Ctl.CurrentTaskCount[0]);
		Assert.False(Level.Map.MakeNewTask(0, 1, 1, tasks));
		Assert.Equal(GAME_DATA_ARRAY.none, tasks[0]);
		Assert.Equal(0, Level.Ctl.CurrentTaskCount[0]);
		Assert.Equal("", Text("TaskLbl"));

		int[] round = Level.Map.PassItem.round;
		Level.Set(Level.Map, "curTaskIndex", 1);
		Level.Set(Level.Map, "curTaskErrorNum", 2);
		round[1] = 500;
		// A round of 500 can't be met. The task asks for at most the pieces present, and the rest
		// stays as shortfall: for example, 6 asked leaves 500 + 2 − 6 = 496.
		try { Assert.True(Level.Map.MakeNewTask(0, 1, 1, tasks)); }
		finally { round[1] = 3; }
		int asked = Level.Ctl.CurrentTaskCount[0];
		Assert.InRange(asked, 1, Level.Count(tasks[0]));
		Assert.Equal(502 - asked, Level.Get<int>(Level.Map, "curTaskErrorNum"));
	}

	[Fact]
	public void StarsFollowTheTimeLeftClampedToOneToThreeAndOnlyRise()
	{
		Level.Play(2);
		// Time left maps to stars: 61 or more gives 3 (200 is capped at 3), 45 gives 2, and 29
		// gives 1. Even 0 gives the minimum of 1. The stored star keeps the best, 3.
		foreach (int[] c in new[] { new[] { 200, 3 }, new[] { 61, 3 }, new[] { 45, 2 }, new[] { 29, 1 }, new[] { 0, 1 } })
		{
			Level.Ctl.setTimeNum(c[0]);
			UIMessageController.Get.ShowSuccess();
			Assert.Equal(c[1], GameInfo.succeStarCount);
		}
		Assert.Equal(3, PlayerInfo.Get.GetPassStar(2));
	}

	[Fact]
	public void FailNeedsTimeOutOrAnErrorLimitThatTheLevelHas()
	{
		Level.Play(2);
		// Pass 2 has no error limit, so 99 errors don't fail it; only running out of time does.
		GameInfo.errorCount = 99;
		Do("wait 2");
		Assert.False(Level.Active("FailPanel"));
		Level.Ctl.setTimeNum(1);
		Do("wait 1.5");
		Assert.True(Level.Active("FailPanel"));
	}
}
