/// <summary>
/// 游戏资料表类型
/// </summary>
public enum GAME_DATA_TYPE
{
    eGameColor,
    eGameToolId,
    ePass,
    ePassActivity,
    eGameElement,
    eGameElementImg,
    eGameElementList,
    eLanguage,
    eBox,
    eScenario,
    eGameRegister,
    eGamePassNovice,
    eGameNovice,
    eGuideDialog,
    eGameText,
}

/// <summary>
/// 游戏元素类型，语言表ID为30000+声明位置
/// </summary>
public enum GAME_DATA_ARRAY
{
    /// <summary>
    /// Values count from 0, so by the 30000 rule above none maps to language ID 30000, badClock to
    /// 30001 and ball to 30016.
    /// </summary>
    none,
    badClock,
    chest,
    missile,
    waterFall,
    gold,
    key,
    clock,
    tornado,
    apple,
    flower,
    fish,
    bird,
    cup,
    hat,
    shoe,
    ball,
}

/// <summary>
/// 道具类型，值为道具ID
/// </summary>
public enum ITEM_TYPE
{
    /// <summary>
    /// Casting a member to int gives the item ID itself; the IDs are not contiguous, so 75004 to
    /// 75006 have no member here.
    /// </summary>
    NONE = 0,
    gold = 75000,
    eye = 75001,
    clock = 75002,
    clean = 75003,
    key = 75007,
    code = 75008,
}

/// <summary>
/// 区域扩展方向
/// </summary>
public enum ZoneDirect
{
    TOP,
    HEIGHT,
    LEFT,
    WIDTH,
}
