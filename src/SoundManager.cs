/*
 * Plays menu music through one AudioSource and exposes this component through the static Get,
 * which is set in Start after the mute state is applied and cleared in OnDestroy.
 */
using UnityEngine;
/// <summary>
/// 声音管理
/// </summary>
public class SoundManager : MonoBehaviour {

    public static SoundManager Get;
    [SerializeField]
    private AudioSource soundSource;
    // Use this for initialization
    void Start () {
        soundSource= gameObject.GetComponent<AudioSource>();
        SoundStateChange();
        Get = this;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnDestroy()
    {
        if (soundSource != null)
        {
            soundSource.audio.Stop();
        }
        Get = null;
    }
    public void SoundStateChange()
    {
        if (soundSource != null)
        {
            // Mirrors PlayerInfo.IsMute; call this again after the setting changes.
            soundSource.mute = PlayerInfo.Get.IsMute;
        }

    }
    public static void ToPlayParty(bool party)
    {
        // Calls made before Start has run, or after destroy, do nothing.
        if (Get == null)
        {
            return;
        }
        if (Get.soundSource != null)
        {
            Get.soundSource.audio.Stop();
            Get.soundSource.clip = (AudioClip)Resources.Load(party? "Sounds/party menu_ music":"Sounds/menu_music");
            // Stop runs first, so the new clip always plays unless muted.
            if (!Get.soundSource.isPlaying && !PlayerInfo.Get.IsMute)
            {
                Get.soundSource.Play();
            }
        }
    }


}
