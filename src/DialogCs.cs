/*
 * Plays the scripted dialogue for one gate and then shows that gate's task panel, whose accept
 * button starts the game. Start caches the portrait widgets, then loads the dialogue table and
 * hides every panel. The table is a text asset: rows split on '\r' and columns on ','.
 * OpenDialogPanel picks out the rows for curGateId. It then routes clicks on the scenario panel to
 * NextMsg, which shows one line per click and opens the task panel after the last. The task panel
 * closes through CancleTask, and notifyFinishShadow hides both panels once the reverse tween ends.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class DialogCs : MonoBehaviour {
	
	public GameObject DialogPanel;
	public GameObject ScenerioPanel;
	public GameObject TaskPanel;
	
	public GameObject typeWriteMsg;
	public GameObject LeftRole;
	public GameObject RightRole;
	
	public TextAsset ScenerioTable;//剧情对白表格文件
	
	/// <summary>
	/// Every table lookup and the task panel use this id.
	/// </summary>
	private int curGateId = 5;//当前的关卡
	private List<MyDialog> singleGateDialoag = new List<MyDialog>();//当前关卡的剧情
	
	private UILabel typeWriteLabel;
	private UITweener taskTweener;
	
	private string[][] DataArray ;
	/// <summary>
	/// Index of the next line to show; OpenDialogPanel shows row 0 and leaves it at 1.
	/// </summary>
	private int curDialoagLine = 0;//当前已显示至的剧情行数   
	
	private UISprite leftIcon;
	private UILabel leftName;
	
	private UISprite rightIcon;
	private UILabel rightName;
	
	/// <summary>
	/// Records the direction of the last task tween for notifyFinishShadow.
	/// </summary>
	private bool gatePlayForward = true;   //打开时先显示动画
	
	/// <summary>
	/// One table row: gate id, speaker name, side (1 is left, any other value right), text and the
	/// portrait sprite name.
	/// </summary>
	private class MyDialog{	 
		private int gateId;
		private string name;
		private int position;
		private string word;
		private string emotionId;
		
		public MyDialog(int gateId, string name, int position, string word, string emotionId){
			this.gateId = gateId;
			this.name = name;
			this.position = position;
			this.word = word; 
			this.emotionId = emotionId;
		}
		
		public int GateId {
			set {
				gateId = value;
			}
			get {
				return gateId;
			}
		}
		
		public string Name {
			set {
				name = value;
			}
			get {
				return name;
			}
		}
		
		public int Position {
			set {
				position = value;
			}
			get {
				return position;
			}
		}
		
		public string Word {
			set {
				word = value;
			}
			get {
				return word;
			}
		}
		
		public string EmotionId {
			set {
				emotionId = value;
			}
			get {
				return emotionId;
			}
		}
		
	}

	// Use this for initialization
	void Start () {
		  
		typeWriteLabel = typeWriteMsg.GetComponent<UILabel>();
		
		// initRole must run while the panels are active so the child widgets can be found; Start
		// hides them only afterwards.
		initRole();
		Init()  ;
		curDialoagLine = 0;
		
		ScenerioPanel.SetActive(false);
		TaskPanel.SetActive(false);
		DialogPanel.SetActive(false);
 	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void Init()
	{
		// Splitting on '\r' can leave a leading line-feed on a row; getMyDialoag trims the first
		// column, so the id still matches.
		string[] lines = ScenerioTable.text.Trim().Split('\r');
		int len = lines.Length;
 		DataArray = new string[len][];
		for(int i=0;i<len;i++)
		{
			DataArray[i]= lines[i].Split(',');
		}  
	}
	
	void initRole(){
		DialogPanel.SetActive(true);
		ScenerioPanel.SetActive(true);
		LeftRole.SetActive(true);//先将LeftRole设为Active，不然找不到其子类的UISprite 
		// Walks the subtree and keeps references to the widgets named "RoleIcon" and "Name" for
		// later text and sprite changes.
		foreach (Transform child in LeftRole.GetComponentsInChildren<Transform>()) {
			GameObject obj = child.gameObject;
			if (obj.name.Equals ("RoleIcon")) {
				leftIcon = obj.GetComponent<UISprite> ();
			} else if (obj.name.Equals ("Name")) {
				leftName = obj.GetComponent<UILabel> ();
			}
		}
		RightRole.SetActive(true);//先将RightRole设为Active，不然找不到其子类的UISprite 
		foreach (Transform child in RightRole.GetComponentsInChildren<Transform>()) {
			GameObject obj = child.gameObject;
			if (obj.name.Equals ("RoleIcon")) {
				rightIcon = obj.GetComponent<UISprite> ();
			} else if (obj.name.Equals ("Name")) {
				rightName = obj.GetComponent<UILabel> ();
			}
		} 
	} 
	
	void getMyDialoag()
	{
		// Rebuilt on every open, so the list holds only rows whose first column equals curGateId,
		// in table order.
		singleGateDialoag.Clear();
		curDialoagLine = 0;
		int len = DataArray.Length; 
		string strgateId = curGateId + "";
		for(int i=0;i<len;i++){
			if(DataArray[i][0].Trim().Equals(strgateId))
			{//首先根据关卡Id获取某一关卡专属的对白
				// A matching row needs at least five columns and a numeric third column, or this
				// line throws.
				singleGateDialoag.Add(new MyDialog(curGateId, DataArray[i][1], int.Parse(DataArray[i][2]), DataArray[i][3], DataArray[i][4]));
			}
		}
	}
 	/**
	 * 与僵尸王决一死战的触发时间
	 */
	public void OpenDialogPanel(){
		DialogPanel.SetActive(true);
		// Both portraits start hidden, and only the speaker's side is turned back on.
		LeftRole.SetActive(false);
		RightRole.SetActive(false);
		getMyDialoag();
		if(singleGateDialoag.Count > 0){
			ScenerioPanel.SetActive(true);
			TaskPanel.SetActive(false);
			
			curDialoagLine = 0;
			int position = singleGateDialoag[curDialoagLine].Position;  
			string nameStr = singleGateDialoag[curDialoagLine].Name;
			string emomId = singleGateDialoag[curDialoagLine].EmotionId;
			if( position == 1 ){
				LeftRole.SetActive(true);
				leftName.text = nameStr;
				leftIcon.spriteName = emomId;
			}else{
				RightRole.SetActive(true);
				rightName.text = nameStr;
				rightIcon.spriteName = emomId;
			}
			typeWriteMsg.GetComponent<UILabel>().text = singleGateDialoag[curDialoagLine].Word;
			 
			curDialoagLine++;
			
			// Removing any previous handler before adding one keeps repeated openings from
			// stacking handlers, so one click advances one line.
			DestroyImmediate(ScenerioPanel.GetComponent<UIButtonMessage>());
			UIButtonMessage messageDialog = ScenerioPanel.AddComponent<UIButtonMessage>();
			messageDialog.target = gameObject;
			messageDialog.functionName = "NextMsg";
		}else{//无剧情的情况下直接跳到任务处
			ScenerioPanel.SetActive(false);//关闭剧情
			TaskPanel.SetActive(true);//显示任务
			OpenTaskPanel();//打开任务信息
		}
	}
	
	void NextMsg(){
		if(curDialoagLine < singleGateDialoag.Count){
			typeWriteLabel.text = string.Empty; 
			// Restarts the typewriter so each line types out from its first character.
			typeWriteMsg.GetComponent<TypewriterEffect>().ResetToBeginning();
			
			int position = singleGateDialoag[curDialoagLine].Position;  
			string nameStr = singleGateDialoag[curDialoagLine].Name;
			string emomId = singleGateDialoag[curDialoagLine].EmotionId;
			if( position == 1 ){
				LeftRole.SetActive(true);
				leftName.text = nameStr;
				leftIcon.spriteName = emomId;
				// Only the current speaker's portrait stays visible.
				RightRole.SetActive(false);
			}else{
				RightRole.SetActive(true);
				rightName.text = nameStr;
				rightIcon.spriteName = emomId;
				LeftRole.SetActive(false);
			}
			typeWriteLabel.text = singleGateDialoag[curDialoagLine].Word;
		    curDialoagLine++;
		}else{
			// Past the last line, each further click reopens the task panel.
			OpenTaskPanel();	 
		}
	}
	/*跳过剧情说明  直接打开任务*/
	public void SkipMsg(){
		OpenTaskPanel();
	}
	
	void OpenTaskPanel(){
		// Resets the line index so the next OpenDialogPanel starts from the first row.
		curDialoagLine = 0;
		TaskPanel.SetActive(true);
		QDataPassItem data = QGameDataMgr.Get.FindPassData(curGateId);
		foreach (Transform child in TaskPanel.GetComponentsInChildren<Transform>()) {
			GameObject obj = child.gameObject;
			if (obj.name.Equals ("Target")) {
				// The target text is built from the gate's SumCount, for example "1.找到8个物体" when
				// SumCount is 8.
				obj.GetComponent<UILabel> ().text =  "1."+"找到" + data.SumCount + "个物体" ; 
			} else if(obj.name.Equals("GateInfo")){
				obj.GetComponent<UILabel> ().text =  "第"+curGateId + "关" ; 
			}
		}
		
		taskTweener = TaskPanel.GetComponentInChildren<UITweener>();   
		taskTweener.PlayForward();
 		gatePlayForward = true;
	}
	
	public void CancleTask()
	{ 
		taskTweener.PlayReverse();
		// The panels stay active until the tween ends and notifyFinishShadow sees this flag.
		gatePlayForward = false;  
	}
	
	public void notifyFinishShadow(){
		if(!gatePlayForward){
			TaskPanel.SetActive(false);
			DialogPanel.SetActive(false);
		}
	}
	
	public void AccpetTask() { 
		// A normal gate rather than an activity gate: isActivity false and passID set to
		// curGateId.
		GameInfo.isActivity = false;
		GameInfo.passID = curGateId; 
		LoadingMono.LoadingSceneAsync(LoadingMono.SceneName.GameMain);

	} 
}
