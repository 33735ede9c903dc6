// Stand-in for the GameMain scene file and the level's prefabs (bomb, tornado, store alert, guide dialog), built in code by the player.
using UnityEngine;

public static class GameMainScene
{
	public static void Register()
	{
		EngineHost.RegisterScene("GameMain", BuildScene);
		EngineHost.RegisterAsset("Effect/YcChoice/Bomb", () =>
		{
			GameObject go = Build.Go("Bomb");
			go.AddComponent<ParticleSystem>();
			return go;
		});
		EngineHost.RegisterAsset("Effect/YcChoice/Tornado", () =>
		{
			GameObject go = Build.Go("Tornado");
			Build.Add<ParticleSystem>(go, "Wind");
			return go;
		});
		EngineHost.RegisterAsset("Prefabs/Alert/MessageStore", StoreAlert);
		EngineHost.RegisterAsset("Prefabs/Guide/GuideDialog", GuideDialog);
	}

	static void BuildScene()
	{
		GameObject root = Build.Root();
		GameObject game = Build.Go("Game", root);
		UISprite mapDBg = Build.Sprite(game, "MapDBg", "mapBottom", 720, 1280);
		Build.Set(game.AddComponent<GameScene>(), "map", mapDBg);

		// The board: a clipped scroll view holding the board sprite, and the grid of pieces on it.
		GameObject map = Build.Go("Map", root);
		GameObject view = Build.Go("ScrollView", map);
		view.AddComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 720, 960);
		UIScrollView scrollView = view.AddComponent<UIScrollView>();
		UISprite mapBg = Build.Sprite(view, "MapBg", "mapBg", 720, 1920);
		UIGrid grid = Build.Add<UIGrid>(mapBg.gameObject, "Grid");
		GameObject bar = Build.Go("ScrollBar", map);
		UIScrollBar scrollBar = bar.AddComponent<UIScrollBar>();
		scrollView.verticalScrollBar = scrollBar;
		Build.Tween<TweenScrollBarValue>(bar).duration = 1f;
		WaterfallMono waterfall = Build.Sprite(map, "Waterfall", "waterfall", 720, 1280).gameObject.AddComponent<WaterfallMono>();
		TweenPosition fall = Build.Tween<TweenPosition>(waterfall.gameObject);
		fall.from = new Vector3(0, 1280, 0);
		waterfall.gameObject.SetActive(false);
		GameObject lblParent = Build.Go("LblParent", map);
		GameObject lblAdd = TimeLabel(lblParent, "LblAdd"), lblReduction = TimeLabel(lblParent, "LblReduction");

		// The top bar: task, found count, gold, time and the tool buttons.
		GameObject top = Build.Go("Top", root);
		GameControllerScene ctl = top.AddComponent<GameControllerScene>();
		Build.Set(ctl, "findMsg", Build.Label(top, "TaskLbl"));
		Build.Set(ctl, "surplusLbl", Build.Label(top, "FindLbl"));
		Build.Set(ctl, "glodLbl", Build.Label(top, "GoldLbl"));
		UILabel goldAdd = Build.Label(top, "GoldAddLbl");
		Build.Tween<TweenPosition>(goldAdd.gameObject).to = new Vector3(0, 40, 0);
		Build.Tween<TweenAlpha>(goldAdd.gameObject).to = 0f;
		goldAdd.gameObject.SetActive(false);
		Build.Set(ctl, "glodLblAdd", goldAdd);
		TimeController time = Build.Add<TimeController>(top, "Time");
		UILabel timeLbl = Build.Label(time.gameObject, "TimeLbl");
		TweenColor warn = Build.Tween<TweenColor>(timeLbl.gameObject);
		warn.to = Color.red;
		warn.style = UITweener.Style.PingPong;
		warn.duration = 0.5f;
		Build.Set(time, "lblTime", timeLbl);
		Build.Set(time, "tc", warn);
		Build.Set(ctl, "time", time);

