using UnityEngine;

public class GameUtils
{
    /// <summary>
    ///  三次伤害数值动态变动
    /// </summary>
    /// <param name="go">执行对象</param>
    public static void Tweener(GameObject go)
    {
        int dis = 10;
        TweenPosition tw = go.GetComponent<TweenPosition>();
        // Settings are applied only when the tween is first added. An existing TweenPosition is
        // replayed as it is.
        if (tw == null)
        {
            tw = go.AddComponent<TweenPosition>();
            // Only x is set, so y and z of from and to stay at zero.
            tw.from.x = go.transform.localPosition.x - dis;
            tw.to.x = go.transform.localPosition.x + dis;
            tw.style = UITweener.Style.PingPong;
            tw.method = UITweener.Method.Linear;
            tw.duration = 0.6f;
            tw.ignoreTimeScale = true;
            tw.AddOnFinished(() =>
            {

            });
        }
        tw.PlayForward();
    }
}
