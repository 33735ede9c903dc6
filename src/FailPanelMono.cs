/*
 * Fills and shows the level-failed panel. It records the fail result, picks the exit or retry
 * button by activity mode, and writes the remaining-find and error-limit task lines from the scene
 * controller. Hide plays the shared window-close tween before deactivating the panel.
 */
using UnityEngine;

public class FailPanelMono : MonoBehaviour {

    [SerializeField]
    private UILabel guankaLbl,  task0Lbl, task1Lbl;
    [SerializeField]
    private UIButton exitBtn, tryBtn;

    void Start()
    {

    }
	
    // Update is called once per frame
    void Update()
    {
	
    }

    public void Show() {
        GameInfo.passResult = GameInfo.GamePassResult.fail;
        gameObject.SetActive(true);
        exitBtn.gameObject.SetActive(GameInfo.isActivity);
        tryBtn.gameObject.SetActive(!GameInfo.isActivity);
        guankaLbl.text = "第" + MapController.Get.PassItem.name + "关";
        if (GameInfo.isActivity)
        {
            task0Lbl.text = "胜败乃兵家常事!";
            task1Lbl.transform.parent.gameObject.SetActive(false);
            task1Lbl.gameObject.SetActive(false);
        }
        else {
            // The first argument is the count still to find, followed by the target; for example,
            // a target of 10 with 7 found gives 3.
            task0Lbl.text = UIMessageUtils.GetMessage(GameUIMessage.FIND_TASK_TIP_2,GameControllerScene.Get.TargetFindNum-GameControllerScene.Get.CurrentFindNum,GameControllerScene.Get.TargetFindNum);
            // A MaxErrorNum of zero or less means there is no error limit, so the error line and
            // its parent row are hidden.
            if (GameControllerScene.Get.MaxErrorNum > 0)
            {
                task1Lbl.text = UIMessageUtils.GetMessage(GameUIMessage.ERROR_TASK_TIP_2,GameInfo.errorCount,GameControllerScene.Get.MaxErrorNum);
                task1Lbl.transform.parent.gameObject.SetActive(true);
                task1Lbl.gameObject.SetActive(true);
            }
            else
            {
                task1Lbl.transform.parent.gameObject.SetActive(false);
                task1Lbl.gameObject.SetActive(false);
            }
        }
        
    }

    public void Hide()
    {
        // The callback runs when the close tween ends. It deactivates the panel and destroys the
        // tween component it was handed.
        WindowUtils.Hide(gameObject, delegate(UITweener tween)
        {
            gameObject.SetActive(false);
            Destroy(tween);
        });
    }
}
