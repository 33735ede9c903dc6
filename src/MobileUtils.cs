using UnityEngine;

/// <summary>
/// 移动设备功能
/// </summary>
public class MobileUtils {

    /// <summary>
    /// 震动提示
    /// </summary>
    public static void Vibrate()
    {
        Handheld.Vibrate();
    }

    /// <summary>
    /// 截图
    /// </summary>
    public static void Shot()
    {
        // 添加截图功能
        Application.CaptureScreenshot(TimeUTCUtils.UniversalTime + ".png");
    }
}
