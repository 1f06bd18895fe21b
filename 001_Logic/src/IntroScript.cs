/*
 * Plays a sequence of slides with typed, localized text, fading each one in and out through
 * IntroCameraEffects, then loads ExitSceneName. Start copies Slides plus FinalSlide into
 * GeneratedSlides and runs Intro, which chains FadeIn, ShowText, HideText and FadeOut for each
 * slide. Update watches a skip input and, unless the current slide is unskippable, stops all
 * coroutines and loads the exit scene asynchronously behind a fade out.
 */
using Config;
using Lorrevia;
using Lorrevia.Input;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class IntroScript : MonoBehaviour
{
	/// <summary>
	/// Per-slide settings. ExtraWaitTime adds to SlideStartWait unless ShowTextImmediate is set,
	/// and negative values count as 0.
	/// </summary>
	[Serializable]
	public class SlideData
	{
		public GameObject Slide;

		public string[] Texts;

		public float ExtraWaitTime;

		public bool Unskippable;

		public bool Ignore;

		public bool OnlyOnPS4;

		public bool OnlyOnChinese;

		public bool IgnoreOnChinesePS4;

		public bool ShowTextImmediate;
	}

	private TypewriterEffect typewriter;

	public UILabel label;

	public List<SlideData> Slides;

	public SlideData FinalSlide;

	private List<SlideData> GeneratedSlides;

	public int StartAtSlide;

	public int MusicStartsInSlide = 2;

	public int MusicEndsInSlide = 7;

	public AudioClip Music;

	public float FadeTime = 1f;

	public float SlideStartWait = 1f;

	public float TextFadeTime = 0.5f;

	public float TextWaitTime = 1f;

	private IntroCameraEffects cameraEffects;

	public AnimationCurve BlendCurve;

	public Camera SlideCamera;

	public float ZoomSize = 0.1f;

	public string ExitSceneName = "MainMenu";

	private InputGroup inputGroup;

	private AsyncOperation loadLevelOperation;

	/// <summary>
	/// Index into GeneratedSlides of the slide being processed; Update reads it to check
	/// Unskippable.
	/// </summary>
	private int currentIndex;

	protected virtual void Awake()
	{
		this.cameraEffects = this.SlideCamera.GetComponent<IntroCameraEffects>();
		this.typewriter = this.label.GetComponent<TypewriterEffect>();
		this.typewriter.enabled = false;
		this.label.text = null;
		foreach (SlideData slideData in this.Slides)
		{
			slideData.Slide.SetActive(false);
		}
		// All four inputs feed one press input in this group, which Update checks to skip.
		this.inputGroup = InputManager.Instance.CreateInputGroup();
		this.inputGroup.AddInput<Lorrevia.Input.ButtonInputState>(UiInputExtensions.Press, new GamepadTrigger2ButtonInput(Trigger.Right));
		this.inputGroup.AddInput<Lorrevia.Input.ButtonInputState>(UiInputExtensions.Press, new GamepadButtonInput(Buttons.A));
		this.inputGroup.AddInput<Lorrevia.Input.ButtonInputState>(UiInputExtensions.Press, new KeyboardButtonInput(KeyCode.Space));
		this.inputGroup.AddInput<Lorrevia.Input.ButtonInputState>(UiInputExtensions.Press, new KeyboardButtonInput(KeyCode.Return));
		InputManager.Instance.AddInputGroup(this.inputGroup);
		// Disables any running stage.
		if (StageScript.Instance != null)
		{
			StageScript.Instance.Disable();
		}
	}

	private void Start()
	{
		AudioListener.volume = GameConfig.SoundVolume;
		GameInit.Instance.ShowCursor = false;
		this.GeneratedSlides = new List<SlideData>(this.Slides.Count);
		this.GeneratedSlides.AddRange(this.Slides);
		if (this.FinalSlide != null)
		{
			this.FinalSlide.Slide.SetActive(false);
			this.GeneratedSlides.Add(this.FinalSlide);
		}
		base.StartCoroutine(this.Intro());
	}

	private void Destroy()
	{
		InputManager.Instance.RemoveGroup(this.inputGroup);
		this.inputGroup = null;
	}

	/// <summary>
	/// Lowers Black toward 0 over FadeTime. Math.Min keeps it from rising if it was already lower,
	/// and the loop ends by forcing 0.
	/// </summary>
	private IEnumerator FadeIn()
	{
		float startTime = Time.time;
		do
		{
			float progress = Mathf.Clamp01((Time.time - startTime) / this.FadeTime);
			this.cameraEffects.Black = Math.Min(this.cameraEffects.Black, 1f - progress);
			yield return null;
		}
		while (Time.time - startTime <= this.FadeTime);
		this.cameraEffects.Black = 0f;
	}

	/// <summary>
	/// Raises Black toward 1 and drops label alpha toward 0 over FadeTime, never reversing either,
	/// then forces the final values.
	/// </summary>
	private IEnumerator FadeOut()
	{
		float startTime = Time.time;
		do
		{
			float progress = Mathf.Clamp01((Time.time - startTime) / this.FadeTime);
			this.cameraEffects.Black = Math.Max(this.cameraEffects.Black, progress);
			this.label.alpha = Math.Min(this.label.alpha, 1f - progress);
			yield return null;
		}
		while (Time.time - startTime <= this.FadeTime);
		this.cameraEffects.Black = 1f;
		this.label.alpha = 0f;
	}

	/// <summary>
	/// Starts the typewriter on the new text and yields each frame until it finishes. The object's
	/// AudioSource, if present, is at full volume only while the text types.
	/// </summary>
	private IEnumerator ShowText(string translatedText)
	{
		this.label.text = translatedText;
		this.label.alpha = 1f;
		this.typewriter.enabled = true;
		if (base.audio != null)
		{
			base.audio.volume = 1f;
		}
		do
		{
			yield return null;
		}
		while (this.typewriter.isActive);
		this.typewriter.enabled = false;
		if (base.audio != null)
		{
			base.audio.volume = 0f;
		}
		yield break;
	}

	private IEnumerator HideText()
	{
		float startTime = Time.time;
		this.label.alpha = 1f;
		do
		{
			float progress = Mathf.Clamp01((Time.time - startTime) / this.TextFadeTime);
			this.label.alpha = 1f - progress;
			yield return null;
		}
		while (Time.time - startTime <= this.TextFadeTime);
		this.label.alpha = 0f;
	}

	private IEnumerator Intro()
	{
		this.currentIndex = 0;
		foreach (SlideData slide in this.GeneratedSlides)
		{
			if (JukeboxScript.Instance != null)
			{
				// Music starts once the index reaches MusicStartsInSlide and stops at
				// MusicEndsInSlide; this is checked before each slide, including skipped ones.
				if (!JukeboxScript.Instance.IsPlaying && this.currentIndex >= this.MusicStartsInSlide && this.Music != null)
				{
					JukeboxScript.Instance.Play(this.Music);
				}
				else if (JukeboxScript.Instance.IsPlaying && this.currentIndex >= this.MusicEndsInSlide)
				{
					JukeboxScript.Instance.Stop();
				}
			}
			// PS4-only and Chinese-only slides are never shown but still advance the index, so it
			// keeps matching the slide's position.
			if (slide.OnlyOnPS4)
			{
				this.currentIndex++;
			}
			else if (slide.OnlyOnChinese)
			{
				this.currentIndex++;
			}
			else
			{
				// Ignored slides and those before StartAtSlide are passed over the same way.
				if (!slide.Ignore && this.currentIndex >= this.StartAtSlide)
				{
					slide.Slide.SetActive(true);
					this.label.alpha = 0f;
					yield return base.StartCoroutine(this.FadeIn());
					if (!slide.ShowTextImmediate)
					{
						yield return new WaitForSeconds(Mathf.Max(0f, slide.ExtraWaitTime) + this.SlideStartWait);
					}
					for (int i = 0; i < slide.Texts.Length; i++)
					{
						string textId = slide.Texts[i];
						string translatedText = Localization.Get(textId);
						yield return base.StartCoroutine(this.ShowText(translatedText));
						yield return new WaitForSeconds(this.TextWaitTime);
						// On the final slide the music stops after its last text, before that text
						// fades.
						bool isLastSlide = this.currentIndex == this.GeneratedSlides.Count - 1;
						if (JukeboxScript.Instance != null && isLastSlide && i >= slide.Texts.Length - 1)
						{
							JukeboxScript.Instance.Stop();
						}
						yield return base.StartCoroutine(this.HideText());
					}
					yield return base.StartCoroutine(this.FadeOut());
					slide.Slide.SetActive(false);
				}
				this.currentIndex++;
			}
		}
		// Once all slides are done, loads the exit scene synchronously.
		Application.LoadLevel(this.ExitSceneName);
		yield break;
	}

	private void Update()
	{
		// Only one skip is started, since loadLevelOperation stays set once SkipLevel runs.
		if (this.loadLevelOperation == null && !this.GeneratedSlides[this.currentIndex].Unskippable && this.inputGroup.IsPressed(0))
		{
			// Stopping all coroutines halts Intro and any fade in progress, so FadeOut in
			// SkipLevel starts from whatever Black and alpha they had reached.
			base.StopAllCoroutines();
			base.StartCoroutine(this.SkipLevel());
		}
	}

	private IEnumerator SkipLevel()
	{
		this.loadLevelOperation = Application.LoadLevelAsync(this.ExitSceneName);
		yield return base.StartCoroutine(this.FadeOut());
		yield break;
	}
}
