/*
 * Slides a waterfall object in with a bounce tween and back out after a time limit. Show activates
 * it, records the time and plays forward; Hide plays in reverse, and the finished handler
 * deactivates the object only after a hide.
 */
using UnityEngine;

public class WaterfallMono : MonoBehaviour
{
		private TweenPosition tp;
		private long delayTime;
		private bool isWillShow;

		public WaterfallMono ()
		{
		}
	
		private void Awake ()
		{
				tp = gameObject.GetComponent<TweenPosition> ();
				// TpOver runs at the end of either direction; isWillShow tells the two apart.
				tp.AddOnFinished (TpOver);
		}
	
		private void TpOver ()
		{
				if (!isWillShow)
						gameObject.SetActive (false);
		}
	
		// Use this for initialization
		void Start ()
		{
	
		}
	
		// Update is called once per frame
		private void Update ()
		{
				// Update only runs while active; more than 15 units of UniversalTime after Show,
				// Hide starts.
				if (TimeUTCUtils.UniversalTime - delayTime > 15)
						Hide ();
		}

		public void Show ()
		{
				isWillShow = true;
				gameObject.SetActive (true);
				delayTime = TimeUTCUtils.UniversalTime;
				tp.ResetToBeginning ();
				// Once stops at the end, so the finished handler fires after each play.
				tp.style = UITweener.Style.Once;
				tp.method = UITweener.Method.BounceIn;
				tp.duration = .7f;
				tp.PlayForward ();
		}
	
		public void Hide ()
		{
				isWillShow = false;
				tp.PlayReverse ();
		}
	
		public bool IsShow {
				get {
						return isWillShow;
				}
		}
}
