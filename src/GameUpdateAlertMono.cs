/*
 * Shows an update prompt: Show instantiates the alert prefab under the scene's UIRoot, and
 * ClickUpdate opens GameInfo.GameUpdateUrl.
 */
using UnityEngine;

public class GameUpdateAlertMono : MonoBehaviour
{
    [SerializeField]
    private UIPanel panel;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ClickUpdate()
    {
        Application.OpenURL(GameInfo.GameUpdateUrl);
    }

    public static void Show()
    {
        GameObject obj = Resources.Load<GameObject>("Prefabs/Alert/GameUpdateAlert");
        obj = GameObject.Instantiate(obj) as GameObject;
        Vector3 scale = obj.transform.localScale;
        obj.transform.parent = FindObjectOfType<UIRoot>().gameObject.transform;
        // Setting transform.parent keeps the world scale, so the local scale is forced back to 1
        // afterwards.
        scale.x = scale.y = scale.z = 1f;
        obj.transform.localScale = scale;
    }

}
