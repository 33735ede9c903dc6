/*
 * Scene-level hub for the in-game pop-up panels. Each Show method opens a panel over the shared
 * backdrop and pauses the game. The private message handlers dispatch on the clicked object's name
 * to use tools, buy them from the store, leave for the main menu or retry, then close the panel
 * and release the backdrop. Because the backdrop is reference-counted, every backdrop Show must be
 * matched by one popBgPanel.Hide.
 */
using UnityEngine;

public class UIMessageController : MonoBehaviour
{
    private static UIMessageController instance;
    [SerializeField]
    private PausePanelMono pausePanel;
    [SerializeField]
    private SuccessPanelMono successPanel;
    [SerializeField]
    private FailPanelMono failPanel;
    [SerializeField]
    private HelpPanelMono helpPanel;
    [SerializeField]
    private AlertBgPanel popBgPanel;

    /// <summary>
    /// Returns null until this component's Awake has run, and a later Awake replaces the instance.
    /// </summary>
    public static UIMessageController Get
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// The panel fills itself before WindowUtils plays its open tween. The backdrop uses its
    /// UnTransparentSp variant.
    /// </summary>
    public void ShowSuccess() {
        successPanel.Show();
       WindowUtils.Show(successPanel.gameObject);
        popBgPanel.Show(true);
        GameControllerScene.Get.isPause = true;
    }

    public void ShowFail()
    {
        failPanel.Show();
        WindowUtils.Show(failPanel.gameObject);
        popBgPanel.Show(true);
        GameControllerScene.Get.isPause = true;
    }

    /// <summary>
    /// Reads activeSelf, so this stays true while the close tween started by Hide is still playing.
    /// </summary>
    public bool FailIsShow { get { return failPanel.gameObject.activeSelf; } }

    /// <summary>
    /// Help opens without WindowUtils; HelpPanelMono plays its own scale tween.
    /// </summary>
    public void ShowHelp(bool isWait=false)
    {
        helpPanel.Show(isWait);
        popBgPanel.Show(true);
        GameControllerScene.Get.isPause = true;

    }

    /// <summary>
    /// Called by the help panel when its countdown or wait ends; resumes play and shows the map.
    /// </summary>
    public void HideHelp()
    {
        helpPanel.Hide();
        popBgPanel.Hide();
        GameControllerScene.Get.isPause = false;
        MapController.Get.ShowMap();
    }

