/*
 * Drives the activity challenge map: it marks each gate button with the stars earned, opens the
 * gate after the highest one passed, and starts that gate after a server check. initMainContent
 * runs once from Start and wires only the open gate to EnterNewChallengeLevel. That method fills
 * the gate panel and records the chosen id in static gateId. StartChallenge then queries the
 * server, and QueryActivityStateBack reads gateId back when the state is 200. The panel closes in
 * two steps: CloseGateSelect reverses its tween, and notifyFinishShadow hides it afterwards.
 */
using UnityEngine;

public class ChallengeMainContent : MonoBehaviour {

	[SerializeField]
	private UILabel activeCodeLbl;
	public GameObject[] challengeGateList;
	public GameObject WaveHero;
	public GameObject gatePanel;
	public GameObject Title;
	public GameObject Condition1;
	public GameObject Condition2;
	
 	/// <summary>
 	/// Static, so every instance shares it; EnterNewChallengeLevel writes it and
 	/// QueryActivityStateBack reads it.
 	/// </summary>
 	private static int gateId = 1;
	private static int preMaxGate = 1;//已经闯过的最高关
	
	private UITweener GatePanelTweener;
	/// <summary>
	/// Direction of the last panel tween; notifyFinishShadow only hides the panel after a reverse
	/// play.
	/// </summary>
	private bool getePlayForward = true;
	
