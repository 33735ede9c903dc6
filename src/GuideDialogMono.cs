/*
 * Shows a chain of guide dialog entries read from game data, one prefab instance at a time. Show
 * looks up an entry, instantiates the prefab named by its prefName under the UIRoot, gives it the
 * entry and both callbacks, and records it in lastDialog. A click, or a drag whose continuation is
 * called back, moves to nextID. If that entry uses the same prefab, this object updates in place.
 * Otherwise it destroys itself and Show opens the next entry with the same callbacks. An entry
 * flagged isOver ends the chain through over.
 */
using UnityEngine;
public class GuideDialogMono : MonoBehaviour {
    //   group|prefab|word|img|img1|img2

    [SerializeField]
    private LAppModelProxy[] Canvas;
    [SerializeField]
    private UILabel Content;
    [SerializeField]
    private UIButton SkipBtn;
    [SerializeField]
    private UIPanel panel;      //面板
    [SerializeField]
    private int sceneId;     // 当前模型序号
    [SerializeField]
    private UISprite bg;
    /// <summary>
    /// The drag callback receives a continuation, and the dialog advances only when the caller
    /// invokes it.
    /// </summary>
    public delegate void DialogDrag(DialogDragOver back);
    public delegate void DialogDragOver();
    public delegate void DialogGuideOver(int guideID);
    /// <summary>
    /// Unity's equality treats a destroyed component as null, so after a dialog ends by itself the
    /// checks in ClickOut and Hide fail even though this field still holds it.
    /// </summary>
    private static GuideDialogMono lastDialog;    //防杜重复清理
    private TypewriterEffect twe;
    private QGameGuideDialog dialogData;
    private DialogGuideOver overBack;
    private DialogDrag dragBack;

    // Use this for initialization
    void Start()
    {
        GameInfo.isGuiding = true;
        bg.gameObject.AddComponent<UIEventListener>();
        UIEventListener.Get(bg.gameObject).onClick += OnTriggerClick;
        UIEventListener.Get(bg.gameObject).onDragOut += OnTriggerDragOut;
        SkipBtn.gameObject.SetActive(false);
        Content.text = string.Empty;
        twe = Content.gameObject.GetComponent<TypewriterEffect>();
        twe.onFinished.Clear();
          
        // Show assigns dialogData right after Instantiate, and Start runs later, so the entry is
        // already set here.
        if (dialogData.isDialog)
            UpdateDialog();
        else
            twe.Finish();
    }
    void Awake()
    {           
    }   
    void OnDestroy()
    {

    }
    void over()
    {
        // DestorySelf clears GameInfo.isGuiding before the callback runs, so a guide that the
        // callback opens sets it again in its own Start. Destroy is deferred to the end of the
        // frame, so dialogData is still readable here.
        DestorySelf();
        if (overBack != null)
            overBack(dialogData.ID);        
    }

    void DestorySelf()
    {
        Destroy(this.gameObject);
        GameInfo.isGuiding = false;
        LAppLive2DManager.Instance.ChangeModel(0);
    }

    void Update()
    {
    }

