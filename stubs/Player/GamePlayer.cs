// Stand-in for the Unity player's input and screen: runs the typed commands the design names and prints the UI under the UIRoot.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class GamePlayer
{
	/// <summary>Registers the scenes and prefabs, points the game at the server and loads scene Loading.</summary>
	public static void Launch(string serverUrl, string prefsFile)
	{
		EngineHost.PrefsFile = prefsFile;
		EngineHost.Device = Device.Call;
		Scenes.Register(serverUrl.TrimEnd('/'));
		EngineHost.LoadLevel("Loading");
	}

	/// <summary>Runs one typed command, then one frame; answers what the command prints.</summary>
	public static string Command(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		string answer = string.Empty;
		if (words.Length == 0)
			return answer;
		try
		{
			switch (words[0])
			{
				case "show": answer = Show(); break;
				case "click": answer = Click(words.Length > 1 ? words[1] : string.Empty); break;
				case "type": answer = Type(words[1], words.Length > 2 ? words[2] : string.Empty); break;
				case "drag": answer = Drag(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)); break;
				case "key": EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); break;
				case "wait": EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
				default: answer = "unknown command: " + words[0] + "\n"; break;
			}
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
		{
			return "cannot read: " + line.Trim() + "\n";
		}
		EngineHost.Step();
		return answer;
	}

	/// <summary>Each active object under a UIRoot, not scaled to zero, that has a visible label (its text) or sprite (its sprite name), indented by depth.</summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject root in EngineHost.SceneRoots())
			foreach (UIRoot ui in root.GetComponentsInChildren<UIRoot>())
				Print(ui.transform, 0, sb);
		return sb.ToString();
	}

	static void Print(Transform t, int depth, StringBuilder sb)
	{
		if (!t.gameObject.activeSelf || Flat(t))
			return;
		UILabel label = t.GetComponent<UILabel>();
		UISprite sprite = t.GetComponent<UISprite>();
		string indent = new string(' ', depth * 2);
		if ((label != null ? label.alpha : sprite != null ? sprite.alpha : 1f) <= 0f)
		{
			label = null;
			sprite = null;
		}
		if (label != null)
			sb.Append(indent).Append(t.name).Append(": ").Append(label.text.Replace("\n", "\\n")).Append('\n');
		else if (sprite != null)
			sb.Append(indent).Append(t.name).Append(" [").Append(sprite.spriteName).Append("]\n");
		for (int i = 0; i < t.childCount; i++)
			Print(t.GetChild(i), depth + 1, sb);
	}

	/// <summary>Active objects whose name or path ends with NAME, in hierarchy order.</summary>
	public static List<GameObject> FindAll(string name)
	{
		List<GameObject> found = new List<GameObject>();
		foreach (GameObject root in EngineHost.SceneRoots())
			foreach (Transform t in root.GetComponentsInChildren<Transform>())
				if (t.name == name || Path(t).EndsWith("/" + name))
					found.Add(t.gameObject);
		return found;
	}

	public static GameObject Find(string name)
	{
		List<GameObject> found = FindAll(name);
		return found.Count > 0 ? found[0] : null;
	}

	static string Path(Transform t)
	{
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}

	/// <summary>Scaled to zero, itself or by a parent: nothing of it is drawn and the camera cannot hit it.</summary>
	public static bool Flat(Transform t)
	{
		for (; t != null; t = t.parent)
			if (t.localScale.x == 0f || t.localScale.y == 0f)
				return true;
		return false;
	}

	/// <summary>The first active match, not scaled to zero, with an enabled collider gets OnClick, as NGUI's camera sends it.</summary>
	public static string Click(string name)
	{
		foreach (GameObject go in FindAll(name))
		{
			Collider box = go.GetComponent<Collider>();
			if (box != null && box.enabled && !Flat(go.transform))
			{
				go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
				return string.Empty;
			}
		}
		return "nothing to click: " + name + "\n";
	}

	/// <summary>Puts the text into the named label, as an input field does.</summary>
	public static string Type(string name, string text)
	{
		GameObject go = Find(name);
		UILabel label = go == null ? null : go.GetComponentInChildren<UILabel>();
		if (label == null)
			return "no label: " + name + "\n";
		label.text = text;
		return string.Empty;
	}

	/// <summary>Drags the named object by the amount: drag start, drag, drag out and drag end.</summary>
	public static string Drag(string name, float amount)
	{
		GameObject go = Find(name);
		if (go == null)
			return "nothing to drag: " + name + "\n";
		UIScrollView view = go.GetComponent<UIScrollView>();
		if (view != null)
		{
			view.Scroll(amount);
			return string.Empty;
		}
		go.SendMessage("OnDragStart", null, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDrag", new Vector2(0, amount), SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDragOut", go, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDragEnd", null, SendMessageOptions.DontRequireReceiver);
		return string.Empty;
	}
}
