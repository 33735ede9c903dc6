// Stand-in for the editor's MenuMain scene file and the menu prefabs (built in code by the player): level map, gate sheet, plot, head bar, sign-in, shop, sound, hub, older level select and story dialog.
using UnityEngine;

public static class MenuMainScene
{
	public static void Register()
	{
		EngineHost.RegisterScene("MenuMain", BuildScene);
		EngineHost.RegisterAsset("Prefabs/Menu/Middle", Middle);
		EngineHost.RegisterAsset("Prefabs/Alert/DialogPlot", Plot);
		EngineHost.RegisterAsset("Prefabs/Alert/SignInTipPref", SignTip);
		EngineHost.RegisterAsset("Prefabs/ShopItemPrefab", ShopItem);
		EngineHost.RegisterAsset("Prefabs/LoadingPrefab", () => Build.Sprite(null, "LoadingPrefab", "loading").gameObject);
		EngineHost.RegisterAsset("Sounds/menu_music", () => new AudioClip("menu_music"));
		EngineHost.RegisterAsset("Sounds/party menu_ music", () => new AudioClip("party menu_ music"));
	}

	static GameObject At(GameObject go, float x, float y)
	{
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>A map node: sprite, name label and three stars.</summary>
	static GameObject Node(GameObject parent, int i, float x, float y)
	{
		GameObject go = At(Build.Sprite(parent, "node_" + i, "60235", 80, 80).gameObject, x, y);
		Build.Label(go, "Name");
		for (int s = 1; s <= 3; s++)
			At(Build.Sprite(go, "Star" + s, "60017", 20, 20).gameObject, (s - 2) * 25, -45);
		return go;
	}

	static GameObject[] Nodes(GameObject parent, int count, int height)
	{
		GameObject[] nodes = new GameObject[count];
		for (int i = 0; i < count; i++)
			nodes[i] = Node(parent, i, i % 2 == 0 ? -120 : 120, -height / 2 + 100 + i * (height - 200) / count);
		return nodes;
	}

	static GameObject Middle()
	{
		UISprite bg = Build.Sprite(null, "Middle", "60270", 600, 1000);
		MiddlePassMono mono = bg.gameObject.AddComponent<MiddlePassMono>();
		Build.Set(mono, "bg", bg);
		Build.Set(mono, "barBg", Build.Sprite(bg.gameObject, "BarBg", "60230"));
		Build.Set(mono, "items", Nodes(bg.gameObject, 6, 1000));
		return bg.gameObject;
	}

	static GameObject Plot()
	{
		GameObject go = Build.Go("DialogPlot");
		DialogPlotMono mono = go.AddComponent<DialogPlotMono>();
		Build.DialogParts(go, mono, "PlotBg");
		Build.Set(mono, "SkipBtn", Build.TextButton(go, "SkipBtn", mono, "OnBtnClick", "跳过").AddComponent<UIButton>());
		return go;
	}

	static GameObject SignTip()
	{
		GameObject go = Build.Go("SignInTip");
		SignInTipMono mono = go.AddComponent<SignInTipMono>();
		Build.Set(mono, "panel", go.AddComponent<UIPanel>());
		Build.Set(mono, "bg", Build.Sprite(go, "TipBg", "tip_bg"));
		TweenAlpha ta = go.AddComponent<TweenAlpha>();
		ta.from = 1;
		ta.to = 0;
		ta.delay = 2;
		ta.duration = 0.5f;
		ta.onFinished.Add(new EventDelegate(mono, "ToDestory"));
		Build.Set(mono, "ta", ta);
		GameObject[] containers = new GameObject[3];
		UISprite[] icons = new UISprite[6];
		UILabel[] lbls = new UILabel[6];
		for (int k = 0, slot = 0; k < 3; k++)
		{
			containers[k] = Build.Go("Rewards" + (k + 1), go, false);
			for (int j = 0; j <= k; j++, slot++)
			{
				icons[slot] = Build.Sprite(containers[k], "Icon" + j);
				lbls[slot] = Build.Label(icons[slot].gameObject, "Num");
			}
		}
		Build.Set(mono, "containers", containers);
		Build.Set(mono, "icons", icons);
		Build.Set(mono, "lbls", lbls);
		return go;
	}

	/// <summary>A shop row; the buy button carries the labels BuyThing.BuyItem reads from the object it is given.</summary>
	static GameObject ShopItem()
	{
		GameObject go = Build.Sprite(null, "ShopItem", "shop_item").gameObject;
		BuyThing buy = go.AddComponent<BuyThing>();
		Build.Sprite(go, "Icon");
		Build.Label(go, "TypeName");
		Build.Label(go, "TypeInfo");
		GameObject btn = Build.TextButton(go, "BuyBtn", buy, "BuyItem");
		Build.Labels(btn, "Amount", "MoneyType", "Money", "ShopItemId", "ToolItemId");
		return go;
	}

	static void BuildScene()
	{
		GameObject root = Build.Root();
		SoundBlock(root);
		MenuSocial.Build(root);
		HeadBar(root);
		Map(root);
		Gate(root);
		SignInBlock(root);
		Hub(root);
		OldSelect(root);
		Dialog(root);
	}

	static void HeadBar(GameObject root)
	{
		MainHeadMono head = Build.Add<MainHeadMono>(root, "MainHead");
		GameObject go = head.gameObject;
		Build.Set(head, "goldLbl", Build.Label(go, "GoldNum"));
		Build.Set(head, "starNum", Build.Label(go, "StarNum"));
		Build.Set(head, "physicalLbl", Build.Label(go, "EnergyNum"));
		Build.Set(head, "leftTimeBar", Build.Label(go, "EnergyTime"));
		Build.Set(head, "addEnergyBtn", Build.TextButton(go, "AddEnergyBtn", head, "OpenSentFullEnergy", "+").GetComponent<UISprite>());
		GameObject sheet = Build.Sheet<TweenPosition>(go, "SentFullEnergyPanel", "FullEnergySheet", head, "closeShadow");
		GameObject shadow = sheet.transform.parent.gameObject;
		shadow.AddComponent<BoxCollider>();
		Build.Message(shadow, head, "closeShadow");
		head.SentFullEnergyPanel = shadow;
		Build.Set(head, "setFullInfo", Build.Label(sheet, "FullInfo"));
		Build.TextButton(sheet, "BuyEnergyBtn", head, "BuyEnergy", "补满体力");
		Build.TextButton(sheet, "CloseFullEnergyBtn", head, "closeSetnFullEnergy", "关闭");
	}

	static void Map(GameObject root)
	{
		PassControllerMono map = Build.Add<PassControllerMono>(root, "Map");
		GameObject go = map.gameObject;
		UIScrollView scroll = Build.Add<UIScrollView>(go, "MapScroll");
		scroll.gameObject.AddComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 720, 1280);
		UIScrollBar bar = Build.Add<UIScrollBar>(go, "MapScrollBar");
		scroll.verticalScrollBar = bar;
		UIGrid grid = Build.Add<UIGrid>(scroll.gameObject, "MapGrid");
		UISprite bottom = Build.Sprite(grid.gameObject, "Bottom", "60271", 600, 1000);
		// Seven nodes below: with six a Middle, the levels always leave the spare node the map needs.
		Build.Set(bottom.gameObject.AddComponent<BottomPassMono>(), "items", Nodes(bottom.gameObject, 7, 1000));
		UISprite top = Build.Sprite(grid.gameObject, "Top", "60272", 600, 800);
		top.gameObject.AddComponent<TopPassMono>();
		GameObject hero = Build.Sprite(grid.gameObject, "hero", "hero", 60, 90).gameObject;
		Build.Tween<TweenPosition>(hero);
		Build.Set(map, "bottom", bottom.gameObject);
		Build.Set(map, "top", top.gameObject);
		Build.Set(map, "scroll", scroll);
		Build.Set(map, "grid", grid);
		Build.Set(map, "scrollBar", bar);
		Build.Set(map, "hero", hero);
	}

