/*
 * Drives the UIScrollBar on the same object between from and to, following the tween's eased
 * factor.
 */
using UnityEngine;

/// <summary>
/// 滑动条数值缓动
/// </summary>
public class TweenScrollBarValue : UITweener
{
    public float from;
    public float to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        GetComponent<UIScrollBar>().value = Mathf.Lerp(from, to, factor);
    }
}
