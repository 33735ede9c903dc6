/*
 * Drives the challenge activity screen: a menu, a main party view, a rules panel, a buy-key alert,
 * a victory panel and an add-friend panel, each moved by position tweens. Each panel pairs with a
 * flag recording whether its last tween ran forward. Closing plays the reverse tween and clears
 * the flag, and notifyFinishShadow or CloseShadow, called after a tween ends, hides every panel
 * whose flag is false. Entering the main view costs a key unless the player is already in the
 * party. The screen also ranks the player among friends and shows three reward boxes.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class ChallengeActivity : MonoBehaviour {

	public GameObject MenuContent; 
	public GameObject MainContent;
	public GameObject DescribeContent;
	private TweenPosition DescribeTweener;
	private bool isDescribePlayForward = true;
	public GameObject addFriendsPanel;
	private bool isAlertBuyKeyPlayForward = true;
	private bool isVictoryPlayForward = true;
	public GameObject MyFriendListContent;

	public GameObject MyRank;
	public GameObject MyKey;
	public GameObject MyActivityPoints;
	public GameObject TotalPoints;
	public GameObject MyPoints;

	public GameObject Box1;
	public GameObject Box2;
	public GameObject Box3;
	public GameObject TakeTheChallengeBtn;

	public GameObject AlertBuyKeyContent;
	private TweenPosition AlertTweener;

	public GameObject VictoryPanel;
	private TweenPosition VictoryTweener;

	/// <summary>
	/// Cached in Awake but fetched again before each open or exit, so durations are set on the
	/// current children.
	/// </summary>
	private TweenPosition[] MenuTweeners; 
	private UITweener addPanelTweener;
	private GameObject ChallengeActivityPanel;

	private List<Friends.myFriendItem> myFriendItemList = new List<Friends.myFriendItem>();

	private bool menuPlayForward = true;
	private bool addFriendPlayForward = true;
	/// <summary>
	/// Starts true, so a friend-list reply arriving outside the span between Start and OnDestroy is
	/// dropped.
	/// </summary>
	private bool isDestory = true;
	/// <summary>
	/// Caches tweeners and hides the victory panel, buy-key alert and panel root before Start runs.
	/// ChallengeActivityPanel is MenuContent's parent, so hiding it hides the whole screen.
	/// </summary>
	void Awake(){
		DescribeTweener = DescribeContent.GetComponentInChildren<TweenPosition> ();
		VictoryTweener = VictoryPanel.GetComponentInChildren<TweenPosition> ();
		VictoryPanel.SetActive (false);
		ChallengeActivityPanel = MenuContent.transform.parent.gameObject;
		ChallengeActivityPanel.SetActive (false);
		AlertTweener = AlertBuyKeyContent.GetComponentInChildren<TweenPosition> ();
		AlertBuyKeyContent.SetActive (false);

		MenuTweeners = MenuContent.GetComponentsInChildren<TweenPosition> ();
	}
	// Use this for initialization
	void Start () {
		// Marks the component alive so getMyFriendsList accepts replies, and resets every
		// direction flag to forward.
		isDestory = false;
		MenuContent.SetActive (false);
		MainContent.SetActive (false);
		DescribeContent.SetActive (false);
		isDescribePlayForward = true;
		isAlertBuyKeyPlayForward = true;
		isVictoryPlayForward = true;
		menuPlayForward = true;
		addFriendPlayForward = true;

		ShowGameInfo ();
		// Result handling only runs when GameInfo marks the last game as an activity game.
		if(GameInfo.isActivity){
			DisplayInfo ();
		}
	}

	private void DisplayInfo() {
		// After a win, the panel opens and shows either the victory panel or the main view. A fail
		// or stop clears activity progress through CleanPassActivity.
		switch (GameInfo.passResult) {
		case GameInfo.GamePassResult.success:
			OpenChallengeActivityPanel();
			// Victory is shown when PlayerInfo's MaxPassActivityID equals QGameDataMgr's;
			// otherwise play continues in the main view.
			if(PlayerInfo.Get.MaxPassActivityID==QGameDataMgr.MaxPassActivityID){
				showVictory();
			}else{
				EnterMainContent();
			}
			break;
		case GameInfo.GamePassResult.fail:
			PlayerInfo.Get.CleanPassActivity();
			break;
		case GameInfo.GamePassResult.stop:
			PlayerInfo.Get.CleanPassActivity();
			break;
		case GameInfo.GamePassResult.none:
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void showVictory(){
		VictoryPanel.SetActive (true);
		UILabel[] labels=VictoryPanel.GetComponentsInChildren<UILabel> ();
		foreach (UILabel one in labels) {
			GameObject obj=one.gameObject;
			if(obj.name.Equals("ActivityPoint")){
				one.text=PlayerInfo.Get.ActivityPoint +"";
			}else if(obj.name.Equals("TotalPoint")){
				one.text=PlayerInfo.Get.ActivitySumCodes+"";
			}
		}
		// Fetched again each time rather than relying on the Awake cache.
		VictoryTweener = VictoryPanel.GetComponentInChildren<TweenPosition> ();
		VictoryTweener.PlayForward ();
		isVictoryPlayForward = true;
	}
	public void CloseVictoryPanel(){
		VictoryTweener.PlayReverse();
		isVictoryPlayForward = false;
		// Progress is cleared immediately. The panel is hidden, and the menu exit started, by
		// notifyFinishShadow after the reverse tween ends.
		PlayerInfo.Get.CleanPassActivity ();
	}
	/// <summary>
	/// Init this instance. 
	/// 从服务器端获取数据并初始化界面上的控件
	/// </summary>
	private void init(){
		// Asynchronous: the reply arrives in getMyFriendsList, possibly after this object is gone.
		Server.Get.GetFriendsList (getMyFriendsList);
	}
	void OnDestroy(){
		isDestory = true;
	}
	private void getMyFriendsList(JsonData friendsList){ 
		// Avoids touching destroyed UI when the reply arrives after OnDestroy.
		if(isDestory){ 
			return;
		}
		myFriendItemList.Clear();
		// A non-array reply still renders a list holding only the player.
		if (friendsList.IsArray) {
			for (int i = 0; i < friendsList.Count; i++) {

				myFriendItemList.Add(new Friends.myFriendItem(friendsList[i]["id"].ToString(),
				                                              friendsList[i]["nickname"].ToString(),
				                                              int.Parse(friendsList[i]["sqlid"].ToString()),
				                                              int.Parse(friendsList[i]["gate"].ToString()),
				                                              int.Parse(friendsList[i]["star"].ToString()),
				                                              int.Parse(friendsList[i]["activitypoint"].ToString()),
				                                              int.Parse(friendsList[i]["pvpweekpoint"].ToString()),
				                                              int.Parse(friendsList[i]["pvppoint"].ToString())));
			}
		}
		// The player is always added so they receive a rank among their friends.
		myFriendItemList.Add (new Friends.myFriendItem(PlayerInfo.Get.UserId,
		                                                  PlayerInfo.Get.UserName,
		                                                  PlayerInfo.Get.SqlId,
		                                                  PlayerInfo.Get.MaxGate,
		                                                  PlayerInfo.Get.StarNum,
		                                                  PlayerInfo.Get.ActivityPoint,
		                                                  PlayerInfo.Get.PvpWeekPoints,
		                                                  PlayerInfo.Get.PvpPoints)); 
		RenderAllItem ();
	}
	private void RenderAllItem(){
		UIGrid grid = MyFriendListContent.GetComponent<UIGrid> ();
		while(grid.transform.childCount > 0){
			DestroyImmediate(grid.transform.GetChild(0).gameObject);
		}
		// Sorts descending by ActivityPoint because it subtracts item1 from item2, so 50 sorts
		// before 30. List.Sort is not stable, so entries with equal points may come out in any
		// order.
		myFriendItemList.Sort (delegate(Friends.myFriendItem item1, Friends.myFriendItem item2) {
			return item2.ActivityPoint-item1.ActivityPoint;
		});
		for(int i=0;i<myFriendItemList.Count;i++){
            GameObject item = (GameObject)Instantiate(Resources.Load("Prefabs/ChallengeItem"));
			Transform[] childTransform=item.GetComponentsInChildren<Transform>();
			foreach(var subTransform in childTransform){
				GameObject subObject=subTransform.gameObject;
				if(subObject.name.Equals("Name")){
					if(myFriendItemList[i].Id.Equals(PlayerInfo.Get.UserId)){
						subObject.GetComponent<UILabel>().text="我";
						// The player's position in the sorted list is their rank; with points 80,
						// 50 (the player) and 30, the label shows 2.
						MyRank.GetComponent<UILabel>().text=(i+1)+"";
					}else{
						subObject.GetComponent<UILabel>().text=myFriendItemList[i].Nickname;
					}
				}else if(subObject.name.Equals("Rank")){
					subObject.GetComponent<UILabel>().text=(i+1)+"";
				}else if(subObject.name.Equals("Point")){
					subObject.GetComponent<UILabel>().text=myFriendItemList[i].ActivityPoint+"";
				}else if(subObject.name.Equals("Bg")){
					if(myFriendItemList[i].Id.Equals(PlayerInfo.Get.UserId)){
						// Gives the player's own row a different background sprite.
						subObject.GetComponent<UISprite>().spriteName="60245";
					}
				}
			}
			item.name=(i+1).ToString("D5")+"_FriendItem";
			NGUITools.AddChild(MyFriendListContent,item);
			// AddChild added a copy under the grid, so the original instance is removed.
			Destroy(item);	
		}
		grid.repositionNow = true;
	}
	private void ShowGameInfo(){
		MyKey.GetComponent<UILabel> ().text = "X"+PlayerInfo.Get.ActivitieKeys;
		MyPoints.GetComponent<UILabel> ().text =PlayerInfo.Get.ActivityPoint+"";
		MyActivityPoints.GetComponent<UILabel> ().text =PlayerInfo.Get.ActivitySumCodes+"";
		TotalPoints.GetComponent<UILabel> ().text =PlayerInfo.Get.ActivityPoint+"";
		//宝箱数值的初始化
		QDataGameBox qdataGameBox = QGameDataMgr.Get.FindBox (75004);
		// Each box icon takes one of three sprites. Below needCode it shows one sprite. At or
		// above needCode, an unclaimed box (GetBoxNReward at most 0) becomes clickable, and a
		// claimed box gets a third sprite. For example, 120 points against a needCode of 100 with
		// GetBox1Reward 0 makes box 1 clickable.
		Transform[] childBox1=Box1.GetComponentsInChildren<Transform>();
		foreach(var subBox1 in childBox1){
			GameObject subBoxObj=subBox1.gameObject;
			if(subBoxObj.name.Equals("Icon")){
				//当当前积分大于解锁积分
				if(PlayerInfo.Get.ActivityPoint>=qdataGameBox.needCode){
					if(PlayerInfo.Get.GetBox1Reward<=0){
						subBoxObj.GetComponent<UISprite>().spriteName="60147";
						// Removes any existing click handler first so that only one
						// UIButtonMessage sends getReward.
						DestroyImmediate(subBoxObj.GetComponent<UIButtonMessage>());
						UIButtonMessage uiButtonMessage=subBoxObj.AddComponent<UIButtonMessage>();
						uiButtonMessage.target=gameObject;
						uiButtonMessage.functionName="getReward";
					}else{
						subBoxObj.GetComponent<UISprite>().spriteName="60237";
					}
				}else{
					subBoxObj.GetComponent<UISprite>().spriteName="60247";
				}
			}else if(subBoxObj.name.Equals("Money")){
				subBoxObj.GetComponent<UILabel>().text=qdataGameBox.needCode.ToString();
			}
		}
		qdataGameBox = QGameDataMgr.Get.FindBox (75005);
		Transform[] childBox2=Box2.GetComponentsInChildren<Transform>();
		foreach(var subBox2 in childBox2){
			GameObject subBoxObj=subBox2.gameObject;
			if(subBoxObj.name.Equals("Icon")){
				//当当前积分大于解锁积分
				if(PlayerInfo.Get.ActivityPoint>=qdataGameBox.needCode){
					if(PlayerInfo.Get.GetBox2Reward<=0){
						subBoxObj.GetComponent<UISprite>().spriteName="60148";
						DestroyImmediate(subBoxObj.GetComponent<UIButtonMessage>());
						UIButtonMessage uiButtonMessage=subBoxObj.AddComponent<UIButtonMessage>();
						uiButtonMessage.target=gameObject;
						uiButtonMessage.functionName="getReward";
					}else{
						subBoxObj.GetComponent<UISprite>().spriteName="60238";
					}
				}else{
					subBoxObj.GetComponent<UISprite>().spriteName="60248";
				}
			}else if(subBoxObj.name.Equals("Money")){
				subBoxObj.GetComponent<UILabel>().text=qdataGameBox.needCode.ToString();
			}
		}
		qdataGameBox = QGameDataMgr.Get.FindBox (75006);
		Transform[] childBox3=Box3.GetComponentsInChildren<Transform>();
		foreach(var subBox3 in childBox3){
			GameObject subBoxObj=subBox3.gameObject;
			if(subBoxObj.name.Equals("Icon")){
				//当当前积分大于解锁积分
				if(PlayerInfo.Get.ActivityPoint>=qdataGameBox.needCode){
					if(PlayerInfo.Get.GetBox3Reward<=0){
						subBoxObj.GetComponent<UISprite>().spriteName="60149";
						DestroyImmediate(subBoxObj.GetComponent<UIButtonMessage>());
						UIButtonMessage uiButtonMessage=subBoxObj.AddComponent<UIButtonMessage>();
						uiButtonMessage.target=gameObject;
						uiButtonMessage.functionName="getReward";
					}else{
						subBoxObj.GetComponent<UISprite>().spriteName="60239";
					}
				}else{
					subBoxObj.GetComponent<UISprite>().spriteName="60249";
				}
			}else if(subBoxObj.name.Equals("Money")){
				subBoxObj.GetComponent<UILabel>().text=qdataGameBox.needCode.ToString();
			}
		}
	}
	/// <summary>
	/// icon is the clicked Icon object. Its parent is matched by name against the three boxes, so
	/// the box objects need distinct names.
	/// </summary>
	private void getReward(GameObject icon){
		GameObject obj=icon.transform.parent.gameObject;
		string boxId=string.Empty;
		int amount1=0,amount2=0,amount3=0;
		if(obj.name.Equals(Box1.name)){
			// Returns for a box that is already claimed, so a handler still attached to the icon
			// cannot grant the reward twice.
			if(PlayerInfo.Get.GetBox1Reward>0)return;
			QDataGameBox qdataGameBox = QGameDataMgr.Get.FindBox (75004);
			amount1=qdataGameBox.amount1;
			amount2=qdataGameBox.amount2;
			amount3=qdataGameBox.amount3;
			boxId=qdataGameBox.ChestID+"";
			// The claim flag is set before the counters change.
			PlayerInfo.Get.GetBox1Reward=1;
		}else if(obj.name.Equals(Box2.name)){
			if(PlayerInfo.Get.GetBox2Reward>0)return;
			QDataGameBox qdataGameBox = QGameDataMgr.Get.FindBox (75005);
			amount1=qdataGameBox.amount1;
			amount2=qdataGameBox.amount2;
			amount3=qdataGameBox.amount3;
			boxId=qdataGameBox.ChestID+"";
			PlayerInfo.Get.GetBox2Reward=1;
		}else if(obj.name.Equals(Box3.name)){
			if(PlayerInfo.Get.GetBox3Reward>0)return;
			QDataGameBox qdataGameBox = QGameDataMgr.Get.FindBox (75006);
			amount1=qdataGameBox.amount1;
			amount2=qdataGameBox.amount2;
			amount3=qdataGameBox.amount3;
			boxId=qdataGameBox.ChestID+"";
			PlayerInfo.Get.GetBox3Reward=1;
		}

		// If the parent name matches no box, the amounts stay 0 and no counter changes.
		PlayerInfo.Get.EyeNum+=amount1;
		PlayerInfo.Get.ClockNum+=amount2;
		PlayerInfo.Get.CleanNum+=amount3;

		// Switches the icon to the same sprite that ShowGameInfo draws for a claimed box.
		Transform[] childBox=obj.GetComponentsInChildren<Transform>();
		foreach(var subBox in childBox){
			GameObject subBoxObj=subBox.gameObject;
			if(subBoxObj.name.Equals("Icon")){
				if(obj.name.Equals(Box1.name)){
					subBoxObj.GetComponent<UISprite>().spriteName="60237";
				}else if(obj.name.Equals(Box2.name)){
					subBoxObj.GetComponent<UISprite>().spriteName="60238";
				}else if(obj.name.Equals(Box3.name)){
					subBoxObj.GetComponent<UISprite>().spriteName="60239";
				}
			}
		}
	}
	/// <summary>
	/// Opens the challenge activity panel.
	/// </summary>
	public void OpenChallengeActivityPanel(){
		ChallengeActivityPanel.SetActive (true);
		MenuContent.SetActive (true);
		// init fetches friends asynchronously, so the ranking appears later than the box and
		// points labels set by ShowGameInfo.
		init ();
		ShowGameInfo ();
		MenuTweeners = MenuContent.GetComponentsInChildren<TweenPosition> ();
		int i=0;
		foreach (var Tweener in MenuTweeners) {
			// Staggered opening: the first three tweens get durations of 0.2, 0.4 and 0.6 seconds,
			// so menu items arrive one after another.
			Tweener.duration=0.2f+i*0.2f;
			Tweener.PlayForward();
			i++;
		}
		menuPlayForward = true;
	}
	/// <summary>
	/// Exits the challenge activity panel.
	/// </summary>
	public void ExitChallengeActivityPanel(){
		MenuTweeners = MenuContent.GetComponentsInChildren<TweenPosition> ();
		int i=0;
		foreach (var Tweener in MenuTweeners) {
			// Closing reverses the stagger: the first tween gets 0.4 seconds and the second 0.2.
			Tweener.duration=0.4f-i*0.2f;
			Tweener.PlayReverse();
			i++;
		}
		// notifyFinishShadow hides the menu and the panel root once it sees this flag false.
		menuPlayForward = false;
		MainContent.SetActive (false);
		DescribeContent.SetActive (false);
		
	}  
	/// <summary>
	/// Opens the alert buy key. 
	/// </summary>
	private void OpenAlertBuyKey(){
		AlertBuyKeyContent.SetActive (true);
		AlertTweener = AlertBuyKeyContent.GetComponentInChildren<TweenPosition> ();
		AlertTweener.PlayForward ();
		isAlertBuyKeyPlayForward = true;
	}
	/// <summary>
	/// Buys the key.
	/// </summary>
	public void BuyKey(){
		// On success, the key is added and EnterMainContent runs. When the player is not yet in
		// the party, EnterMainContent spends the key straight away.
		MoneyUtils.Pay (MoneyUtils.Money_Code.Activity_Key, (bool isSuccess, string msg, object[] param) => {
			if (isSuccess) {
				PlayerInfo.Get.ActivitieKeys++;
				MyKey.GetComponent<UILabel> ().text = "X"+PlayerInfo.Get.ActivitieKeys;
				CloseAlertBuyKey ();
				EnterMainContent ();
			} else {
				AlertTipMono.Show("购买失败!");
			}
		});
	}
	/// <summary>
	/// Closes the alert buy key.
	/// </summary>
	public void CloseAlertBuyKey(){
		AlertTweener.PlayReverse();
		isAlertBuyKeyPlayForward = false;
	}
	/// <summary>
	/// Notifies the finish shadow. 
	/// 动画执行完毕手机发送消息
	/// 需要处理的是：当页面关闭动画执行完毕关闭面板，当页面打开动画执行完毕不做任何处理
	/// </summary>
	public void notifyFinishShadow(){
		// Called when a tween finishes. Each flag that is false marks a panel whose closing tween
		// just ended. Flags are reset to true so later notifications leave that panel alone.
		if (!menuPlayForward) {
			MenuContent.SetActive(false);

			menuPlayForward = true;
			ChallengeActivityPanel.SetActive(false);
		}
		if (!isAlertBuyKeyPlayForward) {
			AlertBuyKeyContent.SetActive(false);
			isAlertBuyKeyPlayForward = true;
		}
		if (!isVictoryPlayForward) {
			VictoryPanel.SetActive (false);
			isVictoryPlayForward = true;
			// Ending the victory panel starts the menu exit. When that exit's tween finishes, the
			// first branch hides the whole panel.
			ExitChallengeActivityPanel();
		}
	}
	/// <summary>
	/// Enters the main content.
	/// </summary>
	public void EnterMainContent(){
		// A key is spent only on the way into the party; once IsInActivityParty is set,
		// re-entering costs nothing. With zero keys, the buy alert opens instead.
		if (!PlayerInfo.Get.IsInActivityParty) {
			if(PlayerInfo.Get.ActivitieKeys>0){
				PlayerInfo.Get.ActivitieKeys--;
				PlayerInfo.Get.IsInActivityParty=true;
				MyKey.GetComponent<UILabel>().text="X"+PlayerInfo.Get.ActivitieKeys;
				MenuContent.SetActive (false);
				MainContent.SetActive (true);
				SoundManager.ToPlayParty(true);
			}else{
				OpenAlertBuyKey ();
			}
		} else {
			MenuContent.SetActive (false);
			MainContent.SetActive (true);
			SoundManager.ToPlayParty(true);
		}
		
	}
	/// <summary>
	/// Exits the main content.
	/// 主要是为了处理背景音乐的播放
	/// </summary>
	public void ExitMainContent(){
		MainContent.SetActive (false);
		MenuContent.SetActive (true);
		// Stops the party music started by EnterMainContent.
		SoundManager.ToPlayParty(false);
	}
	/// <summary>
	/// Opens the game rule.
	/// </summary>
	public void OpenGameRule(){
		// The menu is hidden while the rules show; CloseShadow restores it after the reverse tween
		// ends.
		MenuContent.SetActive (false);
		DescribeContent.SetActive (true);
		DescribeTweener = DescribeContent.GetComponentInChildren<TweenPosition> ();
		DescribeTweener.PlayForward ();
		isDescribePlayForward = true;
	}
	/// <summary>
	/// Closes the game rule.
	/// </summary>
	public void CloseGameRule(){
		DescribeTweener.PlayReverse();
		isDescribePlayForward = false;
	}

	#region 关于好友面板的处理
	/// <summary>
	/// Opens the add friend.
	/// </summary>
	public void OpenAddFriend(){
		addFriendsPanel.SetActive (true);
		addPanelTweener= addFriendsPanel.GetComponentInChildren<UITweener> ();
		addPanelTweener.PlayForward ();
		addFriendPlayForward = true;
	}
	/// <summary>
	/// Closes the add friend.
	/// </summary>
	public void CloseAddFriend(){
		// addPanelTweener is only set by OpenAddFriend, so closing before any open does nothing.
		if (addPanelTweener != null) {
			addPanelTweener.PlayReverse ();
			addFriendPlayForward = false;
		}
	}
	/// <summary>
	/// Closes the shadow.
	/// </summary>
	public void CloseShadow(){
		// Called after the add-friend or rules tween finishes; only panels whose flag is false are
		// hidden.
		if (!addFriendPlayForward) {
			addFriendsPanel.SetActive(false);
			addFriendPlayForward = true;
		}
		if (!isDescribePlayForward) {
			DescribeContent.SetActive(false);
			MenuContent.SetActive(true);
			isDescribePlayForward = true;
		}
	}
	#endregion
}
