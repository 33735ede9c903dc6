/*
 * Runs the add-friend panel. Start and CloseAddFriendPanel put the panel in its empty state: the
 * input label shows its placeholder text and both result objects are hidden. FindFriendByDeviceId
 * checks the typed id and asks the server, and FindFriendBack either fills the success object's
 * child labels or shows the fail object. AddFindedByFriendId then reads the id back from those
 * labels and sends an add request. AddFriendRequireCallBack resets the panel only when the request
 * succeeds.
 */
using UnityEngine;

public class AddFriends : MonoBehaviour
{

    public GameObject addFriendsPanel;
    public GameObject InputLabel;
    public GameObject findFriendSuccessful;
    public GameObject findFriendFail;
    public GameObject MyAccount;
    bool isTitle2Open = false;
    bool isTitle1Open = true;

    // Use this for initialization
    void Start()
    {
        MyAccount.GetComponent<UILabel>().text = PlayerInfo.Get.UserId;
        InputLabel.GetComponent<UILabel>().text = "玩家设备号";
        findFriendSuccessful.SetActive(false);
        findFriendFail.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Restores the same state Start sets up, so a reopened panel shows no earlier search result.
    /// </summary>
    public void CloseAddFriendPanel()
    {
        InputLabel.GetComponent<UILabel>().text = "玩家设备号";
        findFriendSuccessful.SetActive(false);
        findFriendFail.SetActive(false);
    }



    public void FindFriendByDeviceId()
    {
        // The input label holds the placeholder text until it is edited; that text counts as empty.
        string deviceId = InputLabel.GetComponent<UILabel>().text.Trim();
        if (deviceId.Equals(string.Empty) || deviceId.Equals("玩家设备号"))
        {
            AlertTipMono.Show( "请输入正确的设备号！");
        }
        else
            Server.Get.FindFriend(FindFriendBack, deviceId);
    }
    /// <summary>
    /// Server callback for FindFriend. On success it fills the child labels of
    /// findFriendSuccessful, matching each label by its GameObject name. A label with any other
    /// name keeps its old text, and the fail object is hidden.
    /// </summary>
    public void FindFriendBack(bool result, string friendId, string nickName, int sqlId, int curMaxGate, int star, int pvpWeekPoints, int pvpPoints)
    {
        if (result)
        {
            findFriendSuccessful.SetActive(true);
            UILabel[] labels = findFriendSuccessful.GetComponentsInChildren<UILabel>();
            foreach (UILabel item in labels)
            {
                GameObject labelObj = item.gameObject;
                if (labelObj.name.Equals("UserId"))
                {
                    item.text = friendId;
                }
                else if (labelObj.name.Equals("Name"))
                {
                    item.text = nickName;
                }
                else if (labelObj.name.Equals("SqlId"))
                {
                    // Adding string.Empty turns the number into its decimal text, so sqlId 42
                    // becomes "42".
                    item.text = sqlId + string.Empty;
                }
                else if (labelObj.name.Equals("LevelInfo"))
                {
                    // The level number is wrapped in fixed text, so curMaxGate 12 becomes "第12关".
                    item.text = "第" + curMaxGate + "关";
                }
                else if (labelObj.name.Equals("StarNum"))
                {
                    item.text = star + string.Empty;
                }
                else if (labelObj.name.Equals("Pvpweekpoint"))
                {
                    item.text = pvpWeekPoints + string.Empty;
                }
                else if (labelObj.name.Equals("Pvppoint"))
                {
                    item.text = pvpPoints + string.Empty;
                }
            }
            findFriendFail.SetActive(false);
        }
        else
        {
            // A failed search also hides the success object, so an earlier hit can't stay on
            // screen next to the failure message.
            findFriendFail.SetActive(true);
            findFriendSuccessful.SetActive(false);
        }
    }

    /// <summary>
    /// obj is meant to be the success panel that FindFriendBack filled. The ids are taken from its
    /// UserId and SqlId labels rather than from the input field. sqlId stays empty if no SqlId
    /// label exists.
    /// </summary>
    public void AddFindedByFriendId(GameObject obj)
    {
        UILabel[] labels = obj.GetComponentsInChildren<UILabel>();
        string friendId = string.Empty;
        string sqlId = string.Empty;
        foreach (UILabel item in labels)
        {
            GameObject labelObj = item.gameObject;
            if (labelObj.name.Equals("UserId"))
            {
                friendId = labelObj.GetComponent<UILabel>().text.Trim();
            }
            else if (labelObj.name.Equals("SqlId"))
            {
                sqlId = labelObj.GetComponent<UILabel>().text.Trim();
            }
        }

        // An empty id or the player's own id is rejected, so the player can't send a request to
        // themselves.
        if (!friendId.Equals(string.Empty) && !friendId.Equals(PlayerInfo.Get.UserId))
        {
            Server.Get.AddFriendRequire(AddFriendRequireCallBack, friendId, sqlId);
        }
        else
        {
            AlertTipMono.Show( "请输入合法的设备号！");
        }
    }

    /// <summary>
    /// On failure nothing changes, so the found result stays visible and can be tried again.
    /// </summary>
    void AddFriendRequireCallBack(bool result)
    {
        if (result)
        {
            findFriendSuccessful.SetActive(false);
            InputLabel.GetComponent<UILabel>().text = "玩家设备号";
        }
    }
}
