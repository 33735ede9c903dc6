/*
 * Shows a short text tip from a prefab; once started it plays its position tween and destroys
 * itself when its alpha tween finishes.
 */
using UnityEngine;

public class AlertTipMono : MonoBehaviour
{
		[SerializeField]
		private UILabel msgLbl;
		[SerializeField]
		private UIPanel panel;
		private TweenPosition tp;
		private TweenAlpha ta;

		public AlertTipMono ()
		{
		}
	
		// Use this for initialization
		void Start ()
		{
				tp = gameObject.GetComponent<TweenPosition> ();
				ta = gameObject.GetComponent<TweenAlpha> ();
				// The alpha tween's end is the only thing that removes the tip.
				ta.AddOnFinished (delegate() {
						Destroy (gameObject);
				});
				// BounceIn is set here, so it overrides the easing stored in the prefab.
				tp.method = UITweener.Method.BounceIn;
				Play ();
		}
	
		// Update is called once per frame
		void Update ()
		{
	
				
		}
	
		private void Play ()
		{
				tp.PlayForward ();
				tp.PlayForward ();
		}

		public static void Show (string content)
		{
				
				GameObject go = Resources.Load ("Prefabs/Alert/AlertTip")as GameObject;
				go = Instantiate (go)as GameObject;
				AlertTipMono mono = go.GetComponent<AlertTipMono> ();
				mono.msgLbl.text = content;
				// The label is forced to black whatever colour the prefab gives it.
				mono.msgLbl.color = Color.black;
				mono.panel.depth = UIPanel.nextUnusedDepth;
				Vector3 v = go.transform.localScale;
				go.transform.parent = GameObject.FindObjectOfType<UIRoot> ().gameObject.transform;
				v.x = v.y = v.z = 1;
				go.transform.localScale = v;
		}
	
	
}
