/*
 * Builds the shop's three item grids from a comma-separated config table and keeps the shop's gold
 * label in step with PlayerInfo. Start caches the grids, runs Init to create one item per data
 * row, and only then asks the grids to reposition so the new items are laid out. Init fills the
 * labels and sprites of each prefab copy by child name, reading from fixed columns. It then files
 * the copy under the gold, tool or role grid according to column 7.
 */
using UnityEngine;
/// <summary>
/// 商城支持类
/// </summary>
public class Shop : MonoBehaviour
{
    public GameObject GoldGrid;
    public GameObject ToolGrid;
    public GameObject RoleGrid;

    [SerializeField]
    private UILabel goldLbl;

    /// <summary>
    /// 商城配置表
    /// </summary>
    public TextAsset ShopConfigTable;
    /// <summary>
    /// Config table rows split into cells; row 0 is a header and is not turned into an item.
    /// </summary>
    private string[][] DataArray;
    private UIGrid ngui_gold;
    private UIGrid ngui_tool;
    private UIGrid ngui_role;

    /// <summary>
    /// Static, so item numbering continues across Shop instances instead of restarting at 1.
    /// </summary>
    private static int goldNum = 0;
    private static int toolNum = 0;
    private static int roloNum = 0;
    private int totalGold;

    // Use this for initialization
    void Start()
    {
        ngui_gold = GoldGrid.GetComponent<UIGrid>();
        ngui_tool = ToolGrid.GetComponent<UIGrid>();
        ngui_role = RoleGrid.GetComponent<UIGrid>();

        Init();
        ngui_gold.repositionNow = true;
        ngui_tool.repositionNow = true;
        ngui_role.repositionNow = true;
        totalGold = PlayerInfo.Get.GlodNum;
        goldLbl.text = totalGold.ToString();
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        //商城购买时，需要同时更新商城界面上的金币数目
        if (totalGold != PlayerInfo.Get.GlodNum)
        {
            totalGold = PlayerInfo.Get.GlodNum;
            goldLbl.text = totalGold.ToString();
        }
    }

    /// <summary>
    /// 读取商城配置表
    /// </summary>
    private void Init()
    {
        // Rows are split on carriage returns only, and each row is split on commas with no
        // quoting, so a cell cannot contain a comma.
        string[] lines = ShopConfigTable.text.Trim().Split('\r');
        int linesLen = lines.Length;
        DataArray = new string[linesLen][];
        for (int i = 0; i < linesLen; i++)
        {
            DataArray[i] = lines[i].Split(',');
        }
        // Starts at 1 to skip the header. Columns: 0 shop id, 1 type name, 2 item id, 3 icon
        // sprite, 4 amount, 5 tag and money type, 6 price, 7 grid type, 8 description.
        for (int i = 1; i < linesLen; i++)
        {
            string type = DataArray[i][7];
            GameObject itemObj = (GameObject)Instantiate(Resources.Load("Prefabs/ShopItemPrefab"));
            Transform[] children = itemObj.GetComponentsInChildren<Transform>();
            foreach (Transform child in children)
            {

                GameObject childObj = child.gameObject;
                //商店道具ID
                if (childObj.name.Equals("ShopItemId"))
                {
                    childObj.GetComponent<UILabel>().text = DataArray[i][0];
                }//商品ID
                else if (childObj.name.Equals("ToolItemId"))
                {
                    childObj.GetComponent<UILabel>().text = DataArray[i][2];
                }//商品类型
                else if (childObj.name.Equals("TypeName"))
                {
                    childObj.GetComponent<UILabel>().text = DataArray[i][1];
                }//商品说明
                else if (childObj.name.Equals("TypeInfo"))
                {
                    string typeInfo = DataArray[i][8];
                    // A description of "none" is shown as blank.
                    if (typeInfo.Equals("none"))
                    {
                        typeInfo = string.Empty;
                    }
                    childObj.GetComponent<UILabel>().text = typeInfo;
                }//商品图片
                else if (childObj.name.Equals("Icon"))
                {
                    childObj.GetComponent<UISprite>().spriteName = DataArray[i][3];
                }//商品数目
                else if (childObj.name.Equals("Amount"))
                {
                    childObj.GetComponent<UILabel>().text = DataArray[i][4];
                }//标签数据,1推荐，2限时，其他什么都没有
                else if (childObj.name.Equals("BuyBtn"))
                {
                    // Only the value "1" swaps the buy button's sprite; the same column is also
                    // shown as text in MoneyType.
                    if (DataArray[i][5].Equals("1"))
                    {
                        childObj.GetComponent<UISprite>().spriteName = "60173";
                    }
                }//货币类型
                else if (childObj.name.Equals("MoneyType"))
                {
                    childObj.GetComponent<UILabel>().text = DataArray[i][5];
                }//价格
                else if (childObj.name.Equals("Money"))
                {
                    childObj.GetComponent<UILabel>().text = DataArray[i][6];
                }
            }
            //根据商店产品类型加入不同的表中
            if (type.Equals("gold"))
            {
                GameObject goldItem = NGUITools.AddChild(GoldGrid, itemObj);
                goldNum++;
                // Zero-padded to three digits, so the fifth gold item is named "005_goldItem".
                goldItem.name = goldNum.ToString("D3") + "_goldItem";
            }
            else if (type.Equals("tool"))
            {
                GameObject toolItem = NGUITools.AddChild(ToolGrid, itemObj);
                toolNum++;
                toolItem.name = toolNum.ToString("D3") + "_toolItem";
            }
            else if (type.Equals("role"))
            {
                GameObject roleItem = NGUITools.AddChild(RoleGrid, itemObj);
                roloNum++;
                roleItem.name = roloNum.ToString("D3") + "_roleItem";
            }

            // The temporary instance is destroyed in every case, so a row whose type is not gold,
            // tool or role adds nothing to any grid.
            Destroy(itemObj);

        }
    }

}
