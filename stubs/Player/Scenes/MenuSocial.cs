// Stand-in for the scene and prefab files (built in code by the player): the social part of MenuMain (friends, find and nearby, mail, asking for energy, the challenge event, my activity, event icon).
using UnityEngine;
using B = Build;

public static class MenuSocial
{
	/// <summary>The panels the hub (EnterGame) opens and closes; set by Build.</summary>
	public static GameObject FriendPanel, MailPanel;

	public static void Register()
	{
		EngineHost.RegisterAsset("Prefabs/FriendItem", FriendItem);
		EngineHost.RegisterAsset("Prefabs/PeopleNearByItem", NearByItem);
		EngineHost.RegisterAsset("Prefabs/MailItem", MailRow);
		EngineHost.RegisterAsset("Prefabs/AskForEnergyItem", AskItem);
		EngineHost.RegisterAsset("Prefabs/ChallengeItem", ChallengeItem);
		EngineHost.RegisterAsset("Prefabs/GMessageBox", MessageBox);
	}

	/// <summary>Builds the friends, mail, energy, event and activity objects under the scene's UI root.</summary>
	public static void Build(GameObject root)
	{
		Friend(root);
		Mail(root);
		ChallengeActivity challenge = Challenge(root);
		IconManager icons = B.Add<IconManager>(root, "Icons");
		icons.ActivityMenu = B.TextButton(icons.gameObject, "ActivityMenu", challenge, "OpenChallengeActivityPanel", "活动");
		Activity(root);
	}

	static GameObject Shadow(GameObject sheet)
	{
		return sheet.transform.parent.gameObject;
	}

	/// <summary>The find-by-device-number part of a find sheet; its close button also tells the owner.</summary>
	static void FindPart(GameObject sheet, Component owner, string close)
	{
		AddFriends add = sheet.AddComponent<AddFriends>();
		add.addFriendsPanel = Shadow(sheet);
		B.Label(sheet, "AccountTip", "我的设备号：");
		add.MyAccount = B.Label(sheet, "MyAccount").gameObject;
		add.InputLabel = B.Label(sheet, "InputLabel").gameObject;
		B.TextButton(sheet, "FindBtn", add, "FindFriendByDeviceId", "查找");
		add.findFriendSuccessful = B.Go("FindResult", sheet);
		// The add button carries the labels AddFindedByFriendId reads from the object it is given.
		B.Labels(B.TextButton(add.findFriendSuccessful, "AddFoundBtn", add, "AddFindedByFriendId", "加为好友"),
			"Name", "LevelInfo", "StarNum", "Pvpweekpoint", "Pvppoint", "UserId", "SqlId");
		add.findFriendFail = B.Label(sheet, "FindFail", "没有找到该玩家").gameObject;
		B.Message(B.TextButton(sheet, "CloseFindBtn", owner, close, "关闭"), add, "CloseAddFriendPanel");
	}

	static void Friend(GameObject root)
	{
		GameObject panel = FriendPanel = B.Sprite(root, "FriendPanel", "panel").gameObject;
		Friends friends = panel.AddComponent<Friends>();
		friends.FriendList = B.Add<UIGrid>(panel, "FriendList").gameObject;
		friends.delFriendButton = B.TextButton(panel, "DelFriendBtn", friends, "openDelFriendConfirm", "删除好友");
		B.TextButton(panel, "OpenFindBtn", friends, "OpenFindFriendsPanel", "添加好友");
		GameObject sheet = B.Sheet<TweenScale>(panel, "FindShadow", "FindSheet", friends, "CloseShadow");
		friends.addFriendsPanel = Shadow(sheet);
		FindPart(sheet, friends, "CloseFindFriendsPanel");
		NearByFriends near = sheet.AddComponent<NearByFriends>();
		B.Label(sheet, "NearByTitle", "附近的人");
		near.nearByListTable = B.Add<UITable>(sheet, "NearByTable").gameObject;
		near.searchFlash = B.Label(sheet, "SearchFlash", "正在搜索附近的人…").gameObject;
		near.notFindResult = B.Label(sheet, "NotFindResult", "附近没有找到玩家").gameObject;
		B.TextButton(sheet, "ReSearchBtn", near, "reGetNearByPeople", "重新搜索");
		GameObject del = B.Sheet<TweenScale>(panel, "DelConfirmShadow", "DelConfirmSheet", friends, "CloseShadow");
		friends.delFriendConfirmPanel = Shadow(del);
		B.Label(del, "Message");
		B.TextButton(del, "ConfirmDelBtn", friends, "DelFriend", "确定");
		B.TextButton(del, "CancelDelBtn", friends, "CancleDelFriend", "取消");
	}

