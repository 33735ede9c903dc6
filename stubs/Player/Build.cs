// Stand-in for the Unity editor's scene and prefab files: small helpers the player's scene code builds objects and wires fields with.
using System;
using System.Reflection;
using UnityEngine;

public static class Build
{
	/// <summary>A new object under the parent (or at the root).</summary>
	public static GameObject Go(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(GameObject parent, string name) where T : Component
	{
		return Go(name, parent).AddComponent<T>();
	}

	public static UILabel Label(GameObject parent, string name, string text = "")
	{
		UILabel label = Add<UILabel>(parent, name);
		label.text = text;
		return label;
	}

	/// <summary>Empty labels under the object, which the scripts fill and read back by name.</summary>
	public static void Labels(GameObject parent, params string[] names)
	{
		foreach (string name in names)
			Label(parent, name);
	}

	public static UISprite Sprite(GameObject parent, string name, string sprite = "", int width = 100, int height = 100)
	{
		UISprite sp = Add<UISprite>(parent, name);
		sp.spriteName = sprite;
		sp.width = width;
		sp.height = height;
		return sp;
	}

	/// <summary>A clickable object whose click sends the method to the target with the button, as the editor wires UIButtonMessage.</summary>
	public static GameObject Button(GameObject parent, string name, Component target, string method, string sprite = "")
	{
		GameObject go = Sprite(parent, name, sprite).gameObject;
		go.AddComponent<BoxCollider>();
		if (target != null)
			Message(go, target, method);
		return go;
	}

	/// <summary>A button with a text label child, as most of the game's buttons are.</summary>
	public static GameObject TextButton(GameObject parent, string name, Component target, string method, string text = null)
	{
		GameObject go = Button(parent, name, target, method);
		if (text != null)
			Label(go, "Label", text);
		return go;
	}

	/// <summary>A shadow holding a sheet whose tween (disabled) calls the method when it ends; answers the sheet.</summary>
	public static GameObject Sheet<T>(GameObject parent, string shadow, string sheet, Component target, string method) where T : UITweener
	{
		GameObject go = Sprite(Sprite(parent, shadow, "shadow").gameObject, sheet, "sheet").gameObject;
		Tween<T>(go, target, method);
		return go;
	}

	/// <summary>The scale and alpha tweens an alert plays when it opens (left enabled, as in the editor), set as the script's ts and ta.</summary>
	public static void OpenTweens(GameObject go, Component script)
	{
		TweenScale ts = go.AddComponent<TweenScale>();
		ts.from = new Vector3(0.5f, 0.5f, 1f);
		ts.duration = 0.2f;
		TweenAlpha ta = go.AddComponent<TweenAlpha>();
		ta.from = 0f;
		ta.duration = 0.2f;
		Set(script, "ts", ts);
		Set(script, "ta", ta);
	}

	/// <summary>What a dialog prefab (story plot, guide) binds: its panel, a clickable background, the Live2D models "girl" and "boy", the typing label.</summary>
	public static void DialogParts(GameObject go, Component script, string background)
	{
		Set(script, "panel", go.AddComponent<UIPanel>());
		UISprite bg = Sprite(go, background, background, 720, 1280);
		bg.gameObject.AddComponent<BoxCollider>();
		Set(script, "bg", bg);
		Set(script, "Canvas", new[] { Add<LAppModelProxy>(go, "girl"), Add<LAppModelProxy>(go, "boy") });
		UILabel content = Label(go, "Content");
		content.gameObject.AddComponent<TypewriterEffect>();
		Set(script, "Content", content);
	}

	public static UIButtonMessage Message(GameObject go, Component target, string method)
	{
		UIButtonMessage msg = go.AddComponent<UIButtonMessage>();
		msg.target = target.gameObject;
		msg.functionName = method;
		return msg;
	}

	/// <summary>A tween the editor leaves disabled; when finished it calls the method on the target, if any.</summary>
	public static T Tween<T>(GameObject go, Component target = null, string method = null) where T : UITweener
	{
		T tween = go.AddComponent<T>();
		tween.duration = 0.2f;
		tween.enabled = false;
		if (target != null)
			tween.onFinished.Add(new EventDelegate((MonoBehaviour)target, method));
		return tween;
	}

	/// <summary>Sets a serialized field, private ones included.</summary>
	public static void Set(object target, string field, object value)
	{
		Type type = target.GetType();
		FieldInfo info = null;
		while (info == null && type != null)
		{
			info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			type = type.BaseType;
		}
		if (info == null)
			throw new ArgumentException(target.GetType().Name + " has no field " + field);
		info.SetValue(target, value);
	}

	/// <summary>A UIRoot with a UIPanel, the root of a scene's UI.</summary>
	public static GameObject Root(string name = "UI Root")
	{
		GameObject root = Go(name);
		root.AddComponent<UIRoot>();
		root.AddComponent<UIPanel>();
		return root;
	}

	/// <summary>A text asset read from the data folder beside the player.</summary>
	public static TextAsset Data(string file)
	{
		string path = System.IO.Path.Combine(AppContext.BaseDirectory, "Data", file);
		TextAsset asset = new TextAsset(System.IO.File.ReadAllText(path));
		asset.name = System.IO.Path.GetFileNameWithoutExtension(file);
		return asset;
	}
}
