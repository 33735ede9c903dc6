/*
 * Wraps the calls to the game's HTTP backend in one persistent MonoBehaviour singleton. Each
 * public request method builds a signature by hashing its parameters in a fixed order plus
 * checkkey. It then starts the GetPhotos coroutine with the same parameters as name/value pairs
 * and a callback. GetPhotos appends them to ip, waits for the response, trims text around the
 * outer braces, and hands the parsed JsonData to the callback, or null on failure. Callbacks
 * either forward results to caller-supplied delegates or write directly into PlayerInfo.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;
using System.Text;


public class Server : MonoBehaviour
{
    /// <summary>
    /// Shared by Login and Register; on failure both pass false, an empty nickname and zero for
    /// every number.
    /// </summary>
    public delegate void LoginOrRegisterBack(bool result,string nickName,int sqlId,int useType,int sceneId,int curMaxGate,int star,int activityPoint,int pvpWeekPoints,int pvpPoints);
	public delegate void AddFriendRequireBack(bool result);
	public delegate void FindFriendBack(bool result,string friendId,string nickName,int sqlId,int curMaxGate,int star,int pvpWeekPoints,int pvpPoints);
	public delegate void GetFriendsListBack(JsonData friendsList);
	public delegate void LoadEmailBack(bool result,JsonData mailList);
	public delegate void FeedBackEmailBack();
	public delegate void AskForEnergyBack();
	public delegate void SendEnergyBack();
	public delegate void QueryForOpenGateBack();
	public delegate void QueryNearByPeopleBack(bool result,JsonData friendsList);
	public delegate void ChangeSceneBack();
	public delegate void GetGameVersionBack(string version,string updateUrl);
	public delegate void DelFriendBack(bool result);
	public delegate void UpdateGoldNumsBack(bool result);
	public delegate void BuyToolBack(bool result);
	public delegate void SyncToolBack(bool result);
	public delegate void UpdateActivityPointsBack(int activitypoint,int totalpoint);
	public delegate void QueryActivityStateBack(int state);
	/// <summary>
	/// Internal callback type of GetPhotos and GetFullUrl; it receives null when the request fails
	/// or the body holds no JSON object.
	/// </summary>
	public delegate void ReponseBack(JsonData data);
	public delegate void QuerySingleGateInfoBack();
	public delegate void GetProvinceBack (JsonData data);
	/// <summary>
	/// Created lazily by Get and kept for the life of the application.
	/// </summary>
	private static Server instance;
	[SerializeField]
	private string ip = "http://zyds.nornero.cn";
	[SerializeField]
	private string provinceUrl = "http://int.dpool.sina.com.cn/iplookup/iplookup.php?format=json";
	/// <summary>
	/// Copied once in Init from PlayerInfo.Get.UserId and sent as "id" by most requests, so a later
	/// change to UserId is not seen here.
	/// </summary>
	private string PhoneId;
	/// <summary>
	/// Appended after a final "&amp;" to every signed string; it never appears in the request URL
	/// itself.
	/// </summary>
	private string checkkey = "CHECK_KEY_PLACEHOLDER";
	/// <summary>
	/// The first access loads the prefab, instantiates it, renames it and marks it
	/// DontDestroyOnLoad so it survives scene changes, then runs Init; later accesses return the
	/// same instance. If the prefab lacks a Server component, GetComponent returns null and
	/// instance.Init() throws NullReferenceException.
	/// </summary>
	public static Server Get{
		get{
			if(instance == null){
				GameObject obj = (GameObject)Resources.Load("Prefabs/Server/ServerPrrfabs");
				obj = (GameObject)(Instantiate(obj));
				obj.name = "ServerCtl";
				instance = obj.GetComponent<Server>();
				DontDestroyOnLoad(obj);
				instance.Init();
			}
			return instance;
		}
	}
	/// <summary>
	/// Runs once, from Get, before the instance is handed out, so PhoneId is already set when any
	/// request method is called.
	/// </summary>
	private void Init(){
		// The province lookup runs in the background; its result is only printed by GetProvince's
		// own callback.
		GetProvince(delegate(JsonData obj) {
			if (obj == null)
				return;
		});
		PhoneId = PlayerInfo.Get.UserId;
	}
	// Use this for initialization
	void Start ()
	{

	}

	
	/// <summary>
	/// Parses the text form of a JSON value; a non-numeric value throws FormatException inside the
	/// response callback, so the caller's delegate is not reached.
	/// </summary>
	protected int getInt(object value)
	{
		return int.Parse(value.ToString());
	}

	protected long getLong(object value)
	{
		return long.Parse(value.ToString());
	}

	/// <summary>
	/// pars must hold name/value pairs; an odd count makes pars[i+1] throw. For example, path "/p"
	/// with pars "command","0","id","a b" becomes ip + "/p?command=0&amp;id=a%20b".
	/// </summary>
	IEnumerator GetPhotos (Server.ReponseBack back, string url, params string[] pars)
	{
		url = ip + url;
		if (pars.Length > 0)
		{
			// The "?" is added only when there is at least one pair, so a call without pars
			// requests the bare path.
			url+="?";
		}
		for (int i = 0; i < (pars.Length); i=i+2) {
			// Only values are escaped; names are used as written. The signed strings in the
			// request methods use the unescaped values.
			url = url + pars[i]+"="+Uri.EscapeDataString(pars[i+1])+"&";
		}
		if (pars.Length > 0)
		{
			// Drops the trailing "&" left by the loop.
			url = url.Substring(0, url.Length - 1);
		}
		Debug.Log (url);
		WWW w = new WWW(url);
		// Yields once per frame until the request finishes; the coroutine runs on the main thread,
		// so callbacks may touch Unity objects.
		while (!w.isDone)
		{
			yield return new WaitForEndOfFrame();
		}
		// A transport error gives the callback null, and each request method then returns without
		// invoking its own delegate.
		if (w.error != null) 
		{
			Debug.LogError(w.error);
			back(null);
		}
		else 
		{
			string msg = w.text.Trim();
			// A body with no "{" at all gives null without trying to parse.
			if (msg.IndexOf ("{") == -1) {
				back(null);
				yield break;
			}
			//qq打开的网页中进入游戏时，会插入多余的内容，这里进行校正
			while(msg.IndexOf("{")!=0)
			{
				msg = msg.Substring(1, msg.Length - 1);
			}
			//qq打开的网页中进入游戏时，会插入多余的内容，这里进行校正
			while(msg.LastIndexOf("}")!=msg.Length-1)
			{
				msg = msg.Substring(0, msg.Length - 1);
			}
			Debug.Log (msg);
			// Malformed text between the braces makes JsonMapper.ToObject throw, ending the
			// coroutine before back runs.
			JsonData data = JsonMapper.ToObject(msg);
			back(data);
		}
		
	}

	/// <summary>
	/// Requests the given URL as is, without ip or parameters. Unlike GetPhotos, a transport error
	/// is only logged; the body is still examined and parsed when it contains both "{" and "}".
	/// </summary>
	IEnumerator GetFullUrl (Server.ReponseBack back, string url)
	{
		Debug.Log (url);
		WWW w = new WWW(url);
		while (!w.isDone)
		{
			yield return new WaitForEndOfFrame();
		}
		if (w.error != null) 
		{
			Debug.LogError(w.error);
		}
		
		string msg = w.text;
		if (msg == null || msg.IndexOf ("{") == -1 || msg.IndexOf ("}") == -1) {
			back(null);
			yield break;
		}
		//qq打开的网页中进入游戏时，会插入多余的内容，这里进行校正
		while(msg.IndexOf("{")!=0)
		{
			msg = msg.Substring(1, msg.Length - 1);
		}
		//qq打开的网页中进入游戏时，会插入多余的内容，这里进行校正
		while(msg.LastIndexOf("}")!=msg.Length-1)
		{
			msg = msg.Substring(0, msg.Length - 1);
		}
		Debug.Log (msg);
		JsonData data = JsonMapper.ToObject(msg);
		back(data);
	}

	/// <summary>
	/// Hashes the UTF-8 bytes of strText and writes each of the 16 digest bytes as two lowercase
	/// hex digits, giving a 32-character string.
	/// </summary>
	string GetMD5(string strText)
	{
		MD5 md5 = new MD5CryptoServiceProvider();

		byte[] result = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(strText));

		System.Text.StringBuilder strbul_pwd = new System.Text.StringBuilder();
		
		for (int i = 0; i < result.Length; i++)
		{
			strbul_pwd.AppendFormat("{0:x2}", result[i]);
		}
		return strbul_pwd.ToString();
	}

	/// <summary>
	/// 登录验证
	/// </summary>
	/// <param name="backFunc"></param>
	public void Login(Server.LoginOrRegisterBack backFunc)
	{
		// The login request always reports scene 1.
		int sceneId = 1;
		print (PhoneId);
		// The signed string lists command, sceneid and id in the same order as the URL pairs
		// below, followed by checkkey.
		string signKey = GetMD5("command=0&sceneid=" + sceneId+ "&id=" + PhoneId+ "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
			// Only code 1 counts as "not registered"; any other code is treated as success and the
			// param fields are read, throwing if they are absent.
			if(getInt(data["code"])==1)
			{
				Debug.LogWarning("Fail to login ,you should to register first!");
				backFunc(false,string.Empty,0,0,0,0,0,0,0,0);
			}else
			{
				backFunc(true,data["param"]["nickname"].ToString(),getInt(data["param"]["sqlid"]),getInt(data["param"]["user_type"]),
				         getInt(data["param"]["sceneid"]),getInt(data["param"]["gate"]),getInt(data["param"]["star"]),
				         getInt(data["param"]["activitypoint"]),getInt(data["param"]["pvpweekpoint"]),getInt(data["param"]["pvppoint"]));
			}
		}, "/findsister/index.php", "command", "0", "sceneid", sceneId.ToString(), "id", PhoneId, "signkey", signKey));
	}

	/// <summary>
	/// 注册帐号请求
	/// </summary>
	/// <param name="backFunc">回调函数.</param>
	/// <param name="isAndroid">If set to <c>true</c> is android.</param>
	/// <param name="nickname">Nickname.</param>
	public void Register(Server.LoginOrRegisterBack backFunc,bool isAndroid,string nickname)
	{
		// Phone type "1" is sent for Android and "2" for every other platform.
		string pType = "1";
		if(!isAndroid)
		{
			pType = "2";
		}
		string signKey = GetMD5("command=1&id=" + PhoneId+"&phonetype="+pType+"&nickname="+nickname+ "&usertype=1&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
			// Unlike Login, only code 0 counts as success here.
			if(getInt(data["code"]) == 0)
			{
				backFunc(true,data["param"]["nickname"].ToString(),getInt(data["param"]["sqlid"]),getInt(data["param"]["user_type"]),
				         getInt(data["param"]["sceneid"]),getInt(data["param"]["gate"]),getInt(data["param"]["star"]),
				         getInt(data["param"]["activitypoint"]),getInt(data["param"]["pvpweekpoint"]),getInt(data["param"]["pvppoint"]));
			}else
			{
				backFunc(false,string.Empty,0,0,0,0,0,0,0,0);
			}
		}, "/findsister/index.php", "command", "1", "id", PhoneId,"phonetype",pType,"nickname",nickname,"usertype","1","signkey",signKey));	
	}

	/// <summary>
	/// 查询用户基本信息（主要用来刷新）
	/// </summary>
	public void QueryUserBasisInfo() {
		// Refreshes gate, stars, gold and sign-in count from the server for the current sqlid.
		string signKey = GetMD5("command=50&id=" + PhoneId+ "&sqlid=" + PlayerInfo.Get.SqlId+ "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
			if(getInt(data["code"]) == 0)
			{
				// Gate and star values from the server always overwrite the local ones.
				PlayerInfo.Get.MaxGate = int.Parse(data["param"]["gate"].ToString());
				PlayerInfo.Get.StarNum = int.Parse(data["param"]["star"].ToString());
				int money = int.Parse(data["param"]["money"].ToString());
				int coin = int.Parse(data["param"]["coin"].ToString());
				// Gold and sign-in totals only ever rise here, and only while PlayerInfo.notExit
				// holds: with 100 gold locally and 80 on the server, the local 100 is kept.
				if(money >PlayerInfo.Get.GlodNum && PlayerInfo.notExit)
				{
					PlayerInfo.Get.GlodNum = money;
				}
				if(coin > PlayerInfo.Get.TotalSignInDays && PlayerInfo.notExit)
				{
					PlayerInfo.Get.TotalSignInDays = coin;
				}
			}
		}, "/findsister/index.php", "command", "50", "id", PhoneId, "sqlid", PlayerInfo.Get.SqlId+string.Empty,"signkey",signKey));
	}

	/// <summary>
	/// 获取道具
	/// </summary>
	public void GetUserTool()
	{
		// Reads the server's item list and merges the counts into PlayerInfo.
		string signKey = GetMD5("command=300&id=" + PhoneId+ "&sqlid=" + PlayerInfo.Get.SqlId+ "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
			if(getInt(data["code"]) == 0)
			{
				JsonData param = data["param"];
				// A param that is not an array, such as an empty or object response, leaves all
				// item counts unchanged.
				if(param.IsArray)
				{
					int max = param.Count;
					for (int i = 0; i < max; i++) {
						string itemId = param[i]["itemid"].ToString();
						int itemNum = int.Parse(param[i]["itemnum"].ToString());
						// Three item ids map to EyeNum, ClockNum and CleanNum; other ids are
						// ignored, and each count is raised only, never lowered, as in
						// QueryUserBasisInfo.
						if(itemId.Equals("75001"))
						{
							if(itemNum > PlayerInfo.Get.EyeNum && PlayerInfo.notExit)
							{
								PlayerInfo.Get.EyeNum = itemNum;
							}
						}else if(itemId.Equals("75003"))
						{
							if(itemNum > PlayerInfo.Get.CleanNum && PlayerInfo.notExit)
							{
								PlayerInfo.Get.CleanNum = itemNum;
							}
						}else if(itemId.Equals("75002"))
						{
							if(itemNum > PlayerInfo.Get.ClockNum && PlayerInfo.notExit)
							{
								PlayerInfo.Get.ClockNum = itemNum;
							}
						}
					}
				}
			}
		}, "/findsister/index.php", "command", "300", "id", PhoneId, "sqlid", PlayerInfo.Get.SqlId+string.Empty,"signkey",signKey));
	}

	/// <summary>
	/// 购买道具
	/// </summary>
	public void BuyTool(Server.BuyToolBack backFunc,string shopId,int num)
	{
		// Signs command, id, sqlid, shopid and num; num is sent as its decimal text.
		string signKey = GetMD5("command=301&id=" + PhoneId+ "&sqlid=" + PlayerInfo.Get.SqlId+ "&shopid=" + shopId+ "&num=" + num + "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
			if(getInt(data["code"]) == 0)
			{
				// On success the gold total is replaced by the server's money value before the
				// caller is told, so the callback already sees the new balance.
				PlayerInfo.Get.GlodNum = int.Parse (data["param"]["money"].ToString());
				backFunc(true);
			}else
			{
				backFunc(false);
			}
		}, "/findsister/index.php", "command", "301", "id", PhoneId, "sqlid", PlayerInfo.Get.SqlId+string.Empty, "shopid", shopId, "num", num + string.Empty,"signkey",signKey));
	}

	/// <summary>
	/// 同步道具
	/// </summary>
	public void SyncTool(Server.SyncToolBack backFunc,string itemId,int itemNum)
	{
		// Sends one item count to the server; success is reported to the caller, while local
		// counts are not touched.
		string signKey = GetMD5("command=303&id=" + PhoneId+ "&sqlid=" + PlayerInfo.Get.SqlId+ "&itemid=" + itemId+ "&itemnum=" + itemNum + "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
			if(getInt(data["code"]) == 0)
			{
				backFunc(true);
			}else
			{
				backFunc(false);
			}
		}, "/findsister/index.php", "command", "303", "id", PhoneId, "sqlid", PlayerInfo.Get.SqlId+string.Empty, "itemid", itemId, "itemnum", itemNum + string.Empty,"signkey",signKey));
	}

	/// <summary>
	/// 使用道具
	/// </summary>
	private void ComsumeTool(string itemId,int itemNum)
	{
		// Unlike GetUserTool, the count returned by the server overwrites the local value even
		// when it is lower, and no PlayerInfo.notExit check is made.
		string signKey = GetMD5("command=302&id=" + PhoneId+ "&sqlid=" + PlayerInfo.Get.SqlId+ "&itemid=" + itemId+ "&itemnum=" + itemNum + "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
			if(getInt(data["code"]) == 0)
			{
				string _itemId = data["param"]["itemid"].ToString();
				int _itemNum = int.Parse(data["param"]["itemnum"].ToString());
				if(_itemId.Equals("75001"))
				{
					PlayerInfo.Get.EyeNum = _itemNum;
				}else if(_itemId.Equals("75003"))
				{
					PlayerInfo.Get.CleanNum = _itemNum;
				}else if(_itemId.Equals("75002"))
				{
					PlayerInfo.Get.ClockNum = _itemNum;
				}
			}
		}, "/findsister/index.php", "command", "302", "id", PhoneId, "sqlid", PlayerInfo.Get.SqlId+string.Empty, "itemid", itemId, "itemnum", itemNum + string.Empty,"signkey",signKey));
	}
	
	/// <summary>
	/// 切换场景
	/// </summary>
	/// <param name="lastScene">Last scene.</param>
	/// <param name="newScene">New scene.</param>
	public void ChangeScene(Server.ChangeSceneBack backFun,int lastScene,int newScene)
	{
		// Signs the previous and new scene ids; the response is only checked for null.
		string signKey = GetMD5("command=2&id=" + PhoneId+ "&lastsceneid=" + lastScene+ "&newsceneid=" + newScene+ "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
		}, "/findsister/index.php", "command", "2", "id", PhoneId, "lastsceneid", lastScene.ToString(), "newsceneid", newScene.ToString(),"signkey",signKey));
	}

	/// <summary>
	/// 查找附近的好友
	/// </summary>
	/// <param name="backFun">Back fun.</param>
	/// <param name="sceneId">Scene identifier.</param>
	public void QueryNearByPeople(Server.QueryNearByPeopleBack backFun,int sceneId)
	{
		string signKey = GetMD5("command=100&id=" + PhoneId+ "&sceneid=" + sceneId+ "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
			// On code 0 the raw param value is passed on unchanged; on any other code the caller
			// gets false and null.
			if(getInt(data["code"])==0)
			{
				backFun(true,data["param"]);
			}else
			{
				backFun(false,null);
			}
		}, "/findsister/index.php", "command", "100", "id", PhoneId, "sceneid", sceneId.ToString(),"signkey",signKey));
	}

	/// <summary>
	/// 添加好友请求
	/// </summary>
	/// <param name="friendId">Friend identifier.</param>
	public void AddFriendRequire(Server.AddFriendRequireBack backFun,string friendId,string friendSqlId)
	{
		// The player's nickname from PlayerInfo is part of both the signed string and the URL,
		// where GetPhotos escapes it.
		string signKey = GetMD5("command=101&sqlid=" + PlayerInfo.Get.SqlId+"&id=" + PhoneId+"&nickname="+PlayerInfo.Get.UserName + "&friendid=" + friendId+  "&friendsqlid=" + friendSqlId + "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
			print(data);
			if(getInt(data["code"])==0)
			{
				backFun(true);
			}else
			{
				backFun(false);
			}
		}, "/findsister/index.php", "command", "101", "sqlid", PlayerInfo.Get.SqlId+string.Empty, "id",PhoneId, "nickname", PlayerInfo.Get.UserName,"friendid",friendId.ToString(),"friendsqlid",friendSqlId,"signkey",signKey));
	}

	/// <summary>
	/// 解除好友关系
	/// </summary>
	/// <param name="friendId">Friend identifier.</param>
	public void DelFriend(Server.DelFriendBack backFunc,string friendId)
	{
		string signKey = GetMD5("command=102&id=" + PhoneId+"&friendid="+friendId+ "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
			if(getInt(data["code"])==0)
			{
				backFunc(true);
			}else
			{
				backFunc(false);
			}
		}, "/findsister/index.php", "command", "102", "id", PhoneId,"friendid",friendId.ToString(),"signkey",signKey));
	}

	/// <summary>
	/// 根据用户id查找好友
	/// </summary>
	/// <param name="backFunc">Back func.</param>
	/// <param name="friendId">Friend identifier.</param>
	public void FindFriend(Server.FindFriendBack backFunc,string friendId)
	{
		string signKey = GetMD5("command=103&id=" + PhoneId+"&friendid="+friendId+ "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
			if(getInt(data["code"])==0)
			{
				backFunc(true,data["param"]["id"].ToString(),data["param"]["nickname"].ToString(),getInt(data["param"]["sqlid"]),
				         getInt(data["param"]["gate"]),getInt(data["param"]["star"]),getInt(data["param"]["pvpweekpoint"]),getInt(data["param"]["pvppoint"]));
			}else
			{
				backFunc(false,string.Empty,string.Empty,0,0,0,0,0);
			}
		}, "/findsister/index.php", "command", "103", "id", PhoneId,"friendid",friendId.ToString(),"signkey",signKey));
	}

	/// <summary>
	/// 获取好友列表
	/// </summary>
	/// <param name="backFunc">Back func.</param>
	public void GetFriendsList(Server.GetFriendsListBack backFunc)
	{
		string signKey = GetMD5("command=104&id=" + PhoneId + "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
			// The delegate runs only on code 0; any other code or a failed request calls nothing,
			// so the caller must not wait for a reply.
			if(getInt(data["code"])==0)
			{
				backFunc(data["param"]);
			}
		}, "/findsister/index.php", "command", "104", "id", PhoneId,"signkey",signKey));
	}

	/// <summary>
	/// 向好友索取体力
	/// </summary>
	/// <param name="backFunc">Back func.</param>
	/// <param name="friendId">Friend identifier.</param>
	/// <param name="friendSqlId">Friend sql identifier.</param>
	/// <param name="sprintNum">Sprint number.</param>
	public void AskForEnergy(Server.AskForEnergyBack backFunc,string friendId,string friendSqlId,int sprintNum)
	{
		// AskForEnergy and SendEnergy send the same fields in the same order and differ only in
		// command 105 versus 106.
		string signKey = GetMD5("command=105&sqlid=" + PlayerInfo.Get.SqlId+"&id=" + PhoneId+"&nickname="+PlayerInfo.Get.UserName+"&friendid="+friendId+"&friendsqlid=" + friendSqlId+ "&sprint="+sprintNum + "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
		}, "/findsister/index.php", "command", "105", "sqlid", PlayerInfo.Get.SqlId+string.Empty, "id", PhoneId,"nickname",PlayerInfo.Get.UserName,"friendid",friendId,"friendsqlid",friendSqlId,"sprint",sprintNum+string.Empty,"signkey",signKey));
	}

	/// <summary>
	/// 送体力
	/// </summary>
	/// <param name="backFunc">Back func.</param>
	/// <param name="friendId">Friend identifier.</param>
	/// <param name="friendSqlId">Friend sql identifier.</param>
	/// <param name="sprintNum">Sprint number.</param>
	public void SendEnergy(Server.SendEnergyBack backFunc,string friendId,string friendSqlId,int sprintNum)
	{
		string signKey = GetMD5("command=106&sqlid=" + PlayerInfo.Get.SqlId+"&id=" + PhoneId+"&nickname="+PlayerInfo.Get.UserName+"&friendid="+friendId+"&friendsqlid=" + friendSqlId+ "&sprint="+sprintNum + "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
		}, "/findsister/index.php", "command", "106", "sqlid", PlayerInfo.Get.SqlId+string.Empty, "id", PhoneId,"nickname",PlayerInfo.Get.UserName,"friendid",friendId,"friendsqlid",friendSqlId,"sprint",sprintNum.ToString(),"signkey",signKey));
	}

	/// <summary>
	/// 向好友请求开门
	/// </summary>
	/// <param name="backFunc">Back func.</param>
	/// <param name="friendId">Friend identifier.</param>
	/// <param name="friendSqlId">Friend sql identifier.</param>
	/// <param name="gateId">Gate identifier.</param>
	public void QueryForOpenGate(Server.QueryForOpenGateBack backFunc,string friendId,string friendSqlId,int gateId)
	{
		string signKey = GetMD5("command=107&sqlid=" + PlayerInfo.Get.SqlId+"&id=" + PhoneId+"&nickname="+PlayerInfo.Get.UserName+"&friendid="+friendId+"&friendsqlid=" + friendSqlId+ "&gate="+gateId + "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
		}, "/findsister/index.php", "command", "107", "sqlid", PlayerInfo.Get.SqlId+string.Empty, "id", PhoneId,"nickname",PlayerInfo.Get.UserName,"friendid",friendId,"friendsqlid",friendSqlId,"gate",gateId+string.Empty,"signkey",signKey));
	}

	/// <summary>
	/// 邮件列表
	/// </summary>
	/// <param name="backFunc">Back func.</param>
	public void LoadEmail(Server.LoadEmailBack backFunc)
	{
		string signKey = GetMD5("command=500&sqlid=" + PlayerInfo.Get.SqlId+"&id=" + PhoneId + "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
			if(getInt(data["code"])==0)
			{
				backFunc(true,data["param"]);
			}else
			{
				backFunc(false,null);
			}
		}, "/findsister/index.php", "command", "500", "sqlid", PlayerInfo.Get.SqlId+string.Empty, "id", PhoneId,"signkey",signKey));
	}

	/// <summary>
	/// 邮件处理
	/// </summary>
	/// <param name="backFunc">Back func.</param>
	/// <param name="friendId">Friend identifier.</param>
	/// <param name="mailType">Mail type.</param>
	/// <param name="myTimeStamp">My time stamp.</param>
	public void FeedBackEmail(Server.FeedBackEmailBack backFunc,string friendId,int mailType,int myTimeStamp,int back)
	{
		// Signs sqlid, id, friendid, mailtype, time and back in that order; the three integers are
		// sent as decimal text.
		string signKey = GetMD5("command=501&sqlid=" + PlayerInfo.Get.SqlId+"&id=" + PhoneId+"&friendid="+friendId+"&mailtype="+mailType + "&time=" + myTimeStamp+ "&back=" + back + "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
		}, "/findsister/index.php", "command", "501", "sqlid", PlayerInfo.Get.SqlId+string.Empty, "id", PhoneId,"friendid",friendId,"mailtype",mailType+string.Empty,"time",myTimeStamp+string.Empty,"back",back+string.Empty,"signkey",signKey));
	}

	/// <summary>
	/// 查询活动状态
	/// </summary>
	/// <param name="activityId">Activity identifier.</param>
	public void QueryActivityState(Server.QueryActivityStateBack backFunc,int activityId)
	{
		// This request carries no id; only sqlid and activityid are signed and sent.
		string signKey = GetMD5("command=52&sqlid=" + PlayerInfo.Get.SqlId+"&activityid=" + activityId + "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
			{
				// The outcome is reported as 404 for no usable response, 200 for code 0 and 500
				// for any other code.
				backFunc(404);
				return;
			}
			if(getInt(data["code"])==0)
			{
				backFunc(200);
			}else
			{
				backFunc(500);
			}
		}, "/findsister/index.php", "command", "52", "sqlid", PlayerInfo.Get.SqlId.ToString(), "activityid", activityId.ToString(),"signkey",signKey));
	}

	/// <summary>
	/// 查询单个关卡信息
	/// </summary>
	/// <param name="gateNO">Gate identifier.</param>
	public void QuerySingleGateInfo(Server.QuerySingleGateInfoBack backFunc,int sqlId,int gateNO)
	{
		// Uses the sqlId argument rather than PlayerInfo's, so the gate of another player can be
		// requested.
		string signKey = GetMD5("command=200&sqlid=" + sqlId+"&id=" + PhoneId+ "&gate=" + gateNO + "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
		}, "/findsister/index.php", "command", "200", "sqlid", sqlId.ToString(), "id", PhoneId,"gate",gateNO.ToString(),"signkey",signKey));
	}

	/// <summary>
	///  查询关卡区间段的信息
	/// </summary>
	/// <param name="startGateNO">Start gate no.</param>
	/// <param name="endGateNO">End gate no.</param>
	public void QueryRangeGatesInfo(int startGateNO,int endGateNO)
	{
		// Asks for stars per gate between startGateNO and endGateNO and reconciles them with the
		// local star records.
		string signKey = GetMD5("command=201&sqlid=" + PlayerInfo.Get.SqlId+"&id=" + PhoneId+ "&startgate=" + startGateNO + "&endgate=" + endGateNO + "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
			if(getInt(data["code"])==0)
			{
				// Each entry of param gives one gate number and its star count; gates collects the
				// numbers for the second pass.
				int[]  gates = new int[data["param"].Count];
				for(int i=0;i<data["param"].Count;i++)
				{
					int gate = getInt(data["param"][i]["gate"]);
					gates[i] = gate;
					// When SetPassStar returns true for the server's star count, a reward claim is
					// sent with the star count now stored locally.
					if(PlayerInfo.Get.SetPassStar(gate,getInt(data["param"][i]["star"])))
					{
						// 领取关卡奖励
						GetGateAward(gate,PlayerInfo.Get.GetPassStar(gate));
					}
				}
				// Every gate from QGameDataMgr.MinPassID to MaxPassID that the server did not list
				// but that has local stars is claimed too. For example, with gates 1 to 5 and a
				// reply listing only 1 and 2, a local score of 2 stars on gate 4 leads to
				// GetGateAward(4, 2).
				for(int i=QGameDataMgr.MinPassID;i<=QGameDataMgr.MaxPassID;i++)
				{
					if(System.Array.IndexOf(gates,i) == -1)
					{
						if(PlayerInfo.Get.GetPassStar(i) > 0)
						{
							// 领取关卡奖励
							GetGateAward(i,PlayerInfo.Get.GetPassStar(i));
						}
					}
				}
				// The list refresh runs right after the claims are started, before their replies
				// arrive, and only when a PassControllerMono instance exists.
				if(null!= PassControllerMono.Get)
				{
					PassControllerMono.Get.UpdateItems();
				}
			}
		}, "/findsister/index.php", "command", "201", "sqlid", PlayerInfo.Get.SqlId.ToString(), "id", PhoneId,"startgate",startGateNO.ToString(),"endgate",endGateNO.ToString(),"signkey",signKey));
	}

	/// <summary>
	///  领取关卡奖励
	/// </summary>
	/// <param name="gateNO">Gate No.</param>
	/// <param name="starNum">Star number.</param>
	public void GetGateAward(int gateNO,int starNum)
	{
		// Each call starts its own request, so claims from QueryRangeGatesInfo run side by side
		// and their replies may arrive in any order.
		string signKey = GetMD5("command=202&sqlid=" + PlayerInfo.Get.SqlId+"&id=" + PhoneId+ "&gate=" + gateNO + "&star=" + starNum + "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
			if(getInt(data["code"])==0 && null!= data["param"])
			{
				// MaxGate and StarNum take the server's totals from whichever reply arrives,
				// replacing the local values.
				PlayerInfo.Get.MaxGate = getInt(data["param"]["maxgate"]);
				PlayerInfo.Get.StarNum = getInt(data["param"]["sumstar"]);
			}
		}, "/findsister/index.php", "command", "202", "sqlid", PlayerInfo.Get.SqlId.ToString(), "id", PhoneId,"gate",gateNO.ToString(),"star",starNum.ToString(),"signkey",signKey));
	}

	/// <summary>
	/// 活动积分更新
	/// </summary>
	/// <param name="backFunc">Back func.</param>
	/// <param name="activityPoints">Activity points.</param>
	public void UpdateActivityPoints(Server.UpdateActivityPointsBack backFunc,int activityPoints)
	{
		// Sends the points gained; the reply carries the activity points and the total.
		string signKey = GetMD5("command=3&id=" + PhoneId+ "&activitypoint=" + activityPoints + "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
			if(getInt(data["code"])==0)
			{
				backFunc(getInt(data["param"]["activitypoint"]),getInt(data["param"]["totalpoint"]));
			}else
			{
				// A non-zero code yields (0, 0), which the caller cannot tell apart from real zero
				// totals.
				backFunc(0,0);
			}
		}, "/findsister/index.php", "command", "3", "id", PhoneId, "activitypoint", activityPoints + string.Empty,"signkey",signKey));
	}

	/// <summary>
	/// 获取游戏版本号
	/// </summary>
	/// <param name="back">Back.</param>
	/// <param name="channelid">Channelid.</param>
	public void GetGameVersion(Server.GetGameVersionBack back,string channelid)
	{
		// Only channelid is signed and sent; the request does not identify the player.
		string signKey = GetMD5("command=10000&channelid="+channelid + "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
			if(getInt(data["code"])==0)
			{
				// The delegate runs only on code 0, with the version text and the update URL from
				// param.
				back(data["param"]["version"].ToString(),data["param"]["update_url"].ToString());
			}
		}, "/findsister/index.php", "command", "10000", "channelid", channelid+string.Empty, "signkey", signKey));
	}

	/// <summary>
	/// 刷新金币钻石数量
	/// </summary>
	/// <param name="backFunc">Back func.</param>
	/// <param name="money">Money.</param>
	/// <param name="coins">Coins.</param>
	public void UpdateGoldNums(Server.UpdateGoldNumsBack backFunc,int money,int coins)
	{
		// Sends money and coins as decimal text together with id and sqlid; the local totals are
		// not changed here.
		string signKey = GetMD5("command=51&id=" + PhoneId + "&sqlid=" + PlayerInfo.Get.SqlId+ "&money=" + money + "&coin=" + coins + "&" + checkkey);
		StartCoroutine (GetPhotos (delegate(JsonData data) {
			if(data == null)
				return;
		}, "/findsister/index.php", "command", "51", "id", PhoneId, "sqlid", PlayerInfo.Get.SqlId+string.Empty,"money",money+string.Empty,"coin",coins+string.Empty,"signkey",signKey));
	}

	/// <summary>
	/// 获取用户的当前所在省份
	/// </summary>
	public void GetProvince (Server.GetProvinceBack back)
	{
		// The reply is expected to hold "province" and "city" fields, which are printed; nothing
		// is stored on this instance.
		StartCoroutine (GetFullUrl (delegate(JsonData data) {
			if(data == null)
				return;
			string province = data["province"].ToString();
			string city = data["city"].ToString();
			print(province+" : "+city);
		},provinceUrl));
	}
}