	/// <summary>A mail tab: the content with its grid and answer-all buttons, and the empty line; sets the panel's fields.</summary>
	static void MailTab(global::MailPanel mail, string key, string tab, string all, string none)
	{
		GameObject go = B.Go(tab + "Mail", mail.gameObject);
		GameObject yes = B.Go(tab + "YesContent", go);
		B.Set(mail, key + "YesContent", yes);
		B.Set(mail, key + "ListGrid", B.Add<UIGrid>(yes, tab + "ListGrid").gameObject);
		B.TextButton(yes, "AgreeAll" + tab + "Btn", mail, "AgreeAll" + tab + "Request", "全部同意");
		B.TextButton(yes, "IgnoreAll" + tab + "Btn", mail, "Ignore" + all + tab + "Request", "全部忽略");
		B.Set(mail, key + "NoContent", B.Label(go, tab + "NoContent", none).gameObject);
	}

	static void Mail(GameObject root)
	{
		GameObject panel = MailPanel = B.Sprite(root, "MailPanel", "panel").gameObject;
		global::MailPanel mail = panel.AddComponent<global::MailPanel>();
		MailTab(mail, "friend", "Friend", "All", "暂无好友请求");
		MailTab(mail, "energy", "Energy", "ALl", "暂无体力邮件");
		MailTab(mail, "gate", "Gate", "ALl", "暂无关卡邮件");
		B.TextButton(panel, "OpenMailAddFriendBtn", mail, "OpenAddFriend", "添加好友");
		GameObject sheet = B.Sheet<TweenScale>(panel, "MailFindShadow", "MailFindSheet", mail, "CloseShadow");
		mail.addFriendsPanel = Shadow(sheet);
		FindPart(sheet, mail, "CloseAddFriend");
		B.TextButton(panel, "OpenAskEnergyBtn", mail, "OpenAskForEnergy", "索要体力");
		GameObject ask = mail.AskForEnergyPanel = B.Sprite(panel, "AskForEnergyPanel", "panel").gameObject;
		AskforEnergy asker = ask.AddComponent<AskforEnergy>();
		asker.FriendTable = B.Add<UITable>(ask, "FriendTable").gameObject;
		asker.WaitForIt = B.Label(ask, "WaitForIt", "正在加载好友…").gameObject;
		asker.NoFriend = B.Label(ask, "NoFriend", "还没有好友").gameObject;
		B.TextButton(ask, "SendAskBtn", asker, "sendEnergyRequest", "发送请求");
		B.TextButton(ask, "CloseAskBtn", mail, "CloseAskForEnergy", "关闭");
	}

	static ChallengeActivity Challenge(GameObject root)
	{
		ChallengeActivity ca = B.Add<ChallengeActivity>(root, "Challenge");
		GameObject panel = B.Sprite(ca.gameObject, "ChallengePanel", "panel").gameObject;
		GameObject menu = ca.MenuContent = B.Go("MenuContent", panel);
		GameObject top = B.Sprite(menu, "MenuTop", "sheet").gameObject;
		B.Tween<TweenPosition>(top, ca, "notifyFinishShadow");
		ca.MyKey = B.Label(top, "MyKey").gameObject;
		ca.MyPoints = B.Label(top, "MyPoints").gameObject;
		ca.MyActivityPoints = B.Label(top, "MyActivityPoints").gameObject;
		ca.TotalPoints = B.Label(top, "TotalPoints").gameObject;
		ca.MyRank = B.Label(top, "MyRank").gameObject;
		GameObject[] boxes = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			boxes[i] = B.Label(top, "Box" + (i + 1), "宝箱" + (i + 1)).gameObject;
			B.Sprite(boxes[i], "Icon").gameObject.AddComponent<BoxCollider>();
			B.Label(boxes[i], "Money");
		}
		ca.Box1 = boxes[0];
		ca.Box2 = boxes[1];
		ca.Box3 = boxes[2];
		GameObject bottom = B.Sprite(menu, "MenuBottom", "sheet").gameObject;
		B.Tween<TweenPosition>(bottom, ca, "notifyFinishShadow");
		ca.MyFriendListContent = B.Add<UIGrid>(bottom, "MyFriendListContent").gameObject;
		ca.TakeTheChallengeBtn = B.TextButton(bottom, "EnterBtn", ca, "EnterMainContent", "进入活动");
		B.TextButton(bottom, "RulesBtn", ca, "OpenGameRule", "活动规则");
		B.TextButton(bottom, "InviteBtn", ca, "OpenAddFriend", "邀请好友");
		B.TextButton(bottom, "ExitChallengeBtn", ca, "ExitChallengeActivityPanel", "退出");

