using UnityEngine;

public class GateInfo : MonoBehaviour
{

		public GameObject
				GateShadow;
		public GameObject
				gateInfo;
		public GameObject
				Condition1;
		public GameObject
				Condition2;
		//class to control the show of Shadow
		private UITweener
				GatePanelTweener;
		//instance
		private static GateInfo
				instance;
		//isPlayForward 
		private bool
				getePlayForward = true;
		//curChooseId
		private int
				selectedGateId = 1;
	
		public static GateInfo Get {
				get { return instance; }
		}
	
		//Awake
		void Awake ()
		{
				// Set in Awake so level buttons can find it through Get while they render in
				// Start.
				instance = this;
				Condition2.SetActive (false);
		}
		// Use this for initialization
		void Start ()
		{	
				GateShadow.SetActive (false);//hide the shadow
				GatePanelTweener = GateShadow.GetComponentInChildren<UITweener> ();//get the UITweener
		}
	
		// Update is called once per frame
		void Update ()
		{
		
		}
	
		//Enter game by pressing Button
		public void EnterNewLevel (GameObject gateObj)
		{
				// Goals only show with at least 5 stamina; otherwise an out-of-stamina tip appears
				// and nothing is selected.
				if (PlayerInfo.Get.PhysicalNum >= 5) {
						// get the id 
						UILabel[] Labels = gateObj.GetComponentsInChildren<UILabel> ();
						foreach (UILabel label in Labels) {
								GameObject go = label.gameObject;
								if (go.name.Equals ("GateId")) {
										// The last label named GateId wins; if none exists the
										// previous selection stays.
										selectedGateId = int.Parse (label.text.Trim ());
								}
						}
						//show the dialog
						DialogPlotMono.Show (selectedGateId, false, delegate(int passID, bool isActivity) {
								//show the prompt
								showGateInfo (passID);
						});
				} else {
						AlertTipMono.Show ("体力不足，请去购买体力！");
				}
		}
	
		//show the GateInfo
		public void showGateInfo (int gateId)
		{
				selectedGateId = gateId;//save the gate-level
				GateShadow.SetActive (true);
				// get the information
				QDataPassItem dataInfo = QGameDataMgr.Get.FindPassData (gateId);
				string curLevel = dataInfo.name;
				gateInfo.GetComponent<UILabel> ().text = "第" + curLevel + "关";
				// task2 process
				Condition1.GetComponentInChildren<UILabel> ().text = UIMessageUtils.GetMessage (GameUIMessage.FIND_TASK_TIP_1, dataInfo.SumCount);
				// The second goal shows only when the level has a positive error amount.
				if (dataInfo.errorAmounts > 0) {
						Condition2.SetActive (true);
						Condition2.GetComponentInChildren<UILabel> ().text = UIMessageUtils.GetMessage (GameUIMessage.ERROR_TASK_TIP_1, dataInfo.errorAmounts);
				} else {
						Condition2.SetActive (false);
				}
				// show the shadow and prompt
				GatePanelTweener = GateShadow.GetComponentInChildren<UITweener> ();
				GatePanelTweener.PlayForward ();
				getePlayForward = true;
		}
	
		//Close the Shadow
		public void ExitGateSelect ()
		{
				GatePanelTweener.PlayReverse ();
				getePlayForward = false;
		}

		/// <summary>
		/// Runs when the panel tween finishes; the shadow hides only after a reverse play, not
		/// after opening.
		/// </summary>
		public void notifyFinishShadow ()
		{
				if (!getePlayForward) {
						GateShadow.SetActive (false);
				}
		}
	
		// Enter the game -- the key variable do change
		public void StartGame ()
		{
				// Marks a normal level, not an event, before the game scene loads.
				GameInfo.isActivity = false;
				GameInfo.passID = selectedGateId;
				LoadingMono.LoadingSceneAsync (LoadingMono.SceneName.GameMain);
		}
}
