/*
 * A message box that runs an optional callback from its confirm or cancel button and then destroys
 * itself. Callers set the title, message and callbacks after creating it.
 */
using UnityEngine;

public class GMsgBox : MonoBehaviour {

	[SerializeField]
	private UIPanel panel;
	public GameObject TitleObj;
	public GameObject MsgObj;
	
	private string title = "Message Box";
	private string msg = "Message Box";

	public delegate void positiveCallBack(); 
	public delegate void negativeCallBack();
		
	private positiveCallBack pCallBack;
	private negativeCallBack nCallBack;
	
	// Use this for initialization
	void Start () {
		// Takes the next free panel depth so the box draws above the panels already shown.
		panel.depth = UIPanel.nextUnusedDepth;
	}
	
	void Awake(){
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Confirm(){   
		// A null callback means the button only closes the box.
		if(pCallBack != null){ 
			pCallBack();   
		}
		gameObject.SetActive(false);
		// Destroyed at once, so a second click cannot run the callback again.
		DestroyImmediate(gameObject); 
	}
	
	public void Cancle(){ 
		if(nCallBack != null){
			nCallBack();  
		}
		gameObject.SetActive(false); 
		DestroyImmediate(gameObject);
	}
	
	public void setTitle(string title){
		this.title = title;
		TitleObj.GetComponent<UILabel>().text = this.title;
	}
	
	public void setMessage(string msg){
		this.msg = msg;
		MsgObj.GetComponent<UILabel>().text = this.msg;
	}
	
	public void SetPositiveButton(string text, positiveCallBack callBackFun){
		//按钮文字依旧保存在提示框界面中	
		pCallBack = callBackFun;
	}
	
	public void setNegativeButton(string text, negativeCallBack callBackFun){
		nCallBack = callBackFun;
	}
}