    /// <summary>
    /// 点击逻辑
    /// </summary>
    /// <param name="btn"></param>
    void OnTriggerClick(GameObject btn)
    {
        // A real click during typing only completes the text. ClickOut passes null, which skips
        // this branch and advances even mid-typing.
        if(btn!=null && twe.isActive)
        {
            twe.Finish();
            return;
        }
      
        if (dialogData != null && dialogData.isClickNext)
        {
            if (dialogData.isOver)
            {
                over();
            }
            else
            {
                dialogData = QGameDataMgr.Get.FindValue<QGameGuideDialog>(GAME_DATA_TYPE.eGuideDialog, dialogData.nextID);
                // Show names each instance after its prefab, so this tests whether the next entry
                // can reuse this object.
                if (dialogData != null && dialogData.prefName == this.name)
                    UpdateDialog();
                else
                {
                    DestorySelf();
                    // A next entry that is not found ends the chain: Show(0) calls back at once.
                    Show(dialogData != null ? dialogData.ID : 0, overBack,dragBack);
                }
            }
        }
    }
    /// <summary>
    /// 拖动逻辑
    /// </summary>
    /// <param name="btn"></param>
    void OnTriggerDragOut(GameObject btn)
    {
        if (dialogData != null && dialogData.isDrag)
        {
            // These are the same advance steps as a click, run only when the drag handler invokes
            // the continuation.
            dragBack(()=>
                { 
                    if (dialogData.isOver)
                    {
                        over();
                    }
                    else
                    {
                        dialogData = QGameDataMgr.Get.FindValue<QGameGuideDialog>(GAME_DATA_TYPE.eGuideDialog, dialogData.nextID);
                        if (dialogData != null && dialogData.prefName == this.name)
                            UpdateDialog();
                        else
                        {
                            DestorySelf();
                            Show(dialogData != null ? dialogData.ID : 0, overBack, dragBack);
                        }
                    }
                }
            );
            
        }
    }
    /// <summary>
    /// 更新界面
    /// </summary>
    void UpdateDialog()
    {
        Content.text = string.Empty;
        twe.ResetToBeginning();
        if (dialogData == null)
        {
            over();
            return;
        }
        Content.text = dialogData.word;
        GameInfo.guidingID = dialogData.ID;
        LAppModelProxy dialog = Canvas[0];
        // The loop picks the last model whose name equals the entry's type. With no match,
        // Canvas[0] is used and sceneId keeps its previous value.
        for (int i = 0; i < Canvas.Length; i++)
        {
            var model = Canvas[i];
            if (model.gameObject.name == dialogData.type)
            {
                dialog = model;
                sceneId = i;
            }
        }

        Vector3 scale = dialog.gameObject.transform.localScale;
        Vector3 crrSite = dialog.gameObject.transform.localPosition;
        if (dialogData.right)//right == true转身从右边进来
        {
            scale.x = 20;
            crrSite.x = 150;
        }
        else
        {
            scale.x = -20;
            crrSite.x = -355;
        }
        dialog.gameObject.transform.localScale = scale;
        dialog.gameObject.transform.localPosition = crrSite;
        LAppLive2DManager.Instance.ChangeModel(sceneId);
        LAppLive2DManager.Instance.setE(dialogData.expressions);
        LAppLive2DManager.Instance.setM(dialogData.motions);
    }


    /// <summary>
    /// 类响应逻辑
    /// </summary>
    static public void ClickOut()
    {
        if (lastDialog != null && lastDialog.gameObject.activeSelf)
            lastDialog.OnTriggerClick(null);
    }

    /// <summary>
    /// over still fires the over callback. Clearing lastDialog makes later ClickOut and Hide calls
    /// do nothing until Show records a new dialog.
    /// </summary>
    static public void Hide()
    {
        //不终止回调下一条引导
        if (lastDialog != null && lastDialog.gameObject.activeSelf)
            lastDialog.over();
        //终止
        lastDialog = null;
    }

    static public void Show(int guideID, DialogGuideOver back = null, DialogDrag drag = null)
    {
        // ID 0 and IDs missing from the data open nothing and report straight to the callback with
        // the same ID.
        if (guideID == 0)
        {
            if (back != null)
                back(guideID);
            return;
        }
        var data = QGameDataMgr.Get.FindValue<QGameGuideDialog>(GAME_DATA_TYPE.eGuideDialog, guideID);
        if (data == null)
        {
            if (back != null)
                back(guideID);
            return;
        }
        // The instance is renamed to prefName below, which is what the same-prefab check relies
        // on.
        GameObject go = (GameObject)Resources.Load("Prefabs/Guide/" + data.prefName);
        go = (GameObject)Instantiate(go);
        go.name = data.prefName;
        GuideDialogMono mono = go.GetComponent<GuideDialogMono>();
        mono.dialogData = data;
        mono.overBack = back;
        mono.dragBack = drag;
        mono.panel.depth = 20;
        lastDialog = mono;
        Vector3 scale = go.transform.localScale;
        // Setting transform.parent keeps the world transform and so alters localScale, which is
        // why the scale is forced to 1 afterwards.
        go.transform.parent = FindObjectOfType<UIRoot>().gameObject.transform;
        scale.x = scale.y = scale.z = 1;
        go.transform.localScale = scale;
    }
}
