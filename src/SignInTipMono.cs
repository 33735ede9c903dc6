/*
 * Shows a floating sign-in reward tip next to a target position, keeping at most one on screen.
 * Show destroys the previous tip, copies the ArrayLists into typed arrays and fills the slots for
 * the number of rewards. It then places the tip beside the target and flips it to the left when it
 * would sit too far right.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Sign in tip mono.
/// 签到单独区域
/// </summary>
public class SignInTipMono : MonoBehaviour
{
		[SerializeField]
		private UISprite[] icons;
		[SerializeField]
		private UILabel[] lbls;
		[SerializeField]
		private GameObject[] containers;
		[SerializeField]
		private UIPanel panel;
		[SerializeField]
		private TweenAlpha ta;
		[SerializeField]
		private UISprite bg;
		/// <summary>
		/// The one tip currently shown; ToDestory clears it.
		/// </summary>
		private static SignInTipMono lastMono;

		public SignInTipMono ()
		{
		}
	
		// Use this for initialization
		void Start ()
		{
		}

		public void ToDestory ()
		{
				Destroy (gameObject);
				lastMono = null;
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		/// <summary>
		/// Returns the triangular number n(n+1)/2 for n &gt;= 1 and n itself below 2, e.g.
		/// getSize(3) = 3 + 2 + 1 = 6.
		/// </summary>
		private int getSize (int n)
		{
				if (n < 2)
						return n;
				return getSize (n - 1) + n;
		}

		/// <summary>
		/// Slots are grouped by reward count: the group for k rewards starts at getSize(k - 1).
		/// With 3 rewards, containers[2] is shown and slots 3, 4 and 5 are filled. sps needs at
		/// least one item, and txts at least as many.
		/// </summary>
		private void SetInfo (string[] sps, int[] txts)
		{ 
				containers [sps.Length - 1].SetActive (true);
				int sum = getSize (sps.Length);
				int info_indext = getSize (sps.Length - 1);
				int step = 0;
				while (info_indext < sum) {
						icons [info_indext].spriteName = sps [step];
						lbls [info_indext].text = "x" + txts [step];
						info_indext++;
						step += 1;
				}
				
		
		}

		public static void Show (ArrayList sps, ArrayList txts, Vector3 targetPostion)
		{
				if (lastMono != null)
						lastMono.ToDestory ();
				GameObject go = Resources.Load ("Prefabs/Alert/SignInTipPref")as GameObject;
				go = Instantiate (go)as GameObject;
				SignInTipMono mono = go.GetComponent<SignInTipMono> ();
				
				lastMono = mono;
				// CopyTo throws if an element doesn't fit the typed array, so sps must hold
				// strings and txts ints.
				string[] sp = new string[sps.Count];
				sps.CopyTo (sp);
				int[] tx = new int[txts.Count];
				txts.CopyTo (tx);
				mono.SetInfo (sp, tx);
			
				mono.panel.depth = UIPanel.nextUnusedDepth;
				
				Vector3 v = go.transform.localScale;
				
				go.transform.parent = GameObject.FindObjectOfType<UIRoot> ().gameObject.transform;
				
				v.x = v.y = v.z = 1;
				go.transform.localScale = v;
				// Offset up and to the right of the target in world units.
				Vector3 tarPos = new Vector3 (targetPostion.x + 0.18f, targetPostion.y + 0.2f, targetPostion.z);
				go.transform.position = tarPos;
				// Past x 0.2996 the background is mirrored (scale -1, 1, 1) and the tip moves 0.36
				// left, twice the right offset.
				if (go.transform.position.x > 0.2996f) {
						v.x = -1;
						mono.bg.transform.localScale = v;
						tarPos.x -= 0.36f;
						go.transform.position = tarPos;
				}
			
		}
	
	
}
