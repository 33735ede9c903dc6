/*
 * Scales a popup in from a tenth of its size or back down to it over 0.2 seconds, reusing one
 * TweenScale per object; Hide reports the end through its callback.
 */
using UnityEngine;

/// <summary>
/// 弹窗的打开与关闭动画
/// </summary>
public class WindowUtils
{
    public delegate void HideBack(UITweener tween);

    /// <summary>
    /// 打开动画:由小变大
    /// </summary>
    public static void Show(GameObject go)
    {
        Play(go, new Vector3(0.1f, 0.1f, 1f), Vector3.one);
    }

    /// <summary>
    /// 关闭动画，结束后回调该动画
    /// </summary>
    public static void Hide(GameObject go, HideBack back)
    {
        TweenScale ts = Play(go, Vector3.one, new Vector3(0.1f, 0.1f, 1f));
        ts.AddOnFinished(delegate()
        {
            if (back != null)
                back(ts);
        });
    }

    static TweenScale Play(GameObject go, Vector3 from, Vector3 to)
    {
        TweenScale ts = go.GetComponent<TweenScale>();
        if (ts == null)
            ts = go.AddComponent<TweenScale>();
        // Clearing stops the callback of an earlier Hide from also firing when this tween ends.
        ts.onFinished.Clear();
        ts.from = from;
        ts.to = to;
        ts.style = UITweener.Style.Once;
        ts.duration = 0.2f;
        // The scale jumps to from at once, so the animation starts from the right size even if a
        // previous one was cut short.
        ts.ResetToBeginning();
        ts.PlayForward();
        return ts;
    }
}
