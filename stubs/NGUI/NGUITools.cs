// Stand-in for NGUI's NGUITools helpers (NGUI not available here): child creation and a silent PlaySound.
using UnityEngine;

public static class NGUITools
{
	public static bool isMute;

	public static AudioSource PlaySound(AudioClip clip) { return null; }

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return Attach(parent, (GameObject)Object.Instantiate(prefab));
	}

	static GameObject Attach(GameObject parent, GameObject go)
	{
		if (parent == null) return go;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = new Vector3(0f, 0f, 0f);
		t.localRotation = Quaternion.identity;
		t.localScale = new Vector3(1f, 1f, 1f);
		return go;
	}
}
