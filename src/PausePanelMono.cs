/*
 * Fills and shows the pause panel with the current find and error-limit task lines. Hide closes it
 * through the shared window tween, then deactivates it.
 */
using UnityEngine;

public class PausePanelMono : MonoBehaviour {

    [SerializeField]
    private UILabel task0Lbl, task1Lbl;

    void Start()
    {

    }
	
    // Update is called once per frame
    void Update()
    {
	
    }

    public void Show()
    {
        gameObject.SetActive(true);
        task0Lbl.text = UIMessageUtils.GetMessage(GameUIMessage.FIND_TASK_TIP_2,GameControllerScene.Get.TargetFindNum-GameControllerScene.Get.CurrentFindNum,GameControllerScene.Get.TargetFindNum);
        // With no error limit (MaxErrorNum zero or less), the error line and its parent row are
        // hidden.
        if(GameControllerScene.Get.MaxErrorNum>0){
            task1Lbl.transform.parent.gameObject.SetActive(true);
            task1Lbl.gameObject.SetActive(true);
            task1Lbl.text = UIMessageUtils.GetMessage(GameUIMessage.ERROR_TASK_TIP_2,GameInfo.errorCount,GameControllerScene.Get.MaxErrorNum);
        }else{
            task1Lbl.transform.parent.gameObject.SetActive(false);
            task1Lbl.gameObject.SetActive(false);
        }
    }

    public void Hide() {
        // Once the close tween finishes, this deactivates the panel and destroys the tween
        // component passed to the callback.
        WindowUtils.Hide(gameObject, delegate(UITweener tween)
        {
            gameObject.SetActive(false);
            Destroy(tween);
        });
    }
}
