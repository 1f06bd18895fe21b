/*
 * Fades a widget by setting its alpha from a curve over FadeTime seconds, fading in on start; it
 * disables itself when done, and FadeIn or FadeOut enable it again.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
class MenuFade : MonoBehaviour
{
	public AnimationCurve BlendCurve;
	public float FadeTime = 2.5f;

	public static MenuFade Instance = null;
	
	private UIWidget widget;
	private float startTime;
	private bool reverse;
	
	private void Awake() {
		 Instance = this;
		widget = GetComponent<UIWidget>();
	}

	private void Start() {
		FadeIn();
	}


	public void FadeOut() {
		startTime = Time.time;
		reverse = true;
		enabled = true;
	}
	
	public void FadeIn() {
		startTime = Time.time;
		reverse = false;
		enabled = true;
	}

	private void Update() {

		float ft = Time.time - startTime;
		float t = Mathf.Clamp01(ft / FadeTime);
		bool done = t >= 1;
		
		// Fade-out plays the curve backwards, and alpha is 1 minus the curve value.
		if (reverse) t = 1 - t;
		
		float a = BlendCurve.Evaluate(t);
		widget.alpha = 1 - a;

		if (done) {
			enabled = false;
		}
		
	}
}
