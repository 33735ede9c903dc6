/// <summary>
/// 计费工具：计费点与支付回调
/// </summary>
public class MoneyUtils
{
    /// <summary>
    /// Each value's number is its index into shopItems, so both must keep the same order: none is 0
    /// and hits the null slot, and Gift is 11 and hits the last entry.
    /// </summary>
    public enum Money_Code
    {
        none,
        Eye_Add,
        Clock_Add,
        Clean_Add,
        Gold_1,
        Gold_2,
        Gold_3,
        Gold_4,
        Gold_5,
        PhysicalNum_Full,
        Activity_Key,
        Gift,
    }

    /// <summary>
    /// param is the same array that was given to Pay, handed back as it was stored.
    /// </summary>
    public delegate void PayBack(bool isSuccess, string msg, object[] param);

    /// <summary>
    /// 计费点
    /// </summary>
    public class ShopItem
    {
        public string name;
        public int money;//人民币（元）
        public string alias;//计费点编号
        public string desc;

        public ShopItem(string name, int money, string alias, string desc)
        {
            this.name = name;
            this.money = money;
            this.alias = alias;
            this.desc = desc;
        }
    }

    /// <summary>
    /// Slot 0 is null so that Money_Code.none has no price.
    /// </summary>
    static readonly ShopItem[] shopItems = new ShopItem[]
    {
        null,
        new ShopItem("望远镜x3", 2, "001", "购买3个望远镜"),
        new ShopItem("闹钟x3", 2, "002", "购买3个闹钟"),
        new ShopItem("扫把x3", 2, "003", "购买3个扫把"),
        new ShopItem("金币x100", 1, "004", "购买100金币"),
        new ShopItem("金币x600", 6, "005", "购买600金币"),
        new ShopItem("金币x1200", 10, "006", "购买1200金币"),
        new ShopItem("金币x2500", 20, "007", "购买2500金币"),
        new ShopItem("金币x7000", 50, "008", "购买7000金币"),
        new ShopItem("体力补满", 2, "009", "体力补满至30"),
        new ShopItem("活动钥匙", 1, "010", "购买1把活动钥匙"),
        new ShopItem("礼包", 8, "011", "望远镜x3,闹钟x3"),
    };

    /// <summary>
    /// Only one payment is remembered: a second Pay before the SDK answers overwrites the first
    /// callback and parameters, so the first callback is never called.
    /// </summary>
    static PayBack payBack;
    static object[] payParam;

    public static ShopItem GetShopItem(Money_Code code)
    {
        return shopItems[(int)code];
    }

    /// <summary>
    /// 支付，回调时带回传入的参数
    /// </summary>
    public static void Pay(Money_Code code, PayBack back, params object[] param)
    {
        payBack = back;
        payParam = param;
        // code must not be none, whose slot is null; a number outside the array throws
        // IndexOutOfRangeException in GetShopItem.
        ShopItem item = GetShopItem(code);
        AndroidSdkManager.Get.Pay(item.money, item.name, item.alias, item.desc);
    }

    /// <summary>
    /// SDK支付结果
    /// </summary>
    public static void PaySdkBack(bool isSuccess, bool isSms, string msg)
    {
        // The callback is cleared before it runs, so a second result for the same payment does
        // nothing, and the callback itself may start a new Pay.
        PayBack back = payBack;
        payBack = null;
        if (back != null)
            back(isSuccess, msg, payParam);
    }
}
