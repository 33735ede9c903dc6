/*
 * Loads the player's friend list from the server, shows up to ten friends as selectable rows, and
 * sends an energy request to each selected friend. init starts the fetch behind a waiting
 * indicator. getMyFriendsList parses the reply into myFriendItemList and calls RenderAllItem. Row
 * clicks go through friendItemClick into selectedItemsList. sendEnergyRequest reads the ids back
 * from the selected rows' labels and then calls init again, which clears both lists and rebuilds
 * the rows.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class AskforEnergy : MonoBehaviour {

	public GameObject FriendTable;
	public GameObject WaitForIt;
	public GameObject NoFriend;

	/// <summary>
	/// Friends parsed from the latest reply; cleared and refilled on every fetch.
	/// </summary>
	private List<Friends.myFriendItem> myFriendItemList = new List<Friends.myFriendItem>();
    /// <summary>
    /// Row objects currently marked as selected, matched later by object name. The list is cleared
    /// on each fetch, so rows from an earlier render are never sent.
    /// </summary>
    private List<GameObject> selectedItemsList = new List<GameObject>();

	// Use this for initialization
	void Start () {
		init();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void init() {
		NoFriend.SetActive (false);
		WaitForIt.SetActive (true);
		Server.Get.GetFriendsList(getMyFriendsList);
	}
	private void getMyFriendsList(JsonData friendsList) {
		WaitForIt.SetActive (false);
		myFriendItemList.Clear();
        selectedItemsList.Clear();  
        if (friendsList.IsArray) {
            // At most ten entries are shown: a reply of 14 friends gives arrLength 10, and a reply
            // of 3 gives 3.
            int arrLength=friendsList.Count<10?friendsList.Count:10;
			for (int i = 0; i < arrLength; i++) {
				myFriendItemList.Add(new Friends.myFriendItem(friendsList[i]["id"].ToString(),
				                                              friendsList[i]["nickname"].ToString(),
				                                              int.Parse(friendsList[i]["sqlid"].ToString()),
				                                              int.Parse(friendsList[i]["gate"].ToString()),
				                                              int.Parse(friendsList[i]["star"].ToString()),
				                                              int.Parse(friendsList[i]["activitypoint"].ToString()),
				                                              int.Parse(friendsList[i]["pvpweekpoint"].ToString()),
				                                              int.Parse(friendsList[i]["pvppoint"].ToString())));
			}
			RenderAllItem();
			// An empty array still renders, which clears the old rows, before the no-friend notice
			// is shown.
			if(arrLength==0){
				NoFriend.SetActive (true);
			}
		} else {
            NoFriend.SetActive (true);
        }
	}
	private void RenderAllItem(){
		UITable table = FriendTable.GetComponent<UITable> ();
		// DestroyImmediate is needed here because Destroy is deferred to the end of the frame, so
		// childCount would never drop and the loop would not finish.
		while(table.transform.childCount > 0){
			DestroyImmediate(table.transform.GetChild(0).gameObject);
		}
		for(int i=0;i<myFriendItemList.Count;i++){
            GameObject item = (GameObject)Instantiate(Resources.Load("Prefabs/AskForEnergyItem"));
			Transform[] childTransform=item.GetComponentsInChildren<Transform>();
			foreach(var subTransform in childTransform){
				GameObject subObject=subTransform.gameObject;
				if(subObject.name.Equals("Name")){
					subTransform.GetComponent<UILabel>().text=myFriendItemList[i].Nickname;
				}else if(subObject.name.Equals("Id")){
					subTransform.GetComponent<UILabel>().text=myFriendItemList[i].Id;
				}else if(subObject.name.Equals("SqlId")){
					subTransform.GetComponent<UILabel>().text=myFriendItemList[i].Sqlid+"";
				}
			}
			// The zero-padded index keeps names unique and in row order when compared as text; for
			// example, index 2 becomes 00003_FriendItem. friendItemClick relies on that
			// uniqueness.
			item.name=(i+1).ToString("D5")+"_FriendItem";
			UIButtonMessage uiButtonMessage=item.AddComponent<UIButtonMessage>();
			uiButtonMessage.target=gameObject;
			uiButtonMessage.functionName="friendItemClick";
			// AddChild places a copy of the configured item under the table, so the original
			// instance is destroyed right after.
			NGUITools.AddChild(FriendTable,item);
			Destroy(item);	
		}
		table.repositionNow = true;
	}
	void friendItemClick(GameObject obj){
		AskForEnergyItem item = obj.GetComponent<AskForEnergyItem> ();
		item.selectIt ();
		if (item.getState()) {
			selectedItemsList.Add(obj);		
		} else {
			// The break is required because removing from the list inside foreach would make the
			// next iteration throw.
			foreach(GameObject one in selectedItemsList){
				if(one.name.Equals(obj.name)){
					selectedItemsList.Remove(one);
					break;
				}
			}
		}
	}
	public void sendEnergyRequest(){
		if (selectedItemsList.Count > 0) {
			foreach (GameObject one in selectedItemsList) {
				string otherUserId=string.Empty,otherSqlId=string.Empty;
				UILabel[] labels=one.GetComponentsInChildren<UILabel>();
				foreach(UILabel single in labels){
					GameObject obj=single.gameObject;
					if(obj.name.Equals("Id")){
						otherUserId=single.text.Trim();
					}else if(obj.name.Equals("SqlId")){
						otherSqlId=single.text.Trim();
					}
				}
				// The ids come from the Id and SqlId labels filled in by RenderAllItem. If a label
				// is missing, an empty string is sent.
				Server.Get.AskForEnergy(null,otherUserId,otherSqlId,PlayerInfo.Get.EnergyFactor);
			}
			// Refetching resets the selection and redraws the rows.
			init();
		} else {
			AlertTipMono.Show("还没有选中任何好友，不能发送请求！");
		}
	}
}