    public void ShowPause()
    {
        pausePanel.Show();
        WindowUtils.Show(pausePanel.gameObject);
        // Pause uses the transparent backdrop variant.
        popBgPanel.Show(false);
        GameControllerScene.Get.isPause = true;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void SendGameMessage(GameObject obj) {
        switch (obj.name)
        {
            case "PauseBtn":
                ShowPause();
                break;
            case "YanBtn":
                // While a guide is active, the eye tool works with no stock and is not consumed;
                // the guide step is advanced instead.
                if (PlayerInfo.Get.EyeNum > 0||GameInfo.isGuiding)
                {
                    MapController.Get.eye();
                    if (GameInfo.isGuiding)
                    {
                          GuideDialogMono.ClickOut();
                    }
                    else
                    {
                        PlayerInfo.Get.EyeNum--;
                    }
                    GameControllerScene.Get.updateProp();
                    // The new count is synced to the server under a fixed tool ID, and the result
                    // is ignored.
                    Server.Get.SyncTool(delegate (bool result) { }, "75001", PlayerInfo.Get.EyeNum);
                }
                else
                {
                    // With no stock the store dialog opens; after a successful purchase, only the
                    // prop display is refreshed here.
                    AlertStoreMono.Show(ITEM_TYPE.eye, delegate(bool isOk)
                    {
                        if (isOk)
                        {
                            AlertTipMono.Show("购买望远镜x3成功!");
                            GameControllerScene.Get.updateProp();
                        }
                    });
                }
                break;
            case "TimeBtn":
                if (PlayerInfo.Get.ClockNum > 0)
                {
                    // A clock adds 30 to the time and shows the change on the map, then one clock
                    // is consumed.
                    GameControllerScene.Get.updateTimeNum(30);
                    MapController.Get.ShowTimeChange(30);
                    PlayerInfo.Get.ClockNum--;
                    GameControllerScene.Get.updateProp();
                    Server.Get.SyncTool(delegate (bool result) { }, "75002", PlayerInfo.Get.ClockNum);
                }
                else
                {
                    AlertStoreMono.Show(ITEM_TYPE.clock, delegate(bool isOk)
                    {
                        if (isOk)
                        {
                            AlertTipMono.Show("购买闹钟x3成功!");
                            GameControllerScene.Get.updateProp();
                        }
                    });
                }
                break;
            case "CleanBtn":
                if (PlayerInfo.Get.CleanNum > 0)
                {

                    // A broom is consumed only when the waterfall obstacle is showing; otherwise a
                    // tip appears and nothing is spent.
                    if (MapController.Get.WaterfallSp.IsShow)
                    {
                        PlayerInfo.Get.CleanNum--;
                        MapController.Get.WaterfallSp.Hide();
                        GameControllerScene.Get.updateProp();
                        Server.Get.SyncTool(delegate (bool result) { }, "75003", PlayerInfo.Get.CleanNum);
                    }
                    else {
                        AlertTipMono.Show("没有障碍物!");
                    }
                }//扫地
                else
                {
                    AlertStoreMono.Show(ITEM_TYPE.clean, delegate(bool isOk)
                    {
                        if (isOk)
                        {
                            AlertTipMono.Show("购买扫把x3成功!");
                            GameControllerScene.Get.updateProp();
                        }
                    });
                }
                break;
        }
    }

    private void SuccessMessage(GameObject obj) {
        switch (obj.name)
        {
            case "CloseBtn":
                ShowMainMenu();
                GameInfo.succeStarCount = 0;
                break;
            case "NextBtn":
                GameInfo.succeStarCount = 0;
                ShowMainMenu();
                break;
            // Returns early, so the success panel and backdrop stay open.
            case "PublicBtn":
                GuideDialogMono.ClickOut();
                AlertTipMono.Show("敬请期待!");
                return;
        }
        popBgPanel.Hide();
        successPanel.Hide();
    }

    private void PauseMessage(GameObject obj) {
        switch (obj.name)
        {
            case "HomeBtn":
                if (GameInfo.isActivity)
                {
                    // The dialog answers later, but the pause panel and backdrop below close at
                    // once. On cancel, only the pause flag is cleared, so play resumes.
                    AlertMono.Show("警告","游戏中返回主菜单,则视为本次活动失败,是否继续退出?",delegate(bool isOk) {
                        if (isOk)
                        {
                            GameInfo.passResult = GameInfo.GamePassResult.stop;
                            ShowMainMenu();
                        }
                        else {
                            GameControllerScene.Get.isPause = false;
                        }
                    },"确定","取消");
                }
                else
                {
                    ShowMainMenu();
                    // Leaving a normal level costs 5 stamina.
                    PlayerInfo.Get.PhysicalNum -= 5;//退出发到失败
                }
                break;
            case "ContinueBtn":
                GameControllerScene.Get.isPause = false;
                break;
        }
        pausePanel.Hide();
        popBgPanel.Hide();
    }

    private void FailMessage(GameObject obj) {
        Debug.Log(obj.name);
        switch (obj.name) {
            case "CloseBtn":
                ShowMainMenu();
                break;
            case "TryBtn":
                // Retrying needs more than 5 stamina, so exactly 5 is refused. A refusal returns
                // before the panels close or any stamina is taken.
                if (PlayerInfo.Get.PhysicalNum > 5)
                {
                    MapController.Get.createMap(true);
                }
                else {
                    AlertTipMono.Show("体力不足!");
                    return;
                }
                break;
            case "ExitBtn":
                ShowMainMenu();
                break;
        }
        popBgPanel.Hide();
        failPanel.Hide();
        // Every path that reaches this line costs 5 stamina; for example, 6 before a retry leaves
        // 1.
        PlayerInfo.Get.PhysicalNum -= 5;//关闭
    }

    /// <summary>
    /// 返回主菜单
    /// </summary>
    private void ShowMainMenu() {
        Debug.LogWarning("Goto MainMenu");
        LoadingMono.LoadingSceneAsync(LoadingMono.SceneName.MenuMain);
    }
}
