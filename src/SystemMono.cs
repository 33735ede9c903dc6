/*
 * Runs app-wide upkeep on one persistent object that Get builds from a prefab on first access. It
 * keeps the screen awake and forces a garbage collection every 30 frames. On Android it asks for
 * confirmation before quitting when the back key is pressed, except while a loading scene is
 * active.
 */
using UnityEngine;
using System;

public class SystemMono : MonoBehaviour
{
    static SystemMono instance;
    /// <summary>
    /// 属性
    /// </summary>
    public static SystemMono Get
    {
        get
        {
            if (instance == null)
            {
                GameObject sys = (GameObject)Resources.Load("Prefabs/ResolutionMgr");
                sys = (GameObject)Instantiate(sys);
                sys.name = "sys";
                instance = sys.GetComponent<SystemMono>();
                DontDestroyOnLoad(sys);
            }
            return instance;
        }
    }

    // Use this for initialization
    void Start()
    {

    }
    void Awake()
    {
        // -1 is Unity's SleepTimeout.NeverSleep, so the screen never dims on its own.
        Screen.sleepTimeout = -1;
    }
    // Update is called once per frame
    void Update()
    {
        // This runs before the loading check, so collections happen during loading as well.
        if (Time.frameCount % 30 == 0)
            System.GC.Collect();
        if (LoadingMono.isLoading)
            return;
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android, KeyCode.Escape is the system back button. Confirming first calls the
            // SDK's Exit and then Application.Quit.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                AlertMono.Show("退出", "您确定要退出游戏?", isOk =>
                {
                    if (isOk)
                    {
                        AndroidSdkManager.Get.Exit();
                        Application.Quit();
                    }
                }, "确定", "取消");
            }
        }
    }
}
