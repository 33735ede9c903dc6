using System;
using UnityEngine;

/// <summary>
/// GameController脚本用于管理关卡场景中的金币、剩余场景数、任务、时间与道具显示
/// </summary>
public class GameControllerScene : MonoBehaviour
{
		private static	GameControllerScene instance;
	
		[SerializeField]
		private UILabel surplusLbl;         //剩余场景数量
		[SerializeField]
		private UILabel glodLbl;//current Money
		[SerializeField]
		private UILabel glodLblAdd;
		[SerializeField]
		private TimeController time;
		[SerializeField]
		private UILabel findMsg;
	
		/*道具数量*/
		[SerializeField]
		private UILabel eyeLbl;
		[SerializeField]
		private UILabel clockLbl;
		[SerializeField]
		private UILabel cleanLbl;

		private int glodCount;
		private int targetFindNum;
		private int maxErrorNum;
		private int currentFindNum;
		private GAME_DATA_ARRAY[] currentTasks;
		private int[] taskCount;
		public bool isPause;

		public GameControllerScene ()
		{
		}

		public static GameControllerScene Get {
				get {
						return instance;
				}
		}
	
		// Use this for initialization
		void Start ()
		{
				// The level starts paused.
				isPause = true;
				updateProp ();
		}

		void Awake ()
		{
				instance = this;
		}

		public void updateProp ()
		{
		
		
				eyeLbl.text = PlayerInfo.Get.EyeNum + string.Empty;
				clockLbl.text = PlayerInfo.Get.ClockNum + string.Empty;
				cleanLbl.text = PlayerInfo.Get.CleanNum + string.Empty;
		}
		/// <summary>
		/// 关卡开始后获得金币数量
		/// </summary>
		/// <value>
		/// The glod count.
		/// </value>
		public int GlodCount {
				get {
						return glodCount;
				}
		}
		/// <summary>
		/// 目标场景
		/// </summary>
		/// <value>
		/// The target find number.
		/// </value>
		public int TargetFindNum {
				get {
						return targetFindNum;
				}
	
		}
		/// <summary>
		/// 错误最大次数,默认0
		/// </summary>
		/// <value>
		/// The error total number.
		/// </value>
		public int MaxErrorNum {
				get {
						return maxErrorNum;
				}
				set {
						maxErrorNum = value;
				}
	
		}
		/// <summary>
		/// 剩余场景
		/// </summary>
		/// <value>
		/// The current find number.
		/// </value>
		public int CurrentFindNum {
				get {
						return currentFindNum;
				}
	
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}
	
		public GAME_DATA_ARRAY[] CurrentTasks {
				get {
						return currentTasks;
				}
		}

		public int[] CurrentTaskCount {
				get {
						return taskCount;
				}
		}

		/// <summary>
		/// Needs setTaskLbl to have been called first; before that taskCount is null.
		/// </summary>
		public int CurrentTaskSumCount {
				get {
						int sum = 0;
						for (int i = 0; i< CurrentTaskCount.Length; i++) {
								sum += CurrentTaskCount [i];
							
						}
						return sum;
				
				}
		}

		/// <summary>
		/// set TotalNum
		/// 
		/// </summary>
		/// <param name='typeList'>
		/// Type list.
		/// </param>
		/// <param name='value'>
		/// Value.
		/// </param>
		public void setTaskLbl (GAME_DATA_ARRAY[] typeList, int[] value)
		{
	
				currentTasks = typeList;
				taskCount = value;
				string s = string.Empty;
				GAME_DATA_ARRAY[] allTypes = (GAME_DATA_ARRAY[])Enum.GetValues (typeof(GAME_DATA_ARRAY));
				int i = -1;
				foreach (GAME_DATA_ARRAY type in currentTasks) {
						i++;
						if (type == GAME_DATA_ARRAY.none)
								continue;

						int indext = Array.IndexOf (allTypes, type);
						s += " " + QGameDataMgr.Get.FindLanguage (30000 + indext).chinese;
						s += ("x" + value [i]);

				}
				
				
				s = s.TrimStart (' ');
				findMsg.text = s;
	
		}

		public string TaskMsg {
				get {
						return findMsg.text;
				}
		}

		/// <summary>
		/// time controller;
		/// </summary>
		public int timeStep {

				get {
						return time.TimeStep;
				}

		}

		public void setTimeNum (int value)
		{
				time.ResetTime (value);
		}

		/// <summary>
		/// type must be in currentTasks; if it is missing, IndexOf returns -1 and the index is out
		/// of range.
		/// </summary>
		public void updateTaskCount (GAME_DATA_ARRAY type, int addValue)
		{
				taskCount [Array.IndexOf (currentTasks, type)] += addValue;
				setTaskLbl (currentTasks, taskCount);
		}

		public void updateTimeNum (int value)
		{
				time.TimeStep += value;
		}
	
		/// <summary>
		/// update the goldnum with temp
		/// </summary>
		/// <param name='value'>
		/// Value.
		/// </param>
		public void initGoldNum (int value)
		{
				glodCount = value;
				
				glodLbl.text = glodCount + PlayerInfo.Get.GlodNum + string.Empty;
		}
		/// <summary>
		/// update the goldnum ,effect ADD
		/// </summary>
		/// <param name='value'>
		/// Value.
		/// </param>
		public void updateGoldNum (int addValue)
		{       /*增加金币数*/
				glodCount += addValue;

				glodLbl.text = glodCount + PlayerInfo.Get.GlodNum + string.Empty;
				if (addValue == 0)
						return;
				glodLblAdd.gameObject.SetActive (true);
				glodLblAdd.text = "+" + addValue + "金币";
				TweenPosition tp = glodLblAdd.gameObject.GetComponent<TweenPosition> ();
				TweenAlpha ta = glodLblAdd.gameObject.GetComponent<TweenAlpha> ();
				tp.PlayForward ();
				ta.PlayForward ();
				ta.SetOnFinished (delegate() {
						tp.ResetToBeginning ();
						ta.ResetToBeginning ();
						glodLblAdd.gameObject.SetActive (false);
				});
		}
		/// <summary>
		/// set the surplusnum
		/// </summary>
		/// <param name='value'>
		/// Value.
		/// </param>
		public void setFindNum (int value)
		{
				targetFindNum = value;
				currentFindNum = value;
				surplusLbl.text = value + string.Empty;
		}
	
		/// <summary>
		/// update the surplusnum
		/// </summary>
		/// <param name='value'>
		/// Value.
		/// </param>
		public void updateFindNum (int addValue)
		{
				currentFindNum += addValue;
				surplusLbl.text = currentFindNum > 0 ? currentFindNum + string.Empty : string.Empty;
				if (currentFindNum <= 0) {
					
							
						UIMessageController.Get.ShowSuccess ();
				}
		}
		
}
