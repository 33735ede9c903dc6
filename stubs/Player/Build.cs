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
