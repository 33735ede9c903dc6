// Stand-in for the scene and prefab files (built in code by the player): the social part of MenuMain.
using UnityEngine;

public static class MenuSocial
{
	/// <summary>The panels the hub (EnterGame) opens and closes; set by Build.</summary>
	public static GameObject FriendPanel, MailPanel;

	public static void Register()
	{
	}

	/// <summary>Builds the friends, mail, energy, event and activity objects under the scene's UI root.</summary>
	public static void Build(GameObject root)
	{
	}
}
