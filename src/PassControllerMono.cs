/*
 * Builds the level-select map and keeps the hero marker on the newest playable pass. Awake
 * registers the object as the static Get instance. Start stacks cloned Middle segments above
 * bottom and puts top above the last one. Bottom and the segments call AddComToChild from their
 * own Start, which hands out pass data in call order. The first slot left over after every pass is
 * assigned triggers setMaxScroll, which scrolls to the highest cleared pass and calls CheckHero.
 * The static lastPrevPassID outlives this object, so when the newest pass has changed since the
 * last visit, the hero slides from the old pass to the new one.
 */
using UnityEngine;

public class PassControllerMono : MonoBehaviour {
    [SerializeField]
	private GameObject bottom;
    [SerializeField]
    private GameObject top;
    [SerializeField]
    private UIScrollView scroll;
    [SerializeField]
    private UIGrid grid;
    [SerializeField]
    private UIScrollBar scrollBar;
    [SerializeField]
    private GameObject hero;
    private GameObject[] passItems;
    private GameObject lastItem;   //最后一个
    private QDataPassItem[] items;
    private int index;
    private bool isSetMax = false;
    /// <summary>
    /// This holds the pass the hero stood on last time. It stays 0 until CheckHero first runs.
    /// </summary>
    private static int lastPrevPassID = 0;   

