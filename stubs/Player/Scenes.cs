// Stand-in for the Unity build's scene list and Resources folder: registers every scene and prefab the scripts load.
public static class Scenes
{
	public static void Register(string serverUrl)
	{
		StartScenes.Register(serverUrl);
		DataPrefabs.Register();
		GameMainScene.Register();
		MenuMainScene.Register();
		MenuSocial.Register();
	}
}
