// Stand-in for the UI add-on: plays the tweens of one group on a target object.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup;
	public bool includeChildren;

	// A running tween turns to the given direction; a stopped one starts over from its beginning.
	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
		foreach (UITweener tween in tweens)
		{
			if (tween.tweenGroup != tweenGroup) continue;
			bool running = tween.enabled;
			tween.Play(forward);
			if (!running) tween.ResetToBeginning();
		}
	}
}