    private static PassControllerMono instance = null;    
    public static PassControllerMono Get
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;        
    }

	// Use this for initialization
	void Start () {
        isSetMax = false;
        this.scroll.onStoppedMoving = onStoppedMoving;
        this.hero.GetComponent<TweenPosition>().AddOnFinished(CheckHeroTween);
        createPassItems();
        if (GameInfo.passID == 4 && GameInfo.isGuide && GameInfo.passResult == GameInfo.GamePassResult.success)
            GuideDialogMono.Show(110030);

        //游戏检测版本
        GameInfo.UpdateGameVersion();
        if (GameInfo.MaxGameVersion != string.Empty && GameInfo.MaxGameVersion != GameInfo.GameVersion)
            GameUpdateAlertMono.Show();
    }

    void onStoppedMoving()
    {
        Debug.Log(scrollBar.value);
    }
    void OnDestroy()
    {
        instance = null;
    }
	/// <summary>
	/// 创建Item
	/// </summary>
	void createPassItems()
	{
        index = 0;
        items = QGameDataMgr.Get.GetPasss();
        passItems = new GameObject[items.Length];
        bottom.gameObject.SetActive(true);
        top.gameObject.SetActive(true);
        // One segment is made per six passes, minus one. For example, 20 passes gives ceil(3.33) =
        // 4, so 3 Middle clones go between bottom and top.
        int count = (int)Mathf.Ceil(items.Length / 6.0f);
        count--;//少创建一个 上去下来中间的创建数量求公式 inverse =total/6-1+2  -1 - 2 +1

        lastItem = bottom;
        for (int i=0; i < count; i++)
        {
            GameObject obj =(GameObject) Resources.Load("Prefabs/Menu/Middle");
            obj = (GameObject)GameObject.Instantiate(obj);
            obj.name = "Middle_" + i;
            obj.transform.parent = bottom.transform.parent;
            obj.transform.localScale = new Vector3(1, 1, 1);
            Vector3 crrPos = new Vector3(-17, 0, 0);            
            // Each segment sits above the previous one by half of each height, less 45 so they
            // overlap. With two pieces 400 high and the previous one at y 0, the new one lands at
            // y 355.
            crrPos.y = lastItem.transform.localPosition.y + lastItem.GetComponent<UISprite>().height / 2 + obj.GetComponent<UISprite>().height / 2 - 45;
            obj.transform.localPosition = crrPos;
            lastItem = obj;                
        }

        //top
        Vector3 site = new Vector3(-22, 0, 0);        
        // The top piece overlaps the last segment by 50 rather than 45.
        site.y = lastItem.transform.localPosition.y + lastItem.GetComponent<UISprite>().height / 2 + top.GetComponent<UISprite>().height / 2 - 50;
        top.transform.localPosition = site;
	}

    public void UpdateItems()
    {
        // This does nothing until setMaxScroll has run, which happens only once every pass has a
        // slot.
        if (!this.isSetMax)
            return;
        for(int i=0;i<passItems.Length;i++)
        {
            PassItemMono item = passItems[i].GetComponent<PassItemMono>();
            item.updateStars();
        }
        CheckHero();
    }

    /// <summary>
    /// 设置缓动矩阵最大值
    /// </summary>
    void setMaxScroll()
    {
        if (isSetMax)
            return;
        isSetMax = true;
        // With no pass cleared yet (MaxPassID 0), scrolling targets MinPassID.
        QDataPassItem item = QGameDataMgr.Get.FindPassData(PlayerInfo.Get.MaxPassID==0? 
            QGameDataMgr.MinPassID:PlayerInfo.Get.MaxPassID);
        // Pass names are parsed as 1-based slot numbers, so a pass named 7 maps to passItems[6].
        GameObject maxGate = passItems[int.Parse(item.name) - 1];
        Vector3 maxCrrPos = GetGridChildPostion(maxGate,maxGate.transform.localPosition);
        // The scrollable range is the bottom and top y positions plus half of each sprite's
        // height, minus the panel's visible height.
        float maxHeight = bottom.transform.localPosition.y + top.transform.localPosition.y;
        maxHeight += bottom.GetComponent<UISprite>().height / 2;
        maxHeight += top.GetComponent<UISprite>().height / 2;
        maxHeight -= this.scroll.gameObject.GetComponent<UIPanel>().GetViewSize().y;

        Debug.Log("maxGateLocalPostion:" + maxGate.transform.localPosition.y + " Global:" + maxCrrPos.y + " maxHeight:" + maxHeight);
        // The gate's height becomes a fraction of that range, capped at 1 and inverted for the
        // bar. For example, a gate at y 300 with a range of 1200 gives 0.25, so the bar is set to
        // 0.75.
        float value = maxCrrPos.y / maxHeight;
        if (value > 1)
            value = 1;
        value = 1 - value;
        scrollBar.value = value;
        CheckHero();
    }
    void CheckHero()
    {
        // The target is the pass after the highest cleared one, capped at MaxPassID.
        int newPassID = PlayerInfo.Get.MaxPassID < QGameDataMgr.MaxPassID ? PlayerInfo.Get.MaxPassID + 1 : QGameDataMgr.MaxPassID;
        // On the first check, or when the target is unchanged, the hero is placed 100 above the
        // target gate and starts bobbing.
        if (PassControllerMono.lastPrevPassID == 0 || PassControllerMono.lastPrevPassID == newPassID)
        {
            lastPrevPassID = newPassID;
            QDataPassItem item = QGameDataMgr.Get.FindPassData(newPassID);
            GameObject maxGate = passItems[int.Parse(item.name) - 1];
            Vector3 maxCrrPos = GetGridChildPostion(maxGate, maxGate.transform.localPosition);
            maxCrrPos.y += 100;
            this.hero.gameObject.transform.localPosition = maxCrrPos;
            //hero 微动
            CheckHeroTween();
        }
        else
        {            
            // Otherwise the hero starts at the remembered pass, and the tween below moves it to
            // the new one.
            QDataPassItem item = QGameDataMgr.Get.FindPassData(lastPrevPassID);//记录的最后id
            GameObject maxGate = passItems[int.Parse(item.name) - 1];
            Vector3 maxCrrPos = GetGridChildPostion(maxGate, maxGate.transform.localPosition);
            maxCrrPos.y += 100;
            this.hero.transform.localPosition = maxCrrPos;
            //最新位置                 
            item = QGameDataMgr.Get.FindPassData(newPassID);
            maxGate = passItems[int.Parse(item.name) - 1];
            Vector3 newCrrPos = GetGridChildPostion(maxGate, maxGate.transform.localPosition);
            newCrrPos.y += 100;
            lastPrevPassID = newPassID;
            //移动动画
            TweenPosition move = this.hero.GetComponent<TweenPosition>();
            move.method = UITweener.Method.Linear;
            // The move waits 2 seconds and takes 0.6 seconds. Its finish runs CheckHeroTween,
            // added in Start, which starts bobbing at the new spot.
            move.delay = 2;
            move.from = maxCrrPos;            
            move.to = newCrrPos;
            move.duration = 0.6f;
            move.style = UITweener.Style.Once;            
            move.PlayForward();
        }   
    }

    void CheckHeroTween()
    {
        TweenPosition tween = this.hero.GetComponent<TweenPosition>();
        // This reuses the hero's single TweenPosition for a 30-unit drop, played ping-pong from
        // wherever the hero now stands.
        tween.method = UITweener.Method.EaseIn;
        tween.delay = 0.05f;
        Vector3 crrSite=hero.gameObject.transform.localPosition;
        tween.from = crrSite;
        tween.to = new Vector3(crrSite.x, crrSite.y - 30, crrSite.z);
        tween.style = UITweener.Style.PingPong;
        tween.duration = 0.6f;
        tween.PlayForward();
    }

    /// <summary>
    /// Adds the local positions of the object's ancestors up to the child of the first UIGrid,
    /// giving a position in the grid's space. For example, a gate at (10, 20) in a segment at (-17,
    /// 355) directly under the grid yields (-7, 375).
    /// </summary>
    Vector3 GetGridChildPostion(GameObject go,Vector3 result)
    {
        UIGrid grid = go.transform.parent.GetComponent<UIGrid>();
        if (grid != null)
            return result;
        Vector3 site = go.transform.parent.localPosition;
        result.x += site.x;
        result.y += site.y;
        result.z += site.z;

        return GetGridChildPostion(go.transform.parent.gameObject, result);
    }

    /// <summary>
    /// 为关卡子项添加组件
    /// </summary>
    /// <param name="go"></param>
    public PassItemMono AddComToChild(GameObject go)
    {
        // index is both the next pass to assign and the number of slots filled so far.
        if (index < items.Length)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            go.AddComponent<UIDragScrollView>();
            UISprite sp = go.GetComponent<UISprite>();
            UIButton btn = go.AddComponent<UIButton>();
            btn.defaultColor = Color.white;
            go.AddComponent<UIEventListener>();
            UIEventListener.Get(go).onClick = ButtonClick;
            PassItemMono item = go.AddComponent<PassItemMono>();
            item.PassItem = items[index];
            sp.enabled = false;
            sp.enabled = true;
            // The collider is 1.5 times the sprite size, so taps slightly outside the sprite still
            // count.
            box.size = new Vector3(sp.width*1.5f, sp.height*1.5f);
            go.name = "passItem_" + index;
            passItems[index]=go;
            index++;
            go.SetActive(true);
            return item;
        }
        else
        {
            // Slots beyond the pass count are hidden. Each one calls setMaxScroll, but its
            // isSetMax guard lets only the first call act.
            go.SetActive(false);
            this.setMaxScroll();
            return null;
        }
    }

    /// <summary>
    /// 点击Item
    /// </summary>
    /// <param name="go"></param>
    void ButtonClick(GameObject go)
    {
        Debug.Log("Click Pass Item name is " + go.name);
        PassItemMono item = go.GetComponent<PassItemMono>();
        // Passes are open only up to one past the highest cleared pass.
        if (PlayerInfo.Get.MaxPassID + 1 < item.PassItem.ID)
        {
            AlertTipMono.Show("关卡尚未解锁!");
            return;
        }
        // Entering needs at least 5 physical points. The plot dialog then opens the gate info for
        // the chosen pass.
        if (PlayerInfo.Get.PhysicalNum >= 5)
        {
            DialogPlotMono.Show(item.PassItem.ID, false, (int passID,bool isActivity) =>
                {
                    GateInfo.Get.showGateInfo(passID);
                }
            );
        }
        else
        {
            AlertTipMono.Show("体力不足，请去购买体力！");
        }
    }
	// Update is called once per frame
	void Update () {
	
	}
}
