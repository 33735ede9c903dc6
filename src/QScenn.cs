/*
 * Keeps the player's local progress and settings, and turns rows of CSV text into typed game data
 * records. PlayerInfo is a singleton created on first use. Many of its properties keep a value in
 * a field that starts at -1, load it from PlayerPrefsUtils on the first get, and save every set
 * straight back. SetPassStar is the only path that raises the highest cleared daily or activity
 * pass. CleanPassActivity wipes the activity records and resets those fields so the next reads
 * fall back to defaults. QCsvReader splits a TextAsset into a header row plus data rows keyed by
 * their first cell, and each record class has a static Create that reads named columns from one
 * row through a QGameDataTable, turning '|'-separated cells into arrays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Text;
using System;
using System.Text.RegularExpressions;
/// <summary>
/// Holds one player's state. Fields set to -1 mean "not loaded yet": their getters read storage
/// once and then serve the cached field until something resets it to -1.
/// </summary>
public class PlayerInfo
{
   /// <summary>
   /// Prefix of the storage key for a pass's star count. Pass 7, for example, is stored under
   /// "passID_7".
   /// </summary>
   public const string  PassStarCacheName = "passID_";
	private int sqlId;//在数据库中的id 	
	
	private int userType;

	private int sceneId;
	
	private int maxGate;//游戏中最高通关数量
	
	private int starNum;
	
	private int activityPoint;
	
	private int pvpWeekPoints;
	
	private int pvpPoints;
	
	//是否进入新手流程
	public static  bool notExit =false;
	
	//用来判断是否加入活动
	private bool isInActivityParty = false;

    private int energyFactor=1;

    //签到记录登录时间
    private int lastResignMonth = -1;
    /// <summary>
    /// These sign-in fields follow the -1 "not loaded" rule. Their setters accept only values in a
    /// calendar-like range.
    /// </summary>
    private int lastResignDay = -1;
    private int resignTimes = -1;
    private int lastSignMonth = -1;
    private int lastSignDay = -1;
    private int totalSignInDays = -1;

	private string userId = string.Empty;
	
	private string userName = string.Empty;
	
	private string userToken = string.Empty;

    //活动关卡钥匙点数
    private int activitySumCodes = -1;

    /// <summary>
    /// The three chest reward fields are reset to -1 by CleanPassActivity, which makes their
    /// getters read storage again.
    /// </summary>
    private int getBox1Reward = -1;

    private int getBox2Reward = -1;

    private int getBox3Reward = -1;
	//当前日常关卡的最大识
    private int maxPassID = -1;
	//当前活动关卡的最大识
	private int maxPassActivityID = -1;


	/*
	 * 
	 * 道具数量
	 * */
    private int eyeNum = -1;
    private int clockNum = -1;
    private int cleanNum = -1;
    private int glodNum = -1;

    private int physicalNum = -1;

    //钥匙数量
    private int activitieKeys = -1;

    /// <summary>
    /// The getter overwrites this field on every read, so it only ever holds the last value read or
    /// set.
    /// </summary>
    private long lastLoginSeconds = -1;
	//初始化单利
	private PlayerInfo()
	{
		
	}
	public static PlayerInfo instance=null;
	//获取用户的单利对象
	public static PlayerInfo Get
	{
		// Builds the instance lazily on first access, and later calls return the same object. All
		// callers therefore share its cached fields.
		get
		{
			if(instance==null)
			{
				instance = new PlayerInfo();
			}
			return instance;
		}
	}
	/// <summary>
	/// Asks the server for gate info over the whole pass ID range from QGameDataMgr. Nothing is
	/// returned here.
	/// </summary>
	public void initPlayerInfo()
	{
		//获取关卡的星级
        Server.Get.QueryRangeGatesInfo(QGameDataMgr.MinPassID, QGameDataMgr.MaxPassID);
	} 
	/// <summary>
	/// Only storage is cleared here. Fields already cached in this instance keep their values for
	/// as long as it lives.
	/// </summary>
	public void ClearAll()
	{
        PlayerPrefsUtils.DeleteAll();
	}
    public int EnergyFactor {get{return (this.energyFactor); }}
    public int LastResignMonth
    {
        get
        {
            if (lastResignMonth < 0)
            {
                // A missing key loads as month 1, and once loaded the value stays cached because
                // it is no longer below zero.
                lastResignMonth = PlayerPrefsUtils.GetInt("resignMonth",1);
            }
            return (this.lastResignMonth);
        }

        set
        {
            // Accepts only 1 to 12. A value such as 13 or 0 leaves the field unchanged, but the
            // current field is saved again either way.
            if (value > 0 && value < 13)
                lastResignMonth = value;

            PlayerPrefsUtils.Save("resignMonth", lastResignMonth);
        }
    }

    public int LastResignDay
    {
        get
        {
            if (lastResignDay < 0)
            {
                lastResignDay = PlayerPrefsUtils.GetInt("resignDay",1);
            }
            return (this.lastResignDay);
        }

        set
        {
            // Accepts only 1 to 31; anything else keeps the previous day, which is still written
            // back.
            if (value > 0 && value < 32)
                lastResignDay = value;

            PlayerPrefsUtils.Save("resignDay", lastResignDay);
        }
    }

    public int ResignTimes
    {
        get
        {
            if (resignTimes < 0)
                resignTimes = PlayerPrefsUtils.GetInt("ResignTimes",0);
            
			return (this.resignTimes);
        }
        set
        {
            // Accepts 0 to 30, so a count can be reset to zero here, unlike the day and month
            // setters.
            if (value >= 0 && value < 31)
                resignTimes = value;

            PlayerPrefsUtils.Save("ResignTimes", resignTimes);
        }
    }

    public int LastSignMonth
    {
        get
        {
            // Uses <= 0 instead of < 0, so a stored 0 is reread from storage on every get rather
            // than cached.
            if (lastSignMonth <= 0)
            {
                lastSignMonth = PlayerPrefsUtils.GetInt("signMonth", 0);
            }
            return (this.lastSignMonth);
        }

        set
        {
            if (value > 0 && value < 13)
                lastSignMonth = value;

            PlayerPrefsUtils.Save("signMonth", lastSignMonth);
        }
    }

    public int LastSignDay
    {
        get
        {
            if (lastSignDay <= 0)
            {
                lastSignDay = PlayerPrefsUtils.GetInt("signDay", 0);
            }
            return (this.lastSignDay);
        }

        set
        {
            if (value > 0 && value < 32)
                lastSignDay = value;

            PlayerPrefsUtils.Save("signDay", lastSignDay);
        }
    }

    public int TotalSignInDays
    {
        get
        {
            // While the total is 0 or below, every get reloads storage and sets the shared notExit
            // flag to true again.
            if (totalSignInDays <= 0)
            {
                notExit = true;
                totalSignInDays = PlayerPrefsUtils.GetInt("signInDays", 0);
            }
            return (this.totalSignInDays);
        }
        set
        {
            // Only 1 to 30 is stored as the new total. notExit is cleared after the save whether
            // or not the value was accepted.
            if (value > 0 && value < 31)
                totalSignInDays = value;

            PlayerPrefsUtils.Save("signInDays", totalSignInDays);
            notExit = false;
        }
    }

	/// <summary>
	/// 玩家在数据库中的表的的识
	/// </summary>
	/// <value>The sql identifier.</value>
	public int SqlId
	{
		get
		{
			return (this.sqlId);	
		}
		set 
		{	
			// A zero is ignored, so this setter cannot reset the id back to 0. UserType, SceneId,
			// MaxGate, StarNum and the PVP setters follow the same rule.
			if(value!=0)	
			{
				sqlId=value;	
			}
		}
	}
	
	/// <summary>
	/// 玩家的类型
	/// </summary>
	/// <value>The type of the user.</value>
	public int UserType
	{
		get
		{
			return (this.userType);	
		}
		set 
		{	
			if(value!=0)	
			{
				userType=value;	
			}
		}
	}
	/// <summary>
	/// 玩家的当前所在的地图场景
	/// </summary>
	/// <value>The scene identifier.</value>
	public int SceneId
	{
		get
		{
			return (this.sceneId);	
		}
		set 
		{	
			if(value!=0)	
			{
				sceneId=value;	
			}
		}
	}
	
	/// <summary>
	/// 玩家已经通关的日常关卡的最大值
	/// </summary>
	/// <value>The max gate.</value>
	public int MaxGate
	{
		get
		{
			return (this.maxGate);		
		}
		set 
		{	
			if(value!=0)	
			{
				maxGate=value;	
			}
		}
	}
	
	/// <summary>
	/// 玩家获得的星星数量
	/// </summary>
	/// <value>The star number.</value>
	public int StarNum
	{
		get
		{
			return (this.starNum);	
		}
		set 
		{	
			if(value!=0)	
			{
				starNum=value;	
			}
		}
	}
	/// <summary>
	/// 玩家当前拥有的活动货币
	/// </summary>
	/// <value>The activity point.</value>
	public int ActivityPoint
	{
		get
		{
			return (this.activityPoint);	
		}
		set 
		{	
			// Unlike its neighbours, this setter accepts 0 and negative values.
			activityPoint =value;
		}
	}
	
	/// <summary>
	/// 玩家PVP的周排行的星星数量
	/// </summary>
	/// <value>The pvp week points.</value>
	public int PvpWeekPoints
	{
		get
		{
			return (this.pvpWeekPoints);	
		}
		set 
		{	
			if(value!=0)	
			{
				pvpWeekPoints=value;	
			}
		}
	}
	/// <summary>
	/// 玩家的pvp的等级
	/// </summary>
	/// <value>The pvp points.</value>
	public int PvpPoints
	{
		get
		{
			return (this.pvpPoints);	
		}
		set 
		{	
			if(value!=0)	
			{
				pvpPoints=value;	
			}
		}
	}
	
	/// <summary>
	/// 用户名字
	/// </summary>
	/// <value>The name of the user.</value>
	public string UserName
	{
		get
		{
			// The default from getRandomUserName is cached only in this field and not saved, so it
			// lasts until the setter stores a name.
			if(userName==string.Empty)
			{
				userName=PlayerPrefsUtils.GetString("UserName",PlayerPrefsUtils.getRandomUserName());
				
			}
			return userName;	
		}
		set 
		{	
			// Every assignment is saved at once, including the same name set twice.
			userName=value;
			PlayerPrefsUtils.Save("UserName",userName);
		}
	}
	
	/// <summary>
	/// 用户的id
	/// </summary>
	/// <value>The user identifier.</value>
	public string UserId
	{
		get
		{
			if(userId==string.Empty)
			{
				// The random token is saved through the setter, so the device number stays fixed.
				UserId=PlayerPrefsUtils.GetString("UserId",PlayerPrefsUtils.getRandomToken());
			}
			return userId;	
		}
		set 
		{	
			userId=value;
			PlayerPrefsUtils.Save("UserId",userId);
		}
	}

	//----------------------------------------------------------------------------
	
	/// <summary>
	/// 日常关卡的星级 
	/// </summary>
	/// <returns>The pass star.</returns>
	/// <param name="passID">Pass I.</param>
	public int GetPassStar(int passID)
	{
		// A pass with no record reads as 0 stars.
		return PlayerPrefsUtils.GetInt(PassStarCacheName+passID, 0);
	}
	/// <summary>
	/// 设置日常关卡的星级记录
	/// </summary>
	/// <param name="passID">Pass I.</param>
	/// <param name="star">Star.</param>
	public bool SetPassStar(int passID, int star)
	{
        bool isChange = false;
        // Only an improvement is saved. With 2 stars stored, star 3 saves and returns true, while
        // star 1 or 2 saves nothing and returns false.
        if (star > GetPassStar(passID))
        {
            PlayerPrefsUtils.Save(PassStarCacheName + passID, star);
            isChange = true;
        }

        // A pass counts as an activity pass when QGameDataMgr finds activity data for it, and as a
        // daily pass otherwise. The matching maximum rises whenever star > 0 and the ID is higher,
        // even if the star count did not improve.
        if (QGameDataMgr.Get.FindPassActivityData(passID) != null)
        {
            //更新活动最大关卡记录
            if (star > 0 && passID > MaxPassActivityID)
                MaxPassActivityID = passID;
        }
        else
        {
            //更新日常最大关卡记录
            if (star > 0 && passID > MaxPassID)
                MaxPassID = passID;
        }

        // Callers get true only when a new best star count was written.
        return isChange;
	}
	
	//----------------------------------------------------------------------------
	
	/// <summary>
	/// 活动关卡钥匙点数
	/// </summary>
	/// <value>The activity points.</value>
	public int ActivitySumCodes
	{
		get 
        {
            // Loads 0 from storage when no key exists. CleanPassActivity sets the field back to -1
            // so the deleted key is reread as 0.
            if (activitySumCodes == -1)
            {
                activitySumCodes=PlayerPrefsUtils.GetInt("ActivitySumCodes", 0);
            }
            return activitySumCodes;
		}
		set { 
            
			activitySumCodes = value;
			PlayerPrefsUtils.Save("ActivitySumCodes",activitySumCodes);
		}
	}
	
	/// <summary>
	/// 清空所有活动关卡的记录
	/// </summary>
	public void CleanPassActivity()
	{
		// Removes the star record of every activity pass listed by QGameDataMgr. Daily pass
		// records are left alone.
		QDataPassItem[] dPassItems= QGameDataMgr.Get.GetPassActivitys();
		foreach (var item in dPassItems) {
			PlayerPrefsUtils.Del(PassStarCacheName+item.ID);
		}
        // Resetting the cached fields matters as much as deleting the keys. Without it, getters
        // would keep returning the old values for the rest of the session.
        isInActivityParty = false;
        // -1 forces MaxPassActivityID to reread storage, and that key is deleted just below, so
        // the next read gives 0.
        maxPassActivityID = -1;
		PlayerPrefsUtils.Del("ActivitySumCodes");
        activitySumCodes = -1;
		
		PlayerPrefsUtils.Del("MaxPassActivityID");

        // After these resets, each GetBoxNReward getter reloads 0 from the now-missing keys.
        getBox1Reward = -1;
        getBox2Reward = -1;
        getBox3Reward = -1;
        PlayerPrefsUtils.Del("getBox1Reward");
        PlayerPrefsUtils.Del("getBox2Reward");
        PlayerPrefsUtils.Del("getBox3Reward");
		
		PlayerPrefsUtils.Del("IsInActivityParty");
	}

    public int GetBox1Reward
    {
        get
        {
            if (getBox1Reward == -1)
            {
                getBox1Reward = PlayerPrefsUtils.GetInt("getBox1Reward", 0);
            }
            return getBox1Reward;
        }
        set
        {
            getBox1Reward = value;
            PlayerPrefsUtils.Save("getBox1Reward", value);
        }
    }
    public int GetBox2Reward
    {
        get
        {
            if (getBox2Reward == -1)
            {
                getBox2Reward = PlayerPrefsUtils.GetInt("getBox2Reward", 0);
            }
            return getBox2Reward;
        }
        set
        {
            getBox2Reward = value;
            PlayerPrefsUtils.Save("getBox2Reward", value);
        }
    }
    public int GetBox3Reward
    {
        get
        {
            if (getBox3Reward == -1)
            {
                getBox3Reward = PlayerPrefsUtils.GetInt("getBox3Reward", 0);
            }
            return getBox3Reward;
        }
        set
        {
            getBox3Reward = value;
            PlayerPrefsUtils.Save("getBox3Reward", value);
        }
    }
	
	//----------------------------------------------------------------------------
	
	/// <summary>
	/// 日常关卡最高识  
	/// </summary>
	/// <value>The max pass I.</value>
	public int MaxPassID
	{
		get 
        {
            if (maxPassID == -1)
            {
                maxPassID = PlayerPrefsUtils.GetInt("MaxPassID", 0);
            }
            return maxPassID;
		}
		// Private, so only SetPassStar can raise the stored maximum.
		private set { 
            
			maxPassID = value;
			PlayerPrefsUtils.Save("MaxPassID",value);
		}
	}
	
	/// <summary>
	/// 活动关卡最高识  
	/// </summary>
	/// <value>The max pass I.</value>
	public int MaxPassActivityID
	{
		get 
        {
            if (maxPassActivityID == -1)
            {
                maxPassActivityID = PlayerPrefsUtils.GetInt("MaxPassActivityID", 0);
            }
            return maxPassActivityID;
		}
		private set { 
            
			maxPassActivityID = value;
			PlayerPrefsUtils.Save("MaxPassActivityID",value);
		}
	}

	
	//----------------------------------------------------------------------------
	
	/// <summary>
	/// 是否已经加入活动
	/// </summary>
	public bool IsInActivityParty
	{
		get 
		{ 
			// Only true stays cached. While the field is false, every get reads storage again,
			// which is how a value deleted by CleanPassActivity reads back as false.
			if(!isInActivityParty)
			{
				isInActivityParty=PlayerPrefsUtils.GetBool("IsInActivityParty", false);
			}
			return isInActivityParty;
		}
		set
		{ 
			isInActivityParty=value;
			PlayerPrefsUtils.Save("IsInActivityParty",value);
		}
	}

	/// <summary>
	/// 道具眼睛的数量
	/// </summary>
	public int EyeNum
	{
		get 
        {
            if (eyeNum == -1)
            {
                eyeNum = PlayerPrefsUtils.GetInt("EyeNum",0);
                // The first load of any item count sets the shared notExit flag, and any item
                // setter clears it again.
                notExit = true;
            }
            return eyeNum;
		}
		set { 
            
			eyeNum = value;
			PlayerPrefsUtils.Save("EyeNum",value);
            notExit = false;
		}
	}
	
	/// <summary>
	/// 道具时间的数量
	/// </summary>
	public int ClockNum
	{
		get 
        {
            if (clockNum == -1)
            {
                clockNum = PlayerPrefsUtils.GetInt("ClockNum",0);
                notExit = true;
            }
            return clockNum;
		}
		set { 
            
			clockNum = value;
			PlayerPrefsUtils.Save("ClockNum",value);
            notExit = false;
		}
	}
	
	/// <summary>
	/// 道具清理的数量
	/// </summary>
	public int CleanNum
	{
		get 
        {
            if (cleanNum == -1)
            {
                cleanNum = PlayerPrefsUtils.GetInt("CleanNum",0);
                notExit = true;
            }
            return cleanNum;
		}
		set { 
            
			cleanNum = value;
			PlayerPrefsUtils.Save("CleanNum",value);
            notExit = false;
		}
	}
	
	/// <summary>
	/// 道具金币的数量
	/// </summary>
	public int GlodNum
	{
		get 
        {
            if (glodNum == -1)
            {
                // Sets the flag before loading, which gives the same result as the other item
                // getters.
                notExit = true;
                glodNum = PlayerPrefsUtils.GetInt("GlodNum", 0);
            }
            return glodNum;
		}
		set { 
            
			glodNum = value;
			PlayerPrefsUtils.Save("GlodNum",value);
            notExit = false;
		}
	}

    /// <summary>
    /// 道具体力的数量
    /// </summary>
    public int PhysicalNum
    {
        get
        {
            if (physicalNum == -1)
            {
                // A player with no stored value starts with 30.
                physicalNum = PlayerPrefsUtils.GetInt("PhysicalNum",30);
            }
            return physicalNum;
        }
        set
        {
            // Only the upper bound is enforced. Setting 35 stores 30, while negative values pass
            // through unchanged.
            if (value > 30)
                value = 30;

            physicalNum = value;
            PlayerPrefsUtils.Save("PhysicalNum",value);
        }
    }

	
	
	/// <summary>
	/// 活动关卡钥匙
	/// </summary>
	public int ActivitieKeys
	{
		get 
        {
            if (activitieKeys == -1)
            {
                activitieKeys=PlayerPrefsUtils.GetInt("ActivitieKeys", 0);
            }
            return activitieKeys;
		}
		set 
 { 
			activitieKeys = value;
			PlayerPrefsUtils.Save("ActivitieKeys",activitieKeys);
		}
	}
	
	/// <summary>
	/// 最后一次登陆游戏的秒数时间
	/// </summary>
	public long LastLoginSeconds
	{
        get
        {
            // Reads storage on every access with no caching, so a value written elsewhere under
            // this key shows up at once.
            lastLoginSeconds = PlayerPrefsUtils.GetLong("lastLoginSeconds", 0);
            return (this.lastLoginSeconds);
        }
        set
        {
            lastLoginSeconds = value;
            PlayerPrefsUtils.Save("lastLoginSeconds", lastLoginSeconds);
        }
	}
	
	
	//---------------------------------------------------------------------
    /// <summary>
    /// 关卡引导，
    /// </summary>
    /// <param name="passID">Pass I.</param>
    /// <param name="value">If set to <c>true</c> value.</param>
    public void SetPassGuide(int passID, bool value)
    {
        // Each pass has its own guide flag, for example "PassID_Guide_3" for pass 3. Unset passes
        // read as false.
        PlayerPrefsUtils.Save("PassID_Guide_" + passID, value);
    }
    public bool GetPassGuide(int passID)
    {
        return PlayerPrefsUtils.GetBool("PassID_Guide_" + passID, false);
    }
	//---------------------------------------------------------------------

    public bool IsMute
    {
        get
        {
            // Not cached: every read and write goes directly to storage.
            return PlayerPrefsUtils.GetBool("GameIsMute", false);
        }
        set
        {
            PlayerPrefsUtils.Save("GameIsMute", value);
        }
    }
}
/// <summary>
/// Thin static wrappers over Unity PlayerPrefs that return a caller-supplied default when a key is
/// missing.
/// </summary>
public class DataSerializeMgr
{
	public static bool HasKey(string strKey)
	{
		return PlayerPrefs.HasKey(strKey);
	}
	
