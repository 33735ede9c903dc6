/*
 * Shows one pass slot. Assigning PassItem calls updateStars, which writes the pass name to the
 * label and picks the slot and star sprites from the stars the player holds on that pass. Cleared
 * passes and the next playable pass share one slot sprite. Locked passes use another and hide
 * their stars.
 */
using UnityEngine;

public class PassItemMono : MonoBehaviour {
    [SerializeField]
    private UISprite[] stars;
    private UISprite sprite;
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
        sprite = this.gameObject.GetComponent<UISprite>();
        lbl = this.gameObject.GetComponentInChildren<UILabel>();
        lbl.fontStyle = FontStyle.Bold;

        // This replaces the serialized array with every UISprite under the object, its own sprite
        // first, which is why star indices run from 1 to 3.
        stars = this.gameObject.GetComponentsInChildren<UISprite>();
    }
	// Use this for initialization
	void Start () {
	
	}
    public void updateStars()
    {
        // Guards calls made before PassItem is assigned.
        if (this.PassItem == null)
            return;
        this.lbl.text = this.passItem.name;
        var star = PlayerInfo.Get.GetPassStar(this.PassItem.ID);
        if (star > 0)
        {
            UIButton but = this.gameObject.GetComponent<UIButton>();
            string spriteName = "60234";
            sprite.spriteName = spriteName;
            but.normalSprite = spriteName;
            int i;
            // With 2 stars, stars[1] and stars[2] get the earned sprite and stars[3] gets the
            // empty one.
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
            string spriteName = "60234";
            sprite.spriteName = spriteName;
            but.normalSprite = spriteName;
        }
        else
        {
            UIButton but = this.gameObject.GetComponent<UIButton>();
            string spriteName = "60235";
            sprite.spriteName = spriteName;
            but.normalSprite = spriteName;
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
