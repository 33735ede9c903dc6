/*
 * Shows the friend ranking and handles selecting, deleting and sending energy to friends. Start
 * registers the singleton, hides the add and delete-confirm panels and requests the friend list.
 * The server's answer plus the player's own entry go into myFriendItemList. RenderAllItem rebuilds
 * the grid from that list, ranked by gate and stars. Clicks on rows and buttons come back through
 * UIButtonMessage handlers that read ids from the row's child labels. preClickFriendItem and
 * toDelFriendId carry the selection from friendItemClick through openDelFriendConfirm to
 * DelFriendCallBack or CancleDelFriend.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class Friends : MonoBehaviour {

	public GameObject addFriendsPanel;
	public GameObject delFriendConfirmPanel;
	public GameObject FriendList;
	public GameObject delFriendButton;
	
	/// <summary>
	/// Set in Start, not Awake, so Get returns null until Start has run and again after OnDestroy.
	/// </summary>
	private static Friends instance;
	private List<myFriendItem> myFriendItemList = new List<myFriendItem>();
	private UITweener addPanelTweener;
	private UITweener delFriendConfirmPanelTweener;
	private bool addFriendPlayForward = true;  
	private bool delFriendConfirmPlayForward = true; 
	/// <summary>
	/// The highlighted row, or null; the delete button is shown only while this is set.
	/// </summary>
	private GameObject preClickFriendItem = null;
	/// <summary>
	/// The id that DelFriend sends, filled by openDelFriendConfirm and cleared after a successful
	/// delete.
	/// </summary>
	private string toDelFriendId = string.Empty;
	
	public class myFriendItem{
		
		private string id;//id
		private string nickname;//昵称
		private int sqlid;//数据库id
		private int gate;//关卡
		private int star;//星级
		private int activityPoint;//活动
		private int pvpweekPoint;
		private int pvppoint;//排位赛 

		public myFriendItem(string id, string nickname, int sqlid, int gate, int star, int point, int pvpweekPoint, int pvppoint){
			this.id = id;
			this.nickname = nickname;
			this.sqlid = sqlid;
			this.gate = gate;
			this.star = star;
			this.activityPoint = point;
			this.pvpweekPoint = pvpweekPoint;
			this.pvppoint = pvppoint;  
		}
		
	 
		public string Id{
			get{
				return id;
			}
		}
		
		public string Nickname{
			get{
				return nickname;
			}
		}
		
		public int Sqlid
		{
			get{
				return sqlid;
			}
		}
		
		public int Gate
		{
			get{
				return gate;
			}
		}
		
		public int Star{
			get{
				return star;
			}
		}
		
		public int ActivityPoint{
			get{
				return activityPoint;
			}
		}
		
		public int PvpweekPoint{
			get{
				return pvpweekPoint;
			}
		}
		
		public int Pvppoint{
			get{
				return pvppoint;
			}
		} 
	}
	
	/// <summary>
	/// Linear search by id; after the list loads it also matches the player's own id, since that
	/// entry is in the list.
	/// </summary>
	public bool HasFriend(string id)
	{
		foreach(myFriendItem  item in myFriendItemList)
		{
			if(item.Id == id){
				return true;
			}
		}
		return false;
	}
	
	public static Friends Get {
		get {
			return instance;
		}
	}
	
 
	// Use this for initialization
	void Awake () {  
	}
	
 	void OnDestroy(){
 		instance = null;
 	}

	
	void Start () {
		instance = this;
		myFriendItemList.Clear();
		addPanelTweener = addFriendsPanel.GetComponentInChildren<UITweener>();
		addFriendsPanel.SetActive(false); 
		delFriendConfirmPanelTweener = delFriendConfirmPanel.GetComponentInChildren<UITweener>();
		delFriendConfirmPanel.SetActive(false); 
		setDelFriendBtnDisable();
		initFriendsList(); 
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void initFriendsList(){
		 Server.Get.GetFriendsList(new Server.GetFriendsListBack(getMyFriendsList));
	}
	
	/// <summary>
	/// Called back by the server; a non-array reply adds no friends, but the player's own entry is
	/// still added and the grid drawn.
	/// </summary>
	void getMyFriendsList(JsonData friendsList ){
		   if(friendsList.IsArray)
		   {
				int len = friendsList.Count;
				for(int i=0;i<len;i++)
				{
					// Each field is read as a string; int.Parse throws if a numeric field does not
					// hold an integer.
					myFriendItemList.Add(new myFriendItem(friendsList[i]["id"].ToString(), //id
							friendsList[i]["nickname"].ToString(), //昵称
							int.Parse(friendsList[i]["sqlid"].ToString()),   //数据库存储id
							int.Parse(friendsList[i]["gate"].ToString()),  //关卡
							int.Parse(friendsList[i]["star"].ToString()), //星级
							int.Parse(friendsList[i]["activitypoint"].ToString()),
							int.Parse(friendsList[i]["pvpweekpoint"].ToString()),
							 int.Parse(friendsList[i]["pvppoint"].ToString())));
				}
		   }
		   myFriendItemList.Add(new myFriendItem(PlayerInfo.Get.UserId, 
				                                 PlayerInfo.Get.UserName,
												 PlayerInfo.Get.SqlId,
												 PlayerInfo.Get.MaxGate,
												 PlayerInfo.Get.StarNum,
												 PlayerInfo.Get.ActivityPoint,
												 PlayerInfo.Get.PvpWeekPoints,
												 PlayerInfo.Get.PvpPoints));
			RenderAllItem();
	} 
	
	void RenderAllItem(){
	    //每次登录时清空GRid中所有数据
		UIGrid fGrid = FriendList.GetComponent<UIGrid>();
		while(fGrid.transform.childCount > 0)
		{
			// DestroyImmediate is required: a deferred Destroy would leave childCount unchanged
			// and this loop would never end.
			DestroyImmediate(fGrid.transform.GetChild(0).gameObject);//先删掉原有的节点，否则会重叠 
		}
		
		myFriendItemList.Sort(delegate(myFriendItem item1, myFriendItem item2){
			// Ranks descending by gate, then stars: gate 5 with 12 stars scores 5012 and comes
			// before gate 4 with 999 stars at 4999. Gate order holds only while stars stay below
			// 1000.
			int level1 = item1.Gate*1000 + item1.Star;
			int level2 = item2.Gate * 1000 + item2.Star;
			return level2-level1;
		});
		
		for(int i=0;i<myFriendItemList.Count;i++){
			myFriendItem item = myFriendItemList[i];
			
			GameObject friendItem = (GameObject)Instantiate(Resources.Load("Prefabs/FriendItem"));
 			foreach (Transform child in friendItem.GetComponentsInChildren<Transform>()) {
				GameObject obj = child.gameObject;
				if(obj.name.Equals("UserName")){	
					if(myFriendItemList[i].Id.Equals(PlayerInfo.Get.UserId)){
						child.GetComponent<UILabel>().text = "我";
					}else{
					 	child.GetComponent<UILabel>().text = myFriendItemList[i].Nickname; 
					}
				} else if(obj.name.Equals("UserId")){
					child.GetComponent<UILabel>().text = myFriendItemList[i].Id;
				}
				else if(obj.name.Equals("SqlId")){
					child.GetComponent<UILabel>().text = myFriendItemList[i].Sqlid + "";
				}
				else if(obj.name.Equals("GameLevelInfo")){
					child.GetComponent<UILabel>().text =  "第"+myFriendItemList[i].Gate + "关"; 
				}else if(obj.name.Equals("background")){
					if(myFriendItemList[i].Id.Equals(PlayerInfo.Get.UserId)){  
						obj.GetComponent<UISprite>().spriteName = "60096";
					}
				}else if(obj.name.Equals("StarValue")){
					child.GetComponent<UILabel>().text = myFriendItemList[i].Star + "";
				}else if(obj.name.Equals("Rank")){
					// Rank is the position after sorting, starting at 1.
					child.GetComponent<UILabel>().text = (i + 1) + "";
				}else if(obj.name.Equals("SendEnergy")){
					//送能量按钮 
						if(!myFriendItemList[i].Id.Equals(PlayerInfo.Get.UserId)){
						UIButtonMessage message = obj.AddComponent<UIButtonMessage>();
						message.target = gameObject;
						message.functionName = "SendFriendEnergy";  
					 }else{
					 	// The player's own row has no send-energy button.
					 	obj.SetActive(false);
					 } 
				}
			} 
			
			// A zero-padded rank gives each row a unique name, for example "00003_FriendItem";
			// friendItemClick compares these names to spot a second click on the same row.
			friendItem.name = (i+1).ToString("D5")+"_FriendItem";//item is a prefab
			
			if(!myFriendItemList[i].Id.Equals(PlayerInfo.Get.UserId))
			{//如果不是自己的就点击有效果
				UIButtonMessage message = friendItem.AddComponent<UIButtonMessage>();
				message.target = gameObject;
				message.functionName = "friendItemClick";  
			}
			 
			// AddChild places a copy of friendItem in the grid, so the template is destroyed next
			// and the handlers added above carry over to the copy.
			NGUITools.AddChild(FriendList,friendItem);
				
			Destroy(friendItem); 
				
		}
		// Makes the grid lay out the new rows.
		FriendList.GetComponent<UIGrid>().repositionNow = true;
	}
	/**
	 * 设置【删除好友】按钮不可点击
	 */
	void setDelFriendBtnDisable(){
		// A zero scale hides the button without deactivating it.
		delFriendButton.transform.localScale = new Vector3(0,0,0);  //不可用 
	}
	/**
	 * 设置【删除好友】按钮可点击
	 */
	void setDelFriendBtnEnable(){
		delFriendButton.transform.localScale = new Vector3(1,1,1);  //可用 
	} 
	
	public void OpenFindFriendsPanel()
	{
		addFriendsPanel.SetActive(true);
		addPanelTweener = addFriendsPanel.GetComponentInChildren<UITweener>();
		addPanelTweener.PlayForward();
		addFriendPlayForward = true; 
	} 
	
	public void CloseFindFriendsPanel()
	{
		if(addPanelTweener != null){
			addPanelTweener.PlayReverse();
			addFriendPlayForward = false;
		}
	}
	
	/**
	 * 关闭阴影，Panel  addFriendsPanel 与 delFriendConfirmPanel
	 */
	public void CloseShadow(){
		// Called when a panel tween ends; only a panel whose last play was reverse is hidden, and
		// its flag goes back to forward.
		if(!addFriendPlayForward){
			addFriendsPanel.SetActive(false);
			addFriendPlayForward = true;  //恢復之前的狀態
		}
		
		if(!delFriendConfirmPlayForward){
			delFriendConfirmPanel.SetActive(false);
			delFriendConfirmPlayForward = true;  //恢復之前的狀態
		}
	}
	
	/**在关闭该Panel时调用  **/
	public void closeFriendPanel(){
	  if(preClickFriendItem != null){
	 	  preClickFriendItem.GetComponentInChildren<UISprite>().spriteName = "60093";//背景设置为默认 
	 	  preClickFriendItem = null;
	  }
	}
	
	public void friendItemClick(GameObject obj)
	{
		// Clicking the selected row clears the selection; clicking another row moves it. For
		// example, clicking A, then A again, leaves nothing selected and hides the delete button.
		bool hasCancle = false; //是否去掉了高亮
		if(preClickFriendItem != null){  
			preClickFriendItem.GetComponentInChildren<UISprite>().spriteName = "60093";//让上一个选中的背景设置为默认
			if(obj.name.Equals(preClickFriendItem.name))     
			{ 
				hasCancle = true;
				preClickFriendItem = null;
				setDelFriendBtnDisable();
			}  
		} 
		if(!hasCancle){
			preClickFriendItem = obj; 
			obj.GetComponentInChildren<UISprite> ().spriteName = "60014"; //高亮显示  
			setDelFriendBtnEnable();
		}
	}  	 
	
	public void  SendFriendEnergy(GameObject obj)
	{ 
		// The button sits two levels below the row root, whose labels carry the ids.
		GameObject friendItem = obj.GetComponent<Transform> ().parent.parent.gameObject;//重要
		
		UILabel[] subLabel = friendItem.GetComponentsInChildren<UILabel> ();
		
		string userId = string.Empty;
		string sqlId = string.Empty;
		
		foreach (UILabel label in subLabel) {
			GameObject labelobj = label.gameObject;
			if (labelobj.name.Equals("UserId")) {
				userId = label.text.Trim();
			} else if (labelobj.name.Equals("SqlId")) {
				sqlId = label.text.Trim();
			}  
		}
		// No callback is given, so the result of the send is not handled here.
		Server.Get.SendEnergy(null, userId, sqlId, PlayerInfo.Get.EnergyFactor);//发送能量  
		// Hiding the button limits sending to once per row until the list is drawn again.
		obj.SetActive(false);//使该按钮不可用
	}
	
	/**
	 * 点击【删除好友】按钮弹出删除确认框
	 */
	public void openDelFriendConfirm(){
		if(preClickFriendItem == null){//没有选中状态，则什么也不做
			return;
		}
		string nickname = string.Empty;//昵称
		
		UILabel[] subLabel = preClickFriendItem.GetComponentsInChildren<UILabel> ();
		foreach (UILabel label in subLabel) {
			GameObject labelobj = label.gameObject;
			if (labelobj.name.Equals("UserName")) {
				nickname = labelobj.GetComponent<UILabel>().text.Trim();
			} else if (labelobj.name.Equals("UserId")) {
				toDelFriendId =  labelobj.GetComponent<UILabel>().text.Trim();
			} 
		} 
		// The player's own row or a row with no id does not open the confirm panel.
		if(toDelFriendId.Equals(PlayerInfo.Get.UserId) || toDelFriendId.Equals(string.Empty)){
			return;
		}
		
		delFriendConfirmPanel.SetActive(true);
		 
		UILabel[] confirmLabel = delFriendConfirmPanel.GetComponentsInChildren<UILabel> ();
		foreach (UILabel label in confirmLabel) {
			GameObject labelobj = label.gameObject;
			if (labelobj.name.Equals("Message")) { 
				labelobj.GetComponent<UILabel>().text =  "是否删除好友\"" + nickname + "\"?";
			} 
		}
		
		delFriendConfirmPanelTweener = delFriendConfirmPanel.GetComponentInChildren<UITweener>();
		delFriendConfirmPanelTweener.PlayForward();
		delFriendConfirmPlayForward = true;
	} 
	/**
	 * 确认删除好友
	 */
	public void DelFriend(){
		// toDelFriendId must be set by openDelFriendConfirm first.
		Server.Get.DelFriend(new Server.DelFriendBack(DelFriendCallBack), toDelFriendId);//发送删除好友请求
	} 
	
	public void DelFriendCallBack(bool result){//请求好友删除结果
		 if(result){
		 	//根据toDelFriendId将该元素从数据集中删除
		 	for(int i=0;i<myFriendItemList.Count;i++){
		 		 if(myFriendItemList[i].Id.Equals(toDelFriendId)){
		 		 	// Removes only the first entry with that id.
		 		 	myFriendItemList.RemoveAt(i);
		 		 	break;
		 		 }
		 	}
		 	
		 	// Rebuilding the grid renumbers ranks and row names.
		 	RenderAllItem();//重新渲染好友Panel
		 	
		 	toDelFriendId = string.Empty;//排除对上个删除目标的影响 
		 	
		 	delFriendConfirmPanelTweener.PlayReverse();//关闭删除好友确认Panel的阴影
		 	delFriendConfirmPlayForward = false;
		 	Destroy(preClickFriendItem);
		 	preClickFriendItem = null;
		 	setDelFriendBtnDisable();//重新将按钮置为不可用
		 }else{
		 	Debug.LogError("删除失败");
		 }
	}
	/**
	 * 点击【取消】按钮
	 */
	public void CancleDelFriend(){
		// Reachable only after openDelFriendConfirm, which returns early unless a row is selected.
		delFriendConfirmPanelTweener.PlayReverse();//关闭删除好友确认Panel的阴影
		delFriendConfirmPlayForward = false;
		preClickFriendItem.GetComponentInChildren<UISprite>().spriteName = "60093";//背景设置为默认 
		preClickFriendItem = null;
		setDelFriendBtnDisable();//重新将按钮置为不可用
	}
}
