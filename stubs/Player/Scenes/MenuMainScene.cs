// Stand-in for the scene and prefab files (built in code by the player).
public static class MenuMainScene
{
	public static void Register()
	{
		UnityEngine.EngineHost.RegisterScene("MenuMain", () => Build.Root());
	}
}
