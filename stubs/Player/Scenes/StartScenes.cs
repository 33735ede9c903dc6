// Stand-in for the scene and prefab files (built in code by the player): scenes Loading and Login, the server, system, pay and alert prefabs.
using UnityEngine;

public static class StartScenes
{
	public static void Register(string serverUrl)
	{
		EngineHost.RegisterScene("Loading", () =>
		{
			GameObject go = Build.Go("Loading", Build.Root());
			// The logo's fade comes first: LoadingMono plays the first TweenAlpha in its children on the first start.
			TweenAlpha fade = Build.Tween<TweenAlpha>(Build.Sprite(go, "Logo", "logo").gameObject);
			fade.from = 0f;
			fade.duration = 1f;
			Build.Label(go, "LoadingLbl", "加载中...");
			UILabel tip = Build.Label(go, "HelpTip");
			TweenAlpha ta = Build.Tween<TweenAlpha>(tip.gameObject);
			ta.from = 0f;
			LoadingMono mono = go.AddComponent<LoadingMono>();
			Build.Set(mono, "helpTip", tip);
			Build.Set(mono, "ta", ta);
		});

		EngineHost.RegisterScene("Login", () =>
		{
			GameObject menu = Build.Go("Menu", Build.Root());
			MenuGame game = menu.AddComponent<MenuGame>();
			Build.Label(Build.Button(menu, "StartBtn", game, "OnStartBtnClick", "btn_start"), "Label", "开始游戏");
			GameObject setting = Build.Button(menu, "SettingBtn", game, "OnSettingBtnClick", "btn_setting");
			setting.transform.localPosition = new Vector3(300f, -250f, 0f);
			Build.Tween<TweenRotation>(setting).to = new Vector3(0f, 0f, -180f);
			string[] names = { "ChooseHeroBtn", "AboutBtn" }, texts = { "选择女主角", "关于" };
			for (int i = 0; i < names.Length; i++)
			{
				GameObject btn = Build.Button(menu, names[i], i == 0 ? game : null, "ChooseHero", "btn_menu");
				btn.tag = "SettingMenuBtn";
				Build.Label(btn, "Label", texts[i]);
				Build.Tween<TweenScale>(btn).from = Vector3.zero;
				TweenPosition tp = Build.Tween<TweenPosition>(btn);
				tp.from = setting.transform.localPosition;
				tp.to = new Vector3(300f, -130f + 110f * i, 0f);
			}
			GameObject shadow = Build.Sprite(menu, "Shadow", "shadow", 1280, 720).gameObject;
			Build.Label(shadow, "Label", "选择你的女主角");
			Build.Label(Build.Button(shadow, "BackBtn", game, "Back2Main", "btn_back"), "Label", "返回");
			game.shadowObj = shadow;
		});

		EngineHost.RegisterAsset("Prefabs/Server/ServerPrrfabs", () =>
		{
			GameObject go = Build.Go("ServerPrrfabs");
			Server server = go.AddComponent<Server>();
			Build.Set(server, "ip", serverUrl);
			Build.Set(server, "provinceUrl", serverUrl + "/province");
			return go;
		});
		EngineHost.RegisterAsset("Prefabs/ResolutionMgr", () => Build.Add<SystemMono>(null, "ResolutionMgr").gameObject);
		EngineHost.RegisterAsset("Prefabs/AndroidPayPrefabs", () => Build.Add<AndroidSdkManager>(null, "AndroidPayPrefabs").gameObject);

		EngineHost.RegisterAsset("Prefabs/Alert/MessageBox", () =>
		{
			GameObject go = Build.Go("MessageBox");
			UIPanel panel = go.AddComponent<UIPanel>();
			Build.Sprite(go, "Bg", "alert_bg", 500, 300);
			AlertMono mono = go.AddComponent<AlertMono>();
			Build.Set(mono, "panel", panel);
			Build.Set(mono, "content", Build.Label(go, "Content"));
			Build.Set(mono, "okTitle", Build.Label(Build.Button(go, "okBtn", mono, "ButtonClickMessage", "btn_ok"), "Label"));
			Build.Set(mono, "canelTitle", Build.Label(Build.Button(go, "cancelBtn", mono, "ButtonClickMessage", "btn_cancel"), "Label"));
			Build.OpenTweens(go, mono);
			return go;
		});

		EngineHost.RegisterAsset("Prefabs/Alert/AlertTip", () =>
		{
			GameObject go = Build.Go("AlertTip");
			UIPanel panel = go.AddComponent<UIPanel>();
			Build.Sprite(go, "Bg", "tip_bg", 400, 60);
			AlertTipMono mono = go.AddComponent<AlertTipMono>();
			Build.Set(mono, "panel", panel);
			Build.Set(mono, "msgLbl", Build.Label(go, "Msg"));
			Build.Tween<TweenPosition>(go).from = new Vector3(0f, -100f, 0f);
			// Fades out by itself after a while; its end destroys the tip.
			TweenAlpha ta = go.AddComponent<TweenAlpha>();
			ta.to = 0f;
			ta.delay = 1.5f;
			ta.duration = 0.5f;
			return go;
		});

		EngineHost.RegisterAsset("Prefabs/Alert/GameUpdateAlert", () =>
		{
			GameObject go = Build.Go("GameUpdateAlert");
			UIPanel panel = go.AddComponent<UIPanel>();
			Build.Sprite(go, "Bg", "alert_bg", 500, 300);
			Build.Label(go, "Content", "发现新版本，请更新游戏");
			GameUpdateAlertMono mono = go.AddComponent<GameUpdateAlertMono>();
			Build.Set(mono, "panel", panel);
			Build.Label(Build.Button(go, "UpdateBtn", mono, "ClickUpdate", "btn_ok"), "Label", "更新");
			return go;
		});
	}
}
