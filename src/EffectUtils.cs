/*
 * Plays particle effects at a zone's position through a single instance reached by Get. Bomb and
 * tornado effects are created from Resources on each call and parented under this object; the eye
 * effect reuses one serialized object that is shown and hidden.
 */
using UnityEngine;

public 

class EffectUtils : MonoBehaviour
{	
	[SerializeField] Transform Eye;
	[SerializeField] Transform WaterFall;
	/// <summary>
	/// Set in Awake, so Get returns null before this component wakes.
	/// </summary>
	private static EffectUtils effect;
	
	public EffectUtils ()
	{
	}
	public static EffectUtils Get {
		get {
			return effect;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	void Awake ()
	{
		effect = this;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	public void BombShow (ZoneInfo zone)
	{
		GameObject go = Resources.Load ("Effect/YcChoice/Bomb")as GameObject;
		go = Instantiate (go)as GameObject;
		// Each call adds a new effect child; nothing here removes it.
		go.transform.parent = gameObject.transform;
		go.SetActive (true);
		go.transform.localScale = new Vector3 (1, 1, 1);
		go.particleSystem.Play ();
		Vector3 v = zone.gameObject.transform.position;
		// Placed 0.15 units below the zone in world space; the tornado below uses 0.35.
		v.y -= 0.15f;
		go.transform.position = v;
		
	}
	public void TornadoShow (ZoneInfo zone)
	{
		GameObject go = Resources.Load ("Effect/YcChoice/Tornado")as GameObject;
		go = Instantiate (go)as GameObject;
		go.transform.parent = gameObject.transform;
		go.SetActive (true);
		go.transform.localScale = new Vector3 (1, 1, 1);
		go.GetComponentInChildren<ParticleSystem> ().Play ();
		Vector3 v = zone.gameObject.transform.position;
		v.y -= 0.35f;
		go.transform.position = v;
		
	}
	
	public void EyeShow (ZoneInfo zone)
	{
		// The one Eye object is moved and restarted on each call, so only one eye effect is
		// visible at a time.
		Eye.gameObject.SetActive (true);
		Eye.particleSystem.Play ();
		Vector3 v = zone.gameObject.transform.position;
		
		Eye.position = v;
	}
	public void EyeHide ()
	{
		Eye.particleSystem.Stop ();
		Eye.gameObject.SetActive (false);
	}
}
