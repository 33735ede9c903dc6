/*
 * Drives the start menu. Awake collects and hides the setting buttons. Start logs in once per run
 * and adds stored energy for the time since the last saved login. The login and register callbacks
 * copy the server's player fields into PlayerInfo. If login fails, the code registers and then
 * logs in again. The remaining handlers open the setting menu, switch the shadow object, or start
 * loading the main menu.
 */
using UnityEngine;

public class MenuGame : MonoBehaviour
{
    bool isSettingClick = false;
    /// <summary>
    /// Static, so coming back to this scene later in the same run does not send a second login.
    /// </summary>
    static bool isLogin = false;
    GameObject[] menuBtnObjs = null;
    public GameObject shadowObj;
    // Use this for initialization
    void Start()
    {
        // Init is empty; the call is there so that QGameDataMgr.Get builds and parses the data
        // tables.
        QGameDataMgr.Get.Init();
        AndroidSdkManager sdk = AndroidSdkManager.Get;
        if (!isLogin)
            Server.Get.Login(LoginBack);
        long now = TimeUTCUtils.UniversalTime;
        long last = PlayerInfo.Get.LastLoginSeconds;
        // One energy point per 120 seconds since the last saved login. For example, 600 s away
        // gives +5, and 230 s gives +1 with the 110 s left over kept for the next point. There is
        // no upper cap applied here.
        int  diff = (int)((now - last) * 1f / 120f);
        PlayerInfo.Get.PhysicalNum += diff;
        // The saved time moves forward only by whole 120-second steps, not to now. With last =
        // 1000 and now = 1230, diff is 1 and the saved time becomes 1120.
        PlayerInfo.Get.LastLoginSeconds = last + diff * 120;
        GameInfo.UpdateGameVersion();
    }
    // Update is called once per frame
    void Update()
    {

    }

    void Awake()
    {
        // FindGameObjectsWithTag returns only active objects, so the buttons are collected here
        // while still active and then hidden. OnSettingBtnClick depends on this array.
        menuBtnObjs = GameObject.FindGameObjectsWithTag("SettingMenuBtn");
        foreach (GameObject item in menuBtnObjs)
        {
            item.SetActive(false);
        }
        shadowObj.SetActive(false);
    }

    /// <summary>
    /// Login callback. On success it stores the server's player fields, asks for the basic user
    /// info and tools, and marks the run as logged in. On failure it registers a new user under the
    /// current UserName.
    /// </summary>
    void LoginBack(bool result, string nickName, int sqlId, int useType, int sceneId, int curMaxGate,int star, int activityPoint, int pvpWeekPoints, int pvpPoints)
    {
        if (result)
        {
            PlayerInfo.Get.UserName = nickName;
            PlayerInfo.Get.SqlId = sqlId;
            PlayerInfo.Get.SceneId = sceneId;
            PlayerInfo.Get.MaxGate = curMaxGate;
            PlayerInfo.Get.StarNum = star;
            PlayerInfo.Get.ActivityPoint = activityPoint;
            PlayerInfo.Get.PvpWeekPoints = pvpWeekPoints;
            PlayerInfo.Get.PvpPoints = pvpPoints;
            Server.Get.QueryUserBasisInfo();
            Server.Get.GetUserTool();
            isLogin = true;
        }
        else
        {
            bool noviceGuide = false;
            Server.Get.Register(RegisterBack, noviceGuide, PlayerInfo.Get.UserName);
        }
    }

    /// <summary>
    /// Register callback. After success it logs in again, so the flow goes back through LoginBack,
    /// which then follows the success branch if the login works.
    /// </summary>
    public void RegisterBack(bool result, string nickName, int sqlId, int useType, int sceneId, int curMaxGate, int star, int activityPoint, int pvpWeekPoints, int pvpPoints)
    {
        if (result)
        {
            PlayerInfo.Get.UserName = nickName;
            PlayerInfo.Get.SqlId = sqlId;
            PlayerInfo.Get.SceneId = sceneId;
            PlayerInfo.Get.MaxGate = curMaxGate;
            PlayerInfo.Get.StarNum = star;
            PlayerInfo.Get.ActivityPoint = activityPoint;
            PlayerInfo.Get.PvpWeekPoints = pvpWeekPoints;
            PlayerInfo.Get.PvpPoints = pvpPoints;
            Server.Get.Login(LoginBack);
        }
    }
    public void OnStartBtnClick()
    {
        LoadingMono.LoadingSceneAsync(LoadingMono.SceneName.MenuMain);
    }

    public void OnSettingBtnClick()
    {
        // The SettingBtn object must exist in the scene and must have a UITweener, because the
        // code uses the result without checking it.
        UITweener spin = GameObject.Find("SettingBtn").GetComponent<UITweener>();
        if (!isSettingClick)
        {
            spin.PlayForward();
            for (int i = 0; i < menuBtnObjs.Length; i++)
            {
                GameObject btn = menuBtnObjs[i];
                // Buttons are activated before their tweens play forward, because Awake hid them.
                btn.SetActive(true);

                UITweener[] tweens = btn.GetComponents<UITweener>();
                foreach (UITweener tween in tweens)
                {
                    tween.PlayForward();
                }
            }
            isSettingClick = true;
        }
        else
        {
            spin.PlayReverse();
            // Closing plays the tweens backwards in reverse order. It does not deactivate the
            // buttons; they stay active at the end of the reverse tween.
            for (int i = menuBtnObjs.Length - 1; i >= 0; i--)
            {
                GameObject btn = menuBtnObjs[i];
                UITweener[] tweens = btn.GetComponents<UITweener>();
                foreach (UITweener tween in tweens)
                {
                    tween.PlayReverse();
                }
            }
            isSettingClick = false;
        }
    }

    public void ChooseHero()
    {
        shadowObj.SetActive(true);
    }

    public void Back2Main()
    {
		shadowObj.SetActive(false);
    }

}
