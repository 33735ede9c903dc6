/*
 * Runs the monthly sign-in calendar. Each sign adds one to PlayerInfo's total, grants the reward
 * listed for that total and redraws the day icons. Start uses the last sign month and day to
 * decide whether the sign button is shown, and ReSignCheck, called after every change, decides
 * whether make-up signing is offered. A make-up sign goes through ReSignIn, which prices it and
 * opens a confirm dialog, and then positiveCallBack, which charges that price and signs one more
 * day. Clicking a day shows its rewards, and a marker icon slides above the last signed day and
 * bobs there.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 签到
/// </summary>
public class SignIn : MonoBehaviour
{
    /// <summary>
    /// 签到整体界面
    /// </summary>
    public GameObject SignInPanel;
    /// <summary>
    /// 签到按钮
    /// </summary>
    public GameObject SignBtn;
    /// <summary>
    /// 补签按钮
    /// </summary>
    public GameObject ReSignBtn;
    /// <summary>
    /// 已签到转态
    /// </summary>
    public GameObject CloseSignBtn;
    /// <summary>
    /// 签到节点集
    /// </summary>
    public GameObject[] signBtns;
    /// <summary>
    /// 太阳符号组件
    /// </summary>
    public GameObject waveIcon;

    private TweenScale MainSignTween;
    private bool signTweenPlayForward = true;

    /// <summary>
    /// Replaced in Start by the number of day buttons.
    /// </summary>
    private int totalLen = 30;

    /// <summary>
    /// Price computed by ReSignIn and charged by positiveCallBack when the dialog is confirmed; it
    /// is static, so it holds between those two calls.
    /// </summary>
    private static int ResignCostGold = 100;
    /// <summary>
    /// 有宝箱的几天
    /// </summary>
    private int[] awardGates = new int[] { 5, 11, 18, 26 };

    private int basisResignGoldNum = 100;
    private float growRate = 1.1f;
    // Use this for initialization

    private bool isStart = true;
    void Start()
    {
        isStart = true;
        // The calendar length is the number of day buttons, not a fixed 30.
        totalLen = signBtns.Length;
        // Once every day in the calendar is signed, the sign button stays hidden for the rest of
        // that month.
        if (PlayerInfo.Get.TotalSignInDays == totalLen && TimeUTCUtils.MonthOfYear == PlayerInfo.Get.LastSignMonth)
        {
            SignBtn.SetActive(false);
            CloseSignBtn.SetActive(true);
        }
        else if (TimeUTCUtils.MonthOfYear == PlayerInfo.Get.LastSignMonth &&
                TimeUTCUtils.DayOfMonth == PlayerInfo.Get.LastSignDay)
        {
            SignBtn.SetActive(false);
            CloseSignBtn.SetActive(true);
        }
        else
        {
            SignBtn.SetActive(true);
            CloseSignBtn.SetActive(false);
        }

        ReSignCheck();
        SignInPanel.SetActive(false);
    }
    /// <summary>
    /// 检查是否需要补签
    /// </summary>
    private void ReSignCheck()
    {
        // Make-up signing is offered only after today is signed and while the total is still
        // behind the day of the month and the calendar's length. For example, on day 10 with 7
        // signed, three make-ups remain.
        if (TimeUTCUtils.MonthOfYear == PlayerInfo.Get.LastSignMonth &&
                TimeUTCUtils.DayOfMonth == PlayerInfo.Get.LastSignDay &&
              PlayerInfo.Get.TotalSignInDays < TimeUTCUtils.DayOfMonth && PlayerInfo.Get.TotalSignInDays < totalLen)
        {
            ReSignBtn.SetActive(true);
        }
        else
        {
            ReSignBtn.SetActive(false);
        }
    }

    void Awake()
    {
        // When a move tween ends, this handler starts the marker bobbing at its new spot.
        waveIcon.GetComponent<TweenPosition>().AddOnFinished(() => onMoveTargetOver());
        foreach (var tmpBtn in signBtns)
        {
            // Each day button gets a listener that passes the clicked button to ShowTipClick.
            tmpBtn.AddComponent<UIEventListener>();
            UIEventListener.Get(tmpBtn).onClick = ShowTipClick;
        }
    }
    /// <summary>
    /// 点击显示提示信息
    /// </summary>
    /// <param name="btn"></param>
    void ShowTipClick(GameObject btn)
    {
        // The day number is the button name with "item" removed, so "item7" gives 7; any other
        // name format makes int.Parse throw.
        int day = int.Parse(btn.name.Replace("item", string.Empty));
        ShowTip(day, true, btn.transform.position);
    }

    /// <summary>
    /// ISDTIP为true时显示3D提示，false时显示飘框
    /// </summary>
    /// <param name="day"></param>
    /// <param name="isDTip"></param>
    /// <param name="site"></param>
    /// <param name="msg"></param>
    void ShowTip(int day, bool isDTip, Vector3 site, string msg = "")
    {
        // The day number is used directly as the key into the sign-in reward table.
        GameRegister register = QGameDataMgr.Get.FindValue<GameRegister>(GAME_DATA_TYPE.eGameRegister, day);

        System.Collections.ArrayList imgIds = new System.Collections.ArrayList();
        System.Collections.ArrayList totalnums = new System.Collections.ArrayList();
        for (int i = 0; i < register.toolIDs.Length; i++)
        {
            // A tool id of 0 marks an empty reward slot.
            if (register.toolIDs[i] == 0)
            {
                continue;
            }
            GameToolID toolID = QGameDataMgr.Get.FindValue<GameToolID>(GAME_DATA_TYPE.eGameToolId, register.toolIDs[i]);

            if (isDTip)
            {
                imgIds.Add(toolID.imgID);
                totalnums.Add(register.amounts[i]);
            }
            else
            {
                // Each reward is appended directly to msg with no separator, as the name, then
                // "x", then the amount.
                msg += toolID.name + "x" + register.amounts[i];
            }
        }

        if (isDTip)
        {
            SignInTipMono.Show(imgIds, totalnums, site);
        }
        else
        {
            AlertTipMono.Show(msg);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// 刷新
    /// </summary>
    void ShaderAllIcon()
    {
        GameRegister[] registers = QGameDataMgr.Get.GetValues<GameRegister>(GAME_DATA_TYPE.eGameRegister);
        for (int i = 0; i < registers.Length; i++)
        {
            GameRegister register = registers[i];
            GameToolID toolID = QGameDataMgr.Get.FindValue<GameToolID>(GAME_DATA_TYPE.eGameToolId, register.ID);
            // Days before the total use imgID1 and later days use imgID0: with 3 signed, buttons 0
            // to 2 show the first image and the rest the second. The loop indexes signBtns by
            // entry position, so there must be a button for each entry.
            string icon = i < PlayerInfo.Get.TotalSignInDays ? toolID.imgID1 : toolID.imgID0;
            //设置按钮turn
            signBtns[i].GetComponent<UISprite>().spriteName = icon;
            signBtns[i].GetComponent<UIButton>().normalSprite = icon;
        }
        GameObject btn = signBtns[0];
        // With nothing signed, the marker goes over the first button.
        if (PlayerInfo.Get.TotalSignInDays > 0)
        {
            btn = signBtns[PlayerInfo.Get.TotalSignInDays - 1];
        }

        float x = btn.transform.localPosition.x;
        // Places the marker's centre just above the button: a button at y 0 that is 80 tall, with
        // a 40-tall marker, gives y 60.
        float y = btn.transform.localPosition.y + btn.GetComponent<UISprite>().localSize.y / 2 + waveIcon.GetComponent<UISprite>().localSize.y / 2;

        if (isStart)
        {
            isStart = false;
            waveIcon.transform.localPosition = new Vector3(x, y, 0);
            // The first redraw places the marker directly and passes false, so the bob starts even
            // if the tween is already PingPong.
            onMoveTargetOver(false);
        }
        else
        {
            TweenPosition tween = waveIcon.GetComponent<TweenPosition>();
            tween.from = waveIcon.transform.localPosition;
            tween.to = new Vector3(x, y, 0);
            // Later redraws slide the marker once over 1.2 seconds, and the finish handler then
            // starts the bob.
            tween.method = UITweener.Method.EaseIn;
            tween.duration = 1.2f;
            tween.style = UITweener.Style.Once;
            tween.PlayForward();
        }

        ReSignCheck();
    }

    void onMoveTargetOver(bool isOut = true)
    {
        TweenPosition tween = waveIcon.GetComponent<TweenPosition>();

        // Calls from the finish handler return early while the tween is already PingPong, so the
        // bob is not rebuilt.
        if (tween.style == UITweener.Style.PingPong && isOut)
        {
            return;
        }

        Vector3 pos = waveIcon.transform.localPosition;
        tween.from = pos;
        // Bobs 10 units down and back from the current position.
        tween.to = new Vector3(pos.x, pos.y - 10, 0);
        tween.method = UITweener.Method.EaseIn;
        tween.duration = 0.6f;
        tween.style = UITweener.Style.PingPong;
        tween.PlayForward();
    }


    /// <summary>
    /// 打开主界面
    /// </summary>
    public void OpenSignInPanle()
    {
        SignInPanel.SetActive(true);
        MainSignTween = SignInPanel.GetComponentInChildren<TweenScale>();
        // The panel opens over 0.2 seconds and closes over 0.1.
        MainSignTween.duration = 0.2f;
        MainSignTween.PlayForward();
        signTweenPlayForward = true;
        ShaderAllIcon();
    }
    /// <summary>
    /// 关闭主界面
    /// </summary>
    public void CloseSignInPanel()
    {
        MainSignTween.duration = 0.1f;
        MainSignTween.PlayReverse();
        signTweenPlayForward = false;
    }
    /// <summary>
    /// 关闭背景阴影
    /// </summary>
    public void CloseShadow()
    {
        // Hides the panel only after CloseSignInPanel has requested the reverse tween.
        if (!signTweenPlayForward)
        {
            SignInPanel.SetActive(false);
        }
    }
    /// <summary>
    /// 获取
    /// </summary>
    void getReward()
    {
        // Grants the entry matching the new total, so the fifth signed day grants entry 5.
        if (PlayerInfo.Get.TotalSignInDays > 0)
        {
            GameRegister register = QGameDataMgr.Get.FindValue<GameRegister>(GAME_DATA_TYPE.eGameRegister, PlayerInfo.Get.TotalSignInDays);
            for (int i = 0; i < register.toolIDs.Length; i++)
            {
                int toolID = register.toolIDs[i];
                if (toolID == 0)
                {
                    continue;
                }
                int amount = register.amounts[i];
                // Tool ids are cast to ITEM_TYPE; ids outside the five handled cases grant
                // nothing.
                switch ((ITEM_TYPE)toolID)
                {
                    case ITEM_TYPE.gold:
                        PlayerInfo.Get.GlodNum += amount;
                        break;
                    case ITEM_TYPE.eye:
                        PlayerInfo.Get.EyeNum += amount;
                        break;
                    case ITEM_TYPE.clock:
                        PlayerInfo.Get.ClockNum += amount;
                        break;
                    case ITEM_TYPE.clean:
                        PlayerInfo.Get.CleanNum += amount;
                        break;
                    case ITEM_TYPE.key:
                        PlayerInfo.Get.ActivitieKeys += amount;
                        break;
                }
            }

            ShowTip(PlayerInfo.Get.TotalSignInDays, false, default(Vector3), "获得");
            // Sends the new gold total and sign count to the server without a callback.
            Server.Get.UpdateGoldNums(null, PlayerInfo.Get.GlodNum, PlayerInfo.Get.TotalSignInDays);
        }
    }
    /// <summary>
    /// 签到
    /// </summary>
    public void SignInToday()
    {

        int currentMonth = TimeUTCUtils.MonthOfYear;
        int currentDay = TimeUTCUtils.DayOfMonth;
        int lastSignMonth = PlayerInfo.Get.LastSignMonth;
        int lastSignDay = PlayerInfo.Get.LastSignDay;

        // A new month restarts the count at 1, and a new day in the same month adds one. Signing
        // again on the same day changes nothing, but the sign button is still hidden.
        if (currentMonth != lastSignMonth)
        {
            // The date is stored before getReward and the redraw, both of which read the updated
            // total.
            PlayerInfo.Get.LastSignDay = currentDay;
            PlayerInfo.Get.LastSignMonth = currentMonth;
            PlayerInfo.Get.TotalSignInDays = 1;
            getReward();
            ShaderAllIcon();
        }
        else if (currentDay != lastSignDay)
        {
            PlayerInfo.Get.TotalSignInDays += 1;
            PlayerInfo.Get.LastSignDay = currentDay;
            getReward();
            ShaderAllIcon();
        }

        SignBtn.SetActive(false);
        CloseSignBtn.SetActive(true);

        ReSignCheck();
    }
    /// <summary>
    /// 确定按钮的回调
    /// </summary>
    /// <param name="isOK"></param>
    public void positiveCallBack(bool isOK)
    {
        if (!isOK)
        {
            return;
        }

        // Each make-up adds one day and charges the price stored by the last ReSignIn.
        PlayerInfo.Get.TotalSignInDays += 1;
        PlayerInfo.Get.GlodNum -= ResignCostGold;
        PlayerInfo.Get.ResignTimes++;
        getReward();
        ShaderAllIcon();

        // Hides the sign button once the total reaches today's date: on day 10 with 9 signed, one
        // make-up brings the total to 10.
        if (PlayerInfo.Get.TotalSignInDays >= TimeUTCUtils.DayOfMonth)
        {
            SignBtn.SetActive(false);
            CloseSignBtn.SetActive(true);
        }

        ReSignCheck();
    }

    /// <summary>
    /// 取消按钮的回调
    /// </summary>
    public void negativeCallBack()
    {
    }

    public void ReSignIn()
    {

        // The make-up counter restarts on the first make-up of each new day.
        if (PlayerInfo.Get.LastResignMonth != TimeUTCUtils.MonthOfYear ||
          PlayerInfo.Get.LastResignDay != TimeUTCUtils.DayOfMonth)
        {
            PlayerInfo.Get.LastResignMonth = TimeUTCUtils.MonthOfYear;
            PlayerInfo.Get.LastResignDay = TimeUTCUtils.DayOfMonth;
            PlayerInfo.Get.ResignTimes = 0;
        }
        // The price grows by 10% per make-up on the same day and is truncated: 0 make-ups give
        // 100, 1 gives 110, 2 gives 121, 3 gives 133.
        ResignCostGold = (int)(basisResignGoldNum * (Mathf.Pow(growRate, PlayerInfo.Get.ResignTimes)));

        // The confirm dialog opens only when the player can pay; otherwise a tip shows the price.
        if (PlayerInfo.Get.GlodNum >= ResignCostGold)
        {
            AlertMono.Show("签到", UIMessageUtils.GetMessage(GameUIMessage.SIGN_IN_WILL_FULL, ResignCostGold),
                   positiveCallBack, "确定", "取消");
        }
        else
        {
            AlertTipMono.Show(UIMessageUtils.GetMessage(GameUIMessage.SIGN_IN_UNFULL, ResignCostGold));
        }
    }
}
