/*
 * Handles a tap on a shop item. It reads the shop id, amount, price and tool id from the item's
 * labels, then either starts a real-money payment through MoneyUtils or spends in-game gold and
 * adds to a tool counter. amount and toolItemId are static, so they are shared by every BuyThing
 * instance and persist between calls. The gold path clears both after a successful buy.
 */
using LitJson;
using UnityEngine;

public class BuyThing:MonoBehaviour {
	/// <summary>
	/// Static: the confirmation callback in BuyItem reads this value when the user answers, not
	/// when BuyItem ran.
	/// </summary>
	static int amount;
	static string toolItemId=string.Empty;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Buys the item.
	/// </summary>
	/// <param name="shopItem">售货架上的东西.</param>
	/// 当前是你需要买的东西，就是你欲购买的道具。
	public void BuyItem(GameObject shopItem){
		// Values come only from child labels, looked up by name. A missing label leaves price at 0
		// or id empty, and non-numeric Amount or Money text makes int.Parse throw.
		UILabel[] labels=shopItem.GetComponentsInChildren<UILabel>();
		int price=0;
		string id=string.Empty;
		foreach (UILabel single in labels) {
			GameObject obj=single.gameObject;
			if(obj.name.Equals("ShopItemId")){
				id=single.text.Trim();
			}else if(obj.name.Equals("Amount")){
				amount=int.Parse(single.text.Trim());
			}else if(obj.name.Equals("Money")){
				price=int.Parse(single.text.Trim());
			}else if(obj.name.Equals("ToolItemId")){
				toolItemId=single.text.Trim();
			}
		}
		// This tool id routes to the payment path. The shop id selects a Money_Code, and an id
		// outside the five cases leaves Money_Code.none.
		if (toolItemId.Equals("75000")) {
			MoneyUtils.Money_Code money_code=MoneyUtils.Money_Code.none;
			switch(id){
			case "70007":
				money_code=MoneyUtils.Money_Code.Gold_1;
				break;
			case "70008":
				money_code=MoneyUtils.Money_Code.Gold_2;
				break;
			case "70009":
				money_code=MoneyUtils.Money_Code.Gold_3;
				break;
			case "70010":
				money_code=MoneyUtils.Money_Code.Gold_4;
				break;
			case "70011":
				money_code=MoneyUtils.Money_Code.Gold_5;
				break;
			}
			string msg="确定要花费{0}人民币\n购买{1}?";
			var shopItemTemp=MoneyUtils.GetShopItem(money_code);
			msg=string.Format(msg,shopItemTemp.money,shopItemTemp.name);
			// Payment starts only after the user confirms the dialog. On success, the first
			// callback parameter is added to the gold count.
			AlertMono.Show(string.Empty,msg,(bool isOk)=>{
				if(isOk){
					MoneyUtils.Pay(money_code,(bool isSuccess,string msg1,object[] param)=>{
						if(isSuccess){
							PlayerInfo.Get.GlodNum+=(int)param[0];
							AlertTipMono.Show("成功购买金币x"+param[0]);
						}else{
							if(msg1==null)msg1="购买失败!";
							AlertTipMono.Show(msg1);
						}
					},amount);
				}
			},"确定","取消");
			// Returns before the gold check, so this path never spends gold.
			toolItemId=string.Empty;
			return;
		}
		// Gold is deducted and synced before the tool is added; for example, 500 gold and a price
		// of 120 leaves 380. For a tool id outside the three cases, only the gold is deducted.
		if (PlayerInfo.Get.GlodNum >= price) {
			PlayerInfo.Get.GlodNum-=price;
			Server.Get.UpdateGoldNums(null,PlayerInfo.Get.GlodNum,PlayerInfo.Get.TotalSignInDays);
			if(toolItemId.Equals("75001")){
				PlayerInfo.Get.EyeNum+=amount;
				Server.Get.SyncTool(SyncToolBack,"75001",PlayerInfo.Get.EyeNum);
			}else if(toolItemId.Equals("75002")){
				PlayerInfo.Get.ClockNum+=amount;
				Server.Get.SyncTool(SyncToolBack,"75002",PlayerInfo.Get.ClockNum);
			}else if(toolItemId.Equals("75003")){
				PlayerInfo.Get.CleanNum+=amount;
				Server.Get.SyncTool(SyncToolBack,"75003",PlayerInfo.Get.CleanNum);
			}
			toolItemId=string.Empty;
			amount=0;
			AlertTipMono.Show("成功购买！");
		} else {
			AlertTipMono.Show("金币不足，请购买金币！");
		}
	}
	private void SyncToolBack(bool result){ 
	}
	/// <summary>
	/// When result is true, adds amount to the counter chosen by toolItemId and syncs it. In every
	/// case it then clears both static fields.
	/// </summary>
	private void BuyToolBack(bool result){
		if (result) {
			AlertTipMono.Show("成功购买！");
			if(toolItemId.Equals("75001")){
				PlayerInfo.Get.EyeNum+=amount;
				Server.Get.SyncTool(null,"75001",PlayerInfo.Get.EyeNum);
			}else if(toolItemId.Equals("75002")){
				PlayerInfo.Get.ClockNum+=amount;
				Server.Get.SyncTool(null,"75002",PlayerInfo.Get.ClockNum);
			}else if(toolItemId.Equals("75003")){
				PlayerInfo.Get.CleanNum+=amount;
				Server.Get.SyncTool(null,"75003",PlayerInfo.Get.CleanNum);
			}
		}
		toolItemId=string.Empty;
		amount=0;
	}
}
