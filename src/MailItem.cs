/*
 * Records a one-time choice between agreeing and ignoring. The first click hides both buttons and
 * shows the matching result, and isClicked then blocks any later click.
 */
using UnityEngine;

public class MailItem : MonoBehaviour {

	public GameObject AgreeBtn;

	public GameObject IgnoreBtn;

	public GameObject AgreeResult;

	public GameObject IgnoreResult;

	//if clicked
	private bool isClicked = false;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//get state
	public bool getState(){
		return this.isClicked;
	}

	public void ClickAgree(){
		if(!isClicked){
			AgreeBtn.SetActive(false);
			IgnoreBtn.SetActive(false);
			AgreeResult.SetActive(true);
			IgnoreResult.SetActive(false);
			this.isClicked = true;
		}
	}

	public void clickIgnore(){
		if(!isClicked){
			AgreeBtn.SetActive(false);
			IgnoreBtn.SetActive(false);
			AgreeResult.SetActive(false);
			IgnoreResult.SetActive(true);
			this.isClicked = true;
		}
	}
}