		// The popups and their controller.
		GameObject msgs = Build.Go("Messages", root);
		UIMessageController messages = msgs.AddComponent<UIMessageController>();
		Build.Button(top, "PauseBtn", messages, "SendGameMessage", "pause");
		Build.Set(ctl, "eyeLbl", Build.Label(Build.Button(top, "YanBtn", messages, "SendGameMessage", "60002"), "EyeNum"));
		Build.Set(ctl, "clockLbl", Build.Label(Build.Button(top, "TimeBtn", messages, "SendGameMessage", "60003"), "ClockNum"));
		Build.Set(ctl, "cleanLbl", Build.Label(Build.Button(top, "CleanBtn", messages, "SendGameMessage", "60004"), "CleanNum"));
		GameObject sound = Build.Button(top, "SoundBtn", null, null);
		Build.Set(sound.AddComponent<SoundControllerMono>(), "soundBtn", sound.GetComponent<UISprite>());

		GameObject bg = Build.Go("AlertBg", msgs, false);
		AlertBgPanel bgPanel = bg.AddComponent<AlertBgPanel>();
		Build.Set(bgPanel, "TransparentSp", Build.Sprite(bg, "Transparent", "bgClear"));
		Build.Set(bgPanel, "UnTransparentSp", Build.Sprite(bg, "UnTransparent", "bgDark"));
		Build.Set(messages, "popBgPanel", bgPanel);

		GameObject help = Build.Go("HelpPanel", msgs, false);
		HelpPanelMono helpMono = help.AddComponent<HelpPanelMono>();
		Build.Tween<TweenScale>(help);
		Build.Set(helpMono, "lblContent", Build.Label(help, "ContentLbl"));
		UISprite[] nums = new UISprite[3];
		for (int i = 0; i < 3; i++)
		{
			nums[i] = Build.Sprite(help, "Num" + (i + 1), (i + 1).ToString());
			Build.Tween<TweenScale>(nums[i].gameObject).from = new Vector3(2, 2, 1);
		}
		Build.Set(helpMono, "spNums", nums);
		Build.Set(helpMono, "stepSound", new AudioClip("step"));
		Build.Set(messages, "helpPanel", helpMono);

		GameObject pause = Build.Go("PausePanel", msgs, false);
		PausePanelMono pauseMono = pause.AddComponent<PausePanelMono>();
		Build.Label(pause, "TitleLbl", "暂停");
		Build.Set(pauseMono, "task0Lbl", Build.Label(pause, "FoundLbl"));
		Build.Set(pauseMono, "task1Lbl", Build.Label(Build.Go("ErrorRow", pause), "ErrorLbl"));
		Build.Button(pause, "HomeBtn", messages, "PauseMessage", "home");
		Build.Button(pause, "ContinueBtn", messages, "PauseMessage", "continue");
		Build.Set(messages, "pausePanel", pauseMono);

		GameObject success = Build.Go("SuccessPanel", msgs, false);
		SuccessPanelMono successMono = success.AddComponent<SuccessPanelMono>();
		Build.Set(successMono, "passLbl", Build.Label(success, "PassLbl"));
		Build.Set(successMono, "msgLbl", Build.Label(success, "LeftTimeLbl"));
		Build.Set(successMono, "starts", Stars(success));
		Build.Set(successMono, "glodLbl", Build.Label(success, "AwardGoldLbl"));
		Build.Set(successMono, "toolSp", Build.Sprite(success, "ToolSp"));
		Build.Set(successMono, "toolLbl", Build.Label(success, "ToolLbl"));
		Build.Set(successMono, "codeLbl", Build.Label(success, "CodeLbl"));
		Build.Button(success, "CloseBtn", messages, "SuccessMessage", "close");
		Build.Button(success, "NextBtn", messages, "SuccessMessage", "next");
		Build.Button(success, "PublicBtn", messages, "SuccessMessage", "share");
		Build.Set(messages, "successPanel", successMono);

		GameObject fail = Build.Go("FailPanel", msgs, false);
		FailPanelMono failMono = fail.AddComponent<FailPanelMono>();
		Build.Label(fail, "TitleLbl", "失败");
		Build.Set(failMono, "guankaLbl", Build.Label(fail, "PassLbl"));
		Build.Set(failMono, "task0Lbl", Build.Label(fail, "FoundLbl"));
		Build.Set(failMono, "task1Lbl", Build.Label(Build.Go("ErrorRow", fail), "ErrorLbl"));
		Build.Button(fail, "CloseBtn", messages, "FailMessage", "close");
		Build.Set(failMono, "tryBtn", Build.Button(fail, "TryBtn", messages, "FailMessage", "retry").AddComponent<UIButton>());
		Build.Set(failMono, "exitBtn", Build.Button(fail, "ExitBtn", messages, "FailMessage", "exit").AddComponent<UIButton>());
		Build.Set(messages, "failPanel", failMono);

