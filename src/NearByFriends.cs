/*
 * Fills the nearby-people list from a server query and lets the player send friend requests from
 * it. Start and reGetNearByPeople show the searching indicator and call
 * Server.Get.QueryNearByPeople with QueryNearByPeopleBack as the callback. That callback builds
 * one row per returned person from a prefab, skipping people already in Friends. Each row's add
 * button is wired to AddNearByFriend, which reads the ids from the row's labels and sends the
 * request; a successful reply removes that row. Rows are kept in NearByFriendItems so that a new
 * search can destroy them.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
/// <summary>
/// 搜索界面支持类
/// </summary>
public class NearByFriends : MonoBehaviour
{
    /// <summary>
    /// 附近的人列表信息
    /// </summary>
    public GameObject nearByListTable;
    /// <summary>
    /// 搜索进度条
    /// </summary>
    public GameObject searchFlash;
    /// <summary>
    /// 没有找到结果的标志
    /// </summary>
    public GameObject notFindResult;

    /// <summary>
    /// Row whose request reply is being handled; AddFriendRequireCallBack removes it and clears
    /// this field.
    /// </summary>
    private GameObject clickedNearByFriendItem = null;

    private System.Collections.ArrayList NearByFriendItems = new System.Collections.ArrayList();


    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        searchFlash.SetActive(true);
        nearByListTable.SetActive(false);
        notFindResult.SetActive(false);
        Server.Get.QueryNearByPeople(QueryNearByPeopleBack, PlayerInfo.Get.SceneId);
    }

    /// <summary>
    /// 重新搜索一次
    /// </summary>
    public void reGetNearByPeople()
    {
        searchFlash.SetActive(true);
        nearByListTable.SetActive(false);
        notFindResult.SetActive(false);
        for (int i = 0; i < NearByFriendItems.Count; i++)
        {
            // Destroys every row from the previous search before querying again.
            Destroy((GameObject)NearByFriendItems[i]);
        }
        nearByListTable.GetComponent<UITable>().repositionNow = true;
        Server.Get.QueryNearByPeople(QueryNearByPeopleBack, PlayerInfo.Get.SceneId);
    }

    /// <summary>
    /// 搜索回调
    /// </summary>
    /// <param name="result">If set to <c>true</c> result.</param>
    /// <param name="friendsList">Friends list.</param>
    public void QueryNearByPeopleBack(bool result, JsonData friendsList)
    {
        searchFlash.SetActive(false);
        if (result)
        {
            // A failed query, a non-array result or an empty array all end with the not-found
            // marker shown.
            if (friendsList.IsArray && friendsList.Count > 0)
            {
                nearByListTable.SetActive(true);
                // Reads at most the first five entries: 3 entries give 3 rows, while 6 or more
                // give 5. A skipped existing friend still uses up one of the five.
                int curCount = friendsList.Count < 6 ? friendsList.Count : 5;
                for (int i = 0; i < curCount; i++)
                {
                    //判断是否已经加过的，忽略掉列表中的好友
                    if (Friends.Get != null && Friends.Get.HasFriend(friendsList[i]["id"].ToString()))
                        continue;

                    // Each row is built on a temporary instance, copied under the table by
                    // AddChild, and then destroyed, so only the copy is stored.
                    GameObject itemTemplate = (GameObject)Instantiate(Resources.Load("Prefabs/PeopleNearByItem"));
                    //获取数据项
                    Transform[] allchild = itemTemplate.GetComponentsInChildren<Transform>();
                    // Fields are matched by child object name; prefab children with any other name
                    // are left untouched.
                    foreach (Transform child in allchild)
                    {
                        GameObject childobj = child.gameObject;
                        //名字
                        if (childobj.name.Equals("UserName"))
                        {
                            child.GetComponent<UILabel>().text = friendsList[i]["nickname"].ToString();
                        }//用户userid			
                        else if (childobj.name.Equals("UserId"))
                        {
                            child.GetComponent<UILabel>().text = friendsList[i]["id"].ToString();

                        }//用户进度	
                        else if (childobj.name.Equals("LevelInfo"))
                        {
                            child.GetComponent<UILabel>().text = "第" + friendsList[i]["gate"].ToString() + "关";
                        }//用户数据库id
                        else if (childobj.name.Equals("SqlId"))
                        {
                            // This label carries the value that AddNearByFriend later reads back
                            // and sends with the request.
                            child.GetComponent<UILabel>().text = friendsList[i]["sqlid"].ToString();
                        }
                        else if (childobj.name.Equals("StarNum"))
                        {
                            child.GetComponent<UILabel>().text = friendsList[i]["star"].ToString();
                        }
                        else if (childobj.name.Equals("Pvpweekpoint"))
                        {
                            child.GetComponent<UILabel>().text = friendsList[i]["pvpweekpoint"].ToString();
                        }
                        else if (childobj.name.Equals("Pvppoint"))
                        {
                            child.GetComponent<UILabel>().text = friendsList[i]["pvppoint"].ToString();
                        }//加为朋友的监听调用
                        else if (childobj.name.Equals("AddFriend"))
                        {
                            // UIButtonMessage calls AddNearByFriend on this object with the
                            // clicked button, whose parent is the row.
                            UIButtonMessage btnmessage = childobj.AddComponent<UIButtonMessage>();
                            btnmessage.target = this.gameObject;
                            btnmessage.functionName = "AddNearByFriend";
                        }

                    }
                    // The name carries the entry's position in the reply, counting from 1.
                    itemTemplate.name = (i + 1) + "_peopleNearByItem";
                    GameObject nearByItem = NGUITools.AddChild(nearByListTable, itemTemplate);
                    NearByFriendItems.Add(nearByItem);
                    Destroy(itemTemplate);

                }
                // Asks the table to lay out the new rows. If every entry was skipped, the table is
                // shown with no rows and the not-found marker stays hidden.
                nearByListTable.GetComponent<UITable>().repositionNow = true;
            }
            else
            {
                notFindResult.SetActive(true);
            }
        }
        else
        {
            notFindResult.SetActive(true);
        }
    }


    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// 添加附近的人为好友
    /// </summary>
    /// <param name="obj">Object.</param>
    public void AddNearByFriend(GameObject obj)
    {
        // Each reply removes the row that was clicked for it.
        clickedNearByFriendItem = obj.GetComponent<Transform>().parent.gameObject;
        // The reply delegate captures this local and writes it back into the field before the
        // shared callback runs, so a later click that changes the field does not redirect an
        // earlier reply.
        GameObject clicked = clickedNearByFriendItem;
        UILabel[] allchild = clickedNearByFriendItem.GetComponentsInChildren<UILabel>();
        string neaybyUserId = string.Empty;
        string neaybySqlId = string.Empty;
        foreach (UILabel child in allchild)
        {
            GameObject childobj = child.gameObject;
            if (childobj.name.Equals("UserId"))
            {
                neaybyUserId = childobj.GetComponent<UILabel>().text.Trim();
            }
            else if (childobj.name.Equals("SqlId"))
            {
                neaybySqlId = childobj.GetComponent<UILabel>().text.Trim();
            }

        }

        // No request is sent when the row's user id label is empty.
        if (!neaybyUserId.Equals(string.Empty))
            Server.Get.AddFriendRequire(delegate(bool result) { clickedNearByFriendItem = clicked; AddFriendRequireCallBack(result); }, neaybyUserId, neaybySqlId);
    }

    /// <summary>
    /// 添加朋友回调结果首先在好友列表中移除该好友然后通知Friends 重新刷新
    /// </summary>
    /// <param name="result">If set to <c>true</c> result.</param>
    public void AddFriendRequireCallBack(bool result)
    {
        if (result)
        {
            // A failed request leaves the row in place.
            NearByFriendItems.Remove(clickedNearByFriendItem);
            Destroy(clickedNearByFriendItem);
            clickedNearByFriendItem = null;
            nearByListTable.GetComponent<UITable>().repositionNow = true;
        }
    }
}
