/*
 * Runs the main menu: it opens and closes the shop, friends and mail panels, returns to login and
 * starts the game. Awake hides the panels and initialises player info before any button is used.
 * The shop closes in two steps: CloseShop reverses its tween, and notifyFinishShadow hides the
 * shop afterwards.
 */
using UnityEngine;

public class EnterGame : MonoBehaviour {

	/// <summary>
	/// Passed to GameInfo.passID by StartGame.
	/// </summary>
	private int gateId = 1;

	public GameObject ShopShadow; //商店阴影   Panel 
	public GameObject FriendPanel;
	public GameObject MyMailPanel;
 
	private GameObject LoadingPrefab;
	private UITweener ShopPanelTweener; 
	
	private bool shopPlayForward = true;
	
	void Awake(){
		// Loaded once here so StartGame can show the loading screen before the scene load begins.
		LoadingPrefab = (GameObject)Resources.Load("Prefabs/LoadingPrefab");
		ShopShadow.SetActive(false);
		ShopPanelTweener = ShopShadow.GetComponentInChildren<UITweener>();
		FriendPanel.SetActive(false);
		MyMailPanel.SetActive(false);  
		PlayerInfo.Get.initPlayerInfo();  

	}
 	// Use this for initialization
	void Start () {   
	 
	}
	// Update is called once per frame
	void Update () {  
	}
	
	void OnClick(){
		Debug.LogError("click this . .. . "+QGameDataMgr.Get.FindPassData(1).ID);
		LoadingMono.LoadingSceneAsync(LoadingMono.SceneName.GameMain);
	}
	
	public void OpenMailPanel()
	{ 
		MyMailPanel.SetActive(true);  
	}
	
	public void CloseMailPanel()
	{  
		 MyMailPanel.SetActive(false); 
	}
	
	
	public void OpenShop()
	{
		// While a guide is running, the click is first reported to the guide dialog.
		if(GameInfo.isGuiding){
			GuideDialogMono.ClickOut();
		} 
		ShopShadow.SetActive(true);
		ShopPanelTweener = ShopShadow.GetComponentInChildren<UITweener>();   
		ShopPanelTweener.PlayForward();
		shopPlayForward = true;
	}
	
	public void CloseShop()
	{ 
		ShopPanelTweener.PlayReverse();
		shopPlayForward = false; 
	}
	
	public void OpenFriendPanel()
	{
		FriendPanel.SetActive(true);
	}
	
	public void CloseFriendPanel()
	{
		FriendPanel.SetActive(false);
	}
	
	public void notifyFinishShadow(){
		// Only a finished reverse tween hides the shop; a finished open leaves it shown.
		if(!shopPlayForward){
			ShopShadow.SetActive(false);
		}
	}
	
	public void BackLogin()
	{
		Application.LoadLevel("Login"); 
	}
	
	public void StartGame()
	{
		GameInfo.isActivity = false;
		GameInfo.passID = gateId;
		// The loading prefab is shown before the async scene load begins.
		Instantiate(LoadingPrefab);
		LoadingMono.LoadingSceneAsync(LoadingMono.SceneName.GameMain);
		 
	}
}
