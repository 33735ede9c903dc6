/*
 * Builds the level-complete panel and applies its rewards. From the scene controller's remaining
 * time it formats the time text and derives one to three stars. It then pays out the award set for
 * that star count: gold always, activity points in activity mode, or a tool item otherwise.
 * Finally it animates the stars, stores them on the player and, in normal play, reports them to
 * the server.
 */
using UnityEngine;

public class SuccessPanelMono : MonoBehaviour {

    [SerializeField]
    private UILabel msgLbl,glodLbl,passLbl;
    [SerializeField]
    private SuccessStarsMono starts;
    [SerializeField]
    private UISprite toolSp;
    [SerializeField]
    private UILabel toolLbl;
    [SerializeField]
    private UILabel codeLbl;

    void Start()
    {

    }
	
    // Update is called once per frame
    void Update()
    {
	
    }

    public void Show() {
        GameInfo.passResult = GameInfo.GamePassResult.success;
        int leftTime = GameControllerScene.Get.timeStep;
        int minute = leftTime / 60;
        int second = leftTime % 60;
        string timeMsg = string.Empty;
        // Minutes are shown only when non-zero: 45 s shows "45", 5 s shows "05", and 125 s shows
        // "02:05".
        if (minute == 0)
        {
            timeMsg = string.Empty;
        }
        else if (minute < 10)
        {
            timeMsg = "0" + minute+":";
        }
        else { timeMsg = minute + ":"; }
        if(second>9){
            timeMsg += string.Empty + second;
        }else{
            timeMsg = timeMsg + "0" + second;
        }
       
        msgLbl.text = "剩余时间:" + timeMsg;
        gameObject.SetActive(true);
        QDataPassItem pi = MapController.Get.PassItem;
        // Stars scale with the fraction of the level's initial time left, rounded up and clamped
        // to 1..3. For example, 50 s left of 120 gives 50/120*3 = 1.25, so 2 stars.
        int starCount = Mathf.CeilToInt((float)leftTime / (float)pi.initTime * 3);
        if (starCount > 3) starCount = 3; else if (starCount < 1) starCount = 1;
        GameInfo.succeStarCount = starCount;
        toolSp.gameObject.SetActive(false);
        toolLbl.gameObject.SetActive(false);
        codeLbl.gameObject.SetActive(false);
        // awards is indexed by star count minus one, so it needs at least three entries.
        DataPassAward pawards = pi.awards[starCount - 1];
        for (int i = 0; i < pawards.types.Length; i++)
        {
            ITEM_TYPE type = pawards.types[i];
            if (ITEM_TYPE.NONE == type)
            {
                continue;
            }
            else if (type == ITEM_TYPE.gold)
            {
                // The gold shown and added is the gold collected in play plus the award amount.
                glodLbl.text = "+" + (GameControllerScene.Get.GlodCount + pawards.nums[i]);
                PlayerInfo.Get.GlodNum += GameControllerScene.Get.GlodCount + pawards.nums[i];
            }
            else if (GameInfo.isActivity)
            {//如果是活动的话
                // In activity mode only code entries are paid, and other non-gold types are
                // skipped. Activity points are sent to the server, and the returned value replaces
                // the local ActivityPoint.
                if (type == ITEM_TYPE.code)
                {
                    codeLbl.gameObject.SetActive(true);
                    codeLbl.text = "积分:" + pawards.nums[i];
                    PlayerInfo.Get.ActivitySumCodes += pawards.nums[i];
                    Server.Get.UpdateActivityPoints(delegate(int activitypoint, int totalpoint)
                    {
                        PlayerInfo.Get.ActivityPoint = activitypoint;
                    }, pawards.nums[i]);
                }
            }
            else
            {
                // There is one tool sprite and one label, so with several tool entries the last
                // one processed is the one displayed.
                toolSp.gameObject.SetActive(true);
                toolLbl.gameObject.SetActive(true);
                string toolImgID = QGameDataMgr.Get.FindValue<GameToolID>(GAME_DATA_TYPE.eGameToolId, (int)type).imgID;
                switch (type)
                {
                    case ITEM_TYPE.eye:
                        PlayerInfo.Get.EyeNum += pawards.nums[i];
                        break;
                    case ITEM_TYPE.clock:
                        PlayerInfo.Get.ClockNum += pawards.nums[i];
                        break;
                    case ITEM_TYPE.clean:
                        PlayerInfo.Get.CleanNum += pawards.nums[i];
                        break;
                }
                toolSp.spriteName = toolImgID;
                toolLbl.text = "x" + pawards.nums[i];
            }
        }
        passLbl.text = "第" + pi.name + "关";
        starts.setStar(starCount);
        PlayerInfo.Get.SetPassStar(GameInfo.passID, starCount);
        if (!GameInfo.isActivity)
        {
            Server.Get.GetGateAward(GameInfo.passID, starCount);
        }

        if (GameInfo.isGuide && GameInfo.passID == 1)
        {
            GuideDialogMono.Show(110019, null);
        }
    }

    public void Hide()
    {
        WindowUtils.Hide(gameObject, delegate(UITweener tween)
        {
            gameObject.SetActive(false);
            Destroy(tween);
        });
    }
}
