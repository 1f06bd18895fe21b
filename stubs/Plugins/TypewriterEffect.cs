// Stand-in for the UI add-on: reveals its label's text a few characters at a time, in real time.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;

	private UILabel mLabel;
	private string mFullText = "";
	private string mShown = "";
	private float mCount;
	private float mLastTime;
	private bool mActive;

	public bool isActive
	{
		get { return mActive; }
	}

	// Starts over with the label's current text; an inactive one starts over when enabled.
	public void ResetToBeginning()
	{
		if (!isActiveAndEnabled) return;
		if (mLabel == null) mLabel = GetComponent<UILabel>();
		if (mLabel == null) return;
		mFullText = mLabel.text ?? "";
		mCount = 0f;
		mLastTime = RealTime.time;
		mActive = mFullText.Length > 0;
		Show(0);
	}

	void OnEnable()
	{
		ResetToBeginning();
	}

	// Switched off while typing, the label gets its whole text.
	void OnDisable()
	{
		if (mActive) Show(mFullText.Length);
		mActive = false;
	}

	void Update()
	{
		if (!mActive || mLabel == null) return;
		// Text set from elsewhere while typing is typed out from the start.
		if (mLabel.text != mShown) ResetToBeginning();

		float time = RealTime.time;
		mCount += (time - mLastTime) * charsPerSecond;
		mLastTime = time;
		int n = Mathf.Min((int)mCount, mFullText.Length);
		Show(n);
		if (n >= mFullText.Length) mActive = false;
	}

	private void Show(int n)
	{
		mShown = mFullText.Substring(0, n);
		mLabel.text = mShown;
	}
}
