// Stand-in for NGUI's widgets, atlas, panel and root (NGUI not available here): state only, no drawing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	public Color color = new Color(1f, 1f, 1f, 1f);
	public int depth;
	public bool autoResizeBoxCollider;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected AspectRatioSource mKeepAspect = AspectRatioSource.Free;
	[SerializeField] protected float mAspectRatio = 1f;

	public float alpha
	{
		get { return color.a; }
		set { color = new Color(color.r, color.g, color.b, value); }
	}

	public AspectRatioSource keepAspectRatio
	{
		get { return mKeepAspect; }
		set
		{
			if (value != AspectRatioSource.Free && mHeight != 0) mAspectRatio = (float)mWidth / mHeight;
			mKeepAspect = value;
		}
	}

	public float aspectRatio { get { return mAspectRatio; } }

	public int width
	{
		get { return mWidth; }
		set
		{
			mWidth = value;
			if (mKeepAspect == AspectRatioSource.BasedOnWidth && mAspectRatio != 0f)
				mHeight = (int)Math.Round(value / mAspectRatio);
			Resized();
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			mHeight = value;
			if (mKeepAspect == AspectRatioSource.BasedOnHeight)
				mWidth = (int)Math.Round(value * mAspectRatio);
			Resized();
		}
	}

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	void Resized()
	{
		if (!autoResizeBoxCollider) return;
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null) box.size = new Vector3(mWidth, mHeight, 0f);
	}

	// Top and bottom of the active widgets under root, in root's space (centre pivot, scale ignored).
	internal static bool Extent(Transform root, out float top, out float bottom)
	{
		top = float.MinValue; bottom = float.MaxValue;
		foreach (UIWidget w in root.GetComponentsInChildren<UIWidget>())
		{
			float y = 0f;
			for (Transform t = w.transform; t != null && t != root; t = t.parent) y += t.localPosition.y;
			top = Math.Max(top, y + w.height / 2f);
			bottom = Math.Min(bottom, y - w.height / 2f);
		}
		return top >= bottom;
	}
}

public class UILabel : UIWidget
{
	/// <summary>
	/// A plain field in this stub, so null is kept as null, unlike NGUI, whose text setter stores
	/// an empty string instead.
	/// </summary>
	public string text = "";
	public FontStyle fontStyle;
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}

[Serializable]
public class UISpriteData
{
	public string name;
	public int width, height;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		foreach (UISpriteData s in spriteList)
			if (s != null && s.name == name) return s;
		return null;
	}
}

public class UIPanel : MonoBehaviour
{
	public static List<UIPanel> list = new List<UIPanel>();
	public int depth;
	public float alpha = 1f;
	// Clip region as NGUI keeps it: x, y centre; z, w size.
	public Vector4 baseClipRegion;

	public static int nextUnusedDepth
	{
		get
		{
			list.RemoveAll(p => p == null);
			int d = int.MinValue;
			foreach (UIPanel p in list) d = Math.Max(d, p.depth);
			return list.Count == 0 ? 0 : d + 1;
		}
	}

	void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	void OnDisable() { list.Remove(this); }

	/// <summary>
	/// Always the clip region's size in this stub, unlike NGUI, which gives the screen size for a
	/// panel that does not clip.
	/// </summary>
	public Vector2 GetViewSize() { return new Vector2(baseClipRegion.z, baseClipRegion.w); }
}

public class UIRoot : MonoBehaviour
{
}
