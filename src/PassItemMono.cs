using UnityEngine;

public class PassItemMono : MonoBehaviour {
    [SerializeField]
    private UISprite[] stars;
    private UISprite thix;
    private UILabel lbl;
    private QDataPassItem passItem;
    public QDataPassItem PassItem
    {
        set
        {
            passItem = value;            
            updateStars();
        }
        get
        {
            return passItem;
        }
    }
    void Awake()
    {
        thix = this.gameObject.GetComponent<UISprite>();
        lbl = this.gameObject.GetComponentInChildren<UILabel>();
        lbl.fontStyle = FontStyle.Bold;

        // This also collects this object's own sprite at index 0, which is why star loops start at
        // 1. The node needs three star children.
        stars = this.gameObject.GetComponentsInChildren<UISprite>();
    }
	// Use this for initialization
	void Start () {
	
	}
    public void updateStars()
    {
        if (this.PassItem == null)
            return;
        this.lbl.text = this.passItem.name;
        var star = PlayerInfo.Get.GetPassStar(this.PassItem.ID);
        if (star > 0)
        {
            UIButton but = this.gameObject.GetComponent<UIButton>();
            string sit = "60234";
            thix.spriteName = sit;
            but.normalSprite = sit;
            int i;
            // Filled stars up to the count, empty ones after. The count must be 3 or less, or it
            // would index past stars[3].
            for(i=1;i<=star;i++)
            {
                stars[i].spriteName = "60018";
            }
            for (; i < 4; i++)
            {
                stars[i].spriteName = "60017";
            }
            for (i = 1; i < 4; i++)
            {
                stars[i].gameObject.SetActive(true);
            }
            return;
        }
        //新关卡
        if (PassItem.ID == PlayerInfo.Get.MaxPassID + 1)
        {
            UIButton but = this.gameObject.GetComponent<UIButton>();
            string sit = "60234";
            thix.spriteName = sit;
            but.normalSprite = sit;
        }
        else
        {
            UIButton but = this.gameObject.GetComponent<UIButton>();
            string sit = "60235";
            thix.spriteName = sit;
            but.normalSprite = sit;
        }
        for (int i = 1; i < 4; i++)
        {
            stars[i].gameObject.SetActive(false);            
        }
    }
	// Update is called once per frame
	void Update () {
	
	}
}