	// Use this for initialization
	void Start () {
		Condition2.SetActive(false);
		initMainContent();
		GatePanelTweener = gatePanel.GetComponentInChildren<UITweener>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/**
	 * 初始化活动界面（显示每一关的星级情况）
	 */
	private void initMainContent(){
		activeCodeLbl.text = PlayerInfo.Get.ActivityPoint + "";
		
		// preMaxGate ends as the open gate's id: with MinPassActivityID 101, a player who has
		// passed nothing gets 100 then 101, and one who passed 105 gets 106.
		preMaxGate  = PlayerInfo.Get.MaxPassActivityID;
		if(preMaxGate == 0){
			preMaxGate = QGameDataMgr.MinPassActivityID-1;//活动还没开始则把前一个显示出来
		} 
		// Past the last event id no gate is next, so every gate then shows its stars.
		if(preMaxGate <= QGameDataMgr.MaxPassActivityID){
			preMaxGate++;//开放关卡数要比当前最高关卡高一个单位
		}
		
		foreach(GameObject gameobj in challengeGateList)
		{
			// Stays 1 when the gate has no child named "GateId", which maps the gate to
			// MinPassActivityID.
			int gateNo = 1;//用来判断是第几关
			//获取gameobj
			UILabel[] subLabel = gameobj.GetComponentsInChildren<UILabel>();
			foreach(UILabel label in subLabel){
				GameObject labelobj = label.gameObject;
				 
				if(labelobj.name.Equals("GateId")){
					gateNo = int.Parse(labelobj.GetComponent<UILabel>().text);
				} 
			}
			//从关卡数中获取实际的id
			gateNo = QGameDataMgr.MinPassActivityID + gateNo - 1;
			print("id "+gateNo);
			//从我的情况中获得星级
			int starNum = PlayerInfo.Get.GetPassStar(gateNo);
			UISprite[] subSprite = gameobj.GetComponentsInChildren<UISprite>();
			if(gateNo < preMaxGate){  // 之前关卡处理
				foreach(UISprite sprite in subSprite){
				
					GameObject spriteObj = sprite.gameObject;
					if(spriteObj.name.Equals("Star1")){
						//初始化关卡的星级 
						if(starNum >= 1){
						 	sprite.spriteName = "60018";
							// One above the gate's own sprite depth, so the star draws on top of
							// the gate.
							sprite.depth = gameobj.GetComponent<UISprite>().depth + 1;
						} 
					} else if(spriteObj.name.Equals("Star2")){
						if(starNum >= 2){
				 			sprite.spriteName = "60018";
							sprite.depth = gameobj.GetComponent<UISprite>().depth + 1;
						} 
					}else if(spriteObj.name.Equals("Star3")){
						if(starNum == 3){
				 			sprite.spriteName = "60018";
							sprite.depth = gameobj.GetComponent<UISprite>().depth + 1;
						} 
					}
				}
				// Every gate loses its button here; only the open gate gets one added back below.
				Destroy(gameobj.GetComponent<UIButton>());//已经过去的没有挑战按钮
			}else{			//没过的关卡
				foreach(UISprite sprite in subSprite){
				
					GameObject spriteObj = sprite.gameObject;
					if(spriteObj.name.Equals("Star1")){
						//初始化关卡的星级
						sprite.depth = -1; 
					} else if(spriteObj.name.Equals("Star2")){
						sprite.depth = -1;
					} else if(spriteObj.name.Equals("Star3")){
						sprite.depth = -1;
					}
				}
				Destroy(gameobj.GetComponent<UIButton>());
				if(gateNo == preMaxGate){
					float x = gameobj.transform.localPosition.x;
					// Lifts the hero by half the gate's height plus half its own, so it stands on
					// top of the gate.
					float y = gameobj.transform.localPosition.y + (gameobj.GetComponent<UISprite>().localSize.y/2)
					+ (WaveHero.GetComponent<UISprite>().localSize.y/2);
					float z = gameobj.transform.localPosition.z;
					
					WaveHero.transform.localPosition = new Vector3(x, y, z);
					WaveHero.GetComponent<TweenPosition>().from = new Vector3(x, y, z);
 					// The tween runs between the resting spot and 10 units lower.
 					WaveHero.GetComponent<TweenPosition>().to = new Vector3(x, y-10, z); 
					gameobj.AddComponent<UIButton>();
					// The added UIButtonMessage passes the clicked gate object to
					// EnterNewChallengeLevel, which reads its number from that object.
					UIButtonMessage remessage = gameobj.AddComponent<UIButtonMessage>();
					remessage.target = gameObject;
					remessage.functionName = "EnterNewChallengeLevel";
				}else{
					gameobj.GetComponent<UISprite>().spriteName = "55003";  //未开放的情况 
				}
			}
		}
	}
	public void EnterNewChallengeLevel(GameObject gateObj){
		// Hidden first so a second condition left over from an earlier gate does not stay on
		// screen.
		Condition2.SetActive(false);	//默认第二行提示框不显示
		int gateNo = 1;//用来判断是第几关
		//获取gameobj
		UILabel[] subLabel = gateObj.GetComponentsInChildren<UILabel>();
		foreach(UILabel label in subLabel){
			GameObject labelobj = label.gameObject;
			if(labelobj.name.Equals("GateId")){	//获取关卡号
				// The label holds the gate's 1-based place on the map; with MinPassActivityID 101,
				// label "3" becomes id 103.
				gateNo = int.Parse(label.text.Trim());
			} 
		}
		//从关卡数中获取实际的id
		gateNo = QGameDataMgr.MinPassActivityID + gateNo - 1;
		
		gatePanel.SetActive(true);
		QDataPassItem dataItem = QGameDataMgr.Get.FindPassActivityData(gateNo);
			
		gateId = dataItem.ID;
		
		Title.GetComponent<UILabel>().text = "第" + dataItem.name +"关";
		Condition1.GetComponentInChildren<UILabel>().text = UIMessageUtils.GetMessage(GameUIMessage.FIND_TASK_TIP_1, dataItem.SumCount);
		// The second condition is shown only when the gate allows a positive number of errors.
		if(dataItem.errorAmounts>0){
			Condition2.SetActive(true);
			Condition2.GetComponentInChildren<UILabel>().text = UIMessageUtils.GetMessage(GameUIMessage.ERROR_TASK_TIP_1, dataItem.errorAmounts);
		}
		
		GatePanelTweener =gatePanel.GetComponentInChildren<UITweener>();
		GatePanelTweener.PlayForward();
		getePlayForward = true;
	}
	
	public void CloseGateSelect(){
		GatePanelTweener.PlayReverse();
		getePlayForward = false;
	}
	
	public void notifyFinishShadow(){
		if(!getePlayForward){
			gatePanel.SetActive(false);
		}
	}
	
	public void StartChallenge(){
		// The server answers through QueryActivityStateBack with a status code.
		Server.Get.QueryActivityState(new Server.QueryActivityStateBack(QueryActivityStateBack), 1);
		

	}
	
	/**
	 * 200在活动中，500活动关闭，404网络异常
	 */
	public void QueryActivityStateBack(int state){
		// Only 200 leaves the scene; any code other than 200, 404 or 500 does nothing.
		switch(state){
		case 404:
			AlertTipMono.Show("网络未开启，请检查你的网络");
			break;
		case 500:
			AlertTipMono.Show("很抱歉，活动暂时关闭，请一个小时后再来玩");
			break;
		case 200:
			{
					GameInfo.isActivity = true;
					// gateId was set by the last EnterNewChallengeLevel call.
					GameInfo.passID = gateId;
					LoadingMono.LoadingSceneAsync(LoadingMono.SceneName.GameMain);
					break;
			}
		} 
	} 
}