	public static void SetString(string strKey,string data)
	{
		PlayerPrefs.SetString(strKey,data);
	}
	
	public static string GetString(string strKey,string defaultValue = "")
	{
		// The HasKey check lets the caller's default come back for a missing key instead of
		// PlayerPrefs' own.
		if(PlayerPrefs.HasKey(strKey))
			return PlayerPrefs.GetString(strKey);
		
		return defaultValue;
	}
	
	public static void SetInt(string strKey,int data)
	{
		PlayerPrefs.SetInt(strKey,data);
	}
	
	public static int GetInt(string strKey,int defaultValue = 0)
	{
		if(PlayerPrefs.HasKey(strKey))
			return PlayerPrefs.GetInt(strKey);
		
		return defaultValue;
	}
	
	public static void SetFloat(string strKey, float data)
	{
		PlayerPrefs.SetFloat(strKey,data);
	}
	
	public static float GetFloat(string strKey,float defaultValue = 0.0f)
	{
		if(PlayerPrefs.HasKey(strKey))
			return PlayerPrefs.GetFloat(strKey);
		
		return defaultValue;
	}
	
	public static void SetBool(string strKey,bool data)
	{
		// PlayerPrefs has no bool type, so true is stored as 1 and false as 0.
		PlayerPrefs.SetInt(strKey,Convert.ToInt32(data));
	}
	
