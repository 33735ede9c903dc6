/*
 * Runs the loading scene. LoadingSceneAsync stores the target name in a static field and opens the
 * "Loading" scene. Its LoadingMono then waits maxWaitTime seconds and loads the stored scene
 * asynchronously. On a first launch no name is stored yet, so it heads for Login with no tip
 * shown.
 */
using UnityEngine;
using System.Collections;

public class LoadingMono : MonoBehaviour
{
    [SerializeField]
    UILabel helpTip;
    [SerializeField]
    TweenAlpha ta;
    [SerializeField]
    float maxWaitTime = 1.5f;

    QGameText[] tips;
    AsyncOperation so;

    /// <summary>
    /// Stays true from Start until this object is destroyed. SystemMono.Update reads it and skips
    /// its back-key handling while it is set.
    /// </summary>
    public static bool isLoading = false;

    bool txtOver = false;
    float delaySum = 0;

    /// <summary>
    /// Static, so it survives the scene switch that LoadingSceneAsync makes. Its empty starting
    /// value marks the first launch.
    /// </summary>
    static string sceneName = string.Empty;
    // Use this for initialization
    void Start()
    {
        delaySum = 0;
        if (sceneName.Equals(string.Empty))
        {
            sceneName = SceneName.Login.ToString();
            // First launch only: it plays the first TweenAlpha found in the children.
            gameObject.GetComponentInChildren<TweenAlpha>().PlayForward();
            helpTip.gameObject.SetActive(false);
        }
        else
        {
            helpTip.gameObject.SetActive(true);
            // Other loads show a tip text picked at random from the eGameText table.
            tips = QGameDataMgr.Get.GetValues<QGameText>(GAME_DATA_TYPE.eGameText);
            UpdateTip();
            TextTween();
        }
        StartCoroutine(LoadingScene());
        // Reading Get makes the persistent system object if it does not exist yet.
        SystemMono sys = SystemMono.Get;
        LoadingMono.isLoading = true;
    }
    public void TextTween()
    {
        txtOver = true;
    }

    void OnDestroy()
    {
        LoadingMono.isLoading = false;
    }

    IEnumerator LoadingScene()
    {
        // The fixed wait keeps the loading screen visible for at least maxWaitTime seconds, even
        // when the target scene would load faster.
        yield return new WaitForSeconds(maxWaitTime);
        so = Application.LoadLevelAsync(sceneName);
        so.allowSceneActivation = true;
        yield return so;
    }

    // Update is called once per frame
    void Update()
    {
        if (so != null && so.isDone)
        {
            StopCoroutine(LoadingScene());
        }
    }

    public enum SceneName
    {
        Loading,
        Login,
        MenuMain,
        GameMain,
    }

    void UpdateTip()
    {
        delaySum = 0;
        ta.ResetToBeginning();
        // Random.Range with int bounds excludes the upper bound, so every index from 0 to
        // tips.Length - 1 can be chosen.
        helpTip.text = tips[UnityEngine.Random.Range(0, tips.Length)].text;
        ta.PlayForward();
        txtOver = false;
    }

    public static void LoadingSceneAsync(SceneName sName)
    {
        LoadingMono.sceneName = sName.ToString();
        Application.LoadLevel("Loading");
    }

}
