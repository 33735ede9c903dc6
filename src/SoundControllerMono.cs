/*
 * Drives the sound button. The button's sprite name holds the on/off state. Start sets it from the
 * saved mute flag, and each click swaps between the two sprite names and reads mute back from the
 * new name.
 */
using UnityEngine;

public class SoundControllerMono : MonoBehaviour {
    [SerializeField]
    UISprite soundBtn;
	// Use this for initialization
	void Start () {
        soundBtn.spriteName = PlayerInfo.Get.IsMute ? "60281" : "60280";
        UIEventListener.Get(soundBtn.gameObject).onClick = ClickSound;
        // NGUITools.isMute is kept equal to the saved flag so NGUI sounds follow the same setting.
        NGUITools.isMute = PlayerInfo.Get.IsMute;
	}

	// Update is called once per frame
	void Update () {
	    
	}
    public void ClickSound(GameObject go)
    {
        soundBtn.spriteName = soundBtn.spriteName == "60281" ? "60280" : "60281";
        PlayerInfo.Get.IsMute = soundBtn.spriteName == "60281";
        NGUITools.isMute = PlayerInfo.Get.IsMute;
        // SoundManager may not exist yet, so it is told about the change only when Get returns an
        // instance.
        if (SoundManager.Get != null)
        {
            SoundManager.Get.SoundStateChange();
        }
    }
}