	public static bool GetBool(string strKey,bool defaultValue = false)
	{
		if(PlayerPrefs.HasKey(strKey))
			return Convert.ToBoolean(PlayerPrefs.GetInt(strKey));
		
		return defaultValue;
	}

}
/// <summary>
/// Parses a CSV TextAsset. The first line becomes the column names, and each later non-empty line
/// becomes a row keyed by the int in its first cell.
/// </summary>
public class QCsvReader
{
	
	string[]	m_textData;
	
	ArrayList	m_column;
	
	/// <summary>
	/// The keys are boxed ints from Convert.ToInt32, so Find must be given an int, and a missing
	/// key returns null.
	/// </summary>
	public Hashtable	m_data = new Hashtable();				// Hashtable<uint, ArrayList>
	
	public QCsvReader(){}
	
	public bool Load(TextAsset csvFile){
		if(null == csvFile){
			return false;
		}
		
		// Splitting on '\n' alone leaves a trailing '\r' on each line of a CRLF file. The regex
		// then reads that '\r' as one extra empty cell at the end of the row.
		m_textData = csvFile.text.Split('\n');
		
		if(false == ReadColumn(ref m_textData)){
			return false;
		}
		
		for(int i=1; i < m_textData.Length; ++i){
			ArrayList rowData = SplitCsvLine(m_textData[i]);
			// Blank lines, such as the empty string after a final newline, produce no cells and
			// are skipped.
			if(rowData.Count > 0){
				// A first cell that is not an int, or a key already seen, throws. The file name is
				// logged and the exception rethrown, and rows added before it stay in m_data.
				try{
					int key = Convert.ToInt32(rowData[0]);
					
					m_data.Add(key, rowData);
				}
				catch(Exception e){
					Debug.LogError(csvFile.name);
					throw e;
				}
			}
		}
		
		return true;
	}
	