		ca.MainContent = B.Go("MainContent", panel);
		MainContent(ca.MainContent.AddComponent<ChallengeMainContent>(), ca);

		GameObject rules = B.Sheet<TweenPosition>(panel, "DescribeContent", "DescribeSheet", ca, "CloseShadow");
		ca.DescribeContent = Shadow(rules);
		B.Label(rules, "RulesText", "用钥匙进入活动，闯过活动关卡赢取积分，积分可开宝箱。");
		B.TextButton(rules, "CloseRulesBtn", ca, "CloseGameRule", "关闭");
		GameObject invite = B.Sheet<TweenScale>(panel, "ChallengeAddFriend", "ChallengeAddFriendSheet", ca, "CloseShadow");
		ca.addFriendsPanel = Shadow(invite);
		ca.addFriendsPanel.SetActive(false);
		B.Label(invite, "InviteText", "邀请好友一起参加活动");
		B.TextButton(invite, "CloseInviteBtn", ca, "CloseAddFriend", "关闭");
		GameObject alert = B.Sheet<TweenPosition>(panel, "AlertBuyKeyContent", "AlertBuyKeySheet", ca, "notifyFinishShadow");
		ca.AlertBuyKeyContent = Shadow(alert);
		B.Label(alert, "BuyKeyText", "钥匙不足，是否花费1元购买1把钥匙？");
		B.TextButton(alert, "BuyKeyBtn", ca, "BuyKey", "购买");
		B.TextButton(alert, "CloseBuyKeyBtn", ca, "CloseAlertBuyKey", "取消");
		GameObject victory = B.Sheet<TweenPosition>(panel, "VictoryPanel", "VictorySheet", ca, "notifyFinishShadow");
		ca.VictoryPanel = Shadow(victory);
		B.Label(victory, "VictoryText", "恭喜通过全部活动关卡！");
		B.Labels(victory, "ActivityPoint", "TotalPoint");
		B.TextButton(victory, "VictoryCloseBtn", ca, "CloseVictoryPanel", "确定");
		return ca;
	}

	static void MainContent(ChallengeMainContent mc, ChallengeActivity ca)
	{
		GameObject go = mc.gameObject;
		B.Set(mc, "activeCodeLbl", B.Label(go, "ActiveCode"));
		mc.challengeGateList = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject gate = B.Button(go, "Gate" + (i + 1), null, null, "55001");
			gate.transform.localPosition = new Vector3(-240 + i * 120, 0, 0);
			gate.AddComponent<UIButton>();
			B.Label(gate, "GateId", (i + 1).ToString());
			for (int s = 1; s <= 3; s++)
				B.Sprite(gate, "Star" + s, "60017", 20, 20);
			mc.challengeGateList[i] = gate;
		}
		mc.WaveHero = B.Sprite(go, "WaveHero", "hero", 60, 90).gameObject;
		mc.WaveHero.AddComponent<TweenPosition>().style = UITweener.Style.PingPong;
		B.TextButton(go, "ExitMainContentBtn", ca, "ExitMainContent", "返回");
		GameObject sheet = B.Sheet<TweenScale>(go, "ChallengeGateShadow", "ChallengeGateSheet", mc, "notifyFinishShadow");
		mc.gatePanel = Shadow(sheet);
		mc.gatePanel.SetActive(false);
		mc.Title = B.Label(sheet, "Title").gameObject;
		mc.Condition1 = B.Label(sheet, "Condition1").gameObject;
		mc.Condition2 = B.Label(sheet, "Condition2").gameObject;
		B.TextButton(sheet, "StartChallengeBtn", mc, "StartChallenge", "开始挑战");
		B.TextButton(sheet, "CloseGateSelectBtn", mc, "CloseGateSelect", "关闭");
	}

	static void Activity(GameObject root)
	{
		MyActivity act = B.Add<MyActivity>(root, "MyActivity");
		GameObject go = act.gameObject;
		B.TextButton(go, "StartLotteryBtn", act, "startLottery", "转盘抽奖");
		B.TextButton(go, "StartGiftBtn", act, "startGift", "超值礼包");
		act.ActivityPanel = B.Sprite(go, "ActivityPanel", "shadow").gameObject;
		act.LotteryContainer = B.Sprite(act.ActivityPanel, "LotteryContainer", "sheet").gameObject;
		B.Tween<TweenScale>(act.LotteryContainer, act, "notifyFinishShadow");
		B.Button(act.LotteryContainer, "Box", act, "clickLotteryBtn", "60130");
		B.TextButton(act.LotteryContainer, "ExitLotteryBtn", act, "exitLottery", "关闭");
		act.GiftContainer = B.Sprite(act.ActivityPanel, "GiftContainer", "sheet").gameObject;
		B.Tween<TweenScale>(act.GiftContainer, act, "notifyFinishShadow");
		B.Label(act.GiftContainer, "GiftText", "望远镜x3，闹钟x3");
		B.TextButton(act.GiftContainer, "AcceptGiftBtn", act, "acceptGift", "购买");
		B.TextButton(act.GiftContainer, "ExitGiftBtn", act, "exitGift", "关闭");
	}

	// ---- prefabs ----

	/// <summary>A friend row: the first sprite is the background the selection recolours; SendEnergy sits two levels down.</summary>
	static GameObject FriendItem()
	{
		GameObject go = B.Go("FriendItem");
		go.AddComponent<BoxCollider>();
		B.Sprite(go, "background", "60093");
		B.Labels(go, "Rank", "UserName", "GameLevelInfo", "StarValue", "UserId", "SqlId");
		B.TextButton(B.Go("EnergyBox", go), "SendEnergy", null, null, "送体力");
		return go;
	}

	static GameObject NearByItem()
	{
		GameObject go = B.Sprite(null, "PeopleNearByItem", "60093").gameObject;
		B.Labels(go, "UserName", "LevelInfo", "StarNum", "Pvpweekpoint", "Pvppoint", "UserId", "SqlId");
		B.TextButton(go, "AddFriend", null, null, "加为好友");
		return go;
	}

	/// <summary>A mail row; its Agree/Ignore buttons (two levels down) also mark the row answered, as the editor wires them.</summary>
	static GameObject MailRow()
	{
		GameObject go = B.Sprite(null, "MailItem", "60093").gameObject;
		MailItem item = go.AddComponent<MailItem>();
		B.Sprite(go, "Icon");
		B.Sprite(go, "TypeIcon");
		B.Labels(go, "UserName", "MsgInfo", "LeftTime", "UserId", "MailType", "MailSendTime", "Value1", "Value2", "Value3", "Value4");
		GameObject buttons = B.Go("Buttons", go);
		item.AgreeBtn = B.TextButton(buttons, "AgreeBtn", item, "ClickAgree", "同意");
		item.IgnoreBtn = B.TextButton(buttons, "IgnoreBtn", item, "clickIgnore", "忽略");
		item.AgreeResult = B.Label(go, "AgreeResult", "已同意").gameObject;
		item.IgnoreResult = B.Label(go, "IgnoreResult", "已忽略").gameObject;
		return go;
	}

	static GameObject AskItem()
	{
		GameObject go = B.Sprite(null, "AskForEnergyItem", "60093").gameObject;
		go.AddComponent<BoxCollider>();
		AskForEnergyItem item = go.AddComponent<AskForEnergyItem>();
		B.Labels(go, "Name", "Id", "SqlId");
		item.selectState = B.Sprite(go, "selectState", "60014").gameObject;
		item.selectState.SetActive(false);
		return go;
	}

	static GameObject ChallengeItem()
	{
		GameObject go = B.Go("ChallengeItem");
		B.Sprite(go, "Bg", "60246");
		B.Labels(go, "Rank", "Name", "Point");
		return go;
	}

	static GameObject MessageBox()
	{
		GameObject go = B.Go("GMessageBox");
		GMsgBox box = go.AddComponent<GMsgBox>();
		B.Set(box, "panel", go.AddComponent<UIPanel>());
		B.Sprite(go, "MsgBg", "msg_bg");
		box.TitleObj = B.Label(go, "TitleObj").gameObject;
		box.MsgObj = B.Label(go, "MsgObj").gameObject;
		B.TextButton(go, "ConfirmBtn", box, "Confirm", "确定");
		B.TextButton(go, "CancleBtn", box, "Cancle", "取消");
		return go;
	}
}
