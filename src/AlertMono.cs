/*
 * Shows a modal message box from a Resources prefab and freezes the game clock while it exists.
 * Show fills the labels, stacks the panel on top and parents the box under the UIRoot; a button
 * press reports the result, then tweens the box out and destroys it.
 */
using UnityEngine;

public class AlertMono : MonoBehaviour
{
		[SerializeField]
		private UILabel content;
	[SerializeField]
		private UILabel okTitle;
		[SerializeField]
		private UILabel canelTitle;
		[SerializeField]
		private TweenScale ts;
		[SerializeField]
		private TweenAlpha ta;
		
		public delegate void ClickAlertBack (bool isOk);
		
		private ClickAlertBack callback;
		[SerializeField]
		private UIPanel panel;

		public AlertMono ()
		{
		}
		
		void Start ()
		{
				// A timeScale of 0 stops scaled time; OnDestroy restores it to 1.
				Time.timeScale = 0;
		}
		
		void OnDestroy()
		{
				
			Time.timeScale = 1;
				
		}
		
		// Update is called once per frame
		void Update ()
		{
		}
		
		void ButtonClickMessage (GameObject obj)
		{
				if (callback != null)
						callback (obj.name == "okBtn");
				// Registered before the reverse plays, so the object is destroyed when the
				// fade-out finishes.
				ta.AddOnFinished (delegate() {
						Destroy (gameObject);
				});
				ts.PlayReverse ();
				ta.PlayReverse ();
		}
		
		public static AlertMono Show (string title, string content,
				ClickAlertBack back = null, string okTitle = "确定", string canelTitle = "取消")
		{
		
				GameObject go = Resources.Load ("Prefabs/Alert/MessageBox")as GameObject;
				go = Instantiate (go)as GameObject;
			
				AlertMono mono = go.GetComponent<AlertMono> ();
				mono.content.text = content;
				mono.okTitle.text = okTitle;
				mono.canelTitle.text = canelTitle;
				mono.panel.depth = UIPanel.nextUnusedDepth;
				mono.callback = back;
				Vector3 v = go.transform.localScale;
				
				go.transform.parent = GameObject.FindObjectOfType<UIRoot> ().gameObject.transform;
				
				// Assigning the parent keeps the world scale and changes localScale, so it is set
				// back to 1 afterwards.
				v.x = v.y = v.z = 1;
				go.transform.localScale = v;
				return mono;
		}
}
