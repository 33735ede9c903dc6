/*
 * Sets up the level-select screen on Start. It gives every button in gameItemList a consecutive
 * pass id and hides buttons beyond the last pass. It then gives each item a base depth and renders
 * it, and finally places WaveHero over curMaxBtn and scrolls to it. The rendering must run first,
 * because GameLevelBtnSc.RenderGameLevelBtn sets the static curMaxBtn that renderWaveHero reads.
 */
using UnityEngine;

public class GameItemMgr : MonoBehaviour {
	
	public GameObject[] gameItemList;

	public GameObject WaveHero;

	//the SrollView Compent
	[SerializeField]
	private UIScrollView ItemScrollView;

	//the trick GameObj
	public static GameObject curMaxBtn;

	// Use this for initialization
	void Start () {
		initAllBtn();
		renderAllItems();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	//init all passBtn
	private void initAllBtn(){
		int gameId = QGameDataMgr.MinPassID;
		int allLength = QGameDataMgr.MaxPassID;
		int length;
		//init every item
		foreach(GameObject gameItem in gameItemList){
			GameItemSc gameItemSc = gameItem.GetComponent<GameItemSc>();
			length = gameItemSc.getGameBtnLenth();
			//init every btn in the item
			for (int i=0;i<length;i++) {
				if (gameId <= allLength) {
					gameItemSc.gameBtnList[i].GetComponent<GameLevelBtnSc>().setGameId(gameId);
					gameItemSc.gameBtnList[i].GetComponent<GameLevelBtnSc>().setShowId(QGameDataMgr.Get.FindPassData(gameId).name);
				}else{
					gameItemSc.gameBtnList[i].GetComponent<GameLevelBtnSc>().setActivityState(false);
				}
				// The id advances for hidden buttons too, so numbering keeps running from one item
				// into the next.
				gameId ++;
			}
		}
	}
	
	//render all item
	private void renderAllItems(){
		int depth = 0;
		foreach(GameObject gameItem in gameItemList){
			GameItemSc gameItemSc = gameItem.GetComponent<GameItemSc>();
			gameItemSc.setDepth(depth);
			gameItemSc.renderAll();
			// The next item's base depth moves up by this item's background count.
			depth += gameItemSc.getBgLenth();
		}
		//move the arrowMan
		renderWaveHero();
	}

	//render arrowMan
	private void renderWaveHero(){
		if(curMaxBtn!=null){
			float dragY = 1f;
			// The button's local position is added to its parent's and grandparent's to get one
			// combined offset.
			float x = curMaxBtn.transform.localPosition.x + curMaxBtn.transform.parent.localPosition.x + curMaxBtn.transform.parent.parent.localPosition.x;
			// This lifts the hero by half of each sprite's height plus 10, so it sits just above
			// the button.
			float y = curMaxBtn.transform.localPosition.y +curMaxBtn.transform.parent.localPosition.y + curMaxBtn.transform.parent.parent.localPosition.y
					+ (curMaxBtn.GetComponent<UISprite>().localSize.y/2f + WaveHero.GetComponent<UISprite>().localSize.y/2f + 10);
			float z = curMaxBtn.transform.localPosition.z + curMaxBtn.transform.parent.localPosition.z + curMaxBtn.transform.parent.parent.localPosition.z;
			//move the pos of gameObj
			WaveHero.transform.localPosition = new Vector3(x,y,z);
			//the tweenEffect
			WaveHero.GetComponent<TweenPosition>().from = new Vector3(x,y,z);
			// The tween moves the hero 10 units downward from its resting point.
			WaveHero.GetComponent<TweenPosition>().to = new Vector3(x,y-10,z);
			//the depth
			int depth = curMaxBtn.GetComponent<UISprite>().depth + 3;
			UISprite[] sprites = WaveHero.GetComponentsInChildren<UISprite>();
			int index = 0;
			foreach(UISprite us in sprites){
				// Each child sprite gets the next depth, starting 3 above the button.
				us.depth = depth + index ++;
			}
			//get PassId
			UILabel[] labels = curMaxBtn.GetComponentsInChildren<UILabel>();
			int gateId = QGameDataMgr.MinPassID;
			foreach(UILabel label in labels){
				GameObject go = label.gameObject;
				if(go.name.Equals("GateId")){
					// If no label is named GateId, gateId stays at MinPassID.
					gateId = int.Parse(label.text.Trim());
					break;
				}
			}
			//drag panel
			//trick
			int sumLenth = QGameDataMgr.MaxPassID - QGameDataMgr.MinPassID + 1;
			int curLenth = gateId - QGameDataMgr.MinPassID + 1;
			//move the panel
			if(curLenth > 10){
				curLenth -= 5;
				// For example, with passes 1 to 100 and gateId 31, curLenth becomes 26 and dragY
				// becomes 0.74. Ten or fewer keeps dragY at 1.
				dragY = (sumLenth - curLenth *1f) / sumLenth;
			}
			ItemScrollView.SetDragAmount(0,dragY,false);
		}
	}
}
