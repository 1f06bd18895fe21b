// Stand-in for the UI add-on: the base of tweens; runs on the frame loop in real (unscaled) time.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a factor by real time over duration after delay and hands it unchanged to OnUpdate, with
/// no easing curve; Once stops and runs onFinished at its end.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public int tweenGroup;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private float mFactor;
	private float mDirection = 1f;
	private bool mStarted;
	private float mStartTime;
	private float mLastTime;

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	// Back to the start of the current direction; the delay counts again from the next update.
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	protected void OnEnable()
	{
		mLastTime = RealTime.time;
	}

	protected void Update()
	{
		float time = RealTime.time;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
			mLastTime = time;
		}
		if (time < mStartTime)
		{
			mLastTime = time;
			return;
		}

		float delta = time - Mathf.Max(mLastTime, mStartTime);
		mLastTime = time;
		mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;

		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 2f - mFactor;
				mDirection = -1f;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mDirection = 1f;
			}
		}
		else if ((mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
			return;
		}
		Sample(mFactor, false);
	}
}
