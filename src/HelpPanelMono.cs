/*
 * Task-briefing pop-up that shows the task text with a bounce-in scale tween and then closes
 * itself in one of two ways. Normally, Update steps a countdown of number sprites about every 0.9
 * seconds and asks UIMessageController to hide the help at zero. In wait mode the countdown is
 * off; once the open tween finishes, TickStep1 requests the hide 0.6 seconds later. Hide also
 * opens follow-up guide dialogs on certain tutorial levels.
 */
using UnityEngine;

public class HelpPanelMono : MonoBehaviour
{

    [SerializeField]
    private UILabel lblContent;

    [SerializeField]
    private UISprite[] spNums;
    [SerializeField]
    private AudioClip stepSound;

    void Awake()
    {
        // Hooks the panel's own scale tween so that TweenScaleOver runs each time the open
        // animation ends.
        gameObject.GetComponent<TweenScale>().AddOnFinished(TweenScaleOver);
    }
	
    void Start () {
        foreach (UISprite sp in spNums)
        {
            sp.gameObject.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (!isWaitUpdate)
        {
            delataSum += Time.deltaTime;
            if (delataSum > 0.9f)
            {
                delataSum = 0;
                TickStep();
            }
        }
	}

    private float delataSum = 0;
    private int time = 0;
    private bool isWillWait=false;
    private bool isWaitUpdate = false;

    /// <summary>
    /// Hides the sprite shown on the previous tick and shows spNums[timeIndex - 1]. Index 3 shows
    /// sprite 2; index 2 hides sprite 2 and shows sprite 1; index 1 hides sprite 1 and shows sprite
    /// 0. spNums needs at least three entries.
    /// </summary>
    private void TweenNum(int timeIndex) {
        if (timeIndex < 3&&timeIndex>0)
        {
            spNums[timeIndex].gameObject.SetActive(false);
        }
        UISprite sp = spNums[timeIndex - 1];
        sp.gameObject.SetActive(true);
        TweenScale ts = sp.gameObject.GetComponent<TweenScale>();
        ts.ResetToBeginning();
        ts.PlayForward();
    }

    private void TweenScaleOver() {
        if (isWillWait)
        {
            isWillWait = false;
            // isWillWait is cleared first, so a later replay of the tween does not schedule
            // another hide.
            InvokeRepeating("TickStep1",0.6f, 0);
        }
    }

    public void Show(bool isWait=false)
    {
        
        gameObject.SetActive(true);
        isWaitUpdate = isWait; 
        isWillWait = isWait;
        if (isWillWait)
        {
          
        }
        else {
            // time starts at 4, so the first tick drops it to 3 and shows sprite index 2.
            time = 4;
            delataSum = 0;
            NGUITools.PlaySound(stepSound);
        }
        lblContent.text = GameControllerScene.Get.TaskMsg.Replace(" ", "\n");
        gameObject.GetComponent<TweenScale>().method = UITweener.Method.BounceIn;
        UITweener.Begin<TweenScale>(gameObject, 0.6f);
      
        if (GameInfo.isGuide && GameInfo.passID == 1)
        {
            GuideDialogMono.Show(110001, new GuideDialogMono.DialogGuideOver(GuideOver));
        }
    }

    private void GuideOver(int guideID) {

    }

    private void TickStep()
    {
        // While a guide is active the count holds, even though Update has already reset the timer
        // sum.
        if (GameInfo.isGuiding) return;
        time--;
        if (time == 0)
        {
            spNums[0].gameObject.SetActive(false);
            UIMessageController.Get.HideHelp();
        }
        else
        {
            TweenNum(time);
        }
    }

    private void TickStep1() {
        UIMessageController.Get.HideHelp();
    }

    public void Hide() {
        CancelInvoke();
        gameObject.SetActive(false);
        if (GameInfo.isGuide)
        {
            if (GameInfo.passID == 1)
            {
                GuideDialogMono.Show(110006, new GuideDialogMono.DialogGuideOver(GuideOver), new GuideDialogMono.DialogDrag(MapController.Get.dragBarMove));
            }
            else if (GameInfo.passID == 4 && !isWaitUpdate)
            {
                GuideDialogMono.Show(110023, new GuideDialogMono.DialogGuideOver(GuideOver), new GuideDialogMono.DialogDrag(MapController.Get.dragBarMove));
            }
            else if (GameInfo.passID == 10 && !isWaitUpdate)
            {
                GuideDialogMono.Show(110035, new GuideDialogMono.DialogGuideOver(GuideOver), new GuideDialogMono.DialogDrag(MapController.Get.dragBarMove));
            }
        }
    }

}
