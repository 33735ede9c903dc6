/*
 * Plays a story dialog scene by scene over Live2D models. Show looks up the pass data and ends at
 * once when it has no plot; otherwise it stores the starting plot ID and the end callback. Start
 * loads the first scenario, and clicks on the background then step through the text. The dialog
 * ends at an isOver scenario, at a missing one, or on skip; the callback then receives the pass ID
 * and flag.
 */
using System;
using UnityEngine;

public class DialogPlotMono : MonoBehaviour
{
		[SerializeField]
		private LAppModelProxy[] Canvas;
		[SerializeField]
		private UILabel Content;
		[SerializeField]
		private UIButton SkipBtn;
		[SerializeField]
		private UIPanel panel;
		[SerializeField]
		private int sceneId;
		[SerializeField]
		private UISprite bg;

		public delegate void DialogPlotOver (int passID, bool isActivity);

		/// <summary>
		/// Typewriter on the content label; while it is typing, a click completes the text instead
		/// of advancing.
		/// </summary>
		private TypewriterEffect twe;
		private DialogPlotOver overBack;
		private int passID;
		private bool isActivity;
		/// <summary>
		/// Next scenario ID to show; Show overwrites it with the pass's plotID before Start runs.
		/// </summary>
		private int currentPlotID = 1;
		/// <summary>
		/// Set from the scenario just shown; when true, the next click closes the dialog.
		/// </summary>
		private bool isOver;

		public DialogPlotMono ()
		{
		}
	
	 
		void Start ()
		{
				// Clicks anywhere on the background sprite drive the whole dialog.
				bg.gameObject.AddComponent<UIEventListener> ();
				UIEventListener.Get (bg.gameObject).onClick = OnTriggerClick;
				Content.text = string.Empty;
				twe = Content.gameObject.GetComponent<TypewriterEffect> ();
				twe.onFinished.Clear ();
				SetDialog ();
		}

		private void OnTriggerClick (GameObject btn)
		{
				if (twe.isActive) {
						twe.Finish ();
				} else
						if (isOver) {
								over ();
						} else {
								SetDialog ();
						}
		}
	

		public void OnBtnClick ()
		{
				Debug.LogWarning ("Skin Plot");
				over ();
		}

		private void over ()
		{
				// Destroy takes effect at the end of the frame, so the model reset and the
				// callback below still run.
				Destroy (gameObject);
				/*回归模特1*/
				LAppLive2DManager.Instance.ChangeModel (0);
            
				if (overBack != null)
						overBack (passID, isActivity);
		}

		// Update is called once per frame
		void Update ()
		{
	
		}
		
		
		void OnMouseDown ()
		{
		}

		void SetDialog ()
		{
				CancelInvoke ();
				SetDialog (currentPlotID);   
				// SetDialog(int) writes plotID into currentPlotID, so this moves to the next ID:
				// starting at plot 12 shows 12 and leaves 13 for the next click.
				currentPlotID++;
		}

		void SetDialog (int plotID)
		{
		
				Content.text = string.Empty;
				twe.ResetToBeginning ();
				QScenarioData data = QGameDataMgr.Get.FindScenario (plotID);
				// A missing scenario ID ends the dialog and calls the callback.
				if (data == null) {
					
						over ();
						return;
				}
			isOver = data.isOver;
				currentPlotID = plotID;
				/*Content */
				Content.text = data.word;
		

				// Falls back to the first model when no Canvas name matches data.type.
				LAppModelProxy selectModel = Canvas [0];
				// The index of the matching proxy is passed to ChangeModel; if several names
				// match, the last one wins.
				sceneId = 0;
				foreach (LAppModelProxy h in Canvas) {
						if (h.gameObject.name == data.type) {
								selectModel = h;
								sceneId = Array.IndexOf (Canvas, h);
						}
				}

		
		
				/*位移*/
				Vector3 v = selectModel.gameObject.transform.localScale;
				Vector3 t=selectModel.gameObject.transform.localPosition;
				// A positive x scale with x 150 puts the model on the right; a negative scale
				// mirrors it and moves it to x -355.
				if (data.right) {
						v.x = 20;
						t.x=150;
				} else {
						v.x = -20;
						t.x=-355;
				}
				selectModel.gameObject.transform.localScale = v;
				selectModel.gameObject.transform.localPosition=t;
				/*style*/
				LAppLive2DManager.Instance.ChangeModel (sceneId);
				LAppLive2DManager.Instance.setE (data.expressions);
				LAppLive2DManager.Instance.setM (data.motions);
				
		
				Debug.LogWarning (data.word + " \t\tIsOver:" + isOver + "\t\tPlotID:" + plotID + "\t\tModel:" + data.type + "\t\tright:" + data.right);
		}
	


		public static void Show (int passID, bool isActivity, DialogPlotOver back)
		{
				
				QDataPassItem qd = null;
				
				if (isActivity)
						qd = QGameDataMgr.Get.FindPassActivityData (passID);
				else
						qd = QGameDataMgr.Get.FindPassData (passID);
				
				// A plotID of 0 means the pass has no plot: the callback runs at once and no
				// prefab is created.
				if (qd.plotID == 0) {
						if (back != null)
								back (passID, isActivity);
						return;
				}
				
				GameObject go = Resources.Load ("Prefabs/Alert/DialogPlot")as GameObject;
				go = Instantiate (go)as GameObject;
			
				DialogPlotMono mono = go.GetComponent<DialogPlotMono> ();
				mono.passID = passID;
				mono.isActivity = isActivity;
				mono.overBack = back;
				mono.currentPlotID = qd.plotID;
				Vector3 v = go.transform.localScale;
				
				go.transform.parent = GameObject.FindObjectOfType<UIRoot> ().gameObject.transform;
				
				v.x = v.y = v.z = 1;
				go.transform.localScale = v;
		
		}
}
