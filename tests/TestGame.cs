using System;
using System.IO;
using System.Reflection;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as a user would: one in-process server stand-in, the player's own scene code,
/// typed commands and frames. The game's static state carries over between tests.
/// </summary>
public static class TestGame
{
	public static readonly StandInServer Server = new StandInServer(Path.Combine(AppContext.BaseDirectory, "Data", "Shop.csv"));
	public static readonly string Url = Server.Start();
	public static string PrefsFile;

	/// <summary>A first launch: new prefs file, new device, fresh player state, scene Loading.</summary>
	public static void Fresh()
	{
		PrefsFile = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N") + ".prefs");
		Relaunch();
	}

	/// <summary>Launches again with the same prefs file, as the phone starts the game anew.</summary>
	public static void Relaunch()
	{
		foreach (string name in new[] { "ServerCtl", "sys", "AndroidPayPrefabs" })
		{
			GameObject go = GamePlayer.Find(name);
			if (go != null)
				UnityEngine.Object.DestroyImmediate(go);
		}
		PlayerInfo.instance = null;
		SetStatic(typeof(MenuGame), "isLogin", false);
		SetStatic(typeof(LoadingMono), "sceneName", string.Empty);
		Time.timeScale = 1;
		Device.PayAnswersPaid = false;
		GameInfo.passResult = GameInfo.GamePassResult.none;
		GameInfo.isGuide = GameInfo.isGuiding = false;
		GamePlayer.Launch(Url, PrefsFile);
	}

	public static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
	}

	/// <summary>Runs typed commands; answers what they printed.</summary>
	public static string Do(params string[] commands)
	{
		string output = string.Empty;
		foreach (string command in commands)
			output += GamePlayer.Command(command);
		return output;
	}

	public static string Show()
	{
		return GamePlayer.Show();
	}

	public static GameObject Find(string name)
	{
		return GamePlayer.Find(name);
	}

	public static string Text(string name)
	{
		return Find(name).GetComponent<UILabel>().text;
	}

	/// <summary>A fresh player logged in and standing in MenuMain.</summary>
	public static void ToMenu()
	{
		Fresh();
		Do("wait 3");
		Do("click StartBtn", "wait 3");
		Assert.Equal("MenuMain", EngineHost.CurrentScene);
	}

	/// <summary>Loads GameMain for a level, as the gate sheet's start does.</summary>
	public static void PlayLevel(int passID, bool isActivity = false)
	{
		GameInfo.isActivity = isActivity;
		GameInfo.passID = passID;
		LoadingMono.LoadingSceneAsync(LoadingMono.SceneName.GameMain);
		Do("wait 3");
		Assert.Equal("GameMain", EngineHost.CurrentScene);
	}
}
