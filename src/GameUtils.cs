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
            // Shakes along x about where the object stands; y and z stay as they are.
            tw.from = go.transform.localPosition - new Vector3(dis, 0, 0);
            tw.to = go.transform.localPosition + new Vector3(dis, 0, 0);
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
