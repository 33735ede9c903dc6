/*
 * A block on a grid board that tracks its occupied cells and plays tween effects. init runs from
 * Awake, caches components and resets the sprite to its atlas size, recording the width and height
 * that getCellNum and getRowNum divide by cell size. A selection wobble, a small bob, and show and
 * hide animations are built from NGUI tweens added at run time. ToHide flags isDestroy and
 * destroys the object when its scale tween ends. Disable and ToBlack switch off clicks through the
 * box collider.
 */
using UnityEngine;

/// <summary>
/// 区域块
/// </summary>
public class ZoneInfo : MonoBehaviour
{
    public ZoneCellRect cellRect = new ZoneCellRect();      //占用坐标数据
    private BoxCollider box;
    private UISprite sp;
    private UIButton bt;
    private UIDragScrollView scrollView;
    private float sizeX;
    private float sizeY;
    public bool unWillRefresh = false;                      //false每回合下必须刷新  true监听变动
    public QDataGameElement elementData;                    //游戏素材
    private string localName = "";
    TweenPosition tp;
    Vector3 initSite;
    private bool IsForward = false;

    /// <summary>
    /// Set when ToHide starts and again in OnDestroy, so IsDestroy also covers blocks still
    /// animating out.
    /// </summary>
    private bool isDestroy = false;
    /// <summary>
    /// 设置名字
    /// </summary>
    public string Name
    {
        // Keeps the GameObject's name in step with the stored name.
        set
        {
            localName = value;
            gameObject.name = localName;
        }
        get
        {
            return localName;
        }
    }
    void Awake()
    {
        init();
    }
    /// <summary>
    /// 加载精灵
    /// </summary>
    /// <param name="atlas"></param>
    /// <param name="imgId"></param>
    /// <param name="depth"></param>
    public void initSpriteName(UIAtlas atlas, string imgId,int depth)
    {
        sp = gameObject.GetComponent<UISprite>();
        sp.atlas = atlas;
        sp.spriteName = imgId;
        // The sprite is drawn one above the given depth, and the box collider follows its size.
        sp.depth = depth + 1;
        sp.autoResizeBoxCollider = true;
    }
    /// <summary>
    /// 启用/禁用
    /// </summary>
    /// <param name="value"></param>
    public void IsEnable(bool value)
    {
        // A disabled block is marked static and stops reacting to clicks and drag scrolling.
        gameObject.isStatic = !value;
        bt.enabled = scrollView.enabled = value;
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void init()
    {
        // The cached collider marks init as done, so every call after the first returns at once.
        if (box != null)
            return;
        box = gameObject.GetComponent<BoxCollider>();
        if (sp == null)
            sp = gameObject.GetComponent<UISprite>();
        bt = gameObject.GetComponent<UIButton>();
        scrollView = gameObject.GetComponent<UIDragScrollView>();

        // Aspect is freed while the atlas size is applied, then tied to width so later width
        // changes drive the height.
        sp.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        UISpriteData data = sp.atlas.GetSprite(sp.spriteName);
        //从原始大小开始
        sp.width = data.width;
        sp.height = data.height;
        sp.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
        sizeX = sp.width;
        sizeY = sp.height;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 设置分辨率
    /// </summary>
    /// <param name="value"></param>
    public void setPixel(int value)
    {
        // Both sizes are read back after the width is set, so the stored height is whatever the
        // aspect setting gives.
        sp.width = value;
        sizeX = sp.width;
        sizeY = sp.height;
    }
    public float width
    {
        get
        {
            return sizeX;
        }
    }
    public float height
    {
        get
        {
            return sizeY;
        }
    }
    /// <summary>
    /// 1选中
    /// </summary>
    /// <param name="isTarget"></param>
    public void setIsTarget(bool isTarget)
    {
        TweenRotation rt = gameObject.GetComponent<TweenRotation>();
        // Deselecting rewinds and stops any wobble already added.
        if (!isTarget)
        {
            if (null!=rt)
            {
                rt.ResetToBeginning();
                rt.enabled = false;
            }
            return;
        }
        if (rt == null)
        {
            rt = gameObject.AddComponent<TweenRotation>();
        }
        // The wobble swings between -30 and 30 degrees around z, back and forth every 0.6 seconds.
        rt.from.z = -30;
        rt.to.z= 30;
        rt.style = UITweener.Style.PingPong;
        rt.method = UITweener.Method.EaseInOut;
        rt.duration = 0.6f;
        rt.PlayForward();
    }


    /// <summary>
    /// Creates the position tween once and records the block's position at that moment as initSite,
    /// the point every bob starts from.
    /// </summary>
    private void CheckHasTween()
    {
        if (tp != null)
            return;
        tp = gameObject.GetComponent<TweenPosition>();
        if (tp == null)
        {
            tp = gameObject.AddComponent<TweenPosition>();
            tp.style = UITweener.Style.Once;
            tp.method = UITweener.Method.EaseOut;
            tp.duration = 0.4f;
            tp.ignoreTimeScale = true;
            tp.AddOnFinished(TweenFinished);

            initSite = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);

            tp.from.x = initSite.x;
            tp.from.y = initSite.y;
            tp.from.z = initSite.z;
            tp.to.x = initSite.x;
            tp.to.z = initSite.z;
        }
    }
    private void TweenFinished()
    {
        // After a forward run, the tween plays back to its start. Clearing IsForward keeps the
        // reverse finish from reversing again.
        if (IsForward)
        {
            tp.PlayReverse();
        }
        IsForward = false;
    }
    /// <summary>
    /// 强制结束移动
    /// </summary>
    public void TweenStop()
    {
        if (tp != null)
        {
            tp.enabled = false;
        }
    }
    /// <summary>
    /// 设置颜色
    /// </summary>
    public void SetBlack(Color color)
    {
        // Every button state colour gets the same value, so hover and press keep the colour.
        sp.color = bt.hover = bt.pressed = bt.disabledColor = bt.defaultColor = color;
    }

    /// <summary>
    /// 上下微动
    /// </summary>
    /// <param name="isUp">true向上 false向下</param>
    public void TweenMove(bool isUp)
    {
        CheckHasTween();
        IsForward = true;
        tp.from.x = initSite.x;
        tp.from.y = initSite.y;
        tp.from.z = initSite.z;
        // Integer Random.Range excludes 20, so the delay is 1/120 to 19/120 seconds and
        // neighbouring blocks do not bob in step.
        tp.delay = UnityEngine.Random.Range(1, 20) / 120f;
        if (isUp)
        {
            tp.to.y = initSite.y + 5;
        }
        else
        {
            tp.to.y = initSite.y - 5;
        }
        tp.PlayForward();
    }
    /// <summary>
    /// 格子占用格子数
    /// </summary>
    /// <param name="cellWidth">格子宽</param>
    /// <returns></returns>
    public int getCellNum(float cellWidth)
    {
        // Cells covered are rounded up. For example, width 130 with cells 64 wide gives ceil(2.03)
        // = 3.
        return (int)Mathf.Ceil(width / cellWidth);
    }
    /// <summary>
    /// 格子占用的行数
    /// </summary>
    /// <param name="cellHeight"></param>
    /// <returns></returns>
    public int getRowNum(float cellHeight)
    {
        // Rows are rounded up in the same way from the stored height.
        return (int)Mathf.Ceil(height / cellHeight);
    }
    /// <summary>
    /// 浏览
    /// </summary>
    public void ToShow()
    {
        // The block grows from scale 0.1, spins from z 480 and fades in from alpha 0 over 0.5
        // seconds after a 0.5 second delay. Each tween removes itself when done, so repeated calls
        // do not pile up components.
        TweenScale ts = gameObject.AddComponent<TweenScale>();
        ts.from.x = ts.from.y = 0.1f;
        ts.to.x = ts.to.y = 1;
        ts.style = UITweener.Style.Once;
        ts.method = UITweener.Method.EaseIn;
        ts.duration = 0.5f;
        ts.delay = 0.5f;
        ts.AddOnFinished(
            ()=>
            {
                Destroy(ts);
            }
        );

        TweenRotation tr = gameObject.AddComponent<TweenRotation>();
        tr.from.z = 480;
        tr.to.z = 0;
        tr.style = UITweener.Style.Once;
        tr.method = UITweener.Method.EaseIn;
        tr.duration = 0.5f;
        tr.delay = 0.5f;
        tr.AddOnFinished(
        () =>
        {
            Destroy(tr);
        }
        );

        TweenAlpha ta = gameObject.AddComponent<TweenAlpha>();
        ta.from = 0;
        ta.to = 1;
        ta.style = UITweener.Style.Once;
        ta.method = UITweener.Method.EaseIn;
        ta.duration = 0.5f;
        ta.delay = 0.5f;
        ta.AddOnFinished(
        () =>
        {
            Destroy(ta);
        }
        );
        ts.PlayForward();
        tr.PlayForward();
        ta.PlayForward();
    }

    /// <summary>
    /// 销毁自身
    /// </summary>
    void ToDestroy()
    {
        Destroy(gameObject);
    }
    /// <summary>
    /// 隐藏
    /// </summary>
    public void ToHide()
    {
        // The flag makes the hide run only once per block.
        if (IsDestroy)
            return;
        isDestroy = true;
        TweenScale ts = gameObject.AddComponent<TweenScale>();
        ts.from.x = ts.from.y = 1;
        ts.to.x = ts.to.y = 0.1f;
        ts.style = UITweener.Style.Once;
        ts.method = UITweener.Method.EaseIn;
        ts.duration = 0.5f;
        // Only the scale tween ends the block, destroying the GameObject when it finishes.
        ts.AddOnFinished(ToDestroy);
        
        TweenRotation tr = gameObject.AddComponent<TweenRotation>();
        tr.from.z = 0;
        tr.to.z = 480;
        tr.style = UITweener.Style.Once;
        tr.method = UITweener.Method.EaseIn;
        tr.duration = 0.5f;

        TweenAlpha ta = gameObject.AddComponent<TweenAlpha>();
        ta.from = 1;
        ta.to = 0;
        ta.style = UITweener.Style.Once;
        ta.method = UITweener.Method.EaseIn;
        ta.duration = 0.5f;

        ts.PlayForward();
        tr.PlayForward();
        ta.PlayForward();
    }

    /// <summary>
    /// 禁用点击
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public bool Disable(bool value = false)
    {
        // Sets the collider to value, so the default call disables clicks and Disable(true)
        // enables them. It returns the resulting state.
        if (box.enabled != value)
        {
            box.enabled = value;
        }

        return box.enabled;
    }

    /// <summary>
    /// 变成黑净,等于消除
    /// </summary>
    public void ToBlack()
    {
        // Blackening also disables the collider, so the block no longer takes clicks.
        sp.color = Color.black;
        Disable(false);
    }

    public bool IsDestroy
    {
        get
        {
            return isDestroy;
        }
    }
    private void OnDestroy()
    {
        isDestroy = true;
    }

}
