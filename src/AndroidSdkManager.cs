/*
 * Bridges Unity to an Android activity: the lazily created singleton instantiates a prefab,
 * fetches the current activity through a Java class, and forwards pay, exit, share and
 * channel-code calls to it. Payment results are handed to SDKBackMsg as a pipe-separated string,
 * whose parsed flags go on to MoneyUtils.PaySdkBack.
 */
using UnityEngine;
using LitJson;

public class AndroidSdkManager : MonoBehaviour
{
    private static AndroidSdkManager instance;

    private string orderId;

    private string alias;

    private int money;

    public static AndroidSdkManager Get
    {
        get
        {
            if (null == instance)
            {
                // The prefab must carry an AndroidSdkManager component, and DontDestroyOnLoad
                // keeps that object alive across scene loads.
                GameObject obj = Resources.Load<GameObject>("Prefabs/AndroidPayPrefabs");
                obj = GameObject.Instantiate(obj) as GameObject;
                obj.name = "AndroidPayPrefabs";
                AndroidSdkManager.instance = obj.GetComponent<AndroidSdkManager>();
                AndroidSdkManager.instance.init();
                DontDestroyOnLoad(obj);
            }
            return AndroidSdkManager.instance;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public AndroidJavaObject jo;

    public void Pay(int money, string name, string alias, string desc)
    {
        this.alias = alias;
        this.money = money;
        jo.Call("Pay", new object[] { money.ToString(), name, alias, desc });
    }

    public void Exit()
    {
        jo.Call("Exit");
    }
    public void Share()
    {
        jo.Call("Share");
    }

    public string GetChannelCode()
    {
        return jo.Call<string>("getChannelCode");
    }

    public void SDKBackMsg(string msg)
    {

        string[] s = msg.Split('|');

        // A field counts as true only when it is exactly "0": "0|1" passes true, false and a null
        // third argument, while "0|0|abc" passes true, true and "abc".
        if (s.Length == 2)
        {
            MoneyUtils.PaySdkBack(s[0] == "0", s[1] == "0", null);
        }
        else
        {
            MoneyUtils.PaySdkBack(s[0] == "0", s[1] == "0", s[2]);
        }

    }

    private void init()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.nornero.singleGame.MainActivity");
        // jo is set only here, so the Java calls work only on the instance returned by Get.
        jo = jc.CallStatic<AndroidJavaObject>("currentActivity");
    }



}