	static void Gate(GameObject root)
	{
		GateInfo gate = Build.Add<GateInfo>(root, "GateInfo");
		GameObject sheet = Build.Sheet<TweenScale>(gate.gameObject, "GateShadow", "GateSheet", gate, "notifyFinishShadow");
		gate.GateShadow = sheet.transform.parent.gameObject;
		gate.gateInfo = Build.Label(sheet, "gateInfo").gameObject;
		gate.Condition1 = Build.Go("Condition1", sheet);
		Build.Label(gate.Condition1, "Text");
		gate.Condition2 = Build.Go("Condition2", sheet);
		Build.Label(gate.Condition2, "Text");
		Build.TextButton(sheet, "StartGame", gate, "StartGame", "开始");
		Build.TextButton(sheet, "ExitGateSelect", gate, "ExitGateSelect", "关闭");
	}

	static void SignInBlock(GameObject root)
	{
		SignIn sign = Build.Add<SignIn>(root, "SignIn");
		Build.TextButton(sign.gameObject, "OpenSignInBtn", sign, "OpenSignInPanle", "签到");
		GameObject sheet = Build.Sheet<TweenScale>(sign.gameObject, "SignInPanel", "SignInSheet", sign, "CloseShadow");
		sign.SignInPanel = sheet.transform.parent.gameObject;
		GameObject[] days = new GameObject[30];
		for (int i = 0; i < 30; i++)
		{
			days[i] = At(Build.Button(sheet, "item" + (i + 1), null, null), -300 + i % 7 * 100, 300 - i / 7 * 120);
			days[i].AddComponent<UIButton>();
		}
		sign.signBtns = days;
		sign.waveIcon = Build.Sprite(sheet, "waveIcon", "60016", 40, 40).gameObject;
		Build.Tween<TweenPosition>(sign.waveIcon);
		sign.SignBtn = Build.TextButton(sheet, "SignBtn", sign, "SignInToday", "签到");
		sign.ReSignBtn = Build.TextButton(sheet, "ReSignBtn", sign, "ReSignIn", "补签");
		sign.CloseSignBtn = Build.TextButton(sheet, "CloseSignBtn", null, null, "已签到");
		Build.TextButton(sheet, "CloseSignInBtn", sign, "CloseSignInPanel", "关闭");
	}

