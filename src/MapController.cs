/*
 * Runs a hidden-object board: a 9-column grid of 80-pixel cells whose row count comes from the
 * level data, filled with clickable element prefabs that can span several cells. Start loads the
 * level, then createMap either places a scripted guide layout or resets state, seeds the first
 * tasks by scattering their element types at random free cells, and fills every remaining free
 * cell. Clicks go through ButtonClick, which applies special effects through TouchAffect, scores
 * against the current tasks, frees and refills cells, and calls MakeNewTask when a task's count
 * runs out. Cell occupancy, the name-keyed zone table and the per-type counts are updated together
 * by createElement and RemoveElement, and scroll stops wake only the elements in the rows in view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Cells live in a flat array indexed row * 9 + column, and each element is keyed by the index of
/// its top-left cell, so an element at row 2, column 3 is "zone_21" even when it covers more cells;
/// only that index is used for lookups.
/// </summary>
public class MapController : MonoBehaviour
{
    #region 地图控制层属性

    /// <summary>
    /// Prefix of every key in zoneList; the suffix is the element's top-left cell index.
    /// </summary>
    const string ZONE_NAME = "zone_";
    /// <summary>
    /// 单格宽
    /// </summary>
    const int cellWidth = 80;
    /// <summary>
    /// 单格高
    /// </summary>
    const int cellHeight = 80;
    /// <summary>
    /// 总宽
    /// </summary>
    const int sumWidth = 720;
    /// <summary>
    /// 列
    /// </summary>
    const int cells = 9;
    /// <summary>
    /// 行
    /// </summary>
    int rows = 24;
    /// <summary>
    /// 总高
    /// </summary>
    int sumHeight = 2880;
    /// <summary>
    /// x轴位置
    /// </summary>
    const int InitX = 359;
    /// <summary>
    /// y轴位置
    /// </summary>
    int InitY = 953;

    /// <summary>
    /// Set to this instance in Start; other code reaches the controller through it.
    /// </summary>
    public static MapController Get;

    /// <summary>
    /// 地图底背景
    /// </summary>
    public UISprite mapBg;
    /// <summary>
    /// 地图滑动控制器
    /// </summary>
    [SerializeField]
    UIScrollView scrollView;
    /// <summary>
    /// 地图滑动条
    /// </summary>
    [SerializeField]
    UIScrollBar scrollBar;
    /// <summary>
    /// 地图
    /// </summary>
    [SerializeField]
    UIGrid grid;
    /// <summary>
    /// 时间增加标签
    /// </summary>
    [SerializeField]
    GameObject LblAdd;
    /// <summary>
    /// 时间减少标签
    /// </summary>
    [SerializeField]
    GameObject LblReduction;
    /// <summary>
    /// 时间标签父物体
    /// </summary>
    [SerializeField]
    Transform LblParent;
    /// <summary>
    /// 地图可视区域高度
    /// </summary>
    int RectHeight;
    /// <summary>
    /// 地图底背景
    /// </summary>
    [SerializeField]
    UISprite MapDBg;
    /// <summary>
    /// 所有碎片控制器
    /// </summary>
    MapZoneManager zones;
    /// <summary>
    /// 瀑布
    /// </summary>
    public WaterfallMono WaterfallSp;
    /// <summary>
    /// 游戏控制器
    /// </summary>
    GameControllerScene gameCrl;
    /// <summary>
    /// 错误音效
    /// </summary>
    [SerializeField]
    AudioClip gameElementError;
    /// <summary>
    /// 正确音效
    /// </summary>
    [SerializeField]
    AudioClip gameElementSucce;

    #region 滑动控制的坐标记录

    /// <summary>
    /// Whole-pixel y of the scroll view at the last handled stop; OnStoppedMoving skips a stop at
    /// this same y, and eye and the full-board MakeMap record it after moving the board.
    /// </summary>
    int prevScrollY;
    /// <summary>
    /// Elements whose tweens OnStoppedMoving started last time; they are stopped before the next
    /// band starts. Recreated empty by initMap.
    /// </summary>
    ArrayList prevList;

    #endregion

    /// <summary>
    /// Index into passItem.round of the next round to hand out as a task; MakeReallyTask,
    /// createGuideMap and MakeNewTask advance it, and initMap resets it to 0.
    /// </summary>
    int curTaskIndex;
    /// <summary>
    /// Shortfall carried forward: when fewer elements can be placed or found than a round asks for,
    /// the difference is added to the next round's count.
    /// </summary>
    int curTaskErrorNum;

    #endregion

    #region 地图控制属性

    /// <summary>
    /// 格子是否被占用表
    /// </summary>
    bool[] items;
    /// <summary>
    /// 游戏物品map表
    /// </summary>
    Dictionary<GAME_DATA_ARRAY, int> tableMap;
    /// <summary>
    /// Live elements by name. addTypeList and delTypeList keep it in step with tableMap, which
    /// counts how many live elements carry each type, and createElement and RemoveElement keep the
    /// items occupancy array matching both.
    /// </summary>
    Dictionary<string, ZoneInfo> zoneList;

    /// <summary>
    /// 是否是初始化状态
    /// </summary>
    bool isInit;

    /// <summary>
    /// Level data chosen by setPassId; board size, timings and round counts are read from it, so
    /// setPassId must run before initMap.
    /// </summary>
    QDataPassItem passItem;
    /// <summary>
    /// 标记的对象
    /// </summary>
    ArrayList targetZones;

    /// <summary>
    /// 黑色刷新
    /// </summary>
    ArrayList zoneWillRefreshs;

    /// <summary>
    /// 总块数
    /// </summary>
    int zoneCount;

    #endregion

    #region 地图初始化。滑动条【暂时隐藏】

    /// <summary>
    /// Order matters here: setPassId loads passItem before the guide check and createMap read it.
    /// On a guide level the guide runs only on the first visit, because the visit is recorded in
    /// PlayerInfo as soon as the flag is set.
    /// </summary>
    void Start()
    {
        Get = this;
        zones = MapZoneManager.Get;
        gameCrl = GameControllerScene.Get;
        scrollView.onStoppedMoving = OnStoppedMoving;
        scrollView.onDragStarted = OnDragStarted;
        setPassId(GameInfo.passID);
        // Visible panel height in pixels; RectHeight / 80 in integer division is used everywhere
        // as the number of rows in view.
        RectHeight = (int)scrollView.gameObject.GetComponent<UIPanel>().GetViewSize().y;
        if (GameInfo.isActivity)
        {
            MapDBg.color = new Color(1f, 0.8980392f, 0.7647059f);
        }
        else
        {
            MapDBg.color = new Color(1f, 1f, 1f);
        }
        if (passItem.hasGuide)
        {
            if (!PlayerInfo.Get.GetPassGuide(passItem.ID))
            {
                GameInfo.isGuide = true;
                PlayerInfo.Get.SetPassGuide(passItem.ID, true);
            }
            else
                GameInfo.isGuide = false;
        }
        else
        {
            GameInfo.isGuide = false;
        }
        createMap(true);
    }

    /// <summary>
    /// Plays the success clip when isSucce is true, otherwise the error clip.
    /// </summary>
    void PlayGameSound(bool isSucce)
    {
        if (isSucce)
            NGUITools.PlaySound(gameElementSucce);
        else
            NGUITools.PlaySound(gameElementError);
    }

    /// <summary>
    /// 滑动停止坐标中间替换
    /// </summary>
    void OnStoppedMoving()
    {
        // Scroll stops are ignored while the board is still being set up (isInit, cleared in
        // Update) or while a guide step is running.
        if (isInit) return;

        if (GameInfo.isGuiding) return;

        if (prevScrollY == (int)scrollView.gameObject.transform.localPosition.y)
        {
            return;
        }
        prevScrollY = (int)scrollView.gameObject.transform.localPosition.y;

        Debug.LogWarning("ScrollView stop moving!  " + scrollBar.value);
        // Band of rows to wake: with 24 rows and a 1280-pixel view (16 rows visible, 8
        // scrollable), a bar value of 0.5 gives start = (int)(0.5 * 8) - 1 = 3 and end = 3 + 16 +
        // 2 = 21, so rows 3 to 20, one spare row each side. At value 0 start is -1; its keys are
        // negative and simply not found.
        int start = (int)((scrollBar.value) * (rows - RectHeight / cellHeight)) - 1;
        int end = start + RectHeight / cellHeight + 2;

        ZoneInfo info;
        // Tweens of the previous band are stopped first so only the current band animates.
        for (int i = 0; i < prevList.Count; i++)
        {
            info = (ZoneInfo)(prevList[i]);
            info.TweenStop();
        }
        prevList.Clear();
        for (; start < end; start++)
        {
            for (int j = 0; j < cells; j++)
            {
                // Only elements whose top-left cell lies in the band are found, since keys are
                // top-left indexes; a tall element starting above the band is not woken.
                int key = start * cells + j;
                if (zoneList.ContainsKey(ZONE_NAME + key))
                {
                    info = zoneList[ZONE_NAME + key];
                    if (info != null)
                    {
                        info.IsEnable(true);
                        info.TweenMove(true);
                        prevList.Add(info);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clones the reduce or add label template under LblParent with the signed number of seconds;
    /// negative values carry their own minus sign, positive ones get a plus added, and 0 shows
    /// nothing.
    /// </summary>
    public void ShowTimeChange(int time)
    {
        if (time == 0) return;
        GameObject obj;
        UILabel lbl;
        if (time < 0)
        {
            obj = (GameObject)GameObject.Instantiate(LblReduction);
            lbl = obj.GetComponent<UILabel>();
            lbl.text = time + "秒";
        }
        else
        {
            obj = (GameObject)GameObject.Instantiate(LblAdd);
            lbl = obj.GetComponent<UILabel>();
            lbl.text = "+" + time + "秒";
        }
        obj.transform.parent = LblParent;
        obj.SetActive(true);
    }

    /// <summary>
    /// Tweens the scroll bar from its current value to 0.2 higher and calls dragBack once the tween
    /// finishes.
    /// </summary>
    public void dragBarMove(GuideDialogMono.DialogDragOver dragBack)
    {
        TweenScrollBarValue tween = scrollBar.gameObject.GetComponent<TweenScrollBarValue>();
        tween.from = scrollBar.value;
        tween.to = scrollBar.value + 0.2f;
        tween.PlayForward();
        tween.AddOnFinished(() =>
            {
                dragBack();
            });
    }

    /// <summary>
    /// 隐藏滑动条
    /// </summary>
    void Update()
    {
        //隐藏滑动条
        if (Time.frameCount % 20 == 0 && isInit)
        {
            // The reset happens only on a frame number divisible by 20, so it can land up to 19
            // frames after initMap; clearing isInit then lets OnStoppedMoving run.
            scrollBar.value = 0;
            scrollBar.value = 0;
            isInit = false;
        }
    }

    /// <summary>
    /// 显示地图控制器
    /// </summary>
    public void ShowMap()
    {
        mapBg.gameObject.SetActive(true);
    }
    /// <summary>
    /// 获取关卡数据
    /// </summary>
    public QDataPassItem PassItem{get{return passItem;}}
    /// <summary>
    /// 设置关卡数据
    /// </summary>
    public QDataPassItem setPassId(int ID)
    {
        // Activity levels and normal levels are looked up in separate tables, chosen by
        // GameInfo.isActivity.
        passItem = GameInfo.isActivity?
            QGameDataMgr.Get.FindPassActivityData(ID)
            :QGameDataMgr.Get.FindPassData(ID);
        QDataPassItem[] items = QGameDataMgr.Get.GetPassActivitys();
        return passItem;
    }

    /// <summary>
    /// 初始化地图控制器
    /// </summary>
    public void initMap()
    {
        // Resets all per-level state; createMap and createGuideMap call it before placing
        // anything.
        rows = passItem.sumRows;
        sumHeight = rows * cellHeight;
        // The grid holds one cell the size of the whole board; createElement sets each element's
        // local position itself.
        grid.cellWidth = sumWidth;
        grid.cellHeight = sumHeight;
        curTaskIndex = 0;
        curTaskErrorNum = 0;
        // Shifts the top reference by half the height beyond 1920: 24 rows give 1920 and InitY
        // 953, 36 rows give 2880 and InitY 953 + 480 = 1433.
        InitY = 953 + (sumHeight-1920)/2;

        mapBg.width = sumWidth;
        mapBg.height = sumHeight;

        // Every cell starts free; the array holds cells * rows entries, e.g. 9 * 24 = 216.
        items = new bool[cells * rows];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = false;
        }
        // One counter per element type except none, all starting at 0; addTypeList and delTypeList
        // index it by type, so they skip none, which has no entry.
        tableMap = new Dictionary<GAME_DATA_ARRAY, int>();
        GAME_DATA_ARRAY[] types = (GAME_DATA_ARRAY[])GAME_DATA_ARRAY.GetValues(typeof(GAME_DATA_ARRAY));
        foreach (GAME_DATA_ARRAY type in types)
        {
            if (type != GAME_DATA_ARRAY.none)
                tableMap.Add(type, 0);
        }
        // Elements of a previous board are destroyed before their table is replaced; prevList is
        // recreated empty, so no old tweens are stopped later.
        if (zoneList != null)
        {
            DelZones(zoneList);
        }
        zoneList = new Dictionary<string, ZoneInfo>();
        prevList = new ArrayList();
        GameInfo.Reset();
        GameControllerScene.Get.MaxErrorNum = passItem.errorAmounts;
        // Blocks OnStoppedMoving until Update has reset the scroll bar.
        isInit = true;
    }

    /// <summary>
    /// Destroys the game object of every zone in the given table without clearing the table;
    /// initMap replaces the table right after.
    /// </summary>
    void DelZones(Dictionary<string, ZoneInfo> zones)
    {
        foreach (KeyValuePair<string, ZoneInfo> item in zones)
        {
            DestroyObject(item.Value.gameObject);
        }
    }
    #endregion

    #region 效果

    /// <summary>
    /// 标记
    /// </summary>
    void ShowTargets(ZoneInfo info)
    {
        // Marks an element once; repeated calls for the same element do nothing. The list is
        // created on first use and set back to null by OnDragStarted.
        if (targetZones == null)
        {
            targetZones = new ArrayList();
        }
        if (!targetZones.Contains(info))
        {
            info.setIsTarget(true);
            targetZones.Add(info);
        }
    }
    /// <summary>
    /// 拖动时关闭标记的对象
    /// </summary>
    void OnDragStarted()
    {
        // Unmarks every marked element and hides the eye effect; runs when the player drags and at
        // the start of every click, and does nothing when nothing is marked.
        Debug.Log("OnDragStarted");
        if (targetZones != null)
        {
            for (int i = 0; i < targetZones.Count; i++)
            {
                ZoneInfo info = (ZoneInfo)(targetZones[i]);
                info.setIsTarget(false);
            }
            targetZones = null;
            EffectUtils.Get.EyeHide();
        }
    }
    /// <summary>
    /// 标记
    /// </summary>
    public void eye()
    {
        /*
         * 先找目标
         * 找到后中心定位目标
         * 标记目标
         ****************************/
        /*
         * 先检测是否有任务图
         * 没有不执行
         */
        ZoneInfo info = null;
        if (info != null)
            return;
        // Only the first task slot that is not none is searched, because of the outer break; the
        // first element in zoneList carrying that type is taken.
        for (int i = 0; i < GameControllerScene.Get.CurrentTasks.Length; i++)
        {
            GAME_DATA_ARRAY type = GameControllerScene.Get.CurrentTasks[i];

            if (type != GAME_DATA_ARRAY.none)
            {
                foreach(KeyValuePair<string,ZoneInfo> obj in zoneList)
                {
                    ZoneInfo tInfo = obj.Value;
                    if (Array.IndexOf(tInfo.elementData.elementTypes,type)!=-1)
                    {
                        info = tInfo;
                        Debug.LogWarning("eye find name is " + tInfo.Name);
                        break;
                    }
                }
                break;
            }
        }
        if (info==null)
        {
            Debug.LogWarning("eye not find everything");
            return;
        }
        ShowTargets(info);
        //滑动DView视觉到指定位置
        float value = (float)(info.cellRect.Top) / (rows - RectHeight / cellHeight);
        if (value < 0)
        {
            value = 0f;
        }
        else if (value > 1)
        {
            value = 1f;
        }

        scrollBar.value = value;
        // Records the new y so that a scroll stop at this position is skipped by OnStoppedMoving.
        prevScrollY = (int)scrollView.gameObject.transform.localPosition.y;
        EffectUtils.Get.EyeShow(info);
    }

    /// <summary>
    /// 道具 ： 风
    /// </summary>
    void ToReplace(int row, int height, ZoneInfo zone)
    {
        // Tornado: for an item with Top 10 and Height 3 the centre is row 11, so rows 6 to 15 are
        // processed, clamped to the board. Elements in that band carrying one of the first two
        // task types are marked; all others are removed, then the band's empty cells are refilled.
        EffectUtils.Get.TornadoShow(zone);//播放特效
        row += height / 2;//道具元素的中间位置向上下个扩散5个元素块
        int start = row - 5;
        start = start < 0 ? 0 : start;
        int end = row + 5;
        end = end > rows ? rows : end;
        int id = 0;
        for (int t_row = start; t_row < end; t_row++)
        {
            for (int t_cell = 0; t_cell < cells; t_cell++)
            {
                id = t_row * cells + t_cell;
                if (zoneList.ContainsKey(ZONE_NAME + id))
                {
                    zone = zoneList[ZONE_NAME + id];
                    //当前
                    GAME_DATA_ARRAY[] arrays = GameControllerScene.Get.CurrentTasks;
                    int checkNum = 0;
                    // Only the first two task slots are checked, and arrays[0] is read without a
                    // length check, so at least one task slot must exist.
                    if (arrays[0] != GAME_DATA_ARRAY.none && Array.IndexOf(zone.elementData.elementTypes, arrays[0]) > -1)
                    {
                        checkNum++;
                    }
                    if (arrays.Length > 1 && arrays[1] != GAME_DATA_ARRAY.none && Array.IndexOf(zone.elementData.elementTypes, arrays[1]) > -1)
                    {
                        checkNum++;
                    }
                    if (checkNum==0)
                        RemoveElement(zone);
                    else
                        ShowTargets(zone);
                }
            }
        }
        // Refills only the band's rows with up to 9 attempts per empty cell, animated in; cells
        // freed below the band by a removed tall element stay empty until another refill.
        MakeMap(9, start, end);//在原来空的位置生成新的元素
    }

    /// <summary>
    /// 道具 ： 炸
    /// </summary>
    void ToBlack(int row, int height, ZoneInfo zone)
    {
        // Missile: same band as the tornado, but non-task elements are darkened and queued in
        // zoneWillRefreshs instead of removed. They stay on the board until a task completes in
        // ButtonClick, which removes them and refills the board. unWillRefresh keeps an element
        // from being queued twice and stops ButtonClick from placing a replacement when one is
        // clicked.
        EffectUtils.Get.BombShow(zone);
        if (zoneWillRefreshs == null)
            zoneWillRefreshs = new ArrayList();
        row += height / 2;//道具元素的中间位置向上下个扩散5个元素块
        int  start = row - 5;
        start = start < 0 ? 0 : start;
        int end = row + 5;
        end = end > rows ? rows : end;
        int id = 0;
        for (int t_row = start; t_row < end; t_row++)
        {
            for (int t_cell = 0; t_cell < cells; t_cell++)
            {
                id = t_row * cells + t_cell;
                if (zoneList.ContainsKey(ZONE_NAME + id))
                {
                    zone = zoneList[ZONE_NAME + id];
                    //当前
                    GAME_DATA_ARRAY[] arrays = GameControllerScene.Get.CurrentTasks;
                    int checkNum = 0;
                    if (arrays[0] != GAME_DATA_ARRAY.none && Array.IndexOf(zone.elementData.elementTypes, arrays[0]) > -1)
                    {
                        checkNum++;
                    }
                    if (arrays.Length > 1 && arrays[1] != GAME_DATA_ARRAY.none && Array.IndexOf(zone.elementData.elementTypes, arrays[1]) > -1)
                    {
                        checkNum++;
                    }
                    if (checkNum == 0 && !zone.unWillRefresh)
                    {
                        zone.ToBlack();
                        zone.unWillRefresh = true;
                        zoneWillRefreshs.Add(zone);
                    }
                    else if (checkNum > 0)
                        ShowTargets(zone);
                }
                
            }
        }
    }

    /// <summary>
    /// 显示游戏界面粘液
    /// </summary>
    /// <param name="info"></param>
    void ToMucus(ZoneInfo info)
    {
        // Clones the waterfall object under the map background, placing it 1080 pixels left of
        // centre (one and a half board widths) and at half the board height, at scale 1.
        GameObject obj = (GameObject)GameObject.Instantiate(WaterfallSp.gameObject);
        obj.transform.parent = mapBg.transform;
        Vector3 lp = obj.transform.localPosition;
        lp.x = -sumWidth - sumWidth / 2;
        lp.y = (rows * cellHeight) / 2;
        lp.z = 0;
        obj.transform.localPosition = lp;

        Vector3 ls = obj.transform.localScale;
        ls.x = ls.y = ls.z = 1;
        obj.transform.localScale = ls;

        TweenPosition tp = obj.GetComponent<TweenPosition>();
        // Fixes the tween's y at the middle of the view: with 24 rows, a 1280-pixel view and bar
        // value 0, this is 960 - 0 - 640 = 320. The tween is then restarted with a 0.8-second
        // duration.
        tp.from.y = tp.to.y = (rows * cellHeight) / 2 - (sumHeight - RectHeight) * scrollBar.value - RectHeight/2;
        tp.ResetToBeginning();
        UITweener.Begin<TweenPosition>(obj, 0.8f);
    }

    /// <summary>
    /// 全屏显示瀑布
    /// </summary>
    void ToWaterfall()
    {
        // Plays the full-screen waterfall on the existing WaterfallSp.
        WaterfallSp.GetComponent<WaterfallMono>().Show();
    }

    /// <summary>
    /// 影响全局
    /// </summary>
    void TouchAffect(GAME_DATA_ARRAY[] types, ref int specialNum, ZoneCellRect rect, ZoneInfo zone)
    {
        // Applies the global effect of every type on the clicked element and counts them in
        // specialNum; ButtonClick skips task scoring when the count is above 0. A chest draws one
        // random type from GameDataArray.GameTypes and applies it through a recursive call, which
        // adds to specialNum only if the drawn type is handled here.
        foreach (GAME_DATA_ARRAY child in types)
        {
            switch (child)
            {
                case GAME_DATA_ARRAY.badClock:
                	// A bad clock costs 10 seconds and vibrates, a clock adds 15 seconds, and gold
                	// adds 5 gold.
                	gameCrl.updateTimeNum(-10);
                    specialNum++;
                    MobileUtils.Vibrate();
                    ShowTimeChange(-10);
                    break;
                case GAME_DATA_ARRAY.gold:
                    gameCrl.updateGoldNum(5);
                    specialNum++;
                    break;
                case GAME_DATA_ARRAY.key:
                    PlayerInfo.Get.ActivitieKeys += 1;
                    specialNum++;
                    AlertTipMono.Show("活动钥匙+1");
                    break;
                case GAME_DATA_ARRAY.clock:
                    gameCrl.updateTimeNum(15);
                    specialNum++;
                    ShowTimeChange(15);
                    break;
                case GAME_DATA_ARRAY.chest:
                    TouchAffect(new GAME_DATA_ARRAY[] { GameDataArray.GameTypes[UnityEngine.Random.Range(0, GameDataArray.GameTypes.Length)] }, ref specialNum, rect, zone);
                    break;
                case GAME_DATA_ARRAY.missile:
                    // Missile and tornado act on a band of rows around the clicked element's
                    // rectangle.
                    ToBlack(rect.Top, rect.Height, zone);
                    specialNum++;
                    break;
                case GAME_DATA_ARRAY.waterFall:
                    ToWaterfall();
                    specialNum++;
                    break;
                case GAME_DATA_ARRAY.tornado:
                    ToReplace(rect.Top, rect.Height, zone);
                    specialNum++;
                    break;
            }
        }
    }

    #endregion

    #region 地图事件层（触发点击时）

    /// <summary>
    /// 按钮点击
    /// </summary>
    /// <param name="btn"></param>
    void ButtonClick(GameObject btn)
    {
        // Clicks are ignored while gameCrl.timeStep is below 1; an open guide dialog is closed and
        // any marks are cleared before the element is handled.
        if (gameCrl.timeStep<1)
            return;
        if (GameInfo.isGuiding)
            GuideDialogMono.ClickOut();
        OnDragStarted();
        ZoneInfo info = btn.GetComponent<ZoneInfo>();

        int specialNum = 0;
        //影响全局
        TouchAffect(info.elementData.elementTypes, ref specialNum, info.cellRect, info);
        // Ordinary element: each task slot whose type it carries counts it once, so an element
        // carrying both task types advances both tasks and grants the find time twice. A miss
        // costs thingErrorTime seconds and returns early, leaving the element on the board.
        if (specialNum == 0)
        {
            bool isSucce = false;
            foreach (GAME_DATA_ARRAY task in gameCrl.CurrentTasks)
            {
                if (task != GAME_DATA_ARRAY.none && Array.IndexOf(info.elementData.elementTypes, task) != -1)
                {
                    isSucce = true;
                    gameCrl.updateFindNum(-1);
                    gameCrl.updateTimeNum(passItem.thingTime);
                    gameCrl.updateTaskCount(task, -1);
                    ShowTimeChange(passItem.thingTime);
                }
            }

            if (!isSucce)
            {
                gameCrl.updateTimeNum(-passItem.thingErrorTime);
                ShowTimeChange(-passItem.thingErrorTime);
                PlayGameSound(false);
                MobileUtils.Vibrate();
                GameInfo.errorCount++;
                GameInfo.errorLastTime = TimeUTCUtils.UniversalTime;
                return;
            }
            PlayGameSound(true);
            GameInfo.succeCount++;
            GameInfo.succeLastTime = TimeUTCUtils.UniversalTime;
        }
        // Reached for hits and for special elements: the cells are freed and, unless a missile
        // darkened the element, a random element is tried at its top-left cell; darkened ones wait
        // for the full refill after a task completes.
        RemoveElement(info);
        
        if (!info.unWillRefresh)
        {
            MakeNewElement(info.cellRect);//生成单个新的元素
        }
        //生成新的任务
        for (int i = 0; i < gameCrl.CurrentTasks.Length; i++)
        {
            if (gameCrl.CurrentTasks[i] == GAME_DATA_ARRAY.none)
            {
                continue;
            }
            // A slot is complete once its count drops below 1: it earns taskTime seconds, queued
            // darkened elements are removed and every empty cell is refilled with up to 9 attempts
            // each, then a new task is drawn for the slot. The filter is the current task list, so
            // the finished type is excluded too.
            if (gameCrl.CurrentTaskCount[i] < 1)
            {
                gameCrl.updateTimeNum(passItem.taskTime);
                //黑色刷新，关键出生点变黑
                if (zoneWillRefreshs != null)
                {
                    for (int j = 0; j < zoneWillRefreshs.Count; j++)
                    {
                        ZoneInfo tInfo = (ZoneInfo)zoneWillRefreshs[j];
                        RemoveElement(tInfo);
                    }
                    //重新生成地图
                    MakeMap(9, 0, rows);
                    zoneWillRefreshs = null;
                }
                
                // Help is shown only when a new task was produced; with no rounds left MakeNewTask
                // sets the slot to none.
                if (MakeNewTask(i, 1, 1, gameCrl.CurrentTasks))
                {
                    UIMessageController.Get.ShowHelp(true);
                }
            }
        }
    }

    #endregion

    #region 创建关卡

    /// <summary>
    /// 移除元素
    /// </summary>
    void RemoveElement(ZoneInfo info)
    {
        // Returns at once for an element whose IsDestroy is set. Otherwise every cell of its
        // rectangle is freed (Top to Bottom, Left to Right, end-exclusive), it leaves zoneList and
        // the type counts, and it is hidden.
        if (info.IsDestroy)
            return;
        int row =info.cellRect.Top;
        int cell = info.cellRect.Left;
        for (; row < info.cellRect.Bottom; row++)
        {
            cell = info.cellRect.Left;
            for (; cell < info.cellRect.Right; cell++)
            {
                items[row * cells + cell] = false;
            }
        }
        info.Disable(true);
        delTypeList(info);

        info.ToHide();
        info.Disable(false);

    }
    /// <summary>
    /// 任务生成
    /// </summary>
    public bool MakeNewTask(int taskIndex, int minAdd, int maxAdd, GAME_DATA_ARRAY[] filters)
    {
        // Once every round in passItem.round has been handed out, the slot is set to none with
        // count 0 and false is returned.
        if (curTaskIndex < passItem.round.Length)
        {
            if (minAdd < 0)
            {
                minAdd = 0;
            }
            // The incoming carry is added to this round and then cleared; a retry restores it at
            // 783 before recursing.
            int count = passItem.round[curTaskIndex] + curTaskErrorNum;
            curTaskErrorNum = 0;//因无法生成目标，任务数被分割-作废
            ArrayList list = new ArrayList();
            GAME_DATA_ARRAY temp = GAME_DATA_ARRAY.none;
            // Candidates are types still on the board, not already a task, not special, and
            // present at least as many times as the task asks, so the new task can always be
            // finished. Each retry asks one fewer and carries the rest on to the next round.
            foreach (KeyValuePair<GAME_DATA_ARRAY, int> child in tableMap)
            {
                //数值表为0
                if (child.Value == 0)
                {
                    continue;
                }
                if (Array.IndexOf(filters, child.Key) > -1)
                {
                    continue;
                }
                if (Array.IndexOf(GameDataArray.GameTypes, child.Key) > -1)
                {
                    continue;
                }
                // With maxAdd 1 a type needs at least count elements on the board: round 5 with no
                // carry needs 5, the first retry needs 4, the next 3.
                if (child.Value < count - maxAdd + 1)
                {
                    continue;
                }
                temp = child.Key;
                list.Add(temp);
            }
            if (list.Count == 0)
            {
                curTaskErrorNum = count - passItem.round[curTaskIndex];
                return MakeNewTask(taskIndex, minAdd - 1, maxAdd + 1, filters);
            }

            GAME_DATA_ARRAY[] taskTypes = gameCrl.CurrentTasks;
            int[] taskCounts = gameCrl.CurrentTaskCount;

            temp = (GAME_DATA_ARRAY)(int)list[UnityEngine.Random.Range(0, list.Count)];
            taskTypes[taskIndex] = temp;
            // Task count plus new carry always equals the round plus the incoming carry: round 5
            // at maxAdd 2 gives a task of 5 - 2 + 1 = 4 and carries 1.
            taskCounts[taskIndex] = count - maxAdd + 1;
            curTaskErrorNum = maxAdd - 1;

            gameCrl.setTaskLbl(taskTypes, taskCounts);
            curTaskIndex++;
            return true;
        }
        else//无新任务
        {
            GAME_DATA_ARRAY[] taskTypes = gameCrl.CurrentTasks;
            int[] taskCounts = gameCrl.CurrentTaskCount;
            taskTypes[taskIndex] = GAME_DATA_ARRAY.none;
            taskCounts[taskIndex] = 0;
            gameCrl.setTaskLbl(taskTypes, taskCounts);
            Debug.LogWarning("PassID :" + GameInfo.passID + " no new task make!");
            return false;
        }
    }
    /// <summary>
    /// 随机物品
    /// </summary>
    /// <returns></returns>
    QDataGameElement RandomElement()
    {
        // Any element from the whole element table, whatever its type.
        return QGameDataMgr.Get.RandomDataGameElement();
    }
    /// <summary>
    /// 随机物品--指定类型
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    QDataGameElement RandomElement(GAME_DATA_ARRAY type)
    {
        // Picks a random ID listed for the type and looks it up, logging when no element has that
        // key; the ID list for the type must not be empty.
        string[] sids = QGameDataMgr.Get.GetGameElements(type);
        int index = UnityEngine.Random.Range(0, sids.Length);
        int key = int.Parse(sids[index]);
        QDataGameElement data = QGameDataMgr.Get.FindGameElement(key);
        if (data == null)
        {
            Debug.LogWarning(key + " is null");
        }
        return data;
    }
    /// <summary>
    /// 创建新元素
    /// </summary>
    void MakeNewElement(ZoneCellRect rect)
    {
        // Tries one random element and up to 50 more at the rectangle's top-left cell, animated
        // in; if all 51 fail, the cells stay empty.
        QDataGameElement data = RandomElement();
        ZoneInfo info;
        int errorNum=0;//提高成功率
        while ((info = createElement(data,rect.Top,rect.Left,true))==null && errorNum<50)
        {
            data = RandomElement();
            errorNum++;
        }
    }
    /// <summary>
    /// Grows a copy of the rectangle by one cell left, right, up and down wherever the grown area
    /// stays on the board and entirely free, and repeats until no side can grow. Because CheckIsAdd
    /// tests the whole grown area, a rectangle that itself covers a taken cell cannot grow.
    /// </summary>
    ZoneCellRect GetMaxRect(ZoneCellRect rect)
    {
        ZoneCellRect newRect = rect.Clone();
        int n = 0;
        //先判断三个方向
        //left
        if (CheckIsAdd(newRect,ZoneDirect.LEFT))
        {
            newRect.Left--;
            newRect.Width++;
            n++;
        }
        //right
        if (CheckIsAdd(newRect, ZoneDirect.WIDTH))
        {
            newRect.Width++;
            n++;
        }
        //top
        if (CheckIsAdd(newRect,ZoneDirect.TOP))
        {
            newRect.Top--;
            newRect.Height++;
            n++;
        }
        //bottom
        if (CheckIsAdd(newRect,ZoneDirect.HEIGHT))
        {
            newRect.Height++;
            n++;
        }
        if (n == 0)
        {
            return newRect;
        }
        return GetMaxRect(newRect);
    }
    /// <summary>
    /// Tells whether the rectangle, grown by one cell in the given direction, stays within the 9
    /// columns and the board's rows and covers only free cells. TOP and LEFT move the near edge,
    /// HEIGHT and WIDTH extend the far edge, and the input is cloned, not changed.
    /// </summary>
    bool CheckIsAdd(ZoneCellRect rect,ZoneDirect direct)
    {
        ZoneCellRect newRect = rect.Clone();
        if (direct==ZoneDirect.TOP)
        {
            if (newRect.Top-1<0)
            {
                return false;
            }
            newRect.Top--;
            newRect.Height++;
        }
        else if (direct == ZoneDirect.HEIGHT)
        {
            if (newRect.Bottom + 1 > rows)
            {
                return false;
            }
            newRect.Height++;
        }
        else if (direct == ZoneDirect.LEFT)
        {
            if (newRect.Left - 1 < 0)
            {
                return false;
            }
            newRect.Left--;
            newRect.Width++;
        }
        else if (direct == ZoneDirect.WIDTH)
        {
            if (newRect.Right + 1 > cells)
            {
                return false;
            }
            newRect.Width++;
        }
        for (int row = newRect.Top; row < newRect.Bottom; row++)
        {
            for (int cell = newRect.Left; cell < newRect.Right; cell++)
            {
                if (items[row * cells + cell])
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Places one element with its top-left at (row, cell). Returns null, with nothing marked or
    /// counted, when no prefab exists for the image, the element would run past the bottom or right
    /// edge, or any covered cell is taken. Otherwise the cells are marked, and a clone wired to
    /// ButtonClick is named after its top-left index, positioned and added to zoneList and the type
    /// counts.
    /// </summary>
    ZoneInfo createElement(QDataGameElement element, int row, int cell,bool isTween=false)
    {
        ZoneInfo info = zones.getZone(element.imgID);
        if (info == null)
        {
            Debug.LogWarning(element.imgID + "没有纳入元素预制体集合");
            return null;
        }
        // The template gets this element's data and pixel value before its cell span is read; the
        // clone receives the pixel value again after instantiation.
        info.elementData = element;
        info.setPixel(element.xPixel);

        int cellNum = info.getCellNum(cellWidth);
        int rowNum = info.getRowNum(cellHeight);
        if (row + rowNum > rows)
        {
            return null;
        }
        if (cell + cellNum > cells)
        {
            return null;
        }
        for (int newRow = row; newRow < row + rowNum; newRow++)
        {
            for (int newCell = cell; newCell < cell + cellNum; newCell++)
            {
                if (items[newRow * cells + newCell] == true)
                {
                    return null;
                }
            }
        }
        for (int newRow = row; newRow < row + rowNum; newRow++)
        {
            for (int newCell = cell; newCell < cell + cellNum; newCell++)
            {
                items[newRow * cells + newCell] = true;
            }
        }
        zoneCount += cellNum * rowNum;
        float posX = cell * cellWidth;
        float posY = 0 - row * cellHeight;
        GameObject child = (GameObject)GameObject.Instantiate(info.gameObject);
        child.AddComponent<UIEventListener>();
        UIEventListener.Get(child).onClick = ButtonClick;
        info = child.GetComponent<ZoneInfo>();
        //设置像素
        info.setPixel(element.xPixel);
        info.cellRect.update(cell, row, cellNum, rowNum);
        if (passItem.isBlack)
        {
            info.SetBlack(passItem.RandomColor.color);
        }
        if (isTween)
            info.ToShow();
        info.Name = ZONE_NAME + (row * cells + cell);
        child.transform.parent = grid.gameObject.transform;
        Vector3 pos = child.transform.localPosition;
        // The width and height terms cancel: x comes to cell * 80 + cellNum * 40 - 360, so a
        // one-column element in column 0 sits at -320, the middle of the first column on a
        // 720-wide board centred on 0. y comes to InitY + 1 - row * 80 - rowNum * 40.
        pos.x = posX + (cellNum * cellWidth) / 2 - info.width / 2f - (InitX - (info.width - 2f) / 2);
        pos.y = posY - (rowNum * cellHeight) / 2 + info.height / 2f + (InitY - (info.height - 2f) / 2);
        child.transform.localPosition = pos;
        Vector3 scale = child.transform.localScale;
        // Animated elements start at scale 0 and are shown through ToShow; the others appear at
        // full size.
        scale.z = scale.x = scale.y = isTween?0:1;
        child.transform.localScale = scale;
        addTypeList(info);
        return info;
    }

    /// <summary>
    /// Undoes addTypeList: the name leaves zoneList and each non-none type on the element is
    /// decremented.
    /// </summary>
    void delTypeList(ZoneInfo zone)
    {
        zoneList.Remove(zone.Name);
        QDataGameElement data = zone.elementData;
        for (int j = 0; j < data.elementTypes.Length; j++)
        {
            if (data.elementTypes[j] != GAME_DATA_ARRAY.none)
            {
                tableMap[data.elementTypes[j]]--;
            }
        }
    }

    /// <summary>
    /// Dictionary.Add throws if the name is already present. Each non-none type is counted, so a
    /// type listed twice on one element counts twice.
    /// </summary>
    void addTypeList(ZoneInfo zone)
    {
        zoneList.Add(zone.Name, zone);
        QDataGameElement data = zone.elementData;
        for (int j = 0; j < data.elementTypes.Length; j++)
        {
            if (data.elementTypes[j] != GAME_DATA_ARRAY.none)
            {
                tableMap[data.elementTypes[j]]++;
            }
        }
    }
    /// <summary>
    /// 创建地图
    /// </summary>
    /// <param name="reset">是否重置地图参数</param>
    public void createMap(bool reset)
    {
        // A guide level with a scripted board builds only that layout. Otherwise a reset clears
        // the board, places the first tasks' elements, and sets the find target and starting time,
        // and the rest is then filled with up to 3 attempts per empty cell, not animated. Without
        // a reset, only empty cells are filled.
        if (GameInfo.isGuide && passItem.isCreateGuide)//引导关，且是指定创建的引导地图
        {
            createGuideMap();
        }
        else
        {
            //从头开始
            if (reset)
            {
                initMap();
                MakeReallyTask();
                gameCrl.setFindNum(passItem.SumCount);
                gameCrl.setTimeNum(passItem.initTime);
            }

            mapBg.gameObject.SetActive(false);
            UIMessageController.Get.ShowHelp(false);
            createMap(3);
        }
    }

    /// <summary>
    /// 创建引导地图
    /// </summary>
    void createGuideMap()
    {
        //地图初始化
        initMap();
        //任务替换
        GAME_DATA_ARRAY[] taskTypes;
        // Guide tasks take passItem.guideTaskTypes with the first one or two round counts, and
        // curTaskIndex moves past those rounds so MakeNewTask continues from the next one.
        int[] taskCounts;
        if (passItem.isTwo)
        {
            taskTypes = new GAME_DATA_ARRAY[2];
            taskCounts = new int[taskTypes.Length];
            taskTypes[0] = passItem.guideTaskTypes[0];
            taskTypes[1] = passItem.guideTaskTypes[1];
            taskCounts[0] = passItem.round[0];
            taskCounts[1] = passItem.round[1];
            curTaskIndex++;
            curTaskIndex++;
        }
        else
        {
            taskTypes = new GAME_DATA_ARRAY[1];
            taskCounts = new int[taskTypes.Length];
            taskTypes[0] = passItem.guideTaskTypes[0];
            taskCounts[0] = passItem.round[0];
            curTaskIndex++;
        }
        gameCrl.initGoldNum(0);
        gameCrl.setTaskLbl(taskTypes, taskCounts);
        gameCrl.setFindNum(passItem.SumCount);
        gameCrl.setTimeNum(passItem.initTime);
        //地图生成
        int[] ids = QGameDataMgr.Get.GetGamePassGuideElements(passItem.guideID);
        for (int i = 0; i < ids.Length; i++)
        {
            //获取生成地图XML数据
            GamePassNovice guideElement = QGameDataMgr.Get.FindValue<GamePassNovice>(
                GAME_DATA_TYPE.eGamePassNovice, ids[i]);
            //获取当前ID
            QDataGameElement element = QGameDataMgr.Get.FindGameElement(guideElement.elementID);
            //生成当前使用的地图
            ZoneInfo info = createElement(element, guideElement.row - 1, guideElement.cell - 1);
            if (info == null)
            {
                Debug.LogError("Guide is Error! ID = " + ids[i] + " in GamePassNovice is Error!");
            }
        }

        mapBg.gameObject.SetActive(false);
        UIMessageController.Get.ShowHelp(false);
    }

    /// <summary>
    /// 这里需要设计生成第一组任务计算值,没有符合条件的项则返回重新生成
    /// </summary>
    void MakeReallyTask()
    {
        // Seeds the first one or two tasks before the random fill, so each task's type is on the
        // board. For each task a random type is drawn, the second excluding the first, and one
        // more element than the round asks for is scattered; the draw repeats until at least one
        // element lands. Example: round 6 tries 7; if only 4 land, the task asks for 4 and 2 are
        // carried; if 7 land, it stays 6.
        GAME_DATA_ARRAY[] taskTypes;
        int[] taskCounts;
        GAME_DATA_ARRAY tempType = GAME_DATA_ARRAY.none;
        int num = 0;
        int taskCount = 0;
        if (passItem.isTwo)
        {
            taskTypes = new GAME_DATA_ARRAY[2];
            taskCounts = new int[2];
            //第一步
            num = 0;
            while (num == 0)
            {
                tempType = QGameDataMgr.Get.RandomElementType();
                taskCount = passItem.round[curTaskIndex];
                //适当增加提高成功率
                num = MakeRandomMap(tempType, taskCount + 1, 3);
            }
            if (num < taskCount)
            {
                curTaskErrorNum = taskCount - num;
                taskCount = num;
            }
            taskTypes[0] = tempType;
            taskCounts[0] = taskCount;
            curTaskIndex++;
            //第二步
            num = 0;
            while (num == 0)
            {
                tempType = QGameDataMgr.Get.RandomElementType(new GAME_DATA_ARRAY[] { tempType });
                taskCount = passItem.round[curTaskIndex] + curTaskErrorNum;
                num = MakeRandomMap(tempType, taskCount + 1, 3);
            }
            // The carry that went into the second count is cleared before any new shortfall is
            // recorded.
            curTaskErrorNum = 0;
            if (num < taskCount)
            {
                curTaskErrorNum = taskCount - num;
                taskCount = num;
            }
            taskTypes[1] = tempType;
            taskCounts[1] = taskCount;
            curTaskIndex++;
        }
        else
        {
            taskTypes = new GAME_DATA_ARRAY[1];
            taskCounts = new int[1];
            num = 0;
            while (num == 0)
            {
                tempType = QGameDataMgr.Get.RandomElementType();
                taskCount = passItem.round[curTaskIndex];
                //适当增加提高成功率
                num = MakeRandomMap(tempType, taskCount + 1, 3);
            }
            if (num < taskCount)
            {
                curTaskErrorNum = taskCount - num;
                taskCount = num;
            }
            taskTypes[0] = tempType;
            taskCounts[0] = taskCount;
            curTaskIndex++;
        }
        gameCrl.initGoldNum(0);
        gameCrl.setTaskLbl(taskTypes, taskCounts);
    }

    /// <summary>
    /// Fills every empty cell with up to 3 attempts each, with no reset and no animation.
    /// </summary>
    public void createMap()
    {
        createMap(3);
    }

    /// <summary>
    /// Fills empty cells in rows startSumRows to endSumRows - 1, animated in. The ++createNum &lt;
    /// maxCreateNum test gives each cell maxCreateNum attempts in all, e.g. 9 for 9. Cells covered
    /// by an element placed earlier in the pass are skipped, and a cell stays empty if every
    /// attempt fails.
    /// </summary>
    void MakeMap(int maxCreateNum, int startSumRows, int endSumRows)
    {
        int index = 0;
        for (int row = startSumRows; row < endSumRows; row++)
        {
            for (int cell = 0; cell < cells; cell++)
            {
                index = row * cells + cell;
                if (items[index])
                {
                    continue;
                }
                QDataGameElement data = RandomElement();
                int createNum = 0;
                while (createElement(data, row, cell, true) == null &&
                       (++createNum) < maxCreateNum)
                {
                    data = RandomElement();
                }
            }
        }
    }
    /// <summary>
    /// Same fill over the whole board without animation; it then records the scroll view's y for
    /// OnStoppedMoving.
    /// </summary>
    void MakeMap(int maxCreateNum)
    {
        int index = 0;
        for (int row = 0; row < rows; row++)
        {
            for (int cell = 0; cell < cells; cell++)
            {
                index = row * cells + cell;
                if (items[index])
                {
                    continue;
                }
                QDataGameElement data = RandomElement();
                int createNum = 0;
                while (createElement(data, row, cell) == null &&
                       (++createNum) < maxCreateNum)
                {
                    data = RandomElement();
                }
            }
        }
        prevScrollY = (int)scrollView.gameObject.transform.localPosition.y;
    }
    /// <summary>
    /// Tries to place count elements of the given type at random free cells and returns how many
    /// landed. A pick on a taken cell is not counted as a try but uses one of 2000 retries shared
    /// by the whole call, and the loop stops when they run out. A free pick gets up to maxCreateNum
    /// + 1 elements, e.g. 4 for 3, and counts as a try even if none fits, so the result can be
    /// below count.
    /// </summary>
    int MakeRandomMap(GAME_DATA_ARRAY type, int count, int maxCreateNum)
    {
        int index = 0;
        int row;
        int cell;
        int loopNum = 2000;
        int createdNum = 0;//实际生成元素数
        for (int i = 0; i < count; i++)
        {
            row = UnityEngine.Random.Range(0, rows);
            cell = UnityEngine.Random.Range(0, cells);
            index = row * cells + cell;
            if (items[index])
            {
                i--;
                loopNum--;
                if (loopNum<1)
                {
                    break;
                }
                continue;
            }
            QDataGameElement data = RandomElement(type);
            int createNum = 0;
            ZoneInfo zone = createElement(data, row, cell);
            while (zone == null &&
                   createNum < maxCreateNum)
            {
                data = RandomElement(type);
                createNum++;
                zone = createElement(data, row, cell);
            }
            if (zone!=null)
            {
                createdNum++;
            }
        }
        
        return createdNum;
    }
    /// <summary>
    /// Fills the whole board with up to maxCreateNum attempts per empty cell.
    /// </summary>
    void createMap(int maxCreateNum)
    {
        MakeMap(maxCreateNum);
    }
    #endregion
}