	public ArrayList Find(int key){
		return (ArrayList)m_data[key];
	}
	
	/// <summary>
	/// Exact, case-sensitive match on the header text. Returns -1 when no column has that name.
	/// </summary>
	public int FindColumn(string columnName){
		return m_column.IndexOf(columnName);
	}
	
	public int GetCount(){
		if(null == m_data){
			return 0;
		}
		
		return m_data.Count;
	}
	
	/// <summary>
	/// Fails on an empty file or a header line that yields no cells.
	/// </summary>
	bool ReadColumn(ref string[] rowData){
		if(rowData.Length <= 0){
			return false;
		}
		
		m_column = SplitCsvLine(rowData[0]);
		
		if(m_column.Count <= 0){
			return false;
		}
		
		string firstColumn = (string)m_column[0];
		char[] chars = firstColumn.ToCharArray();
		int x = 0;
		
		// Finds the first letter in the first header cell and drops everything before it. "#ID"
		// becomes "ID", and a cell with no letters becomes empty.
		for(x=0; x < chars.Length; ++x){
			if(char.IsLetter(chars[x])){
				break;
			}
		}
		
		m_column[0] = firstColumn.Remove(0, x);
		
		return true;
	}
	
	/// <summary>
	/// ExplicitCapture keeps only the named group x, so Groups[1] is the cell text without quotes.
	/// For 5,"a,b",,x the cells are "5", "a,b", "" and "x". A doubled quote inside a quoted cell
	/// stays as two characters, and a trailing comma adds no empty cell.
	/// </summary>
	static ArrayList SplitCsvLine(string line){
		Regex csvSplit = new Regex(@"(((?<x>(?=[,\r\n]+))|""(?<x>([^""]|"""")+)""|(?<x>[^,\r\n]+)),?)", RegexOptions.ExplicitCapture);
		MatchCollection mc = csvSplit.Matches(line);
		ArrayList r = new ArrayList();
		
		foreach(Match m in mc){
			r.Add(m.Groups[1].Value);
		}
		
		return r;
	}
	
	public int GetDataByInt(ArrayList arrayData, string nameColumn){
		int index = this.FindColumn(nameColumn);
		
		// A missing column, or a row too short to reach it, gives 0 instead of throwing.
		if(-1 == index){
			return 0;
		}
		
		if(arrayData.Count <= index){
			return 0;
		}
		
		// Only a present but non-numeric or empty cell reaches the conversion and can throw.
		return Convert.ToInt32( ((string)arrayData[index]) );
	}
	
	public float GetDataByFloat(ArrayList arrayData, string nameColumn){
		int index = this.FindColumn(nameColumn);
		
		if(-1 == index){
			return 0.0f;
		}
		
		if(arrayData.Count <= index){
			return 0.0f;
		}
		
		// An empty cell throws here just as it does for ints. The decimal point is read the same
		// whatever the device locale.
		return (float)Convert.ToDouble( ((string)arrayData[index]), System.Globalization.CultureInfo.InvariantCulture );
	}
	
	public string GetDataByString(ArrayList arrayData, string nameColumn){
		int index = this.FindColumn(nameColumn);
		
		// Missing columns and short rows give string.Empty.
		if(-1 == index){
			return string.Empty;
		}
		
		if(arrayData.Count <= index){
			return string.Empty;
		}
		
		return (string)arrayData[index];
	}
}
public class GameDataArray
{
	/// <summary>
	/// The eight GAME_DATA_ARRAY values listed here, in this order.
	/// </summary>
	public static GAME_DATA_ARRAY[] GameTypes = new GAME_DATA_ARRAY[]
	{
		GAME_DATA_ARRAY.badClock,
		GAME_DATA_ARRAY.chest,
		GAME_DATA_ARRAY.missile,
		GAME_DATA_ARRAY.waterFall,
		GAME_DATA_ARRAY.gold,
		GAME_DATA_ARRAY.key,
        GAME_DATA_ARRAY.clock,
        GAME_DATA_ARRAY.tornado,
		
	};
}
[Serializable]
public class QDataGameElement 
{
	
	public int ID;
	
	public string name;
	public string imgID;
	public int xPixel;
	
	public int elementNum;
	public GAME_DATA_ARRAY[] elementTypes;
	
	/// <summary>
	/// Uses the type's position in Enum.GetValues, which is ordered by underlying value, as an
	/// offset from 30000 into the language table. The type at position 3, for example, looks up ID
	/// 30003 and returns its chinese text.
	/// </summary>
	public static string GetTypeLanguage(GAME_DATA_ARRAY type)
	{
		GAME_DATA_ARRAY[] enums =(GAME_DATA_ARRAY[])Enum.GetValues(typeof(GAME_DATA_ARRAY));
		int index =Array.IndexOf(enums,type);
		return QGameDataMgr.Get.FindLanguage(30000+index).chinese;	
	}
	
	public static QDataGameElement Create(QGameDataTable dataTable,ArrayList arrayData)
	{
		QDataGameElement data =new QDataGameElement();
		data.ID =dataTable.GetDataByInt(arrayData,"ID");
		
		data.name =dataTable.GetDataByString(arrayData,"name");
		data.imgID =dataTable.GetDataByString(arrayData,"imgID");
		data.xPixel =dataTable.GetDataByInt(arrayData,"xPixel");
		
		data.elementNum =dataTable.GetDataByInt(arrayData,"elementNum");
		// elementNum sets how many elementType columns are read, starting from elementType0. A
		// value of 2 reads elementType0 and elementType1.
		data.elementTypes =new GAME_DATA_ARRAY[data.elementNum];
		
		string typeName=string.Empty;
		for (int i =0;i<data.elementTypes.Length;i++)
		{
			//数据类型名称
			GAME_DATA_ARRAY dataArray =GAME_DATA_ARRAY.none;
			// A missing or misspelled type name is logged and that slot stays
			// GAME_DATA_ARRAY.none, so one bad cell does not stop the row from loading.
			try
			{
				typeName=dataTable.GetDataByString(arrayData,"elementType"+ i);
				dataArray =(GAME_DATA_ARRAY)Enum.Parse(typeof(GAME_DATA_ARRAY),typeName);
			}
			catch(Exception ex)
			{
				Debug.LogError(ex.Message+" QDataGameElement's ID = "+data.ID+" Type name is "+"elementType"+ i+" Type enum is "+typeName);
			}
			data.elementTypes[i]=dataArray;
		}
		
		return data;
	}
}
[Serializable]
public class QDataGameElementImg 
{
	public string imgID;
	public string atlasName;
	/// <summary>
	/// A column that is missing from the table gives an empty string instead of an error.
	/// </summary>
	public static QDataGameElementImg Create(QGameDataTable dataTable,ArrayList arrayData)
	{
		QDataGameElementImg data =new QDataGameElementImg();
		data.imgID =dataTable.GetDataByString(arrayData,"imgID");
		data.atlasName =dataTable.GetDataByString(arrayData,"atlasName");
	    return data;
	}
}
[Serializable]
public class QDataLanguage 
{
 public int ID;
 public string chinese;
 public string english;
 public string korean;
 public string japanese;
 /// <summary>
 /// One row carries the same text in four languages under the same ID. GetTypeLanguage reads only
 /// chinese.
 /// </summary>
 public static QDataLanguage Create(QGameDataTable dataTable,ArrayList arrayData)
 {
	 QDataLanguage data =new QDataLanguage();
	 data.ID=dataTable.GetDataByInt(arrayData,"ID");
	 data.chinese = dataTable.GetDataByString(arrayData,"chinese");
	 data.english = dataTable.GetDataByString(arrayData,"english");
	 data.korean = dataTable.GetDataByString(arrayData,"korean");
	 data.japanese = dataTable.GetDataByString(arrayData,"japanese");
     return data;
 }
}
[Serializable]
public class QDataGameBox
{

    public int ChestID;
    public string name;
    public int needCode;
    public string toolId1;
    public int amount1;

    public string toolId2;
    public int amount2;

    public string toolId3;
    public int amount3;
    /// <summary>
    /// The toolID1 to toolID3 columns map to the toolId fields. Missing amount columns read as 0.
    /// </summary>
    public static QDataGameBox Create(QGameDataTable dataTable, ArrayList arrayData)
    {
        QDataGameBox box = new QDataGameBox();
        box.ChestID = dataTable.GetDataByInt(arrayData, "ChestID");
        box.name = dataTable.GetDataByString(arrayData, "name");
        box.needCode = dataTable.GetDataByInt(arrayData, "needCode");
        box.toolId1 = dataTable.GetDataByString(arrayData, "toolID1");
        box.amount1 = dataTable.GetDataByInt(arrayData, "amount1");
        box.toolId2 = dataTable.GetDataByString(arrayData, "toolID2");
        box.amount2 = dataTable.GetDataByInt(arrayData, "amount2");
        box.toolId3 = dataTable.GetDataByString(arrayData, "toolID3");
        box.amount3 = dataTable.GetDataByInt(arrayData, "amount3");

        return box;
    }

}

[Serializable]
public class QGameGuideDialog
{

    public int ID;
    public string word;
    public bool isClickNext;
    public bool isDrag;
    public bool isOver;
    public int nextID;
    public string type;
    public string name;
    public bool right;
    public string motions;
    public string expressions;

    public bool isDialog;

    public string prefName;//type==cug prefab res name;

    public static QGameGuideDialog Create(QGameDataTable dataTable, ArrayList arrayData)
    {
        // Integer flag columns become true only when they are greater than 0, so 0, negatives and
        // missing columns all give false.
        return
             new QGameGuideDialog()
             {
                 ID = dataTable.GetDataByInt(arrayData, "ID"),
                 word = dataTable.GetDataByString(arrayData, "word"),
                 isClickNext = dataTable.GetDataByInt(arrayData, "isClickNext") > 0,
                 isDrag = dataTable.GetDataByInt(arrayData, "isDrag") > 0,
                 isOver = dataTable.GetDataByInt(arrayData, "isOver") > 0,
                 nextID = dataTable.GetDataByInt(arrayData, "nextID"),
                 type = dataTable.GetDataByString(arrayData, "type"),
                 name = dataTable.GetDataByString(arrayData, "name"),
                 right = dataTable.GetDataByInt(arrayData, "right") > 0,
                 motions = dataTable.GetDataByString(arrayData, "motions"),
                 expressions = dataTable.GetDataByString(arrayData, "expressions"),

                 isDialog =dataTable.GetDataByInt(arrayData,"isDialog")>0,
                 prefName=dataTable.GetDataByString(arrayData,"prefName"),
             };
    }

}

[Serializable]
public class QGameText
{

    public int ID;
    public string text;
    public static QGameText Create(QGameDataTable dataTable, ArrayList arrayData)
    {
        return
             new QGameText()
             {
                 ID=dataTable.GetDataByInt(arrayData,"ID"),
                 text =dataTable.GetDataByString(arrayData,"text"),        
             };
    }
}
[Serializable]
public class QScenarioData 
{

    public int ID;
    public bool isOver;
    public string name;
    public bool right;
    public string word;
    public string type;
    public string motions;
    public string expressions;

    /// <summary>
    /// Uses the same flag rule as QGameGuideDialog: a cell greater than 0 means true.
    /// </summary>
    public static QScenarioData Create(QGameDataTable dataTable, ArrayList arrayData)
    {
        return
             new QScenarioData()
             {
                 ID=dataTable.GetDataByInt(arrayData,"ID"),
                 isOver= dataTable.GetDataByInt(arrayData,"isOver")>0,
                 name=dataTable.GetDataByString(arrayData,"name"),
                 right=dataTable.GetDataByInt(arrayData,"right")>0,
                 type=dataTable.GetDataByString(arrayData,"type"),
                 motions=dataTable.GetDataByString(arrayData,"motions"),
                 expressions = dataTable.GetDataByString(arrayData, "expressions"),
                 word = dataTable.GetDataByString(arrayData, "word"),
        };
	}
}
[Serializable]
public class QDataPassItem 
{

    public int ID;
    public string name;
    public int initTime;//准备时间
    public int plotID;

    public Boolean hasGuide;
    public int guideID;  //检查引关ID
    public GAME_DATA_ARRAY[] guideTaskTypes;
    public Boolean isCreateGuide;

    public int[] round;
    public int errorAmounts;//允许错误的次数
    public Boolean isBlack;
    public GameColor[]  colors;
    public Boolean isTwo;
    public int sumRows;//总行数
    public int thingTime;//点答案的时间
    public int taskTime;//游戏中每题的时间
    public int thingErrorTime;//点答案中错误的扣分时间


    public DataPassAward[] awards;

    /// <summary>
    /// Only Create fills this field, with the sum of the round cell.
    /// </summary>
    int sumCount =0;
	
	public int SumCount
	{
		get{
			return sumCount;
		}
	}
	//获取随机一个颜色值
	public GameColor RandomColor
	{
	    get{
			// Random.Range with int bounds excludes the maximum, so the index stays within colors.
			// colors is filled only for isBlack passes.
			int index= UnityEngine.Random.Range(0,colors.Length);
			return colors[index];
		}
	}
    public static QDataPassItem Create(QGameDataTable dataTable, ArrayList arrayData)
    {
        QDataPassItem dataItem = new QDataPassItem();
        dataItem.ID = dataTable.GetDataByInt(arrayData, "ID");
        dataItem.name = dataTable.GetDataByString(arrayData, "name");
        dataItem.initTime = dataTable.GetDataByInt(arrayData, "initTime");
        dataItem.plotID = dataTable.GetDataByInt(arrayData, "plotID");

        dataItem.hasGuide = dataTable.GetDataByInt(arrayData, "hasGuide") > 0;
        dataItem.guideID = dataTable.GetDataByInt(arrayData, "guideID");
        dataItem.isCreateGuide = dataTable.GetDataByInt(arrayData, "isCreateGuide") > 0;


        #region 引导分类
        int index;
        // Every '|' part has to be a valid GAME_DATA_ARRAY name. Unlike QDataGameElement, nothing
        // catches the error here, so an empty or wrong name makes Create throw.
        string[] strTypes = dataTable.GetDataByString(arrayData, "guideTaskTypes").Split('|');
        dataItem.guideTaskTypes = new GAME_DATA_ARRAY[strTypes.Length];
        for (index = 0; index < dataItem.guideTaskTypes.Length; index++)
        {
            dataItem.guideTaskTypes[index] = (GAME_DATA_ARRAY)(Enum.Parse(typeof(GAME_DATA_ARRAY), strTypes[index]));
        }
        #endregion

        // A cell of "3|4|5" gives round [3,4,5] and a SumCount of 12. A part that is not a number
        // throws.
        string[] rounds = dataTable.GetDataByString(arrayData, "round").Split('|');
        dataItem.round = new int[rounds.Length];
        for (index = 0; index < dataItem.round.Length; index++)
        {
            dataItem.round[index] = int.Parse(rounds[index]);
            dataItem.sumCount += dataItem.round[index];
        }

        dataItem.errorAmounts = dataTable.GetDataByInt(arrayData, "errorAmounts");

        dataItem.isBlack = dataTable.GetDataByInt(arrayData, "isBlack") > 0;

        // colors stays null unless isBlack, so RandomColor is only usable for those passes.
        if (dataItem.isBlack)
        {
            //拿到颜色值
            string[] colorIDs = dataTable.GetDataByString(arrayData, "colors").Split('|');
            dataItem.colors = new GameColor[colorIDs.Length];
            //遍历所有颜色值
            for (int i = 0; i < colorIDs.Length; i++)
            {
                // Each color ID is resolved through QGameDataMgr while this row is built, not
                // later.
                dataItem.colors[i] = QGameDataMgr.Get.FindValue<GameColor>(GAME_DATA_TYPE.eGameColor, int.Parse(colorIDs[i]));
            }

        }

        dataItem.isTwo = dataTable.GetDataByInt(arrayData, "isTwo") > 0;
        dataItem.sumRows = dataTable.GetDataByInt(arrayData, "sumRows");

        dataItem.thingTime = dataTable.GetDataByInt(arrayData, "thingTime");

        dataItem.taskTime = dataTable.GetDataByInt(arrayData, "taskTime");
        dataItem.thingErrorTime = dataTable.GetDataByInt(arrayData, "thingErrorTime");


        // Always exactly three awards, read from the toolIDs1/amounts1 through toolIDs3/amounts3
        // column pairs.
        dataItem.awards = new DataPassAward[3];
		for (index = 0; index < dataItem.awards.Length; index++) {
			string strTypes1= dataTable.GetDataByString(arrayData,"toolIDs"+ (index+1));
			string strNums1 = dataTable.GetDataByString(arrayData,"amounts"+ (index+1));
			
            DataPassAward award = new DataPassAward();
			
			// Each award's types and nums are parallel arrays, split on '|' and sized by the
			// number of type names.
			string[] typeNames = strTypes1.Split('|');
			string[] numTexts = strNums1.Split('|');
			
			award.types = new ITEM_TYPE[typeNames.Length];
			award.nums = new int[typeNames.Length];
			
			for (int i = 0; i < typeNames.Length; i++) {
				ITEM_TYPE type = (ITEM_TYPE)(Enum.Parse(typeof(ITEM_TYPE), typeNames[i]));
				// The amounts list must have at least as many entries as the types list, or
				// indexing numTexts throws. Any extra amounts are ignored.
				int num = int.Parse(numTexts[i]);
				
				award.types[i] = type;
				award.nums[i] = num;
			}
			
			dataItem.awards[index] = award;
		}
        return dataItem;
    }
}
[Serializable]
//颜色
public class GameColor 
{
	 public int ID;
	 public Color color;
	 public static GameColor Create(QGameDataTable dataTable,ArrayList arrayData)
	 {
		 GameColor gameColor =new GameColor();
		 gameColor.ID =dataTable.GetDataByInt(arrayData,"ID");
		 float r,g,b;
		 // The table holds 0 to 255 values, which Color needs as 0 to 1. r=255, g=51, b=0 gives
		 // (1, 0.2, 0) with alpha 1.
		 r = dataTable.GetDataByFloat(arrayData,"r")/255;
		 g = dataTable.GetDataByFloat(arrayData,"g")/255;
		 b = dataTable.GetDataByFloat(arrayData,"b")/255;
		 gameColor.color =new Color(r,g,b);
		 return gameColor;
	 }
}
[Serializable]
public class GameRegister
{
	public int days;
	public int ID;
	public int[] toolIDs;
	public int[] amounts;
	public static GameRegister Create(QGameDataTable dataTable,ArrayList arrayData)
	{
		GameRegister data =new GameRegister();
		
		data.days =dataTable.GetDataByInt(arrayData,"days");
		data.ID =dataTable.GetDataByInt(arrayData,"ID");
		// Four fixed slots filled from columns toolID1 to toolID4 and amount1 to amount4. Missing
		// columns leave a slot at 0.
		data.toolIDs =new int[4];
		data.amounts =new int[4];
		// 首个开始的道具
		for (int i =1;i <5;i++)
		{
			data.toolIDs[i -1]= dataTable.GetDataByInt(arrayData,"toolID"+i);
			data.amounts[i -1]=dataTable.GetDataByInt(arrayData,"amount"+i);
		}
		return data;
	}
}
[Serializable]
public class GameToolID
{
	 public int ID;
	 public string name;
	 public string imgID;
	 public string imgID0;
	 public string imgID1;
	 public static GameToolID Create(QGameDataTable dataTable,ArrayList arrayData)
	 {
		 GameToolID toolID =new GameToolID();
		 toolID.ID =dataTable.GetDataByInt(arrayData,"ID");
		 toolID.name =dataTable.GetDataByString(arrayData,"name");
		 toolID.imgID =dataTable.GetDataByString(arrayData,"imgID");
		 toolID.imgID0 =dataTable.GetDataByString(arrayData,"imgID0");
		 toolID.imgID1 =dataTable.GetDataByString(arrayData,"imgID1");
		 return toolID;
	 }
}
//数据っ类型
[Serializable]
public class DataPassAward
{
	/// <summary>
	/// types[i] goes with nums[i], and both arrays always have the same length.
	/// </summary>
	public ITEM_TYPE[] types;
    public int[] nums;
}
[Serializable]
public class GamePassNovice 
{
	public int ID;
	public int row;
	public int cell;
	public int elementID;
	public static GamePassNovice Create(QGameDataTable dataTable,ArrayList arrayData)
	{
		// Each field comes from the int column of the same name, and a missing column gives 0.
		GamePassNovice data =new GamePassNovice();
		data.ID =dataTable.GetDataByInt(arrayData,"ID");
		data.row =dataTable.GetDataByInt(arrayData,"row");
		data.cell =dataTable.GetDataByInt(arrayData,"cell");
		data.elementID =dataTable.GetDataByInt(arrayData,"elementID");
	    return data;
	}
}
