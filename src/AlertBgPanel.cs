/*
 * Shared dimming backdrop behind pop-up panels. It is reference-counted, so it stays visible until
 * every Show has been matched by a Hide.
 */
using UnityEngine;

public class AlertBgPanel : MonoBehaviour {

    [SerializeField]
    private UISprite TransparentSp, UnTransparentSp;
    /// <summary>
    /// Count of Show calls not yet matched by Hide. The backdrop deactivates only when this returns
    /// to zero.
    /// </summary>
    private int openCount = 0;

    void Start()
    {

    }
	
    // Update is called once per frame
    void Update()
    {
	
    }

    public void Show(bool isUn)
    {
        openCount++;
        gameObject.SetActive(true);
        TransparentSp.gameObject.SetActive(!isUn);
        UnTransparentSp.gameObject.SetActive(isUn);
    }

    public void Hide() {
        openCount--;
        if(openCount==0){
            gameObject.SetActive(false);
        }
    }
}
