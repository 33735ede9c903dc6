using UnityEngine;

public class GameLevelBtnSc : MonoBehaviour
{
		[SerializeField]
		private UILabel
				gameIdLabel;//  text label
		[SerializeField]
		private UILabel
				showIdLabel;//actually show text in the scene
	
		[SerializeField]
		private UISprite
				star1;
		[SerializeField]
		private UISprite
				star2;
		[SerializeField]
		private UISprite
				star3;
		private bool
				isActivity = true;//active or not
		
		// Use this for initialization
		void Start ()
		{
		
		}
	
		// Update is called once per frame
		void Update ()
		{	
		}
		//set active
		public void setActivityState (bool state)
		{
				// A false state hides the button for good; renderAllBtn then skips it.
				this.isActivity = state;
				if (!this.isActivity)
						gameObject.SetActive (false);
		}
		//get active
		public bool getActivityState ()
		{
				return this.isActivity;
		}
		//set the gameId
		public void setGameId (int gameId)
		{
				this.gameIdLabel.text = gameId + "";
		}
		//set the showId on the scene
		public void setShowId (string showId)
		{
				this.showIdLabel.text = showId;
		}

		/// <summary>
		/// Unlocked levels below the newest playable one get stars and a click handler, the newest
		/// playable one is marked for the hero, and later ones are locked.
		/// </summary>
		public void RenderGameLevelBtn (int pDepth)
		{
				//font depth
				showIdLabel.GetComponent<UIWidget>().depth = pDepth + 1;

				// the available gameID will be the player's max pass id + 1 
				int availableBtnId = PlayerInfo.Get.MaxPassID;
				//available add
				if (availableBtnId < QGameDataMgr.MaxPassID) {
						availableBtnId ++;
				}
				//the id of current button
				int curGameId = int.Parse(gameIdLabel.text.Trim());
				//the star num;
				int starNum = PlayerInfo.Get.GetPassStar(curGameId);

				//every level already passed
				if (curGameId < availableBtnId) {
						//show stars
						if (starNum >= 1) {
								star1.spriteName = "60018";
								star1.depth = pDepth + 1;
						}
						if (starNum >= 2) {
								star2.spriteName = "60018";
								star2.depth = pDepth + 1;
						}
						if (starNum == 3) {
								star3.spriteName = "60018";
								star3.depth = pDepth + 1;
						}
						//add component
						UIButtonMessage buttonMessage = gameObject.AddComponent<UIButtonMessage> ();
						buttonMessage.target = GateInfo.Get.gameObject;
						buttonMessage.functionName = "EnterNewLevel";

						//define the label color
						showIdLabel.color = new Color (1f, 1f, 1f, 1f);
				} else if (curGameId >= availableBtnId) {
						//not render the star
						star1.gameObject.SetActive (false);
						star2.gameObject.SetActive (false);
						star3.gameObject.SetActive (false);
						//render the gameObj
						if (curGameId == availableBtnId) {
								//the trick
								GameItemMgr.curMaxBtn = gameObject;
								UIButtonMessage buttonMessage = gameObject.AddComponent<UIButtonMessage> ();
								buttonMessage.target = GateInfo.Get.gameObject;
								buttonMessage.functionName = "EnterNewLevel";

								showIdLabel.color = new Color (1f, 1f, 1f, 1f);
						} else {
								// Removing the UIButton keeps locked levels from responding to
								// clicks.
								GameObject.Destroy (gameObject.GetComponent<UIButton> ());
								gameObject.GetComponent<UISprite>().spriteName = "60235";
								showIdLabel.color = new Color (137f / 255f, 81f / 255f, 165f / 255f, 255f / 255f);
						}
				}
		}
}
