using UnityEngine;

/// <summary>
/// Has no behavior; the top node gets its layout from PassControllerMono.
/// </summary>
public class TopPassMono : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
