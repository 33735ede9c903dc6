/*
 * Loads the player's mail from the server, sorts it into friend, energy and gate lists by mail
 * type, and builds one UI row per mail from a shared prefab. Start hides the two side panels and
 * calls init, which clears the data lists and requests mail; LoadEmailBack fills the lists and
 * calls renderAll. Each render method rebuilds its grid from its data list and records the new
 * rows in a parallel GameObject list. Agree and ignore handlers, single or bulk, read the mail's
 * id, type and send time back from the row's labels, so those labels act as the row's data store,
 * then report the choice to the server.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Panel component that owns three mail tabs, each with a "has mail" layer, an empty layer and a
/// UIGrid holding the rows, plus the add-friend and ask-for-energy panels.
/// </summary>
public class MailPanel : MonoBehaviour
{
    public GameObject friendYesContent;//如果有邮件
    public GameObject friendNoContent;//如果没有
    public GameObject friendListGrid;//邮件列表

    public GameObject energyYesContent;//如果有邮件
    public GameObject energyNoContent;//如果没有
    public GameObject energyListGrid;//邮件列表

    public GameObject gateYesContent;
    public GameObject gateNoContent;
    public GameObject gateListGrid;
	
	public GameObject addFriendsPanel;	//添加好友面板
	
	/// <summary>
	/// Set by OpenAddFriend and stays null until the first open, which is why CloseAddFriend checks
	/// it.
	/// </summary>
	private UITweener addPanelTweener;	//动画实践
	
	/// <summary>
	/// True after a forward play and false after a reverse one; CloseShadow only deactivates the
	/// add-friend panel while this is false.
	/// </summary>
	private bool addFriendPlayForward = true;	//标记动画方向
	
	//邮件列表
	private List<mailItem> friendMail = new List<mailItem>();
	/// <summary>
	/// Holds mail types 1 and 2; removeItem and LoadEmailBack both route these two types to this
	/// list.
	/// </summary>
	private List<mailItem> energyMail = new List<mailItem>();
	private List<mailItem> gateMail = new List<mailItem>();
	
	//记录邮件GameObject
	private List<GameObject> friendMailList = new List<GameObject>();
	/// <summary>
	/// Filled by renderEnergy in the same order as energyMail after sorting, and walked by the bulk
	/// energy handlers.
	/// </summary>
	private List<GameObject> energyMailList = new List<GameObject>();
	private List<GameObject> gateMailList = new List<GameObject>();
	
	//记录邮件信息的类
	class mailItem{
		/// <summary>
		/// Plain data holder built from one JSON entry; the JSON key "time" feeds sendTime and
		/// "lefttime" feeds leftTime.
		/// </summary>
		private string friendId;
		private string nickName;
		private int mailType;
		private int value1;
		private int value2;
		private int value3;
		private int value4;
		private int sendTime;
		private int leftTime;
		public mailItem(string friendId,string nickName,int mailType,int value1,int value2,int value3,int value4,int sendTime,int leftTime){
			this.friendId = friendId;
			this.nickName = nickName;
			this.mailType = mailType;
			this.value1 = value1;
			this.value2 = value2;
			this.value3 = value3;
			this.value4 = value4;
			this.sendTime = sendTime;
			this.leftTime = leftTime;
		}
		public string FriendId{
			get {return this.friendId;}
			set {this.friendId = value;}
		}
		public string NickName{
			get {return this.nickName;}
			set {this.nickName = value;}
		}
		public int MailType{
			get {return this.mailType;}
			set {this.mailType = value;}
		}
		public int Value1{
			get {return this.value1;}
			set {this.value1 = value;}
		}
		public int Value2{
			get {return this.value2;}
			set {this.value2 = value;}
		}
		public int Value3{
			get {return this.value3;}
			set {this.value3 = value;}
		}
		public int Value4{
			get {return this.value4;}
			set {this.value4 = value;}
		}
		public int SendTime{
			get {return this.sendTime;}
			set {this.sendTime = value;}
		}
		public int LeftTime{
			get {return this.leftTime;}
			set {this.leftTime = value;}
		}
		
	}
	
	/// <summary>
	/// Order matters: both panels are hidden before init starts the mail request, so they are
	/// inactive when its callback renders.
	/// </summary>
	void Start(){
		addFriendsPanel.SetActive(false);	//初始化添加好友层为不存在
		AskForEnergyPanel.SetActive(false);
		init();
	}
	
	void Update () {
	
	}

	//邮件回调函数
	public void LoadEmailBack(bool result,JsonData mailList){
		// On failure or a non-array result nothing is added, so renderAll shows whatever init left
		// in the lists, which is empty after init's Clear calls.
		if(result && mailList.IsArray){	//是否含有结果
			for(int i=0,len=mailList.Count;i<len;i++){
				mailItem item = new mailItem(mailList[i]["friendid"].ToString(),mailList[i]["nickname"].ToString(),int.Parse(mailList[i]["mailtype"].ToString()),int.Parse(mailList[i]["value1"].ToString()),
				                    int.Parse(mailList[i]["value2"].ToString()),int.Parse(mailList[i]["value3"].ToString()),int.Parse(mailList[i]["value4"].ToString()),
				                    int.Parse(mailList[i]["time"].ToString()),int.Parse(mailList[i]["lefttime"].ToString()));
				//分类存储在不同的邮件列表
				switch(item.MailType){
				case 1:
				case 2:
					energyMail.Add(item);
					break;
				case 3:
					friendMail.Add(item);
					break;
				case 4:
					gateMail.Add(item);
					break;
				}
			}
		}
		
		// Runs even when the load failed, so each tab switches to its empty layer.
		renderAll();
	}
	
	/// <summary>
	/// Clearing first keeps a repeated init from stacking duplicate mail, because LoadEmailBack
	/// only appends.
	/// </summary>
	void init(){
		friendMail.Clear();
		energyMail.Clear();
		gateMail.Clear();
		Server.Get.LoadEmail(LoadEmailBack);
	}
	
	public void renderAll(){
		renderFriend();
		renderEnergy();
		renderGate();
		
	}
	
	private void renderFriend(){
		// With no mail only the layers are swapped; rows from an earlier render stay in the grid
		// under the hidden layer.
		if(friendMail.Count>0){
			//显示有邮件的层
			this.friendYesContent.SetActive(true);
			this.friendNoContent.SetActive(false);
			UIGrid grid = this.friendListGrid.GetComponent<UIGrid>();
			//渲染之前，将之前全部移除
	        while (grid.transform.childCount > 0) {
	            GameObject.DestroyImmediate(grid.transform.GetChild(0).gameObject);
	        }
			// Rebuilt together with the grid so its entries always match the current rows, which
			// the bulk friend handlers iterate.
			this.friendMailList.Clear();
			//对邮件按有效时间重新排序
			friendMail.Sort(delegate(mailItem item1,mailItem item2){
					return item1.LeftTime-item2.LeftTime;
			});
			for(int i=0;i<friendMail.Count;i++){
				// A temporary instance used as a template; its children are found by GameObject
				// name, so renaming a child in the prefab silently skips that field.
				GameObject requestItem = (GameObject)Instantiate(Resources.Load("Prefabs/MailItem"));
				Transform[] contents = requestItem.GetComponentsInChildren<Transform>();
				foreach(Transform t in contents){
					//邮件昵称
					if(t.gameObject.name.Equals("UserName")){
						t.GetComponent<UILabel>().text = friendMail[i].NickName;
					}
					else if(t.gameObject.name.Equals("UserId")){
						t.GetComponent<UILabel>().text = friendMail[i].FriendId;
					}
					else if(t.gameObject.name.Equals("Icon")){
						t.GetComponent<UISprite>().spriteName = "60123";
					}
					else if(t.gameObject.name.Equals("TypeIcon")){
						t.GetComponent<UISprite>().spriteName = "60204";
					}
					else if(t.gameObject.name.Equals("LeftTime")){
						// Whole days by integer division plus one, so any remaining time shows at
						// least 1: LeftTime 3600 gives 0+1=1, LeftTime 90000 gives 1+1=2.
						t.GetComponent<UILabel>().text = "剩余时间："+(friendMail[i].LeftTime/(24*60*60)+1)+"天";
					}
					else if(t.gameObject.name.Equals("Value1")){
						t.GetComponent<UILabel>().text = friendMail[i].Value1+"";
					}
					else if(t.gameObject.name.Equals("Value2")){
						t.GetComponent<UILabel>().text = friendMail[i].Value2+"";
					}
					else if(t.gameObject.name.Equals("Value3")){
						t.GetComponent<UILabel>().text = friendMail[i].Value3+"";
					}
					else if(t.gameObject.name.Equals("Value4")){
						t.GetComponent<UILabel>().text = friendMail[i].Value4+"";
					}
					else if(t.gameObject.name.Equals("MsgInfo")){
						t.GetComponent<UILabel>().text = "请求添加你为好友。";
					}
					else if(t.gameObject.name.Equals("MailType")){
						// MailType, MailSendTime and UserId written here are later read back by
						// the button handlers, and the first two must stay numeric for int.Parse.
						t.GetComponent<UILabel>().text = friendMail[i].MailType+"";
					}
					else if(t.gameObject.name.Equals("MailSendTime")){
						t.GetComponent<UILabel>().text = friendMail[i].SendTime+"";
					}
					else if(t.gameObject.name.Equals("AgreeResult")){
						t.gameObject.SetActive(false);
					}
					else if(t.gameObject.name.Equals("IgnoreResult")){
						t.gameObject.SetActive(false);
					}
					else if(t.gameObject.name.Equals("AgreeBtn")){
						// A fresh UIButtonMessage on each new instance makes a click send
						// AgreeRequest to this panel with the clicked button's GameObject.
						UIButtonMessage agreeMessage = t.gameObject.AddComponent<UIButtonMessage>();
						agreeMessage.target = this.gameObject;
						agreeMessage.functionName = "AgreeRequest";
					}
					else if(t.gameObject.name.Equals("IgnoreBtn")){
						UIButtonMessage ignoreMessage = t.gameObject.AddComponent<UIButtonMessage>();
						ignoreMessage.target = this.gameObject;
						ignoreMessage.functionName = "IgnoreRequest";
					}
				}
				//重命名
				requestItem.name = (i+1).ToString("D5")+"_FriendItem";
				// NGUITools.AddChild clones the template under the grid; the clone is what the
				// list records, so the template can be destroyed right after.
				friendMailList.Add(NGUITools.AddChild(grid.gameObject,requestItem));
				//删除实例
				Object.Destroy(requestItem);
			}
			// Asks the UIGrid to lay out the new children on its next update.
			grid.repositionNow = true;
		}
		else{
			this.friendNoContent.SetActive(true);
			this.friendYesContent.SetActive(false);
		}
	}
	
	/// <summary>
	/// Same rebuild as renderFriend, with text and button look chosen per energy mail type.
	/// </summary>
	private void renderEnergy(){
		if(energyMail.Count>0){
			//显示有邮件的层
			this.energyYesContent.SetActive(true);
			this.energyNoContent.SetActive(false);
			UIGrid grid = this.energyListGrid.GetComponent<UIGrid>();
			//渲染之前，将之前全部移除
	        while (grid.transform.childCount > 0) {
	            GameObject.DestroyImmediate(grid.transform.GetChild(0).gameObject);
	        }
			this.energyMailList.Clear();
			//对邮件按有效时间重新排序
			energyMail.Sort(delegate(mailItem item1,mailItem item2){
					return item1.LeftTime-item2.LeftTime;
			});
			for(int i=0;i<energyMail.Count;i++){
				GameObject requestItem = (GameObject)Instantiate(Resources.Load("Prefabs/MailItem"));
				Transform[] contents = requestItem.GetComponentsInChildren<Transform>();
				foreach(Transform t in contents){
					//邮件昵称
					if(t.gameObject.name.Equals("UserName")){
						t.GetComponent<UILabel>().text = energyMail[i].NickName;
					}
					else if(t.gameObject.name.Equals("UserId")){
						t.GetComponent<UILabel>().text = energyMail[i].FriendId;
					}
					else if(t.gameObject.name.Equals("Icon")){
						t.GetComponent<UISprite>().spriteName = "60123";
					}
					else if(t.gameObject.name.Equals("TypeIcon")){
						t.GetComponent<UISprite>().spriteName = "60105";
					}
					else if(t.gameObject.name.Equals("LeftTime")){
						t.GetComponent<UILabel>().text = "剩余时间："+(energyMail[i].LeftTime/(24*60*60)+1)+"天";
					}
					else if(t.gameObject.name.Equals("Value1")){
						t.GetComponent<UILabel>().text = energyMail[i].Value1+"";
					}
					else if(t.gameObject.name.Equals("Value2")){
						t.GetComponent<UILabel>().text = energyMail[i].Value2+"";
					}
					else if(t.gameObject.name.Equals("Value3")){
						t.GetComponent<UILabel>().text = energyMail[i].Value3+"";
					}
					else if(t.gameObject.name.Equals("Value4")){
						t.GetComponent<UILabel>().text = energyMail[i].Value4+"";
					}
					else if(t.gameObject.name.Equals("MsgInfo")){
                        print(energyMail[i].MailType);
						// Type 1 is shown as a request from the sender, type 2 as a gift and gets
						// a blue label.
						if(energyMail[i].MailType == 1){
							t.GetComponent<UILabel>().text = "请你赠送一个初级精力瓶。";
						}
						else{
							t.GetComponent<UILabel>().text = "赠送了你一个初级精力瓶。";
							t.GetComponent<UILabel>().color = Color.blue;
						}
					}
					else if(t.gameObject.name.Equals("MailType")){
						t.GetComponent<UILabel>().text = energyMail[i].MailType+"";
					}
					else if(t.gameObject.name.Equals("MailSendTime")){
						t.GetComponent<UILabel>().text = energyMail[i].SendTime+"";
					}
					else if(t.gameObject.name.Equals("AgreeResult")){
						t.gameObject.SetActive(false);
					}
					else if(t.gameObject.name.Equals("IgnoreResult")){
						t.gameObject.SetActive(false);
					}
					else if(t.gameObject.name.Equals("AgreeBtn")){
						// Only type 2 rows swap the agree button's sprite; type 1 keeps the
						// prefab's sprite.
						if(energyMail[i].MailType==2){
							t.gameObject.GetComponent<UISprite>().spriteName = "60209";
						}
						UIButtonMessage agreeMessage = t.gameObject.AddComponent<UIButtonMessage>();
						agreeMessage.target = this.gameObject;
						agreeMessage.functionName = "AgreeRequest";
					}
					else if(t.gameObject.name.Equals("IgnoreBtn")){
						UIButtonMessage ignoreMessage = t.gameObject.AddComponent<UIButtonMessage>();
						ignoreMessage.target = this.gameObject;
						ignoreMessage.functionName = "IgnoreRequest";
					}
				}
				//重命名
				requestItem.name = (i+1).ToString("D5")+"_EnergyItem";
				energyMailList.Add(NGUITools.AddChild(grid.gameObject,requestItem));
				//删除实例
				Object.Destroy(requestItem);
			}
			grid.repositionNow = true;
		}
		else{
			this.energyNoContent.SetActive(true);
			this.energyYesContent.SetActive(false);
		}
	}
	
	/// <summary>
	/// Same rebuild as renderFriend for gate mail, with one fixed message for every row.
	/// </summary>
	private void renderGate(){
		if(gateMail.Count>0){
			//显示有邮件的层
			this.gateYesContent.SetActive(true);
			this.gateNoContent.SetActive(false);
			UIGrid grid = this.gateListGrid.GetComponent<UIGrid>();
			//渲染之前，将之前全部移除
	        while (grid.transform.childCount > 0) {
	            GameObject.DestroyImmediate(grid.transform.GetChild(0).gameObject);
	        }
			this.gateMailList.Clear();
			//对邮件按有效时间重新排序
			gateMail.Sort(delegate(mailItem item1,mailItem item2){
					return item1.LeftTime-item2.LeftTime;
			});
			for(int i=0;i<gateMail.Count;i++){
				GameObject requestItem = (GameObject)Instantiate(Resources.Load("Prefabs/MailItem"));
				Transform[] contents = requestItem.GetComponentsInChildren<Transform>();
				foreach(Transform t in contents){
					//邮件昵称
					if(t.gameObject.name.Equals("UserName")){
						t.GetComponent<UILabel>().text = gateMail[i].NickName;
					}
					else if(t.gameObject.name.Equals("UserId")){
						t.GetComponent<UILabel>().text = gateMail[i].FriendId;
					}
					else if(t.gameObject.name.Equals("Icon")){
						t.GetComponent<UISprite>().spriteName = "60123";
					}
					else if(t.gameObject.name.Equals("TypeIcon")){
						t.GetComponent<UISprite>().spriteName = "60205";
					}
					else if(t.gameObject.name.Equals("LeftTime")){
						t.GetComponent<UILabel>().text = "剩余时间："+(gateMail[i].LeftTime/(24*60*60)+1)+"天";
					}
					else if(t.gameObject.name.Equals("Value1")){
						t.GetComponent<UILabel>().text = gateMail[i].Value1+"";
					}
					else if(t.gameObject.name.Equals("Value2")){
						t.GetComponent<UILabel>().text = gateMail[i].Value2+"";
					}
					else if(t.gameObject.name.Equals("Value3")){
						t.GetComponent<UILabel>().text = gateMail[i].Value3+"";
					}
					else if(t.gameObject.name.Equals("Value4")){
						t.GetComponent<UILabel>().text = gateMail[i].Value4+"";
					}
					else if(t.gameObject.name.Equals("MsgInfo")){
						t.GetComponent<UILabel>().text = "请你帮忙解锁关卡。";
					}
					else if(t.gameObject.name.Equals("MailType")){
						t.GetComponent<UILabel>().text = gateMail[i].MailType+"";
					}
					else if(t.gameObject.name.Equals("MailSendTime")){
						t.GetComponent<UILabel>().text = gateMail[i].SendTime+"";
					}
					else if(t.gameObject.name.Equals("AgreeResult")){
						t.gameObject.SetActive(false);
					}
					else if(t.gameObject.name.Equals("IgnoreResult")){
						t.gameObject.SetActive(false);
					}
					else if(t.gameObject.name.Equals("AgreeBtn")){
						UIButtonMessage agreeMessage = t.gameObject.AddComponent<UIButtonMessage>();
						agreeMessage.target = this.gameObject;
						agreeMessage.functionName = "AgreeRequest";
					}
					else if(t.gameObject.name.Equals("IgnoreBtn")){
						UIButtonMessage ignoreMessage = t.gameObject.AddComponent<UIButtonMessage>();
						ignoreMessage.target = this.gameObject;
						ignoreMessage.functionName = "IgnoreRequest";
					}
				}
				//重命名
				requestItem.name = (i+1).ToString("D5")+"_GateItem";
				gateMailList.Add(NGUITools.AddChild(grid.gameObject,requestItem));
				//删除实例
				Object.Destroy(requestItem);
			}
			grid.repositionNow = true;
		}
		else{
			this.gateNoContent.SetActive(true);
			this.gateYesContent.SetActive(false);
		}
	}
	
	/// <summary>
	/// Receives the clicked button; its grandparent is taken as the row root, so the button must
	/// sit exactly two levels below the row in the prefab.
	/// </summary>
	void AgreeRequest(GameObject obj){
		GameObject itemObj = obj.transform.parent.parent.gameObject;
		string friendId = string.Empty;
		string value1 = string.Empty;
		int mailType = 0;
		int mailSendTime = 0;
		UILabel[] labels = itemObj.GetComponentsInChildren<UILabel>();
		foreach(UILabel label in labels){
			GameObject childObj = label.gameObject;
			if(childObj.name.Equals("UserId")){
				friendId = label.text;
			}
			if(childObj.name.Equals("Value1")){
				value1 = label.text;
			}
			else if(childObj.name.Equals("MailType")){
				mailType = int.Parse(label.text);
			}
			else if(childObj.name.Equals("MailSendTime")){
				mailSendTime = int.Parse(label.text);
			}
		}
		// Type 1 sends energy back to the sender with Value1 and the player's EnergyFactor; type 2
		// adds one to PhysicalNum locally; types 3 and 4 only report.
		if(mailType == 1){
			Server.Get.SendEnergy(null,friendId,value1,PlayerInfo.Get.EnergyFactor);
		}
		else if(mailType == 2){
			PlayerInfo.Get.PhysicalNum ++;
		}
		// Removes the data entry before the server report; the row itself stays in the grid.
		removeItem(mailType,friendId);
		// The last argument marks the answer: 0 here for agree, -1 in IgnoreRequest for ignore.
		Server.Get.FeedBackEmail(null,friendId,mailType,mailSendTime,0);
	}
	
	/// <summary>
	/// Same label lookup as AgreeRequest but without Value1, since ignoring grants nothing.
	/// </summary>
	void IgnoreRequest(GameObject obj){
		GameObject itemObj = obj.transform.parent.parent.gameObject;
		string friendId = string.Empty;
		int mailType = 0;
		int mailSendTime = 0;
		UILabel[] labels = itemObj.GetComponentsInChildren<UILabel>();
		foreach(UILabel label in labels){
			GameObject childObj = label.gameObject;
			if(childObj.name.Equals("UserId")){
				friendId = label.text;
			}
			else if(childObj.name.Equals("MailType")){
				mailType = int.Parse(label.text);
			}
			else if(childObj.name.Equals("MailSendTime")){
				mailSendTime = int.Parse(label.text);
			}
		}
		removeItem(mailType,friendId);
		Server.Get.FeedBackEmail(null,friendId,mailType,mailSendTime,-1);
	}
	
	//通过好友id，移除邮件
	void removeItem(int mailType,string friendId){
		switch(mailType){
		case 1:
		case 2:
			for(int i=0;i<energyMail.Count;i++){
				if(energyMail[i].FriendId.Equals(friendId)){
					energyMail.RemoveAt(i);
					break;
				}
			}
			break;
		case 3:
			for(int i=0;i<friendMail.Count;i++){
				if(friendMail[i].FriendId.Equals(friendId)){
					friendMail.RemoveAt(i);
					break;
				}
			}
			break;
		case 4:
			for(int i=0;i<gateMail.Count;i++){
				if(gateMail[i].FriendId.Equals(friendId)){
					gateMail.RemoveAt(i);
					break;
				}
			}
			break;
		}
		
	}
	
	/// <summary>
	/// Walks the rows built by renderFriend; each row must carry a MailItem component, and rows
	/// whose getState is true are skipped so no mail is reported twice.
	/// </summary>
	public void AgreeAllFriendRequest(){
		foreach(GameObject item in friendMailList){
			//是否操作过
			MailItem mailItem = item.GetComponent<MailItem>();
			if(!mailItem.getState()){
				mailItem.ClickAgree();
				string friendId = string.Empty;
				int mailType = 0;
				int mailSendTime = 0;
				UILabel[] labels = item.GetComponentsInChildren<UILabel>();
				foreach(UILabel label in labels){
					GameObject childObj = label.gameObject;
					if(childObj.name.Equals("UserId")){
						friendId = label.text;
					}
					else if(childObj.name.Equals("MailType")){
						mailType = int.Parse(label.text);
					}
					else if(childObj.name.Equals("MailSendTime")){
						mailSendTime = int.Parse(label.text);
					}
				}
				// Each unhandled row is reported separately with its own type and send time.
				Server.Get.FeedBackEmail(null,friendId,mailType,mailSendTime,0);
			}
		}
		// Clears all friend data at once after the loop instead of removing entries one by one.
		friendMail.Clear();
	}
	
	/// <summary>
	/// Mirror of AgreeAllFriendRequest that calls clickIgnore and reports -1.
	/// </summary>
	public void IgnoreAllFriendRequest(){
		foreach(GameObject item in friendMailList){
			//是否操作过
			MailItem mailItem = item.GetComponent<MailItem>();
			if(!mailItem.getState()){
				mailItem.clickIgnore();
				string friendId = string.Empty;
				int mailType = 0;
				int mailSendTime = 0;
				UILabel[] labels = item.GetComponentsInChildren<UILabel>();
				foreach(UILabel label in labels){
					GameObject childObj = label.gameObject;
					if(childObj.name.Equals("UserId")){
						friendId = label.text;
					}
					else if(childObj.name.Equals("MailType")){
						mailType = int.Parse(label.text);
					}
					else if(childObj.name.Equals("MailSendTime")){
						mailSendTime = int.Parse(label.text);
					}
				}
				Server.Get.FeedBackEmail(null,friendId,mailType,mailSendTime,-1);
			}
		}
		friendMail.Clear();
	}
	
	/// <summary>
	/// Bulk form of AgreeRequest for energy rows, applying the same per-type reward to each
	/// unhandled row.
	/// </summary>
	public void AgreeAllEnergyRequest(){
		foreach(GameObject item in energyMailList){
			//是否操作过
			MailItem mailItem = item.GetComponent<MailItem>();

			if(!mailItem.getState()){
				mailItem.ClickAgree();
				string friendId = string.Empty;
				string value1 = string.Empty;
				int mailType = 0;
				int mailSendTime = 0;
				UILabel[] labels = item.GetComponentsInChildren<UILabel>();
				foreach(UILabel label in labels){
					GameObject childObj = label.gameObject;
					if(childObj.name.Equals("UserId")){
						friendId = label.text;
					}
					if(childObj.name.Equals("Value1")){
						value1 = label.text;
					}
					else if(childObj.name.Equals("MailType")){
						mailType = int.Parse(label.text);
					}
					else if(childObj.name.Equals("MailSendTime")){
						mailSendTime = int.Parse(label.text);
					}
				}
				if(mailType == 1){
					Server.Get.SendEnergy(null,friendId,value1,PlayerInfo.Get.EnergyFactor);
				}
				else if(mailType == 2){
					PlayerInfo.Get.PhysicalNum ++;
				}
				Server.Get.FeedBackEmail(null,friendId,mailType,mailSendTime,0);
			}
		}
		energyMail.Clear();
	}
	
	/// <summary>
	/// Reports -1 for each unhandled energy row with no reward, then clears the energy data.
	/// </summary>
	public void IgnoreALlEnergyRequest(){
		foreach(GameObject item in energyMailList){
			//是否操作过
			MailItem mailItem = item.GetComponent<MailItem>();
			if(!mailItem.getState()){
				mailItem.clickIgnore();
				string friendId = string.Empty;
				int mailType = 0;
				int mailSendTime = 0;
				UILabel[] labels = item.GetComponentsInChildren<UILabel>();
				foreach(UILabel label in labels){
					GameObject childObj = label.gameObject;
					if(childObj.name.Equals("UserId")){
						friendId = label.text;
					}
					else if(childObj.name.Equals("MailType")){
						mailType = int.Parse(label.text);
					}
					else if(childObj.name.Equals("MailSendTime")){
						mailSendTime = int.Parse(label.text);
					}
				}
				Server.Get.FeedBackEmail(null,friendId,mailType,mailSendTime,-1);
			}
		}
		energyMail.Clear();
	}
	/// <summary>
	/// Bulk agree for gate rows; nothing local changes beyond the report and clearing gateMail.
	/// </summary>
	public void AgreeAllGateRequest(){
		foreach(GameObject item in gateMailList){
			//是否操作过
			MailItem mailItem = item.GetComponent<MailItem>();
			if(!mailItem.getState()){
				mailItem.ClickAgree();
				string friendId = string.Empty;
				int mailType = 0;
				int mailSendTime = 0;
				UILabel[] labels = item.GetComponentsInChildren<UILabel>();
				foreach(UILabel label in labels){
					GameObject childObj = label.gameObject;
					if(childObj.name.Equals("UserId")){
						friendId = label.text;
					}
					else if(childObj.name.Equals("MailType")){
						mailType = int.Parse(label.text);
					}
					else if(childObj.name.Equals("MailSendTime")){
						mailSendTime = int.Parse(label.text);
					}
				}
				Server.Get.FeedBackEmail(null,friendId,mailType,mailSendTime,0);
			}
		}
		gateMail.Clear();
	}
	
	/// <summary>
	/// Bulk ignore for gate rows, reporting -1 for each unhandled one.
	/// </summary>
	public void IgnoreALlGateRequest(){
		foreach(GameObject item in gateMailList){
			//是否操作过
			MailItem mailItem = item.GetComponent<MailItem>();
			if(!mailItem.getState()){
				mailItem.clickIgnore();
				string friendId = string.Empty;
				int mailType = 0;
				int mailSendTime = 0;
				UILabel[] labels = item.GetComponentsInChildren<UILabel>();
				foreach(UILabel label in labels){
					GameObject childObj = label.gameObject;
					if(childObj.name.Equals("UserId")){
						friendId = label.text;
					}
					else if(childObj.name.Equals("MailType")){
						mailType = int.Parse(label.text);
					}
					else if(childObj.name.Equals("MailSendTime")){
						mailSendTime = int.Parse(label.text);
					}
				}
				Server.Get.FeedBackEmail(null,friendId,mailType,mailSendTime,-1);
			}
		}
		gateMail.Clear();
	}
	
	/// <summary>
	/// The tweener is looked up on each open, so it always belongs to the current add-friend panel.
	/// </summary>
	public void OpenAddFriend(){
		addFriendsPanel.SetActive(true);

		addPanelTweener = addFriendsPanel.GetComponentInChildren<UITweener>();
		addPanelTweener.PlayForward();
		addFriendPlayForward = true;
	}
	
	/// <summary>
	/// Only starts the reverse animation; the panel stays active until CloseShadow runs.
	/// </summary>
	public void CloseAddFriend(){
		if(addPanelTweener != null){
			addPanelTweener.PlayReverse();
			addFriendPlayForward = false;
		}
		
	}
	
	/// <summary>
	/// Deactivates the panel only after a close was requested, then resets the flag so the next
	/// call does nothing until another close.
	/// </summary>
	public void CloseShadow(){
		if(!addFriendPlayForward){
			addFriendsPanel.SetActive(false);
			addFriendPlayForward = true;
		}
	}
	
	/// <summary>
	/// Set in the Inspector; Start hides it, and the two methods below only toggle it with no
	/// animation.
	/// </summary>
	public GameObject AskForEnergyPanel;
	
	public void OpenAskForEnergy(){
		AskForEnergyPanel.SetActive(true);
	}
	
	public void CloseAskForEnergy(){
		AskForEnergyPanel.SetActive(false);
	}

}