	static void SoundBlock(GameObject root)
	{
		GameObject go = Build.Go("Sound", root);
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = (AudioClip)Resources.Load("Sounds/menu_music");
		source.loop = true;
		source.Play();
		Build.Set(go.AddComponent<SoundControllerMono>(), "soundBtn", Build.Button(go, "SoundBtn", null, null).GetComponent<UISprite>());
		Build.Set(go.AddComponent<SoundManager>(), "soundSource", source);
	}

	static void Hub(GameObject root)
	{
		GameObject go = Build.Go("Hub", root);
		EnterGame hub = go.AddComponent<EnterGame>();
		GameObject sheet = Build.Sheet<TweenScale>(go, "ShopShadow", "ShopPanel", hub, "notifyFinishShadow");
		hub.ShopShadow = sheet.transform.parent.gameObject;
		Shop shop = sheet.AddComponent<Shop>();
		Build.Set(shop, "goldLbl", Build.Label(sheet, "ShopGold"));
		shop.GoldGrid = Build.Add<UIGrid>(sheet, "GoldGrid").gameObject;
		shop.ToolGrid = Build.Add<UIGrid>(sheet, "ToolGrid").gameObject;
		shop.RoleGrid = Build.Add<UIGrid>(sheet, "RoleGrid").gameObject;
		shop.ShopConfigTable = Build.Data("Shop.csv");
		Build.TextButton(sheet, "CloseShopBtn", hub, "CloseShop", "关闭");
		hub.FriendPanel = MenuSocial.FriendPanel ?? Build.Sprite(go, "FriendPanel", "panel").gameObject;
		hub.MyMailPanel = MenuSocial.MailPanel ?? Build.Sprite(go, "MailPanel", "panel").gameObject;
		GameObject close = Build.TextButton(hub.FriendPanel, "CloseFriendBtn", hub, "CloseFriendPanel", "关闭");
		if (hub.FriendPanel.GetComponent<Friends>() != null)
			Build.Message(close, hub.FriendPanel.GetComponent<Friends>(), "closeFriendPanel");
		Build.TextButton(hub.MyMailPanel, "CloseMailBtn", hub, "CloseMailPanel", "关闭");
		Build.TextButton(go, "ShopBtn", hub, "OpenShop", "商城");
		Build.TextButton(go, "MailBtn", hub, "OpenMailPanel", "邮件");
		Build.TextButton(go, "FriendBtn", hub, "OpenFriendPanel", "好友");
		Build.TextButton(go, "PlayBtn", hub, "StartGame", "开始游戏");
		Build.TextButton(go, "BackLoginBtn", hub, "BackLogin", "返回");
	}

