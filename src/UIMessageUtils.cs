/// <summary>
/// 界面提示信息
/// </summary>
public enum GameUIMessage
{
    FIND_TASK_TIP_1,
    FIND_TASK_TIP_2,
    ERROR_TASK_TIP_1,
    ERROR_TASK_TIP_2,
    SIGN_IN_WILL_FULL,
    SIGN_IN_UNFULL,
}

public class UIMessageUtils
{
    /// <summary>
    /// Indexed by GameUIMessage, so entries must stay in enum order; for example, FIND_TASK_TIP_2
    /// with 3 and 5 gives "已找到物品:3/5", and too few args throw FormatException.
    /// </summary>
    static readonly string[] messages = new string[]
    {
        "找到{0}个物品",
        "已找到物品:{0}/{1}",
        "错误次数不能超过{0}次",
        "错误次数:{0}/{1}",
        "补签需要花费{0}金币,是否补签?",
        "金币不足{0},无法补签!",
    };

    public static string GetMessage(GameUIMessage message, params object[] args)
    {
        return string.Format(messages[(int)message], args);
    }
}