		GameObject fx = Build.Go("Effects", root);
		EffectUtils effects = fx.AddComponent<EffectUtils>();
		GameObject eye = Build.Go("Eye", fx, false);
		eye.AddComponent<ParticleSystem>();
		Build.Set(effects, "Eye", eye.transform);
		Build.Set(effects, "WaterFall", Build.Go("WaterFall", fx).transform);

		// Added last so that the scroll view has taken its start position before the board is made.
		MapController mc = map.AddComponent<MapController>();
		mc.mapBg = mapBg;
		mc.WaterfallSp = waterfall;
		Build.Set(mc, "MapDBg", mapDBg);
		Build.Set(mc, "scrollView", scrollView);
		Build.Set(mc, "scrollBar", scrollBar);
		Build.Set(mc, "grid", grid);
		Build.Set(mc, "LblAdd", lblAdd);
		Build.Set(mc, "LblReduction", lblReduction);
		Build.Set(mc, "LblParent", lblParent.transform);
		Build.Set(mc, "gameElementError", new AudioClip("error"));
		Build.Set(mc, "gameElementSucce", new AudioClip("right"));
	}

	// A +/- time label template: floats up and fades out when a copy is shown.
	static GameObject TimeLabel(GameObject parent, string name)
	{
		GameObject go = Build.Label(parent, name).gameObject;
		TweenPosition tp = go.AddComponent<TweenPosition>();
		tp.to = new Vector3(0, 60, 0);
		TweenAlpha ta = go.AddComponent<TweenAlpha>();
		ta.to = 0f;
		go.SetActive(false);
		return go;
	}

	static SuccessStarsMono Stars(GameObject parent)
	{
		GameObject go = Build.Go("Stars", parent);
		SuccessStarsMono stars = go.AddComponent<SuccessStarsMono>();
		GameObject[] full = new GameObject[3], empty = new GameObject[3];
		ParticleSystem[] pars = new ParticleSystem[3];
		for (int i = 0; i < 3; i++)
		{
			full[i] = Build.Sprite(go, "Star" + (i + 1), "starFull").gameObject;
			Build.Tween<TweenPosition>(full[i]).from = new Vector3(0, 200, 0);
			Build.Tween<TweenRotation>(full[i]).from = new Vector3(0, 0, 360);
			empty[i] = Build.Sprite(go, "EmptyStar" + (i + 1), "starEmpty").gameObject;
			Build.Tween<TweenScale>(empty[i]).from = Vector3.zero;
			pars[i] = Build.Add<ParticleSystem>(full[i], "Shine");
		}
		Build.Set(stars, "fullStars", full);
		Build.Set(stars, "empyStars", empty);
		Build.Set(stars, "starPars", pars);
		return stars;
	}

	static Object StoreAlert()
	{
		GameObject go = Build.Go("MessageStore");
		UIPanel panel = go.AddComponent<UIPanel>();
		AlertStoreMono mono = go.AddComponent<AlertStoreMono>();
		Build.OpenTweens(go, mono);
		Build.Set(mono, "panel", panel);
		Build.Set(mono, "icon", Build.Sprite(go, "Icon"));
		Build.Label(go, "MsgLbl", "道具不足,购买3个?");
		Build.Button(go, "buyBtn", mono, "ButtonClickMessage", "buy");
		Build.Button(go, "CancelBtn", mono, "ButtonClickMessage", "cancel");
		return go;
	}

	static Object GuideDialog()
	{
		GameObject go = Build.Go("GuideDialog");
		GuideDialogMono mono = go.AddComponent<GuideDialogMono>();
		Build.DialogParts(go, mono, "GuideBg");
		Build.Set(mono, "SkipBtn", Build.Button(go, "SkipBtn", null, null, "skip").AddComponent<UIButton>());
		return go;
	}
}
