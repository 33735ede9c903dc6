/*
 * Keeps the home screen header in step with PlayerInfo by refreshing the gold, star and stamina
 * labels each frame. While stamina is below 30, a countdown restores one point each time it runs
 * out. The countdown and its last timestamp are static, so they carry over to the next instance of
 * this header. OpenSentFullEnergy shows the full-stamina panel and closeSetnFullEnergy tweens it
 * away, but only closeShadow hides it, and only after that reverse has been requested. BuyEnergy
 * pays through MoneyUtils and sets stamina to 30 on success.
 */
using UnityEngine;

/// <summary>
/// 游戏首页界面最上坊
/// </summary>
public class MainHeadMono : MonoBehaviour {

    [SerializeField]
    private UILabel
        goldLbl,
        leftTimeBar,
        physicalLbl,
        starNum,
        setFullInfo;

    [SerializeField]
    private UISprite addEnergyBtn;

    /// <summary>
    /// 体力值倒计时
    /// </summary>
    private static float leftSeconds = 120f;

    public GameObject SentFullEnergyPanel;
    private TweenPosition setFullTween;

    private int glod;
    private int physical;
    private bool setFullPlayForward = true;

    /// <summary>
    /// Timestamp of the last countdown step; Start resets it so time from before this header
    /// existed is not subtracted.
    /// </summary>
    private static long preSeconds;

    // Use this for initialization
    void Start()
    {
        glod = PlayerInfo.Get.GlodNum;
        physical = PlayerInfo.Get.PhysicalNum;
        starNum.text = PlayerInfo.Get.StarNum + string.Empty;
        physicalLbl.text = physical + "/30";
        goldLbl.text = glod.ToString();
        leftTimeBar.text = parseToMin2Sec(leftSeconds);
        preSeconds = TimeUTCUtils.UniversalTime;
        /**set full**/
        setFullTween = SentFullEnergyPanel.GetComponentInChildren<TweenPosition>();
        // Cleared by closeSetnFullEnergy and set again on open; closeShadow reads it to decide
        // whether to hide the panel.
        setFullPlayForward = true;
        SentFullEnergyPanel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        //首页同步显示金币
        if (glod != PlayerInfo.Get.GlodNum)
        {
            glod = PlayerInfo.Get.GlodNum;
            goldLbl.text = glod.ToString();
        }
        physical = PlayerInfo.Get.PhysicalNum;
        if (physical < 30)
        {
            addEnergyBtn.gameObject.SetActive(true);
            leftTimeBar.gameObject.SetActive(true);
            long nowSeconds = TimeUTCUtils.UniversalTime;
            // Subtracts the whole time difference since the previous frame: 120 with a difference
            // of 3 becomes 117, shown as "01:57".
            leftSeconds -= (nowSeconds - preSeconds) * 1f;

            if (leftSeconds <= 0f)
            {
                // Adds a single point and restarts the countdown at 120. Because physical still
                // holds the value read at the top of this frame, the label shows the new count on
                // the next frame.
                PlayerInfo.Get.PhysicalNum++;
                leftSeconds = 120f;
                physicalLbl.text = physical + "/30";
                PlayerInfo.Get.LastLoginSeconds = TimeUTCUtils.UniversalTime;
            }
            leftTimeBar.text = parseToMin2Sec(leftSeconds);
            preSeconds = nowSeconds;
            physicalLbl.text = physical + "/30";
        }
        else
        {
            addEnergyBtn.gameObject.SetActive(false);
            physicalLbl.text = "满";
            leftTimeBar.gameObject.SetActive(false);
            // Keeps the timestamp current while stamina is full, so dropping below 30 later counts
            // from that moment and not from when stamina became full.
            preSeconds = TimeUTCUtils.UniversalTime;
        }

        starNum.text = PlayerInfo.Get.StarNum + string.Empty;

    }
    /// <summary>
    /// 体力倒计时方法 
    /// </summary>
    /// <param name="leftTime"></param>
    /// <returns></returns>
    private string parseToMin2Sec(float leftTime)
    {
        // Truncates the fraction, then splits the result into zero-padded minutes and seconds:
        // 125.7 becomes 125, shown as "02:05".
        int totalSeconds = (int)leftTime;
        int minutes = totalSeconds / 60;
        totalSeconds = totalSeconds % 60;
        return minutes.ToString("D2") + ":" + totalSeconds.ToString("D2");
    }
    /// <summary>
    /// 显示体力全满界面
    /// </summary>
    public void OpenSentFullEnergy()
    {
        SentFullEnergyPanel.SetActive(true);
        setFullInfo.text = "当前体力" + PlayerInfo.Get.PhysicalNum + "/30";
        setFullTween = SentFullEnergyPanel.GetComponentInChildren<TweenPosition>();
        setFullTween.PlayForward();
        setFullPlayForward = true;
    }
    /// <summary>
    /// 关闭体力全满界面
    /// </summary>
    public void closeSetnFullEnergy()
    {
        setFullTween.PlayReverse();
        setFullPlayForward = false;
    }
    /// <summary>
    /// 充值体力
    /// </summary>
    public void BuyEnergy()
    {
        MoneyUtils.Pay(MoneyUtils.Money_Code.PhysicalNum_Full, (isSuccess, msg, param) =>
        {
            if (isSuccess)
            {
                PlayerInfo.Get.PhysicalNum = 30;
                setFullInfo.text = "当前体力" + PlayerInfo.Get.PhysicalNum + "/30";
                AlertTipMono.Show("体力补满！");
            }
            else
            {
                AlertTipMono.Show("补充失败!");
            }
        });
    }
    /// <summary>
    /// 关闭体力全满界面的阴影界面
    /// </summary>
    public void closeShadow()
    {
        // Hides the panel only if the last request was the reverse tween; a call while the panel
        // is opening leaves it shown.
        if (!setFullPlayForward)
        {
            SentFullEnergyPanel.SetActive(false);
        }
    }

}
