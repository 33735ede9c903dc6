using UnityEngine;

public class BottomPassMono : MonoBehaviour {
    [SerializeField]
    private GameObject[] items;
	// Use this for initialization
	void Start () {
        foreach(var item in items)
        {
            // Registers each child as the next level node in creation order.
            PassControllerMono.Get.AddComToChild(item);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
