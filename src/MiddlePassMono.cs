/*
 * Each map segment takes the next colour variant in turn from a static counter in Awake. In Start
 * it applies that variant's sprites, size and position, then registers its item slots with
 * PassControllerMono.
 */
using UnityEngine;

public class MiddlePassMono : MonoBehaviour {
    [SerializeField]
    private GameObject[] items;    
    [SerializeField]
    private UISprite bg;
    [SerializeField]
    private UISprite barBg;
    public enum MiddlePassType
    {
        blue,red,yellow
    }
    public MiddlePassType type;
	// Use this for initialization
	void Start () {
        switch (type)
        {
            case MiddlePassType.blue:
                bg.spriteName = "60270";
                barBg.spriteName = "60230";
                barBg.width = 473;
                barBg.height = 148;
                barBg.gameObject.transform.localPosition = new Vector3(5, -108, 0);
                break;
            case MiddlePassType.red:
                bg.spriteName = "60268";
                barBg.spriteName = "60229";
                barBg.width = 468;
                barBg.height = 164;
                barBg.gameObject.transform.localPosition = new Vector3(0, -92, 0);
                break;
            case MiddlePassType.yellow:
                bg.spriteName = "60273";
                barBg.spriteName = "60231";
                barBg.width = 398;
                barBg.height = 154;
                barBg.gameObject.transform.localPosition = new Vector3(-6, -98, 0);
                break;

        }
        // The controller hands out passes in call order, so slot order here decides which pass
        // each slot gets.
        foreach (var item in items)
        {
            PassControllerMono.Get.AddComToChild(item);
        }
    }

    /// <summary>
    /// This counter is shared by every instance and cycles through blue, red and yellow, so a
    /// fourth segment gets blue again. Because it is static, the sequence carries on into segments
    /// created later.
    /// </summary>
    static private int typeIndex = 0;
    void Awake()
    {
        var array = (MiddlePassType[])System.Enum.GetValues(typeof(MiddlePassType));
        type = array[typeIndex];
        typeIndex++;
        if (typeIndex == array.Length)
            typeIndex = 0;

    }
	// Update is called once per frame
	void Update () {
	
	}
}
