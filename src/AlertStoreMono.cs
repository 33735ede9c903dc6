/*
 * Shows a store prompt for one item type, pausing the game while it is open. Show picks the icon
 * from the type and stores the type; on the buy button, a known type starts a payment whose result
 * adds three of that item and is reported through the callback. Any press then tweens the prompt
 * out and destroys it.
 */
using System;
using UnityEngine;

public class AlertStoreMono : MonoBehaviour
{
		[SerializeField]
		private UISprite icon;

	
		[SerializeField]
		private TweenScale ts;
		[SerializeField]
		private TweenAlpha ta;
		
		public delegate void ClickAlertBack (bool isOk);
		
		private ClickAlertBack callback;
		/// <summary>
		/// Set by Show; it decides both the icon and which payment code is used.
		/// </summary>
		private ITEM_TYPE type;
		[SerializeField]
		private UIPanel panel;

		public AlertStoreMono ()
		{
		}
		
		void Start ()
		{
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
				// With no callback, no payment is started: the prompt just closes.
				if (callback != null) {
						
						if (obj.name == "buyBtn") {
								MoneyUtils.Money_Code type = MoneyUtils.Money_Code.none;
								switch (this.type) {
								case ITEM_TYPE.eye:
										type = MoneyUtils.Money_Code.Eye_Add;
										break;
								case ITEM_TYPE.clock:
										type = MoneyUtils.Money_Code.Clock_Add;
										break;
								case ITEM_TYPE.clean:
										type = MoneyUtils.Money_Code.Clean_Add;
										break;
								}
								// Types with no payment code skip Pay and report true at once.
								if (type == MoneyUtils.Money_Code.none) {
										callback (obj.name == "buyBtn");
								} else {
										/*购买*/
										MoneyUtils.Pay (type, delegate(bool isSuccess, string msg, System.Object[] param) {
												if (isSuccess) {
														// On success, the code carried in param[0] picks the
														// counter to raise; each purchase adds 3.
														switch ((MoneyUtils.Money_Code)param [0]) {
														case MoneyUtils.Money_Code.Eye_Add:
																PlayerInfo.Get.EyeNum += 3;
																break;
														case MoneyUtils.Money_Code.Clock_Add:
																PlayerInfo.Get.ClockNum += 3;
																break;
														case MoneyUtils.Money_Code.Clean_Add:
																PlayerInfo.Get.CleanNum += 3;
																break;
																
														}
														callback (true);
														
												} else {
														callback (false);
												}
										}, type);
								}
						} else {
								// Any button other than buyBtn reports false without paying.
								callback (obj.name == "buyBtn");
						}
				}
				// The close tweens start at once and do not wait for Pay to return a result.
				ta.AddOnFinished (delegate() {
						Destroy (gameObject);
				});
				ts.PlayReverse ();
				ta.PlayReverse ();
		}
		
		public static void Show (ITEM_TYPE type, ClickAlertBack back = null)
		{
				
				GameObject go = Resources.Load ("Prefabs/Alert/MessageStore")as GameObject;
				go = Instantiate (go)as GameObject;
			
				AlertStoreMono mono = go.GetComponent<AlertStoreMono> ();
				// Default sprite for types not listed below; clean uses the same sprite.
				string s = "60170";
				switch (type) {
				case ITEM_TYPE.eye:
						s = "60171";
						break;
				case ITEM_TYPE.clock:
						s = "60172";
						break;
				case ITEM_TYPE.clean:
						s = "60170";
						break;
				default:
						break;
				}
				mono.type = type;
				mono.icon.spriteName = s;
				// nextUnusedDepth places this panel above the panels already open.
				mono.panel.depth = UIPanel.nextUnusedDepth;
				mono.callback = back;
				Vector3 v = go.transform.localScale;
				
				go.transform.parent = GameObject.FindObjectOfType<UIRoot> ().gameObject.transform;
				
				v.x = v.y = v.z = 1;
				go.transform.localScale = v;
		}
}
