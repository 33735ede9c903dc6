// Stand-in for NGUI's UIGrid, UITable, UIScrollView, UIScrollBar and UIDragScrollView (NGUI not available here): vertical layout and scrolling only.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	/// <summary>
	/// cellWidth is never read in this stub, while NGUI's UIGrid, horizontal by default, steps each
	/// child along x by it.
	/// </summary>
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;

	void Update() { if (repositionNow) Reposition(); }

	// Active children sorted by name, one per row going down.
	public void Reposition()
	{
		repositionNow = false;
		List<Transform> list = SortedChildren(transform);
		for (int i = 0; i < list.Count; i++)
			list[i].localPosition = new Vector3(0f, -i * cellHeight, list[i].localPosition.z);
	}

	internal static List<Transform> SortedChildren(Transform parent)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform c = parent.GetChild(i);
			if (c.gameObject.activeSelf) list.Add(c);
		}
		list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}
}

public class UITable : MonoBehaviour
{
	public bool repositionNow;

	void Update() { if (repositionNow) Reposition(); }

	// Active children sorted by name, stacked downwards by the height of their widgets.
	public void Reposition()
	{
		repositionNow = false;
		float y = 0f;
		foreach (Transform c in UIGrid.SortedChildren(transform))
		{
			float top, bottom;
			if (!UIWidget.Extent(c, out top, out bottom)) top = bottom = 0f;
			c.localPosition = new Vector3(0f, y - top, c.localPosition.z);
			y -= top - bottom;
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onDragStarted, onStoppedMoving;
	public UIScrollBar verticalScrollBar;

	internal static List<UIScrollView> list = new List<UIScrollView>();
	float mOrigin;
	bool mHasOrigin, mSyncing;

	void Awake() { list.RemoveAll(s => s == null); list.Add(this); }
	void OnDestroy() { list.Remove(this); }
	void Start() { Origin(); }

	// Position at start; the scroll bar's 0 maps to it.
	float Origin()
	{
		if (!mHasOrigin) { mHasOrigin = true; mOrigin = transform.localPosition.y; }
		return mOrigin;
	}

	// Content height minus view height, or -1 when there is no panel to give the view size.
	public float scrollRange
	{
		get
		{
			UIPanel p = GetComponent<UIPanel>();
			if (p == null) return -1f;
			float top, bottom;
			if (!UIWidget.Extent(transform, out top, out bottom)) return 0f;
			return Math.Max(0f, top - bottom - p.GetViewSize().y);
		}
	}

	void SetY(float y)
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(p.x, y, p.z);
	}

	void SyncBar(float v)
	{
		if (verticalScrollBar == null) return;
		mSyncing = true;
		verticalScrollBar.value = v;
		mSyncing = false;
	}

	/// <summary>
	/// onStoppedMoving fires as soon as the press ends here, whereas NGUI fires it only once
	/// momentum has died down.
	/// </summary>
	public void Press(bool down)
	{
		if (down) Fire(onDragStarted);
		else Fire(onStoppedMoving);
	}

	public void Drag(float deltaY)
	{
		float o = Origin(), r = scrollRange, y = transform.localPosition.y + deltaY;
		// Clamped at once to the scroll range, whereas NGUI lets content be dragged past its
		// bounds and springs it back.
		if (r >= 0f) y = Math.Clamp(y, o, o + r);
		SetY(y);
		if (r > 0f) SyncBar((y - o) / r);
	}

	// A whole drag: started, moved by deltaY, finished and stopped.
	public void Scroll(float deltaY)
	{
		Press(true);
		Drag(deltaY);
		Press(false);
	}

	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		SetY(Origin() + y * Math.Max(0f, scrollRange));
		if (updateScrollbars) SyncBar(y);
	}

	internal void OnScrollBar(float v) { if (!mSyncing) SetDragAmount(0f, v, false); }

	static void Fire(OnDragNotification n) { if (n != null) n(); }
}

public class UIScrollBar : MonoBehaviour
{
	[SerializeField] protected float mValue;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Math.Clamp(value, 0f, 1f);
			mValue = v;
			foreach (UIScrollView sv in UIScrollView.list.ToArray())
				if (sv != null && sv.verticalScrollBar == this) sv.OnScrollBar(v);
		}
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	UIScrollView Find()
	{
		for (Transform t = transform; scrollView == null && t != null; t = t.parent)
			scrollView = t.GetComponent<UIScrollView>();
		return enabled ? scrollView : null;
	}

	/// <summary>
	/// The scroll view is pressed only when a drag starts, while NGUI's UIDragScrollView forwards
	/// every OnPress.
	/// </summary>
	void OnDragStart() { UIScrollView sv = Find(); if (sv != null) sv.Press(true); }
	void OnDrag(Vector2 delta) { UIScrollView sv = Find(); if (sv != null) sv.Drag(delta.y); }
	void OnDragEnd() { UIScrollView sv = Find(); if (sv != null) sv.Press(false); }
}
