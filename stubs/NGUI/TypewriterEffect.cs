// Stand-in for NGUI's TypewriterEffect (NGUI not available here): reveals a UILabel's text over unscaled time.
using System.Collections.Generic;
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mActive, mReset = true;
	string mFull = "";
	float mTime;
	UILabel mLabel;

	public bool isActive { get { return mActive; } }

	void OnEnable() { ResetToBeginning(); }

	// The label's text at the next Update (or Finish) becomes the text to reveal.
	public void ResetToBeginning()
	{
		mReset = true;
		mActive = true;
	}

	void Capture()
	{
		mReset = false;
		mLabel = GetComponent<UILabel>();
		mFull = mLabel != null && mLabel.text != null ? mLabel.text : "";
		mTime = 0f;
		Show("");
	}

	void Show(string s) { if (mLabel != null) mLabel.text = s; }

	void Update()
	{
		if (!mActive) return;
		if (mReset) Capture();
		else mTime += Time.unscaledDeltaTime;
		int n = charsPerSecond > 0 ? (int)(mTime * charsPerSecond) : mFull.Length;
		if (n >= mFull.Length) Finish();
		else Show(mFull.Substring(0, n));
	}

	public void Finish()
	{
		if (!mActive) return;
		if (mReset) Capture();
		mActive = false;
		Show(mFull);
		EventDelegate.Execute(onFinished);
	}
}
