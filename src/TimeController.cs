/*
 * Level countdown clock. Start runs Tick once a second. Unless the game is paused or a guide is
 * active, each Tick counts down one second and flashes the label with a colour tween during the
 * last ten seconds. It calls UIMessageController.ShowFail when time runs out or the error limit is
 * reached, then redraws the label as mm:ss.
 */
using UnityEngine;

public class TimeController : MonoBehaviour {

    /// <summary>
    /// 时间流逝的步进
    /// </summary>
    private int timeStep=0;
    [SerializeField]
    private UILabel lblTime;
    [SerializeField]
    private TweenColor tc;

    private Color defultColor;

    public int TimeStep{
        get {return timeStep;}
        // Negative values become 0, and the immediate Tick also counts one second off, so setting
        // 30 while running shows 29.
        set {
            timeStep = value;
            if (timeStep < 0) timeStep = 0;
            Tick();
        }
    }
    void Start() {
        InvokeRepeating("Tick",0,1);
        defultColor = lblTime.color;
    }

    /// <summary>
    /// Unlike TimeStep, this neither ticks nor redraws the label.
    /// </summary>
    public void ResetTime(int time) { 
        timeStep = time;
    }

    // Update is called once per frame
    void Update()
    {
	
    }

    void OnEnable()
    {
        
    }

    private void Tick() { 
        if(GameControllerScene.Get.isPause){ return;}
        if(GameInfo.isGuiding) return;
        if (UIMessageController.Get.FailIsShow && timeStep == 0) { return; }//倒计时结束和第二局失败的共存情况下，不能倒计时
        if (timeStep > 0)
        {
            timeStep--;
        }
        if (timeStep < 11)
        {
            if (timeStep == 0)//倒计时结束
            {
                if (tc.enabled)
                {
                    lblTime.color = defultColor;
                    tc.enabled = false;
                }
            }
            else
            {
                if (!tc.enabled)
                {
                    tc.enabled = true;
                }
            }

        }
        else
        {
            if (tc.enabled)
            {
                tc.enabled = false;
            }
        }
        // ShowFail pauses the game, so later ticks return at the pause check until the pause is
        // cleared.
        if (timeStep == 0 || (GameControllerScene.Get.MaxErrorNum > 0 && GameInfo.errorCount >= GameControllerScene.Get.MaxErrorNum))
        {//时间到了，或失败次数到了
            UIMessageController.Get.ShowFail();//只能失败
        }
        int min = timeStep / 60;
        int sec = timeStep % 60;
        string time=string.Empty;
        // Minutes always have at least two digits; for example, 75 gives "01:15" and 5 gives
        // "00:05".
        if (min == 0)
        {
            time = "00";
        }
        else if (min < 10)
        {
            time = "0" + min;
        }
        else
        {
            time = string.Empty + min;
        }
        time += ":";
        if (sec > 9)
        {
            time = time + string.Empty + sec;
        }
        else
        {
            time = time + "0" + sec;
        }
        lblTime.text = time;
    }

    void OnDisable() {
        CancelInvoke();
    }
}
