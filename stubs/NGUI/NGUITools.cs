// Stand-in for NGUI's NGUITools helpers (NGUI not available here): child creation and sound counting.
using UnityEngine;

public static class NGUITools
{
	public static bool isMute;
	// Clips that would have been heard.
	public static int soundsPlayed;

	public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f, 1f); }
	public static AudioSource PlaySound(AudioClip clip, float volume) { return PlaySound(clip, volume, 1f); }

	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		if (!isMute && clip != null) soundsPlayed++;
		return null;
	}

	public static GameObject AddChild(GameObject parent) { return Attach(parent, new GameObject()); }

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return Attach(parent, (GameObject)Object.Instantiate(prefab));
	}

	public static T AddChild<T>(GameObject parent) where T : Component
	{
		return AddChild(parent).AddComponent<T>();
	}

	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }

	static GameObject Attach(GameObject parent, GameObject go)
	{
		if (parent == null) return go;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = new Vector3(0f, 0f, 0f);
		t.localRotation = Quaternion.identity;
		t.localScale = new Vector3(1f, 1f, 1f);
		go.layer = parent.layer;
		return go;
	}
}
