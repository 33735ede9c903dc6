using UnityEngine;

public class GameItemSc : MonoBehaviour
{
		public GameObject[] gameBtnList;
		public GameObject[] bgList;
		private int basisDepth;
	
		// Use this for initialization
		void Start ()
		{
				
		}
	
		// Update is called once per frame
		void Update ()
		{
		
		}
		//get bgList length
		public int getBgLenth ()
		{
				return bgList.Length;
		}
		//get gameBtnLength
		public int getGameBtnLenth ()
		{
				return gameBtnList.Length;
		}
		//set depth
		public void setDepth (int depth)
		{
				this.basisDepth = depth;
		}
	
		//render
		public void renderAll ()
		{
				renderAllBg ();
				renderAllBtn ();
		}
		//render bg
		private void renderAllBg ()
		{
				int length = bgList.Length;
				for (int i=0; i<length; i++) {
						bgList [i].GetComponent<UISprite>().depth = this.basisDepth + i;
				}
		}
		//render button
		private void renderAllBtn ()
		{
				int depth = this.basisDepth + bgList.Length;
				foreach (GameObject obj in gameBtnList) {
						obj.GetComponent<UISprite>().depth = depth;
						if (obj.GetComponent<GameLevelBtnSc>().getActivityState()) {
								obj.GetComponent<GameLevelBtnSc>().RenderGameLevelBtn(depth);
						}

				}
		}
}
