/*
 * Opens and closes two activity popups, a lottery wheel and a gift pack, inside one shared panel.
 * Opening activates the panel and the container and plays its scale tween forward. Closing plays
 * the tween in reverse and clears that container's flag, and notifyFinishShadow then hides the
 * panel together with whichever container has the cleared flag. Buying the gift asks for
 * confirmation in a message box and adds three of each item after a successful payment.
 */
using UnityEngine;
using LitJson;

public class MyActivity : MonoBehaviour
{
    public GameObject ActivityPanel;
    public GameObject LotteryContainer;//转盘抽奖
    public GameObject GiftContainer;//礼包购买

    private TweenScale LotterTweener;
    private bool LotterTweenerPlayFowrard = true;
    private TweenScale GiftTweener;
    private bool GiftTweenerPlayFowrard = true;

    // Use this for initialization
    void Start()
    {
        LotterTweener = LotteryContainer.GetComponent<TweenScale>();
        LotterTweenerPlayFowrard = true;

        GiftTweener = GiftContainer.GetComponent<TweenScale>();
        GiftTweenerPlayFowrard = true;
        ActivityPanel.SetActive(false);
        LotteryContainer.SetActive(false);
        GiftContainer.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    ///开始转盘抽奖
    /// </summary>
    public void startLottery()
    {
        ActivityPanel.SetActive(true);
        LotteryContainer.SetActive(true);

        LotterTweener = LotteryContainer.GetComponent<TweenScale>();
        LotterTweener.PlayForward();
        LotterTweenerPlayFowrard = true;
    }

    public void exitLottery()
    {
        // GameObject.Find looks the box up by name among active objects, and this line swaps back
        // the sprite that clickLotteryBtn set.
        GameObject.Find("Box").GetComponent<UISprite>().spriteName = "60130";

        LotterTweener.PlayReverse();
        LotterTweenerPlayFowrard = false;
    }
    public void clickLotteryBtn(GameObject Box)
    {
        Box.GetComponent<UISprite>().spriteName = "60131";
    }
    //开始网购礼包
    public void startGift()
    {
        ActivityPanel.SetActive(true);
        GiftContainer.SetActive(true);

        GiftTweener = GiftContainer.GetComponent<TweenScale>();
        GiftTweener.PlayForward();
        GiftTweenerPlayFowrard = true;
    }

    public void exitGift()
    {
        GiftTweener.PlayReverse();
        GiftTweenerPlayFowrard = false;
    }

    public void acceptGift()
    {
        //创建弹窗
        GameObject Dialog = (GameObject)Instantiate(Resources.Load("Prefabs/GMessageBox"));
        // AddChild places a copy under this object, so the temporary instance is destroyed on the
        // next line.
        GameObject DialoginParent = NGUITools.AddChild(gameObject, Dialog);
        DestroyImmediate(Dialog);
        GMsgBox gMsg = DialoginParent.GetComponent<GMsgBox>();
        gMsg.setTitle("提示");
        gMsg.setMessage("是否花费8元购买礼包？");
        gMsg.SetPositiveButton("确定", positiveCallBack);
    }

    public void positiveCallBack()
    {
        MoneyUtils.Pay(MoneyUtils.Money_Code.Gift, (isSuccess, msg, param) =>
        {
            if (isSuccess)
            {
                // Only a successful payment changes the inventory and shows a tip; a failure shows
                // nothing.
                PlayerInfo.Get.EyeNum += 3;
                PlayerInfo.Get.ClockNum += 3;
                AlertTipMono.Show("成功购买望远镜x3,闹钟x3");
            }
        });
    }

    public void notifyFinishShadow()
    {
        // The lottery flag is checked first. Each flag is set back to true after hiding, so a
        // later call does not hide that container again.
        if (!LotterTweenerPlayFowrard)
        {
            ActivityPanel.SetActive(false);
            LotteryContainer.SetActive(false);
            LotterTweenerPlayFowrard = true;
        }
        else if (!GiftTweenerPlayFowrard)
        {
            ActivityPanel.SetActive(false);
            GiftContainer.SetActive(false);
            GiftTweenerPlayFowrard = true;
        }
    }


}
