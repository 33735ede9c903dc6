using UnityEngine;

public class GameTipMono : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 动画结束
    /// </summary>
    public void TweenOver() {
        // Called when the tip animation ends; removes the tip object.
        Destroy(gameObject);
    }
}
