using UnityEngine;

/// <summary>
/// Holds a serialized map sprite and has no behaviour yet.
/// </summary>
public class GameScene : MonoBehaviour {
    [SerializeField]
    UISprite map;

	// Use this for initialization
	void Start () {
        
	}

	// Update is called once per frame
	void Update () {
	
	}
}
