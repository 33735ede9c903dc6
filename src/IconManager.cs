using UnityEngine;

public class IconManager : MonoBehaviour {

	public GameObject ActivityMenu;

	// Use this for initialization
	void Start () {
		// The events menu shows only when the server answers with state 200; any other value hides
		// it.
		Server.Get.QueryActivityState(new Server.QueryActivityStateBack(QueryActivityStateBack),1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void QueryActivityStateBack(int state){
		if(state == 200){
			ActivityMenu.SetActive(true);
		}else{
			ActivityMenu.SetActive(false);
		}
	}
}