	static void OldSelect(GameObject root)
	{
		GameItemMgr mgr = Build.Add<GameItemMgr>(root, "OldLevelSelect");
		UIScrollView scroll = Build.Add<UIScrollView>(mgr.gameObject, "ItemScrollView");
		scroll.gameObject.AddComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 720, 800);
		Build.Set(mgr, "ItemScrollView", scroll);
		GameObject items = Build.Go("Items", scroll.gameObject);
		mgr.gameItemList = new GameObject[2];
		for (int k = 0, n = 1; k < 2; k++)
		{
			GameObject item = At(Build.Go("GameItem" + k, items), 0, k * 600);
			GameItemSc sc = item.AddComponent<GameItemSc>();
			sc.bgList = new[] { Build.Sprite(item, "ItemBg", "item_bg", 600, 600).gameObject };
			sc.gameBtnList = new GameObject[6];
			for (int i = 0; i < 6; i++, n++)
			{
				GameObject btn = At(Build.Button(item, "GateBtn_" + n, null, null, "60234"), i % 2 == 0 ? -150 : 150, -250 + i * 100);
				btn.AddComponent<UIButton>();
				GameLevelBtnSc lv = btn.AddComponent<GameLevelBtnSc>();
				Build.Set(lv, "gameIdLabel", Build.Label(btn, "GateId"));
				Build.Set(lv, "showIdLabel", Build.Label(btn, "ShowId"));
				for (int s = 1; s <= 3; s++)
					Build.Set(lv, "star" + s, Build.Sprite(btn, "Star" + s, "60017", 20, 20));
				sc.gameBtnList[i] = btn;
			}
			mgr.gameItemList[k] = item;
		}
		mgr.WaveHero = Build.Sprite(scroll.gameObject, "WaveHero", "hero", 60, 90).gameObject;
		TweenPosition wave = mgr.WaveHero.AddComponent<TweenPosition>();
		wave.style = UITweener.Style.PingPong;
	}

	static GameObject Role(GameObject parent, string name)
	{
		GameObject go = Build.Go(name, parent);
		Build.Sprite(go, "RoleIcon");
		Build.Label(go, "Name");
		return go;
	}

	static void Dialog(GameObject root)
	{
		DialogCs dialog = Build.Add<DialogCs>(root, "StoryDialog");
		GameObject go = dialog.gameObject;
		Build.TextButton(go, "OpenDialogBtn", dialog, "OpenDialogPanel", "剧情");
		dialog.DialogPanel = Build.Go("DialogPanel", go);
		dialog.ScenerioPanel = Build.Sprite(dialog.DialogPanel, "ScenerioPanel", "dialog_bg", 720, 400).gameObject;
		dialog.ScenerioPanel.AddComponent<BoxCollider>();
		dialog.LeftRole = Role(dialog.ScenerioPanel, "LeftRole");
		dialog.RightRole = Role(dialog.ScenerioPanel, "RightRole");
		dialog.typeWriteMsg = Build.Label(dialog.ScenerioPanel, "typeWriteMsg").gameObject;
		dialog.typeWriteMsg.AddComponent<TypewriterEffect>();
		Build.TextButton(dialog.ScenerioPanel, "SkipMsgBtn", dialog, "SkipMsg", "跳过");
		dialog.TaskPanel = Build.Go("TaskPanel", dialog.DialogPanel);
		GameObject sheet = Build.Sprite(dialog.TaskPanel, "TaskSheet", "sheet").gameObject;
		Build.Tween<TweenScale>(sheet, dialog, "notifyFinishShadow");
		Build.Label(sheet, "GateInfo");
		Build.Label(sheet, "Target");
		Build.TextButton(sheet, "CancleTaskBtn", dialog, "CancleTask", "取消");
		Build.TextButton(sheet, "AccpetTaskBtn", dialog, "AccpetTask", "接受");
		dialog.ScenerioTable = Build.Data("DialogScenario.csv");
	}
}
